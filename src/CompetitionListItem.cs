using UnityEngine;

/// <summary>
/// 랭킹 전투 리스트 아이템.
/// </summary>
public class CompetitionListItem : LPUIListItem 
{
    /// <summary>
    /// 사진.
    /// </summary>
    public UITexture _photo;

    /// <summary>
    /// 라이벌.
    /// </summary>
    public UITexture _rival;

    /// <summary>
    /// 보내기 버튼.
    /// </summary>
    public GameObject _sendButton;

    /// <summary>
    /// 보상 이미지.
    /// </summary>
    public UITexture _rewardImage;

    /// <summary>
    /// 보상 수량.
    /// </summary>
    public UILabel _rewardCount;

    /// <summary>
    /// 닉네임.
    /// </summary>
    public UISysFontLabel _nick;

    /// <summary>
    /// 랭킹 정보.
    /// </summary>
    public UILabel _rankInfo;

    /// <summary>
    /// 랭킹 아이콘.
    /// </summary>
    public UISprite _rankIcon;

    /// <summary>
    /// 나의 BG.
    /// </summary>
    public GameObject _myBG;

    /// <summary>
    /// 메달 스프라이트.
    /// </summary>
    public UISprite _medal;

    /// <summary>
    /// 랭킹 레이블.
    /// </summary>
    public UILabel _rank;

    /// <summary>
    /// 별 개수.
    /// </summary>
    public UISprite _imageStars;

    /// <summary>
    /// 기본 이미지.
    /// </summary>
    public Texture2D _default;

    /// <summary>
    /// 사진 URL.
    /// </summary>
    private string _photoUrl = string.Empty;

    /// <summary>
    /// MID 정보.
    /// </summary>
    private string _mid = string.Empty;

    /// <summary>
    /// Raises the destroy event.
    /// </summary>
    void OnDestroy()
    {
        this._sendButton = null;
        this._photo = null;
        this._rival = null;
        this._nick = null;
        this._rankInfo = null;
        this._rankIcon = null;
        this._myBG = null; 
        this._rewardImage = null;
        this._rewardCount = null; 
        this._medal = null;
        this._rank = null;
        this._imageStars = null;
        this._default = null;
    }

    /// <summary>
    /// 정보 세팅.
    /// </summary>
    /// <param name="rankInfo">Rank info.</param>
    public void SetInfo(XDRNPCRankingComponent rankInfo, int index)
    {
        // Items are reused across rows, so a pending photo download from the previous row is
        // cancelled before it can land on this one.
        if (!string.IsNullOrEmpty(_photoUrl))
        {
            DownLoadUrl.instance.CancelDownload(_photoUrl, _photo);
        }

        // A non-NPC entry shows the local user's profile; rankInfo.id is not used for it.
        if (!rankInfo.isNPC)
        {
            LPUser user = LPCommon.instance.user._profile;
            // The nickname is ellipsised to a width of 180.
            LPCommon.EllipsisLabel(ref _nick, user._nick, 180);

            this._mid = user._mid;
            this._photoUrl = user._photo;
            this.SetMyImage();
            this._sendButton.SetActive(false);
            this._myBG.SetActive(true);
        }
        else
        {
            LPCommon.EllipsisLabel(ref _nick, LPGameData.instance.GetRivalName((int)rankInfo.id), 180);
            this.SetRivalImage(LPGameData.instance.GetRivalSpriteName((int)rankInfo.id));
            // Clearing the URL keeps the next SetInfo from cancelling a download that never
            // started.
            this._photoUrl = string.Empty;
            this._mid = string.Empty;
            this._sendButton.SetActive(true);
            this._myBG.SetActive(false);
        }  

        // index is the 1-based rank; ranks 1 to 3 use sprites "medal_1" to "medal_3", and from 4
        // on the number is shown.
        if (index < 4)
        {
            this._medal.gameObject.SetActive(true);
            this._medal.spriteName = "medal_" + index;
            this._rank.gameObject.SetActive(false);
        }
        else
        {
            this._rank.text = index.ToString();
            this._rank.gameObject.SetActive(true);
            this._medal.gameObject.SetActive(false);
        }

        this._rankInfo.text = string.Format("x{0}", rankInfo.scoreValue.ToString());
        LPGameData.instance.SetRewardGrade(rankInfo.rewardType, this._imageStars, LPGameData.GradeSize.Medium);
        LPGameData.instance.SetRewardTexture(rankInfo.rewardType, this._rewardImage, false);
        this._rewardCount.text = string.Format("x{0}", rankInfo.rewardAmount.ToString());
    }

    /// <summary>
    /// Sets my image.
    /// </summary>
    private void SetMyImage()
    {
        this._photo.gameObject.SetActive(true);
        this._rival.gameObject.SetActive(false);
        // The default texture goes in first, so a skipped or failed download leaves a placeholder.
        this._photo.mainTexture = this._default;

        // A download starts only when both mid and photo URL are present.
        if (string.IsNullOrEmpty(this._mid) || string.IsNullOrEmpty(this._photoUrl))
        {
            return;
        }

        DownLoadUrl.instance.Download(this._photo, this._photoUrl, this._mid);
    }

    /// <summary>
    /// Sets the rival image.
    /// </summary>
    /// <param name="imageName">Image name.</param>
    private void SetRivalImage(string imageName)
    {
        // An empty name is only logged; the load is still attempted.
        if (string.IsNullOrEmpty(imageName))
        {
            Logger.Log("Image name is empty!!!");
        }
        this._photo.gameObject.SetActive(false);
        this._rival.gameObject.SetActive(true);
        Texture2D tex = LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, imageName) as Texture2D;
        this._rival.mainTexture = tex;
        // Resizes the widget to the loaded texture.
        this._rival.MakePixelPerfect();
    }    
}
