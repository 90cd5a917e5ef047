/*
 * Shows one friend row in a wake-up list: nickname, photo, reward count and a send button. SetInfo
 * can run again on the same row; it cancels the previous photo download, resets the texture and
 * starts a new download. The send button asks for confirmation and then sends a wake-up request
 * for the row's _mid. SendSuccess greys out only the row whose _mid matches.
 */
#define DEBUG_LOG_ON
using UnityEngine;

public class WakeupListItem : LPUIListItem
{
    public UITexture        _photo;
    public Texture2D        _defaultTexture;
    public UIButton         _sendButton;
    public UILabel          _sendLabel;
    public UISysFontLabel   _nick;
    public UILabel          _rewardCount;

    private string _photoUrl = string.Empty;
    private string _mid = string.Empty;

    void OnDestroy()
    {
        _sendButton     = null;
        _sendLabel      = null;
        _photo          = null;
        _nick           = null;
        _rewardCount    = null;
    }

    public void SetInfo(string mid, int rewardCnt, bool bDisable)
    {
        // The row may be reused, so any pending download for the old URL is cancelled first, which
        // keeps it from landing on the new friend's photo.
        if (!string.IsNullOrEmpty(_photoUrl))
        {
            DownLoadUrl.instance.CancelDownload(_photoUrl, _photo);
        }
        if (LPGameData.instance._dicFriendsInfo.ContainsKey(mid))
        {
            LPUser user = LPGameData.instance._dicFriendsInfo[mid];
            LPCommon.EllipsisLabel(ref _nick, user._nick, 180);

            _photoUrl = user._photo;
            _mid = user._mid;
        }
        else
        {
            // A mid that is not in the friend list gets an empty nickname and no photo, but is
            // still stored so sending keeps working.
            _nick.text = string.Empty;
            _photoUrl = string.Empty;
            _mid = mid;
        }

        _sendButton.isEnabled = !bDisable;
        if (bDisable)
        {
            // The muted colors for a disabled button match those set in SendSuccess.
            _sendLabel.color = new Color32(176, 111, 61, 255);
            _sendLabel.effectColor = new Color32(207, 150, 82, 255);
        }
        else
        {
            _sendLabel.color = new Color32(255, 238, 192, 255);
            _sendLabel.effectColor = new Color32(96, 39, 1, 255);
        }

        _rewardCount.text = rewardCnt.ToString();
        SetDefaultTexture();
        DownloadPhoto();
    }

    public void DownloadPhoto()
    {
        // An empty URL, as for unknown friends, leaves the default texture showing.
        if (_photoUrl == string.Empty)
            return;

        DownLoadUrl.instance.Download(_photo, _photoUrl, _mid);
    }

    private void SetDefaultTexture()
    {
        if (_photo)
        {
            Texture texture = _photo.mainTexture;
            // Only a texture with an empty name is destroyed and replaced. A named texture is kept
            // as is.
            if (texture && texture.name.Length == 0)
            {
                Destroy(texture);
                if( _defaultTexture )
                {
                    _photo.mainTexture = _defaultTexture;
                }
            }
        }
    }

    public void OnInviteButtonClicked()
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        LPCommonDialog.ShowOkay(Localization.Get("lb_friend_send_msg_wakeup"),
                                ()=>
                                {
                                    REQ_V170_SendWakeUpMsgToFriend req      = new REQ_V170_SendWakeUpMsgToFriend();
                                    // _mid is read when the dialog is confirmed, not when the
                                    // button is clicked.
                                    req.friendsMid                          = this._mid;
                                    NetworkController.instance.HttpAsyncCall(req);
                                }, null);
    }

    public void SendSuccess(string mid)
    {
        // Every row can get this call; only the row whose mid matches changes.
        if( mid == _mid )
        {
            _sendButton.isEnabled = false;
            _sendLabel.color = new Color32(176, 111, 61, 255);
            _sendLabel.effectColor = new Color32(207, 150, 82, 255);
        }
    }
}
