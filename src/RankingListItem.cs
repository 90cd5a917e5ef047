/*
 * Fills one row of a ranking list. SetInfo picks the nickname, photo URL and heart button state
 * depending on whether the row's mid is the player's own, a known friend's, or neither. It then
 * sets the minimon, the medal or rank number, and the level or medal count, and finally resets the
 * photo and starts its download. The heart button sends a mail request built from the row's Index
 * and mid, and SetSendHeart updates only the row whose Index matches.
 */
using UnityEngine;

public class RankingListItem : LPUIListItem
{
    public UITexture _photo;
    public Texture2D _defaultTexture;
    public UIButton _sendButton;
    public UISprite _buttonIcon;
    public UISysFontLabel _nick;
    public UILabel _rankInfo;
    public UISprite _rankIcon;
    public GameObject _myBG;
    public UISprite _medal;
    public UILabel _rank;
    public UITexture _minimon;
    public UISprite _stars;

    string _photoUrl = string.Empty;
    string _mid = string.Empty;

#region CLASS_DESTRUCTOR
    void OnDestroy()
    {
        _sendButton = null;
        _photo = null;
        _nick = null;
        _rankInfo = null;
        _rankIcon = null;
        _myBG = null;
        _buttonIcon = null;
        _medal = null;
        _rank = null;
        _minimon = null;
        _stars = null;
    }
#endregion

    /// <summary>
    /// An empty mid returns before the hide below, so the minimon state from the previous data
    /// stays as it was.
    /// </summary>
    public void SetMinimon(string mid)
    {
        if (string.IsNullOrEmpty(mid))
        {
            Logger.Log("SetMinimon : mid is empty");
            return;
        }
        _minimon.gameObject.SetActive(false);

        LPGameData.MinimonInfo info = null;
        if (LPCommon.instance.isMIDMine(mid))
        {
            info = LPGameData.instance.GetEquippedMinimon();
        }
        else if (LPGameData.instance._dicFriendsInfo.ContainsKey(mid))
        {
            info = LPGameData.instance.GetMinimon(LPGameData.instance._dicFriendsInfo[mid]._minimonID);
        }

        // The minimon is shown only when info was found and its id is above 2; otherwise it stays
        // hidden.
        if (info != null && info.id > 2)
        {
            _minimon.gameObject.SetActive(true);
            _minimon.mainTexture = LPGameData.instance.GetMinimonTexture(info.prefabName + "_Ranking");
            _minimon.MakePixelPerfect();
            LPGameData.instance.SetMinimonGrade(info.id, _stars, LPGameData.GradeSize.Small);
        }
        else
        {
            _minimon.gameObject.SetActive(false);
        }
    }

