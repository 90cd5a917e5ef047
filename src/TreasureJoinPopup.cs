/*
 * Builds the popup for joining a treasure island. TreasureJoinPopup.SetInfo stores an island type,
 * and UpdateInfo loads that type's title and island art, shows each reward box with its count, and
 * fills the fee, goal, coin and time labels. It then sorts the type's joinable entries and hands
 * them to a draggable list. Row 0 of that list is a random-join row and row i shows the (i-1)th
 * sorted entry; each row is a TreasureJoinListItem set up through its own SetInfo. Each row keeps
 * a reference to the popup, so its Go button can read the fee before asking LobbyUIControl to join
 * one island or a random island of the type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the join list. With index 0 it acts as the random-join row and leaves the island
/// details untouched; other rows show a friend's island with its owner, member count out of 7,
/// progress and remaining time.
/// </summary>
public class TreasureJoinListItem : LPUIListItem
{
    [SerializeField]
    private TreasureJoinPopup _popup;
    [SerializeField]
    private UISprite _bg;
    [SerializeField]
    private UITexture _photo;
    [SerializeField]
    public Texture2D _defaultTexture;
    [SerializeField]
    private GameObject _goOther;
    [SerializeField]
    public UISysFontLabel _nick;
    [SerializeField]
    private UILabel _labelIslandTitle;
    // Current Score / Need Score
    [SerializeField]
    private UILabel _labelClearScore;
    // LeftTime
    [SerializeField]
    private UILabel _labelLeftTime;
    [SerializeField]
    private UILabel _labelUser;
    [SerializeField]
    private GameObject _goFull;
    [SerializeField]
    private UIButton _btnGoto;
    public double _expireTime;
    [SerializeField]
    private GameObject _goFriend;
    [SerializeField]
    private GameObject _goRandom;
    private bool _isRandom;
    [SerializeField]
    private GameObject _goinfo;
    [SerializeField]
    private HorizontalPhotoBox _photobox;
    private bool _showPhoto;

    /// <summary>
    /// Owner's photo URL and id used by DownloadPhoto; an empty URL means nothing is downloaded.
    /// </summary>
    private string _photoUrl = String.Empty;
    private string _mid = String.Empty;
    private long _islandId;
    private double _goal;
    // 트레져 아일랜드 타입
    private int _islandType;
    /// <summary>
    /// Friend ids shown in the photo box; at least two are needed before the photo toggle and the
    /// _goOther marker appear.
    /// </summary>
    private List<string> _lstFriendMid = new List<string>();
    /// <summary>
    /// Set when the island has 7 or more members; it blocks joining and greys the background.
    /// </summary>
    private bool isFull;

    public int clearScore
    {
        set
        {
            // Percentage of the goal reached, clamped to 0..100, and 0 when the goal is not
            // positive; e.g. value 500 with _goal 2000 gives 25. _goal must be assigned before
            // this setter runs, as SetInfo does.
            int percent = Mathf.Clamp((_goal > 0 ? (int)((double)value * 100f / _goal) : 0), 0, 100);
            _labelClearScore.text = string.Format(Localization.Get("lb_treasure_goal_progress"), value.ToString("n0"), percent);
        }
    }
	
    public double expireTime
	{
		get
		{
            return _expireTime;
		}
		set
		{
            // The value is a duration in milliseconds. A nonzero hour or day part selects the
            // hours-and-minutes text, e.g. 5,400,000 ms shows 1 hour 30 minutes; otherwise only
            // minutes are shown. The setter only updates the label.
            TimeSpan span = TimeSpan.FromMilliseconds(value);
            if (span.Hours > 0 || span.Days > 0)
            {
                _labelLeftTime.text = ": " + string.Format(Localization.Get("lb_timeleft_HM"), span.Hours, span.Minutes);
            }
            else
            {
                _labelLeftTime.text = ": " + string.Format(Localization.Get("lb_timeleft_M"), span.Minutes);
            }
		}
	}

    public bool isRandom
    {
        get 
        {
            return _isRandom;
        }
        set
        {
            // Exactly one of the random and friend layouts is visible.
            _isRandom = value;
            _goRandom.SetActive(_isRandom);
            _goFriend.SetActive(!_isRandom);
        }
    }

    public bool showPhoto
    {
        get
        {
            return _showPhoto;
        }
        set
        {
            _showPhoto = value;
            // The _goOther marker appears only in info mode and only when there are at least two
            // friend ids to browse.
            _goOther.SetActive(!_showPhoto && _lstFriendMid.Count > 1);
            _goinfo.SetActive(!_showPhoto);
            _photobox.gameObject.SetActive(_showPhoto);
        }
    }

    public void RemoveAll()
    {
        _photobox.RemoveAll();
    }

    public void UpdatePhoto(List<string> lst)
    {
        // Clears the photo box first so photos from a previous call or from an earlier use of the
        // row do not pile up.
        RemoveAll(); 
        _photobox.SetPhoto(lst, HorizontalPhotoBox.ArrangeType.Seven, HorizontalPhoto.FrameType.White);
    }

    public void OnDestroy()
    {
        RemoveAll();
        if (_lstFriendMid != null)
        {
            _lstFriendMid.Clear();
            _lstFriendMid = null;
        }
        _popup = null;

        _bg = null;
        _photo = null;
        _defaultTexture = null;
        _nick = null;
        _labelIslandTitle = null;
        _labelClearScore = null;
        _labelLeftTime = null;
        _labelUser = null;
        _goFull = null;
        _goFriend = null;
        _goRandom = null;


        _photobox = null;

        _btnGoto = null;
        _goOther = null;
    }

	
    /// <summary>
    /// Resets the photo before a new owner loads. A texture with an empty name is destroyed and
    /// replaced by _defaultTexture; a named texture is left in place.
    /// </summary>
    private void SetDefaultTexture()
    {
        if (_photo)
        {
            Texture texture = _photo.mainTexture;
            if ((bool)texture && texture.name.Length == 0)
            {
                UnityEngine.Object.Destroy(texture);
                if (_defaultTexture)
                {
                    _photo.mainTexture = _defaultTexture;
                }
            }
        }
    }
	
    public void DownloadPhoto()
    {
        // Rows without an owner keep an empty URL and skip the download.
        if (_photoUrl == String.Empty)
        {
            return;
        }

		DownLoadUrl.instance.Download(_photo, _photoUrl, _mid);
    }
	
    public void SetInfo(int index, int type, double goal, LPGameData.IslandSimpleInfo info, TreasureJoinPopup popup)
    {
        Logger.Log("*SetInfo");
        // Clears state left from a previous use of this row. With index 0 the info argument is
        // never read, so it may be null for the random row.
        RemoveAll();
        _popup = popup;

        // The random row is identified only by its position in the list.
        isRandom = (index == 0);
        _goal = goal;
        _islandType = type;
        showPhoto = false;
        SetDefaultTexture();
        isFull = false;
        _bg.color = Color.white;

        if (!isRandom)
        {
            _islandId = info.islandId;
            _labelIslandTitle.text = Localization.Get("lb_treasure_friendisland");

            // A full island hides the count; otherwise the count is shown against 7, e.g. 4
            // members shows "4/7".
            if (info.currentMemberCount >= 7)
            {
                _goFull.SetActive(true);
                _labelUser.gameObject.SetActive(false);
            }
            else
            {
                _goFull.SetActive(false);
                _labelUser.gameObject.SetActive(true);
                _labelUser.text = string.Format("{0}/{1}", info.currentMemberCount, "7");
            }
            _lstFriendMid.Clear();
            _lstFriendMid.AddRange(info.lstFriends);
            LPUser owner  = null;
            // The owner is the island owner when that id is a known friend. Otherwise the first
            // friend stands in and is removed from the photo list, so the same person is not shown
            // twice.
            if (LPGameData.instance._dicFriendsInfo.ContainsKey(info.ownersMid))
            {
                owner =  LPGameData.instance.GetUser(info);
            }
            else if (info.lstFriends.Count > 0)
            {
                owner = LPGameData.instance.GetUser(info.lstFriends[0]);
                _lstFriendMid.RemoveAt(0);
            }
            else
            {
                owner = null;
            }

            if (owner != null)
            {
                _photoUrl = owner._photo;
                _mid = owner._mid;
                DownloadPhoto();
                // The nickname is cut with an ellipsis to fit 140 units.
                LPCommon.EllipsisLabel(ref _nick, owner._nick, 140);
            }
            else
            {
                _nick.text = String.Empty;
                _photoUrl = String.Empty;
                _mid = String.Empty;
            }

            // Both setters only format labels; clearScore relies on the _goal assigned above.
            clearScore = info.gatherPoint;
            expireTime = info.expireTimeStamp;

            if (info.currentMemberCount >= 7)
            {
                isFull = true;
                _bg.color = Color.gray;
            }
            else
            {
                isFull = false;
                _bg.color = Color.white;
            }
            // Runs after the nickname is set, because the title layout measures the nickname's
            // width.
            UpdateTitle();
        }
    }

    IEnumerator _updateTitle()
    {
        // Waits one frame so the labels report sizes for their new text. The nickname and title
        // are then placed as a pair: with nick width 100 and title width 60, width is 160, the
        // nick moves to x=-80 and the title to x=50.
        yield return null;
        _labelIslandTitle.AssumeNaturalSize();
        float width = _nick.textWidth + _labelIslandTitle.width;
        Vector3 pos =_nick.transform.localPosition;
        pos.x = -width / 2f;
        _nick.transform.localPosition = pos;
        pos = _labelIslandTitle.transform.localPosition;
        pos.x = (width -  _labelIslandTitle.width) / 2f;
        _labelIslandTitle.transform.localPosition = pos;
    }

    public void UpdateTitle()
    {
        StartCoroutine("_updateTitle");
    }

    public void OnGoButtonClicked()
    {
        Logger.Log("OnGoButtonClicked");
        // The sound plays on every tap, even when one of the checks below stops the join.
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        // Ignores taps while a network request is pending, so a join is not sent twice.
        if (NetworkController.isWaitingForResponse)
        {
            return;
        }

        if (isFull)
        {
            LPCommonDialog.ShowOkay(Localization.Get("lb_treasure_allreadyfull"));
            return;
        }

        // When the player's current island is not finished, the join is refused with the
        // already-joined message.
        if (!LPCommon.instance.isIslandFinished)
        {
            LPCommonDialog.ShowOkay(Localization.Get("lb_treasure_joinedalready"));
            return;
        }


        // The fee comes from the popup's fee label. When the ship count is below it, both dialog
        // callbacks open the treasure exchange. Without a popup reference this check is skipped.
        if (_popup != null && LPCommon.instance.ship < _popup.fee)
        {
            LPCommonDialog.ShowOkay(Localization.Get("lb_treasure_notenoughship"), LobbyUIControl.instance.OnTreasureExchangeButtonClicked, LobbyUIControl.instance.OnTreasureExchangeButtonClicked);
            return;
        }

        // A friend row joins its own island by id; the random row asks for any island of the
        // stored type.
        if (!isRandom)
        {
            LobbyUIControl.instance.RequestIslandJoin(_islandId);
        }
        else
        {
            Logger.Log("_islandType : " + _islandType);
            LobbyUIControl.instance.RequestRandomTreasureIslandsByType(_islandType);
        }
    }

    public void OnButtonPhoto()
    {
        Logger.Log("OnButtonPhoto");

        // Browsing needs at least two friend ids; with fewer, the row stays as it is.
        if (_lstFriendMid.Count <= 1)
        {
            return;
        }

        // Toggles between the info and photo views, and refills the photo box each time it opens.
        showPhoto = !showPhoto;
        if (showPhoto)
        {
            UpdatePhoto(_lstFriendMid);
        }
    }

}

/// <summary>
/// Popup listing the joinable islands of one treasure island type, together with its rewards, fee,
/// goal and duration.
/// </summary>
public class TreasureJoinPopup : LPCommonPopup
{
    [SerializeField]
    private UITexture _textureTitle;
    [SerializeField]
    private UITexture _textureIsland;
    [SerializeField]
    private GameObject[] _goRewardBox;
    [SerializeField]
    private UILabel[] _labelRewardBox;
    [SerializeField]
    private UILabel _labelRewardCoin;
    [SerializeField]
    private UILabel _labelClearScore;
    [SerializeField]
    private UILabel _labelFee;
    [SerializeField]
    private UILabel _labelTime;

    [SerializeField]
    private UIDraggablePanel2 _dragPanel;
    [SerializeField]
    private GameObject _goNoFriends;

    private List<LPGameData.IslandSimpleInfo> _lstIsland = new List<LPGameData.IslandSimpleInfo>();
    private int _islandType;

    public double rewardCoin
    {
        set
        {
            _labelRewardCoin.text = value.ToString("n0");
        }
    }

    public double clearScore
    {
        set
        {
            _labelClearScore.text = value.ToString("n0");
        }
    }

    public int fee
    {
        get
        {
            // The fee is kept only as label text and parsed back here; the rows' Go button reads
            // it this way.
            return Convert.ToInt32(_labelFee.text);
        }
        set
        {
            _labelFee.text = value.ToString();
        }
    }

    public double totalTime
    {
        set
        {
            // Uses whole total hours, so 90,000,000 ms (25 hours) is shown as 25 hours 0 minutes.
            System.TimeSpan span = TimeSpan.FromMilliseconds(value);
            if (span.Hours > 0 || span.Days > 0)
            {
                _labelTime.text = string.Format(Localization.Get("lb_timeleft_HM"), (int)span.TotalHours, span.Minutes);
            }
            else
            {
                _labelTime.text = string.Format(Localization.Get("lb_timeleft_M"), span.Minutes);
            }
        }
    }

    #region Inherited

    /// <summary>
    /// Base cleanup runs first, then the pooled list rows are removed and references dropped.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        if (_dragPanel != null)
        {
            _dragPanel.RemoveAll();
            _dragPanel = null;
        }
        if (_lstIsland != null)
        {
            _lstIsland.Clear();
            _lstIsland = null;
        }

        _textureTitle = null;
        _textureIsland = null;
        _goRewardBox = null;
        _labelRewardBox = null;
        _labelRewardCoin = null;
        _labelClearScore = null;
        _labelFee = null;
        _labelTime = null;
        _goNoFriends = null;
    }

#endregion




    public void SetInfo(int islandType)
    {
        // Stores the type before UpdateInfo, which builds every asset name and data lookup from
        // it.
        _islandType = islandType;
        UpdateInfo();
    }

    public void UpdateInfo()
    {
        string lang = String.Empty;
        // Only Japanese gets its own title art; every other language, including the default case,
        // uses "EN".
        switch (LPLocalization.LPLanguage)
        {
            case SystemLanguage.Japanese:
                lang = "JP";
                break;
            case SystemLanguage.Chinese:
                lang = "EN";
                break;
            case SystemLanguage.Thai:
                lang = "EN";
                break;
            case SystemLanguage.Korean:
                lang = "EN";
                break;
            case SystemLanguage.English:
                lang = "EN";
                break;
            default:
                lang = "EN";
                break;
        }

        if (string.IsNullOrEmpty(lang))
        {
            lang = "EN";
        }

        // Asset names are built from the type, e.g. type 3 in Japanese loads Island_name_03_JP and
        // TreasureIsland_003.
        _textureTitle.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.IMAGEDATA, string.Format("Island_name_{0:00}_{1}", _islandType, lang)) as Texture2D;
        _textureTitle.MakePixelPerfect();
        _textureIsland.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.IMAGEDATA, string.Format("TreasureIsland_{0:000}", _islandType)) as Texture2D;

        // Each of reward boxes 1..5 is shown only when its count is positive, labelled "x{count}";
        // box 0 is hidden on every update.
        LPGameData.IslandInfo info = LPGameData.instance.GetIslandInfoByType(_islandType);
        // box 안보이는 처리
        _goRewardBox[0].SetActive(false);
        // 금궤
        if (info.goldCount > 0)
        {
            _goRewardBox[1].SetActive(true);
            _labelRewardBox[1].text = string.Format("x{0}", info.goldCount);
        }
        else
        {
            _goRewardBox[1].SetActive(false);
        }
        // 은궤
        if (info.silverCount > 0)
        {
            _goRewardBox[2].SetActive(true);
            _labelRewardBox[2].text = string.Format("x{0}", info.silverCount);
        }
        else
        {
            _goRewardBox[2].SetActive(false);
        }
        // 동궤
        if (info.bronzeCount > 0)
        {
            _goRewardBox[3].SetActive(true);
            _labelRewardBox[3].text = string.Format("x{0}", info.bronzeCount);
        }
        else
        {
            _goRewardBox[3].SetActive(false);
        }
        // 돌궤
        if (info.stoneCount > 0)
        {
            _goRewardBox[4].SetActive(true);
            _labelRewardBox[4].text = string.Format("x{0}", info.stoneCount);
        }
        else
        {
            _goRewardBox[4].SetActive(false);
        }
        // 나무궤
        if (info.woodCount > 0)
        {
            _goRewardBox[5].SetActive(true);
            _labelRewardBox[5].text = string.Format("x{0}", info.woodCount);
        }
        else
        {
            _goRewardBox[5].SetActive(false);
        }

        // Visible boxes are stacked bottom-up from (183, -123), 50 units apart, in reverse index
        // order. For example, if only boxes 1 and 5 show, box 5 sits at y=-123 and box 1 at y=-73.
        // Hidden boxes take no slot.
        Vector3 pos = new Vector3(183f, -123f);
        for (int i = 5; i >= 0; i--)
        {
            if (_goRewardBox[i].activeSelf)
            {
                _goRewardBox[i].transform.localPosition = pos;
                pos.y += 50f;
            }
        }

        rewardCoin = info._totalCoin;
        clearScore = info._goal;
        fee = info._requiredShip;
        totalTime = info._totalTime;

        // Copies the entries into this list, so sorting does not reorder info._listSimpleInfo.
        _lstIsland.Clear();
        _lstIsland.AddRange(info._listSimpleInfo);
        _lstIsland.Sort(CompareFunc);

        // The no-friends notice appears when there are no entries, though the random row is still
        // listed.
        _goNoFriends.SetActive(_lstIsland.Count <= 0);

        // Clears old rows, resets the scroll position and clip offset, and draws the list panel
        // one depth above the popup.
        _dragPanel.RemoveAll();
        _dragPanel.transform.localPosition = new Vector3(0f, -265f, 0f);
        _dragPanel.panel.depth = _panel.depth + 1;
        _dragPanel.panel.clipOffset = new Vector2(0f, 0f);

        Logger.Log("_lstIsland.Count : " + _lstIsland.Count);
        // One extra row is created for the random entry. With 3 islands there are 4 rows: row 0 is
        // random with null info, and row i shows _lstIsland[i-1]. The callback captures info, so
        // every row uses this type's goal.
        _dragPanel.Init(_lstIsland.Count + 1, delegate(LPUIListItem item, int index)
        {
            Logger.Log("index : " + index);

            if (index == 0)
            {
                TreasureJoinListItem act = (TreasureJoinListItem)item;
                act.SetInfo(index, info._islandType, info._goal, null, this);
            }
            else if (index > 0 && index <= _lstIsland.Count)
            {
                TreasureJoinListItem act = (TreasureJoinListItem)item;
                act.SetInfo(index, info._islandType, info._goal, _lstIsland[index - 1], this);
            }

        }, null);
    }


    /// <summary>
    /// Full islands (7 or more members) sort before the others; within the same group, the earlier
    /// expireTimeStamp comes first. The same object, nulls and equal stamps compare as 0. For
    /// example, a with 7 members and b with 5 returns -1.
    /// </summary>
    public int CompareFunc(LPGameData.IslandSimpleInfo a, LPGameData.IslandSimpleInfo b)
    {
        if (a != b && a != null && b != null)
        {
            if (a.currentMemberCount >= 7 && b.currentMemberCount < 7)
            {
                return -1;
            }
            else if (a.currentMemberCount < 7 && b.currentMemberCount >= 7)
            {
                return 1;
            }
            else if (a.expireTimeStamp > b.expireTimeStamp)
            {
                return 1;
            }
            else if (a.expireTimeStamp < b.expireTimeStamp)
            {
                return -1;
            }
        }

        return 0;
    }

#region Button Action

    public void OnInfoButtonClicked()
    {
        Logger.Log("OnInfoButtonClicked");
        LobbyUIControl.instance._popupMgr.ShowTreasureBoxInfoPopup(null);
    }

    public void OnCloseButtonClicked()
    {
        Logger.Log("OnCloseButtonClicked");
        // Registers a callback that refreshes the lobby UI state if the lobby control still
        // exists, then starts the close.
        SetDelegate(delegate ()
        {
            if (LobbyUIControl.instance)
            {
                LobbyUIControl.instance.UpdateUIState();
            }
        }, false);
        OnClosePopupButtonClicked();
    }

    public void OnCoinButtonClicked()
    {
        // Only logs.
        Logger.Log("OnShipButtonClicked");
    }

    public void OnButtonTreasureBox()
    {
        Logger.Log("OnButtonTreasureBox");
        // Lobby input is disabled and the UI state reset when the treasure box popup opens.
        LobbyUIControl.instance.SetEnableInput(false);
        LobbyUIControl.instance._popupMgr.ShowTreasureBoxPopup();
        LobbyUIControl.instance.uiState = UIState.None;
    }

    public void OnPlaySound()
    {
        Logger.Log("OnPlaySound");
        // Disables lobby input as well as playing the confirm sound.
        LobbyUIControl.instance.SetEnableInput(false);
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
    }

    public void OnButtonHelp()
    {
        //  도움말 팝업 출력

        LobbyUIControl.instance._popupMgr.ShowTreasureRewardInfoPopup(_islandType);
    }

#endregion
}
