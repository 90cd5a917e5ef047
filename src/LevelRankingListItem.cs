/*
 * Fills one row of a ranking list. One SetInfo overload takes a friend level-score entry, the
 * other a treasure-island entry. Each finds the player's profile, shows the shortened and centered
 * nickname, picks the "me" or "other" background, and formats the score. Ranks 1 to 3 get a medal
 * and the rest show a number. It then resets the photo to the default texture and starts the photo
 * download. photoUrl and mid carry the found profile's data from SetInfo to DownloadPhoto.
 * EmptyUser fills a vacant slot with only a rank number.
 */
using UnityEngine;

public class LevelRankingListItem : MonoBehaviour
{
    public UITexture _photo;
    public Texture2D _defaultTexture;
    public UISysFontLabel _nick;
    public GameObject _rankbg;
    public UILabel _rank;
    public UISprite _medal;
    public UILabel _score;
    public UISprite _bg;

    uint score_;
    /// <summary>
    /// Both fields are reset at the start of each SetInfo, so a reused row never downloads the
    /// previous player's photo.
    /// </summary>
    string photoUrl = string.Empty;
    string mid = string.Empty;

    void OnDestroy ()
    {
        _nick		    = null;
        _photo 		    = null;
        mid			    = null;
        _rankbg         = null;
        _rank           = null;
        _medal          = null;
        _score          = null;
        _bg             = null;
    }

    public void SetInfo(FRIEND_LEVEL_SCORE_RANKINGINFO info)
    {
        photoUrl = string.Empty;
        mid = string.Empty;

		Logger.Log("info rank - " + info.nRank + " score = " + info.nScore 
			+ " mid = " + info.strFriendMid );

		// The player's own entry is checked first and uses their own profile rather than the
		// friend dictionary.
		if( LPCommon.instance.isMIDMine( info.strFriendMid ) )
		{
            Logger.Log("rank is me");
            LPUser user = LPCommon.instance.user._profile;
			if(!string.IsNullOrEmpty(user._nick))
			{
                // Nicknames longer than the limit of 80 passed to EllipsisLabel are shortened.
                LPCommon.EllipsisLabel(ref _nick, user._nick, 80);  
			}
			else
			{
                _nick.text = string.Empty;
			}
            Vector3 pos = _nick.transform.localPosition;
            // This moves the label left by half its rendered width; a width of 60 puts x at -30.
            pos.x = 0 - (_nick.textWidth / 2f);
            _nick.transform.localPosition = pos;
            photoUrl = user._photo;
            mid = user._mid;

            _bg.spriteName = "level_start_rank_info_me";
        }
		else if(!string.IsNullOrEmpty(info.strFriendMid) 
                && LPGameData.instance._dicFriendsInfo.ContainsKey(info.strFriendMid) )
		{
            Logger.Log("rank is other");
            LPUser user = LPGameData.instance._dicFriendsInfo[info.strFriendMid];
			if(!string.IsNullOrEmpty(user._nick))
			{
                LPCommon.EllipsisLabel(ref _nick, user._nick.ToString(), 80);
			}
			else
			{
                _nick.text = string.Empty;
			}
            Vector3 pos = _nick.transform.localPosition;
            pos.x = 0 - (_nick.textWidth / 2f);
            _nick.transform.localPosition = pos;

            photoUrl = user._photo;
            mid = user._mid;

            _bg.spriteName = "level_start_rank_info_other";
        }
		else
		{
            // For an unknown player the row keeps the raw mid but gets no photo URL, so
            // DownloadPhoto returns early.
            Logger.Log((info.strFriendMid + "  Mid is not exist"));
            _nick.text = string.Empty;
            photoUrl = string.Empty;
            mid = info.strFriendMid;
            _bg.spriteName = "level_start_rank_info_other";
        }

        score_ = info.nScore;

        // "N0" adds group separators and no decimals, following the current culture: 1234567 shows
        // as "1,234,567" in en-US.
        _score.text = info.nScore.ToString("N0");
		Logger.Log("Rank = " + info.nRank + " nick = " + _nick.text + " score = " 
			+ _score.text + " mid" + info.strFriendMid );

        // Only ranks below 4 take the medal branch; rank 2 uses sprite "medal_2".
        if( info.nRank < 4 )
        {
            _rankbg.SetActive(false);
            _medal.gameObject.SetActive(true);
            _medal.spriteName = "medal_" + info.nRank.ToString();
        }
        else
        {
            _rankbg.SetActive(true);
            _rank.text = info.nRank.ToString();
            _medal.gameObject.SetActive(false);
        }

        // The default texture goes in first, so no earlier photo shows while the new one loads.
        SetDefaultTexture();
        DownloadPhoto();
    }

