/*
 * Fills one row of the treasure-island leaderboard from a rank entry. SetInfo first cancels the
 * photo download started by the previous call. It then resolves the user for the name, photo URL,
 * mid and own-row highlight. Next it sets the score, rank badge, coin and treasure-box reward
 * counts, and a progress bar scaled to the top score and tinted by rank, and it hides the divider
 * on the last row. Finally it resets the photo to the default texture and starts the new download
 * through DownloadPhoto.
 */
using UnityEngine;

public class TreasureRankListItem : LPUIListItem
{
    [SerializeField]
    private UITexture _photo = null;
    [SerializeField]
    private Texture2D _defaultTexture = null;
    [SerializeField]
    private UISysFontLabel _nick = null;
    [SerializeField]
    private UILabel _labelCurScore = null;
    [SerializeField]
    private UILabel _labelRewardCoin = null;
    [SerializeField]
    private UILabel _labelRewardBox = null;
    [SerializeField]
    private UILabel _labelRank = null;
    [SerializeField]
    private UISprite _imageRank = null;
    [SerializeField]
    private UISprite _imageprogress = null;
    [SerializeField]
    public UIProgressBar _progress = null;
    [SerializeField]
    public GameObject _goBG = null;
    [SerializeField]
    public GameObject _goLine = null;

    /// <summary>
    /// Kept between SetInfo calls so the next call can cancel the download this one started; empty
    /// means there is no photo to fetch.
    /// </summary>
    string _photoUrl = string.Empty;
    string _mid=string.Empty;

    void OnDestroy()
    {
        _photo = null;
        _defaultTexture = null;
        _nick = null;
        _labelCurScore = null;
        _labelRewardCoin = null;
        _labelRewardBox = null;
        _labelRank = null;
        _imageRank = null;
        _progress = null;
        _goBG = null;
        _goLine = null;
    }

    public void SetInfo(XDRTreasureIslandRankInfo info, long topScore,bool isLast) 
    {
        // Must run before the fields are overwritten, since the old URL is held only in _photoUrl.
        if (!string.IsNullOrEmpty(_photoUrl))
        {
            DownLoadUrl.instance.CancelDownload(_photoUrl, _photo);
        }

        LPUser user = LPGameData.instance.GetUser(info);
        // Without a user, the row keeps the entry's mid but gets no name, no photo and no
        // highlight.
        if (user != null)
        {
			LPCommon.EllipsisLabel(ref _nick,user._nick, 180);
            _photoUrl = user._photo;
            _mid = user._mid;
            _goBG.SetActive(LPCommon.instance.isMIDMine(_mid));
        }
        else
        {
            _nick.text = string.Empty;
            _photoUrl = string.Empty;
            _mid = info.mid;
            _goBG.SetActive(false);
        }

        _labelCurScore.text = info.point.ToString("n0");
		Logger.Log("Rank : " + info.rank);
		// Ranks below 3 show a medal sprite named after the rank (rank 2 gives "medal_2") with the
		// number label hidden; any other rank shows the star sprite with the rank number over it.
		if (info.rank < 3)
		{
			_labelRank.gameObject.SetActive(false);
			_imageRank.gameObject.SetActive(true);
			_imageRank.spriteName = string.Format("medal_{0}",info.rank);
			_imageRank.MakePixelPerfect();
		}
		else 
		{//별
			_imageRank.gameObject.SetActive(true);
			_imageRank.spriteName = "level_start_rank_info_star_me";
			_imageRank.MakePixelPerfect();
			_labelRank.gameObject.SetActive(true);
			_labelRank.text = info.rank.ToString();
		}
		_labelRewardCoin.text = string.Format("x{0}",info.coin.ToString("n0"));

		// Only rewards whose item type is "Treasurebox" are counted, and entries with no reward or
		// item info are skipped; for example, 2 boxes plus 1 other item shows "x2".
		int totalCountBox =0;
		foreach (var item in info.rewards)
		{
			var rewardInfo = LPGameData.instance.GetRewardInfo((uint)item.type);
			if(rewardInfo != null)
			{
				LPGameData.ItemInfo itemInfo = LPGameData.instance.GetItemInfo(rewardInfo.itemType);
				if(itemInfo != null)
				{
					if(itemInfo.strType == "Treasurebox")
					{
						totalCountBox += item.amount;
					}
				}
			}
		}

		_labelRewardBox.text = string.Format("x{0}",totalCountBox);

		// The fill is this entry's share of the top score, so 500 of 2000 gives 0.25; a top score
		// of 0 leaves the bar empty instead of dividing by it.
		if (topScore > 0) {
			_progress.value = (float)info.point / topScore;
		} else {
			_progress.value = 0;
		}

		// Ranks 1 to 7 each pick a bar tint; rank 7 and every rank outside 1 to 7 share the last
		// colour.
		switch (info.rank) {
		case 1:
			_imageprogress.color = new Color32 (255, 60, 88, 255);
			break;
		case 2:
			_imageprogress.color = new Color32 (255, 153, 28, 255);
			break;
		case 3:
			_imageprogress.color = new Color32 (255, 211, 10, 255);
			break;
		case 4:
			_imageprogress.color = new Color32 (200, 255, 36, 255);
			break;
		case 5:
			_imageprogress.color = new Color32 (31, 255, 233, 255);
			break;
		case 6:
			_imageprogress.color = new Color32 (106, 82, 255, 255);
			break;
		case 7:
			_imageprogress.color = new Color32 (205, 112, 242, 255);
			break;
		default:
			_imageprogress.color = new Color32 (205, 112, 242, 255);
			break;
		}
		_goLine.SetActive (!isLast);

        // Resetting before the download starts keeps the previous photo from showing while the new
        // one loads.
        SetDefaultTexture();

        DownloadPhoto();
    }

    public void DownloadPhoto()
    {
        if (_photoUrl == string.Empty) return;

        DownLoadUrl.instance.Download(_photo, _photoUrl, _mid);
    }

    void SetDefaultTexture()
    {
        // A texture with an empty name is destroyed and replaced with _defaultTexture; a named
        // texture is left in place.
        if (_photo)
        {
            var tex = _photo.mainTexture;
            if (tex)
            {
                bool isDefTex = tex.name.Length == 0;
                if (isDefTex)
                {
                    Destroy(tex);

                    if (_defaultTexture)
                        _photo.mainTexture = _defaultTexture;
                }
            }
        }
    }
}