    public void SetInfo(FRIEND_RANKINGINFO userInfo, byte rankType, bool bSentHeart)
    {
        // Cancels the download still pending for the previous URL on this photo, so an older image
        // cannot arrive after the new data.
        if (!string.IsNullOrEmpty(_photoUrl))
        {
            DownLoadUrl.instance.CancelDownload(_photoUrl, _photo);
        }

        Logger.Log("ranking = " + userInfo.nRank + " score = " + userInfo.nLevel + " mid = " + userInfo.strFriendMid + " rankType = " + rankType);
        if (LPCommon.instance.isMIDMine(userInfo.strFriendMid))
        {
            LPUser myInfo = LPCommon.instance.user._profile;
            LPCommon.EllipsisLabel(ref _nick, myInfo._nick, 180);
            _photoUrl = myInfo._photo;
            _sendButton.isEnabled = false;
            _sendButton.gameObject.SetActive(false);
            _myBG.SetActive(true);
        }
        else if (LPGameData.instance._dicFriendsInfo.ContainsKey(userInfo.strFriendMid))
        {
            Logger.Log("Index = " + Index + " bSentHeart = " + bSentHeart);
            LPUser friendInfo = LPGameData.instance._dicFriendsInfo[userInfo.strFriendMid];
            LPCommon.EllipsisLabel(ref _nick, friendInfo._nick, 180);
            _photoUrl = friendInfo._photo;
            _sendButton.gameObject.SetActive(true);
            _sendButton.isEnabled = !bSentHeart;
            _buttonIcon.spriteName = (bSentHeart ? "icon_HeartSent" : "icon_HeartSend");
            _myBG.SetActive(false);
        }
        else
        {
            _nick.text = string.Empty;
            _photoUrl = string.Empty;
            _sendButton.gameObject.SetActive(true);
            _sendButton.isEnabled = !bSentHeart;
            _buttonIcon.spriteName = (bSentHeart ? "icon_HeartSent" : "icon_HeartSend");
            _myBG.SetActive(false);
        }
        _mid = userInfo.strFriendMid;
        SetMinimon(_mid);

        // Ranks below 4 use sprites medal_1 to medal_3 in place of the number.
        if (userInfo.nRank < 4)
        {
            _medal.gameObject.SetActive(true);
            _medal.spriteName = "medal_" + userInfo.nRank;
            _rank.gameObject.SetActive(false);
        }
        else
        {
            _rank.text = userInfo.nRank.ToString();
            _rank.gameObject.SetActive(true);
            _medal.gameObject.SetActive(false);
        }
        // rankType 2 shows the medal count with the ranking-board icon; any other value shows the
        // level.
        if(rankType == 2)
        {
            _rankIcon.spriteName = "medal_rankingboard";
            _rankIcon.MarkAsChanged();
            _rankInfo.text = userInfo.nMedals.ToString();
        }
        else
        {
            _rankIcon.spriteName = "icon_level";
            _rankIcon.MarkAsChanged();
            _rankInfo.text = userInfo.nLevel.ToString();
        }
        // The photo is reset before the new download starts, so the default shows until the
        // download completes.
        SetDefaultTexture();
        DownloadPhoto();
    }

    public void DownloadPhoto()
    {
        // Rows with no photo URL keep the default texture.
        if (_photoUrl == string.Empty)
        {
            return;
        }
        DownLoadUrl.instance.Download(_photo, _photoUrl, _mid);
    }

    /// <summary>
    /// An unnamed texture is destroyed and replaced by _defaultTexture when one is set; named
    /// textures, such as the default itself, are kept.
    /// </summary>
    void SetDefaultTexture()
    {
        if (_photo)
        {
            Texture photo = _photo.mainTexture;
            if (photo && photo.name.Length == 0)
            {
                Destroy(photo);
                if (_defaultTexture)
                {
                    _photo.mainTexture = _defaultTexture;
                }
            }
        }
    }

    public void OnSendHeartButtonClicked()
    {
        // On OK, sends a mail request of type 1 to this row's friend and disables lobby input;
        // dismissing sends nothing.
        LPCommonDialog.ShowOkay(Localization.Get("lb_ranking_send_msg_heart"),
            () =>
            {
                REQ_SendPresentMail reqSendHeart = new REQ_SendPresentMail();
                reqSendHeart.nUserNo = LPCommon.instance.user._number;
                reqSendHeart.nFriendIndex = Index;
                reqSendHeart.strFriendMid = _mid;
                reqSendHeart.nMailType = 1; // 1:하트요청
                reqSendHeart.strContents = string.Empty;
                Logger.Log("REQ_SendPresentMail reqSendHeart.nMailType = " + reqSendHeart.nMailType + " nFriendIndex = " + Index);
                NetworkController.instance.HttpAsyncCall(reqSendHeart, false, false, false, false);
                LobbyUIControl.instance.SetEnableInput(false);
            },
            null,
            false);
    }

    /// <summary>
    /// Called with the index of the row that was sent a heart; only the matching row switches to
    /// the disabled sent icon.
    /// </summary>
    public void SetSendHeart(int index)
    {
        if (index == Index)
        {
            _sendButton.isEnabled = false;
            _sendButton.gameObject.SetActive(true);
            _buttonIcon.spriteName = "icon_HeartSent";
        }
    }

    /// <summary>
    /// Plays the confirm sound and disables lobby input.
    /// </summary>
    public void OnPlayButtonSound()
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        LobbyUIControl.instance.SetEnableInput(false);
    }
}