    /// <summary>
    /// 보물찾기 랭킹보드
    /// </summary>
    public void SetInfo(XDRTreasureIslandRankInfo info)
    {
        photoUrl = string.Empty;
        mid = string.Empty;

		Logger.Log("info rank - " + info.rank + " score = " + info.point 
			+ " mid = " + info.mid + ", virtualMid = " + info.virtualMid);

        // The whole entry is passed for lookup, so both mid and virtualMid are available to find
        // the profile.
        LPUser user = LPGameData.instance.GetUser(info);
        if (user != null)
        {
			if(!string.IsNullOrEmpty(user._nick))
			{
                LPCommon.EllipsisLabel(ref _nick, user._nick, 80);
			}
			else
			{
                _nick.text = string.Empty;
			}
            Vector3 pos = _nick.transform.localPosition;
            pos.x = 0 - (_nick.textWidth / 2f);
            _nick.transform.localPosition = pos;

            photoUrl = user._photo;
            mid = user._mid;

            // The background comes from the entry's mid, while the nickname and photo come from
            // the profile that was found.
            if (LPCommon.instance.isMIDMine(info.mid))
            {
                _bg.spriteName = "level_start_rank_info_me";
            }
            else
            {
                _bg.spriteName = "level_start_rank_info_other";
            }
        }
		else
		{
            _nick.text = string.Empty;
            photoUrl = string.Empty;
            // Unlike the friend overload, this fallback clears mid instead of keeping the raw
            // value.
            mid = string.Empty;
            _bg.spriteName = "level_start_rank_info_other";
        }

        score_ = info.point;
        _score.text = info.point.ToString("N0");
		Logger.Log("Rank = " + info.rank + " nick = " + _nick.text + " score = " 
			+ _score.text + " mid" + info.mid );

        if (info.rank < 4)
        {
            _rankbg.SetActive(false);
            _medal.gameObject.SetActive(true);
            _medal.spriteName = "medal_" + info.rank.ToString();
        }
        else
        {
            _rankbg.SetActive(true);
            _rank.text = info.rank.ToString();
            _medal.gameObject.SetActive(false);
        }

        SetDefaultTexture();
        DownloadPhoto();
    }

    /// <summary>
    /// A vacant slot always shows a plain rank number, with no medal even for ranks 1 to 3. It does
    /// not reset photoUrl, mid or the background, and it does not start a download.
    /// </summary>
    public void EmptyUser(int rank)
    {
        _medal.gameObject.SetActive(false);
        _rankbg.SetActive(true);
        _rank.text = rank.ToString();
        _score.text = string.Empty;
        _nick.text = string.Empty;
        SetDefaultTexture();
    }

    public void DownloadPhoto()
    {
        if (string.IsNullOrEmpty(photoUrl)) return;

        // The mid goes along with the URL to DownLoadUrl.
        DownLoadUrl.instance.Download(_photo, photoUrl, mid);
    }

    void SetDefaultTexture()
    {
        if (_photo != null)
        {
            Texture texture = _photo.mainTexture;

            // Only a texture with an empty name is destroyed before it is replaced; named textures
            // are left alone.
            if (texture != null && texture.name.Length == 0)
            {
                Destroy(texture);
            }

            // The default texture is assigned only when one is set in the row.
            if (_defaultTexture != null)
            {
                _photo.mainTexture = _defaultTexture;
            }
        }
    }
}
