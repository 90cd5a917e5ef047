/*
 * Shows one friend row with a nickname, a photo and a send button, and asks for confirmation
 * before sending a gift-box purchase request for that friend. SetInfo cancels the previous photo
 * download, looks the friend up by mid in the game's friend table, sets the button state and
 * colors, restores the default photo and starts a new download. SendSuccess disables the button
 * only when the reported mid matches this row.
 */
using UnityEngine;

public class JamesListItem : LPUIListItem
{
    public UITexture _photo;
    public Texture2D _defaultTexture;
    public UIButton _sendButton;
    public UISysFontLabel _nick;
    public UILabel _sendLabel;

    /// <summary>
    /// Nickname passed through GetValidString and used in the confirmation text; the label itself
    /// gets the ellipsized raw nickname.
    /// </summary>
    string _validNick = string.Empty;
    string _photoUrl = string.Empty;

    string _mid = string.Empty;

    void OnDestroy()
    {
        _sendButton = null;
        _photo = null;
        _nick = null;
        _sendLabel = null;
    }

    public void SetInfo(string mid, bool bDisable)
    {
        // Cancels the download that the previous SetInfo started for this photo widget.
        if (!string.IsNullOrEmpty(_photoUrl))
            DownLoadUrl.instance.CancelDownload(_photoUrl, _photo);
        if (LPGameData.instance._dicFriendsInfo.ContainsKey(mid))
        {
            LPUser user = LPGameData.instance._dicFriendsInfo[mid];

            _validNick = LPCommon.GetValidString(user._nick);
            LPCommon.EllipsisLabel(ref _nick, user._nick, 200);
            _photoUrl = user._photo;
            _mid = user._mid;
        }
        else
        {
            _nick.text = string.Empty;
            _validNick = string.Empty;
            _photoUrl = string.Empty;
            _mid = mid;
        }

        _sendButton.isEnabled = !bDisable;
        if (bDisable)
        {
            _sendLabel.color = new Color32(176, 111, 61, 255);
            _sendLabel.effectColor = new Color32(207, 150, 82, 255);
        }
        else
        {
            _sendLabel.color = new Color32(255, 238, 192, 255);
            _sendLabel.effectColor = new Color32(96, 39, 1, 255);
        }

        SetDefaultTexture();

        DownloadPhoto();
    }

    public void DownloadPhoto()
    {
        if (_photoUrl == string.Empty)
            return;

        DownLoadUrl.instance.Download(_photo, _photoUrl, _mid);
    }

    void SetDefaultTexture()
    {
        if (_photo)
        {
            Texture texture = _photo.mainTexture;
            if (texture)
            {
                // A texture with an empty name is destroyed and replaced by the default; a named
                // texture is left in place.
                if (texture.name.Length == 0)
                {
                    Destroy(texture);
                    if (_defaultTexture)
                    {
                        _photo.mainTexture = _defaultTexture;
                    }
                }
            }
        }
    }  

    public void OnSendJamesGiftButtonClicked()
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        LPCommonDialog.ShowOkay(string.Format(Localization.Get("lb_james_send_gift"), _validNick), () =>
        {
            // Input is turned off once the player confirms, before the request is sent.
            LobbyUIControl.instance.SetEnableInput(false);

            REQ_V180_BuyGiftBox request = new REQ_V180_BuyGiftBox();

            request.friendMid = _mid;

            NetworkController.instance.HttpAsyncCall(request);
        });                
    }

    public void SendSuccess(string mid)
    {
        // Uses the same disabled colors that SetInfo applies when bDisable is true.
        if (mid == _mid)
        {
            _sendButton.isEnabled = false;
            _sendLabel.color = new Color32(176, 111, 61, 255);
            _sendLabel.effectColor = new Color32(207, 150, 82, 255);
        }
    }
}
