/*
 * Drives the lobby popup for one treasure island: its name and island images, time left, score
 * progress with a boat marker, grade thresholds, the player's rank and three level buttons joined
 * by roads. Each SetInfo overload takes a different server response but follows the same steps. It
 * stores the island id, type and expiry, then builds roads and textures. UpdateLevelPoint must run
 * before UpdateLevel and before currentScore is set, because it fills levelA..levelC and
 * _clearScore, which both of those use. UpdateLevel also rewrites the shared Treasure PlayInfo,
 * which GotoNext later reads to animate the road and possibly start the next level. RemoveAll or
 * Init must clear the lists and dictionary before the popup is filled again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class TreasureMainPopup : LPCommonPopup
{
    [SerializeField]
    UITexture                       _imageName;
    [SerializeField]
    TimeChecker                     _timeLeft;
    [SerializeField]
    List<RoadData>                  _lstRoad = new List<RoadData>();
    [SerializeField]
    UIProgressBar                   _progress;
    [SerializeField]
    UILabel                         _labelProgress;
    /// <summary>
    /// Goal score taken from the island info. It divides currentScore to get progress, and stays 0
    /// when the island info was missing, which keeps progress at 0.
    /// </summary>
    int                 _clearScore;
    int                 _currentScore;
    public float progress
    {
        get { return _progress.value; }
        // Clamps to the 0..1 range a progress bar expects, so callers may pass any float.
        set { _progress.value = Mathf.Clamp01(value); }
    }
    public int currentScore
    {
        get { return _currentScore; }
        set
        {
            _currentScore = value;
            // Both numbers use thousands separators. The [F0F000] colour tag tints the "/ goal"
            // part of the label.
            _labelProgress.text = string.Format("{0} [F0F000]/ {1}", _currentScore.ToString("n0"), _clearScore.ToString("n0"));
            // Guards against dividing by zero. Example: score 1500 with goal 3000 gives p = 0.5.
            float p = (_clearScore > 0) ? (float)_currentScore / (float)_clearScore : 0;
            progress = Mathf.Clamp01(p);
            // The boat position uses p before clamping, so with p = 0.5 its x is 20 + 0.5 * 509 =
            // 274.5. A score above the goal places it past x 529.
            _goBoat.transform.localPosition = new Vector3(20f + p * 509f, 6.5f, 0f);
        }
    }

    [SerializeField]
    HorizontalRoadController        _roadControl;
    [SerializeField]
    UITexture                       _textureIsland;
    [SerializeField]
    UILabel[]                       _labelGold;
    [SerializeField]
    UILabel[]                       _labelSilver;
    [SerializeField]
    UILabel[]                       _labelBronze;
    [SerializeField]
    UILabel                         _labelRewardCoin;
    [SerializeField]
    UILabel                         _labelRewardBoxes;
    [SerializeField]
    UISprite                        _imageRank;
    [SerializeField]
    UILabel                         _labelRank;
    [SerializeField]
    GameObject                      _goBoat;
    [SerializeField]
    GameObject                      _goPublic;
    [SerializeField]
    UIButton                        _buttonClose;
    [SerializeField]
    Transform                       _buttonTrans;
    //-------------------------------------------------------------------
    List<XDRTreasureIslandRankInfo> _lstRank = new List<XDRTreasureIslandRankInfo>();
    /// <summary>
    /// Maps member id to last activity level id; it is filled by SetInfo and handed to the rank
    /// popup. Dictionary.Add throws on a key already present, so this must be cleared through
    /// RemoveAll before another SetInfo.
    /// </summary>
    Dictionary<string, uint>        _membersLastActivityLevelId = new Dictionary<string, uint>();

    /// <summary>
    /// Write-only label setters. Index 0, 1 and 2 hold grades A, B and C, filled from
    /// GetGradeInfo(0..2).
    /// </summary>
    public int scoreGoldA    { set { _labelGold[0].text = value.ToString(); } }
    public int scoreGoldB    { set { _labelGold[1].text = value.ToString(); } }
    public int scoreGoldC    { set { _labelGold[2].text = value.ToString(); } }
    public int scoreSilverA  { set { _labelSilver[0].text = value.ToString(); } }
    public int scoreSilverB  { set { _labelSilver[1].text = value.ToString(); } }
    public int scoreSilverC  { set { _labelSilver[2].text = value.ToString(); } }
    public int scoreBronzeA  { set { _labelBronze[0].text = value.ToString(); } }
    public int scoreBronzeB  { set { _labelBronze[1].text = value.ToString(); } }
    public int scoreBronzeC  { set { _labelBronze[2].text = value.ToString(); } }
    public double rewardCoin { set { _labelRewardCoin.text = string.Format("x{0}", value.ToString("n0")); } }
    public int rewardBoxes   { set { _labelRewardBoxes.text = string.Format("x{0}", value.ToString()); } }

    /// <summary>
    /// Road, angle and button slots are indexed by level offset from levelA. Slot i belongs to
    /// level levelA + i, so only three levels can be placed.
    /// </summary>
    Vector2[]       _roadPos        = new Vector2[3] { new Vector2(-62f, 6f), new Vector2(-7, -50f),new Vector2(53f, 6f) };
    Vector3[]       _roadAngle      = new Vector3[3] { new Vector3(0f,0f,44f),new Vector3(0f,0f,0f), new Vector3(0f,0f,-46f) };
    Vector2[]       _buttonPos      = new Vector2[3] { new Vector2(6f, 86f), new Vector2(-114f, -30f), new Vector2(115f, -30f) };
    /// <summary>
    /// Appended to by UpdateLevel and never cleared there, so RemoveAllButtons must empty it first
    /// or buttons accumulate.
    /// </summary>
    List<LevelData> _lstButtonData  = new List<LevelData>();
    /// <summary>
    /// Pooled button objects acquired in SetInfo. It may hold fewer entries than _lstButtonData
    /// when the pool returns null.
    /// </summary>
    List<TreasureLevel> _lstButton  = new List<TreasureLevel>();
    double          _islandId;
    int             _islandType;

    /// <summary>
    /// First, middle and last level indices of the island, taken from grade _index values. They
    /// stay unchanged when a grade info is missing.
    /// </summary>
    int             levelA, levelB, levelC;
    /// <summary>
    /// Offset of the unlocked or current level from levelA, computed in UpdateLevel and passed to
    /// the rank popup.
    /// </summary>
    int             curPos;

    void Start()
    {
        EventDelegate.Set(_buttonClose.onClick, OnCloseButtonClicked);
    }

    public override void OnDestroy()
    {
        // RemoveAll runs before the field references are nulled, because it still uses
        // _roadControl and the button lists.
        base.OnDestroy();
        RemoveAll();
        _imageName = null;
        _timeLeft = null;
        _progress = null;
        _labelProgress = null;
        _roadControl = null;
        _textureIsland = null;
        _labelRewardCoin = null;
        _labelRewardBoxes = null;
        _imageRank = null;
        _labelRank = null;
        _goBoat = null;
        _buttonClose = null;
        _buttonTrans = null;
        _roadPos = null;
        _roadAngle = null;
        _buttonPos = null;
        _goPublic = null;
        _labelGold = null;
        _labelSilver = null;
        _labelBronze = null;
    }

    public int minLevel { get { return levelA; } }

    public override void ShowPopup(Action completed = null, float completedDelay = 0)
    {
        base.ShowPopup(completed, completedDelay);
        Speaker.instance.PlayMusic(SoundTags.BGM_IslandLobby);
    }

    public void UpdateIslandTexture()
    {
        // The island type is zero-padded to three digits, so type 5 loads "TreasureIsland_005". A
        // loaded asset that is not a Texture2D becomes null through the as cast.
        _textureIsland.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.IMAGEDATA, string.Format("TreasureIsland_{0:000}", _islandType)) as Texture2D;
        // Resizes the widget to the newly loaded texture's size.
        _textureIsland.MakePixelPerfect();
    }

    public void UpdateLevelPoint(LPGameData.IslandInfo info)
    {
        // A null info leaves every label and level index unchanged and only zeroes the goal.
        if (info != null)
        {
            rewardCoin   = info._totalCoin;
            rewardBoxes  = info.totalBoxCount;

            LPGameData.IslandGradeInfo gradeA = info.GetGradeInfo(0);
            if (gradeA != null)
            {
                scoreGoldA   = gradeA._gold;
                scoreSilverA = gradeA._silver;
                scoreBronzeA = gradeA._bronze;
                levelA       = gradeA._index;
            }
            LPGameData.IslandGradeInfo gradeB = info.GetGradeInfo(1);
            if (gradeB != null)
            {
                scoreGoldB   = gradeB._gold;
                scoreSilverB = gradeB._silver;
                scoreBronzeB = gradeB._bronze;
                levelB       = gradeB._index;
            }
            LPGameData.IslandGradeInfo gradeC = info.GetGradeInfo(2);
            if (gradeC != null)
            {
                scoreGoldC   = gradeC._gold;
                scoreSilverC = gradeC._silver;
                scoreBronzeC = gradeC._bronze;
                levelC       = gradeC._index;
            }
            // The goal is truncated to int here and then serves as the progress divisor in
            // currentScore.
            _clearScore = (int)info._goal;
        }
        else
        {
            _clearScore = 0;
            Logger.LogError("Unknown IslandType : " + _islandType);
        }
    }

    public void UpdateLevel(LPGameData.IslandInfo info, Dictionary<uint, uint> dict)
    {
        Logger.Log("UpdateMedal");
        // Starts one below the first level. If no level has a medal entry, lastLv + 1 points at
        // levelA.
        double lastLv = levelA - 1;
        // Levels are visited in ascending order, so lastLv ends as the highest level found in
        // dict. Example: levelA 10, levelC 12, dict holds 10 and 11, so lastLv = 11.
        for (double i = levelA; i <= levelC; i++)
        {
            LevelData data = new LevelData();
            float value     = GetValue(i);
            // Slot index is i - levelA, so a range wider than three levels would index past the
            // three fixed positions.
            data.pos        = _buttonPos[(int)i - levelA];
            data.level      = (int)i;
            data.spriteName = "stage_disable";
            data.depth      = 8;
            data.value      = value;
            if (dict.ContainsKey((uint)i))
            {
                int medal = (int)dict[(uint)i];
                // A level present in dict gets its medal through SetInfo, which may replace the
                // disabled defaults set above.
                data.SetInfo((int)i, medal);
                lastLv = i;
            }
            _lstButtonData.Add(data);
        }

        LPCommon.PlayInfo playInfo = LPCommon.instance.playInfo[GameMode.Treasure];
        // A level was just cleared, and it is the highest one with a medal, so the following level
        // is newly unlocked. With lastLv = 11 this sets lastUnlockLevel = 12, and GotoNext then
        // animates from lastLevel to it.
        if (playInfo.isCompleteLevel && playInfo.lastLevel == lastLv)
        {
            playInfo.lastUnlockLevel = (int)lastLv + 1;
        }
        else
        {
            // Otherwise there is no unlock animation. The player's current level becomes lastLv +
            // 1, and -1 marks "nothing to unlock".
            playInfo.lastLevel = (int)lastLv + 1;
            playInfo.lastUnlockLevel = -1;
        }
        // The selected level is chosen in this order: the start map id if it lies on this island,
        // then lastLevel if it does, else the island's last level.
        if (LPCommon.instance.startGameInfo.mapID >= levelA && LPCommon.instance.startGameInfo.mapID <= levelC)
        {
            playInfo.selectLevel = LPCommon.instance.startGameInfo.mapID;
        }
        else if (playInfo.lastLevel >= levelA && playInfo.lastLevel <= levelC)
        {
            playInfo.selectLevel = playInfo.lastLevel;
        }
        else
        {
            playInfo.selectLevel = levelC;
        }
        Logger.Log("lastUnlockLevel  : " + playInfo.lastUnlockLevel + ", lastLevel : " + playInfo.lastLevel);
        // Example: lastUnlockLevel 12 with levelA 10 gives curPos 2. When there is no unlock,
        // lastLevel is used instead.
        curPos = ( playInfo.lastUnlockLevel != -1 ? playInfo.lastUnlockLevel : playInfo.lastLevel) - levelA;
        Logger.Log("curPos  : " + curPos);
    }

    public void UpdateRank(List<XDRTreasureIslandRankInfo> leaderBoard)
    {
        // Keeps a private copy, so later changes to the response list do not alter the rank data
        // passed to other popups.
        if (_lstRank.Count > 0)
            _lstRank.Clear();
        _lstRank.AddRange(leaderBoard);

        // Both rank widgets start hidden and stay hidden when the local player is not in the
        // leaderboard.
        _labelRank.gameObject.SetActive(false);
        _imageRank.gameObject.SetActive(false);

        foreach (XDRTreasureIslandRankInfo d in _lstRank)
        {
            if (LPCommon.instance.isMIDMine(d.mid))
            {
                _imageRank.gameObject.SetActive(true);
                // Ranks 0, 1 and 2 use the sprites medal_0..medal_2. Any other rank shows a star
                // sprite with the number in the label.
                if (d.rank < 3)
                {
                    _imageRank.spriteName = string.Format("medal_{0}", d.rank);
                }
                else
                {
                    _imageRank.spriteName   = "level_start_rank_info_star_me";
                    _labelRank.gameObject.SetActive(true);
                    _labelRank.text         = d.rank.ToString();
                }
                _imageRank.MakePixelPerfect();
                // Only the first entry belonging to the local player is shown.
                break;
            }
        }
    }

    public void SetRoads()
    {
        // Three roads with fixed position, angle and width are rebuilt on each call. The
        // controller's old roads are removed first, so repeated calls do not stack them.
        _lstRoad.Clear();
        for (int i = 0; i < 3; ++i)
        {
            RoadData data   = new RoadData();
            data.category   = 0;
            data.pos        = _roadPos[i];
            data.prefix     = "TreasureIsland_road";
            data.width      = 174;
            data.angle      = _roadAngle[i];
            _lstRoad.Add(data);
        }
        _roadControl.RemoveAll();
        foreach (RoadData data in _lstRoad)
        {
            // Each road is drawn from the lobby pool slot reserved for treasure roads.
            _roadControl.AddRoad(data, NewLobbyControl.indexer.TreasureRoad);
        }
    }

    public void CheckGotoNext()
    {
        Logger.Log("CheckGotoNext isCompleteTreasure : " + LPCommon.instance.isCompleteTreasure + ", gotoNextTreasure : " + LPCommon.instance.gotoNextTreasure);
        // Runs only after a treasure level was completed. The flags are reset right after GotoNext
        // is started, so a second call does not replay the move. GotoNext has already copied the
        // PlayInfo values it needs.
        if (LPCommon.instance.isCompleteTreasure)
        {
            GotoNext();
            LPCommon.PlayInfo curInfo   = LPCommon.instance.playInfo[GameMode.Treasure];
            curInfo.isCompleteLevel     = false;
            curInfo.isLevelGiftsReceived= false;
            curInfo.gotoNextLevel       = false;
        }
        // Sets the road fill at once to the last treasure level's position. GotoNext's delayed
        // move later advances it from there.
        _roadControl.value = GetValue(LPCommon.instance.lastTreasure);
    }

    public void Init()
    {
        RemoveAll();
        _islandType         = 0;
        // Setting currentScore updates the label, the bar and the boat. This keeps the old
        // _clearScore until the next SetInfo, and the bar shows 0 either way.
        currentScore        = 0;
        _timeLeft.expiredTime = 0;
        _imageName.mainTexture = null;
        _roadControl.value  = 0;
        LobbyUIControl.instance._popupMgr.treasureIslandPopup.SetDelegate(null);
    }

    public void CheckPrivate()
    {
        Logger.Log("CheckPrivate");
        _goPublic.SetActive(false);
        // The public button appears only when the stored private island id equals this island's
        // id. Convert.ToInt64 throws on a stored value that is not numeric.
        string strID = PlayerPrefs.GetString("PrivateIslandID",string.Empty);
        Logger.Log("strID : " + strID + ", _islandId : " + _islandId);
        if (!string.IsNullOrEmpty(strID))
        {
            Logger.Log("strID : " + strID);
            long playerPrefsIslandID = Convert.ToInt64(strID);
            if (playerPrefsIslandID == _islandId)
            {
                _goPublic.SetActive(true);
            }
        }
    }

    public void UpdateName(int islandType)
    {
        string lang = string.Empty;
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
            default: lang = "EN"; break;
        }
        if (string.IsNullOrEmpty(lang))
        {
            lang = "EN";
        }
        // Example: type 3 in Japanese loads "Island_name_03_JP"; the type is padded to two digits.
        _imageName.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.IMAGEDATA, string.Format("Island_name_{0:00}_{1}", islandType, lang)) as Texture2D;
        _imageName.MakePixelPerfect();
    }

    /// <summary>
    /// Unlike the other overloads, this one ends with CheckGotoNext, which may start the unlock or
    /// next-level animation instead of only setting the road fill.
    /// </summary>
    public void SetInfo(RES_TreasureIslandDetailInfo msg)
    {
        Logger.Log("SetInfo islandTypeId : " + msg.islandTypeId);
        Logger.Log("1");
        _islandId = msg.id;
        _islandType = (int)msg.islandTypeId;
        _timeLeft.expiredTime = msg.expireTimeStamp;
        Logger.Log("2");
        UpdateName(_islandType);
        Logger.Log("3");
        // May return null; UpdateLevelPoint then logs the type and zeroes the goal.
        LPGameData.IslandInfo isInfo = LPGameData.instance.GetIslandInfoByType(_islandType);
        foreach (string mid in msg.membersLastActivityLevelId.Keys)
        {
            _membersLastActivityLevelId.Add(mid, msg.membersLastActivityLevelId[mid]);
        }
        Logger.Log("4");
        SetRoads();
        Logger.Log("5");
        UpdateIslandTexture();
        Logger.Log("6");
        UpdateLevelPoint(isInfo);
        Logger.Log("7");
        UpdateLevel(isInfo, msg.medals);
        Logger.Log("8");
        UpdateRank(msg.leaderBoard);
        Logger.Log("9");
        CheckPrivate();
        Logger.Log("10");
        // Set after UpdateLevelPoint so the progress uses this island's goal rather than a stale
        // one.
        currentScore    = (int)msg.currentTotalPoint;
        foreach (LevelData d in _lstButtonData)
        {
            // A null from the pool skips that level, so its button is missing and GetLevel returns
            // null for it.
            GameObject go = (GameObject)NewLobbyControl.instance.flyweights.Acquire((int)NewLobbyControl.indexer.TreasureLevel);
            if (go == null)
            {
                continue;
            }
            TreasureLevel cb = go.GetComponent<TreasureLevel>();
            // Each button is parented under _buttonTrans and keeps this popup as its owner, for
            // callbacks such as RequestPlayLevelMain.
            cb.Init(d, _buttonTrans, this);
            _lstButton.Add(cb);
        }
        Logger.Log("11");
        CheckGotoNext();
        Logger.Log("SetInfo End");
    }

    public void SetInfo(RES_TreasureIslandCreate msg)
    {
        Logger.Log("SetInfo islandTypeId : " + msg.islandTypeId);
        _islandId = msg.islandId;
        _islandType = (int)msg.islandTypeId;
        _timeLeft.expiredTime = msg.expireTimeStamp;
        UpdateName(_islandType);
        LPGameData.IslandInfo isInfo = LPGameData.instance.GetIslandInfoByType(_islandType);
        foreach (string mid in msg.membersLastActivityLevelId.Keys)
        {
            _membersLastActivityLevelId.Add(mid, msg.membersLastActivityLevelId[mid]);
        }
        SetRoads();
        UpdateIslandTexture();
        UpdateLevelPoint(isInfo);
        UpdateLevel(isInfo, msg.medals);
        UpdateRank(msg.leaderBoard);
        CheckPrivate();
        currentScore    = (int)msg.currentTotalPoint;
        foreach (LevelData d in _lstButtonData)
        {
            GameObject go = (GameObject)NewLobbyControl.instance.flyweights.Acquire((int)NewLobbyControl.indexer.TreasureLevel);
            if (go == null)
            {
                continue;
            }
            TreasureLevel cb = go.GetComponent<TreasureLevel>();
            cb.Init(d, _buttonTrans, this);
            _lstButton.Add(cb);
        }
        // Jumps straight to the last treasure level's road position without any unlock animation.
        _roadControl.value = GetValue(LPCommon.instance.lastTreasure);
    }

    public void SetInfo(RES_TreasureIslandJoin msg)
    {
        Logger.Log("SetInfo islandTypeId : " + msg.islandTypeId);
        _islandId = msg.islandId;
        _islandType = (int)msg.islandTypeId;
        _timeLeft.expiredTime = msg.expireTimeStamp;
        UpdateName(_islandType);
        LPGameData.IslandInfo isInfo = LPGameData.instance.GetIslandInfoByType(_islandType);
        foreach (string mid in msg.membersLastActivityLevelId.Keys)
        {
            _membersLastActivityLevelId.Add(mid, msg.membersLastActivityLevelId[mid]);
        }
        SetRoads();
        UpdateIslandTexture();
        UpdateLevelPoint(isInfo);
        UpdateLevel(isInfo, msg.medals);
        UpdateRank(msg.leaderBoard);
        CheckPrivate();
        currentScore    = (int)msg.currentTotalPoint;
        foreach (LevelData d in _lstButtonData)
        {
            GameObject go = (GameObject)NewLobbyControl.instance.flyweights.Acquire((int)NewLobbyControl.indexer.TreasureLevel);
            if (go == null)
            {
                continue;
            }
            TreasureLevel cb = go.GetComponent<TreasureLevel>();
            cb.Init(d, _buttonTrans, this);
            _lstButton.Add(cb);
        }
        _roadControl.value = GetValue(LPCommon.instance.lastTreasure);
    }

    public void SetInfo(RES_RandomTreasureIslandsByType msg)
    {
        Logger.Log("SetInfo islandTypeId : " + msg.islandTypeId);
        _islandId = msg.islandId;
        _islandType = (int)msg.islandTypeId;
        _timeLeft.expiredTime = msg.expireTimeStamp;
        UpdateName(_islandType);
        LPGameData.IslandInfo isInfo = LPGameData.instance.GetIslandInfoByType(_islandType);
        foreach (string mid in msg.membersLastActivityLevelId.Keys)
        {
            _membersLastActivityLevelId.Add(mid, msg.membersLastActivityLevelId[mid]);
        }
        SetRoads();
        UpdateIslandTexture();
        UpdateLevelPoint(isInfo);
        UpdateLevel(isInfo, msg.medals);
        UpdateRank(msg.leaderBoard);
        CheckPrivate();
        currentScore    = (int)msg.currentTotalPoint;
        foreach (LevelData d in _lstButtonData)
        {
            GameObject go = (GameObject)NewLobbyControl.instance.flyweights.Acquire((int)NewLobbyControl.indexer.TreasureLevel);
            if (go == null)
            {
                continue;
            }
            TreasureLevel cb = go.GetComponent<TreasureLevel>();
            cb.Init(d, _buttonTrans, this);
            _lstButton.Add(cb);
        }
        _roadControl.value = GetValue(LPCommon.instance.lastTreasure);
    }

    public void OnInfoButtonClicked()
    {
        Logger.Log("OnInfoButtonClicked");
        // Clicks are ignored while a network request is still pending.
        if (NetworkController.isWaitingForResponse)
        {
            return;
        }
        LobbyUIControl.instance._popupMgr.ShowTreasureRewardInfoPopup(_islandType);
    }

    public void OnPublicButtonClicked()
    {
        Logger.Log("OnPublicButtonClicked");
        if (NetworkController.isWaitingForResponse)
        {
            return;
        }
        // A confirmation dialog is shown first; null is passed as its second callback.
        LPCommonDialog.ShowOkay
            (Localization.Get("lb_treasure_gotopublic"),
            () =>
            {
                REQ_TreasureIslandMakePublic req = new REQ_TreasureIslandMakePublic();
                req.islandId = (long)_islandId;
                NetworkController.instance.HttpAsyncCall(req);

                LPPopupController.instance.AddNextOnRes(req, msg =>
                    {
                        // Storing "0" means CheckPrivate will no longer match this island, so the
                        // public button stays hidden on later visits.
                        PlayerPrefs.SetString("PrivateIslandID", "0");
                        _goPublic.SetActive(false);
                    }
                );
            }
            , null
            );
    }

    public void OnCloseButtonClicked()
    {
        Logger.Log("OnCloseButtonClicked");
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);

        // Lobby UI state and music are restored only after every open popup has finished closing.
        LobbyUIControl.instance._popupMgr.CloseAllEnablePopup(() =>
        {
            // Unity object check; the lobby UI may already be destroyed when the close callback
            // runs.
            if (LobbyUIControl.instance)
            {
                LobbyUIControl.instance.uiState = UIState.TopNBottom;
            }
            Speaker.instance.PlayMusic(SoundTags.LobbyMusic);
        });
    }

    public void OnRankButtonClicked()
    {
        Logger.Log("OnShipButtonClicked");
        LobbyUIControl.instance._popupMgr.ShowTreasureRankPopup(_islandType, currentScore, curPos, _lstRank, _membersLastActivityLevelId);
    } 

    public void OnPlaySound()
    {
        Logger.Log("OnPlaySound");
        // Input is disabled here and not re-enabled by this method.
        LobbyUIControl.instance.SetEnableInput(false);
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
    }

    public void RequestPlayLevelMain(int level)
    {
        LobbyUIControl.instance.SetEnableInput(false);
        LPCommon.instance.playInfo[GameMode.Normal].isLastLevel    = false;
        LPCommon.instance.playInfo[GameMode.Event].isLastLevel     = false;
        // Marks the Treasure play as the island's last level only when the level is levelC, and
        // clears the same flag in the other two modes.
        LPCommon.instance.playInfo[GameMode.Treasure].isLastLevel  = (level == levelC);
        REQ_TreasureIslandPlayLevelMain req = new REQ_TreasureIslandPlayLevelMain();
        // The level is sent as a 16-bit id.
        req.levelId = (ushort)level;
        NetworkController.instance.HttpAsyncCall(req);
        LPPopupController.instance.AddNextOnRes(
            req,
            msg =>
            {
                RES_TreasureIslandPlayLevelMain res = msg as RES_TreasureIslandPlayLevelMain;
                // Only a response of the expected type opens the level popup; anything else is
                // ignored.
                if (res != null)
                {
                    LobbyUIControl.instance.ShowLevelMainPopup(res, _lstRank);
                }
            }
        );
    }

    public void OnButtonTreasureBox()
    {
        Logger.Log("OnButtonTreasureBox");
        LobbyUIControl.instance._popupMgr.ShowTreasureBoxPopup(null);
        // Sets the lobby UI state to None while the box popup is open.
        LobbyUIControl.instance.uiState = UIState.None;
    }

    public void OnButtonTreasureList()
    {
        Logger.Log("OnButtonTreasureBox");
        LobbyUIControl.instance.SetEnableInput(false);

        REQ_TreasureIslandLobbyInfo req = new REQ_TreasureIslandLobbyInfo();
        NetworkController.instance.HttpAsyncCall(req);
        LPPopupController.instance.AddNextOnRes(
            req,
            msg =>
            {
                // Once the lobby info response arrives, all popups close and the island popup is
                // reopened for the same island type.
                LobbyUIControl.instance._popupMgr.CloseAllEnablePopup(() =>
                {
                LobbyUIControl.instance._popupMgr.ShowTreasureIslandPopup(_islandType);
                });
            }
        );
    }

    public void RemoveAll()
    {
        _lstRank.Clear();
        _lstRoad.Clear();
        _membersLastActivityLevelId.Clear();
        _roadControl.RemoveAll();
        RemoveAllButtons();
        StopCoroutine("_moveLevel");
        StopCoroutine("_moveStage");
    }

    public void RemoveAllButtons()
    {
        // Returning buttons to the pool is skipped when the lobby controller or its pool no longer
        // exists. Both lists are still cleared afterwards.
        if (NewLobbyControl.instance && NewLobbyControl.instance.flyweights)
        {
            foreach (TreasureLevel cb in _lstButton)
            {
                // Unity null check that skips buttons already destroyed.
                if (cb)
                {
                    NewLobbyControl.instance.flyweights.Release(cb.gameObject);
                }
            }
        }
        _lstButton.Clear();
        _lstButtonData.Clear();
    }

    public float GetValue(double level)
    {
        // Maps a level to a road fill fraction. Example with levelA 10 and levelC 12: level 10 or
        // below gives 0, 11 gives 0.333, 12 gives 0.667, and 13 or above gives 1.
        if (level <= levelA)
        {
            return 0;
        }
        else if (level > levelC)
        {
            return 1;
        }
        else
        {
            float result = 0;
            // Divides by 3 because the road has three fixed segments.
            result       = Mathf.Clamp01(((float)level - (float)levelA) / 3f);
            return result;
        }
    }

    public TreasureLevel GetLevel(int index)
    {
        // Linear search by button index; returns null when no live button has that index.
        foreach (TreasureLevel cb in _lstButton)
        {
            TreasureLevel l = cb;
            if (l == null)
                continue;
            if (l.index == index)
                return l;
        }
        return null;
    }

    public void GotoNext()
    {
        // start and dest are copied from the PlayInfo before the delay, so later flag resets by
        // CheckGotoNext do not affect this run.
        LPCommon.PlayInfo info  = LPCommon.instance.playInfo[GameMode.Treasure];
        // The next level is counted from the selected level, not from lastLevel.
        int nextEvent           = info.selectLevel + 1;
        int start               = info.lastLevel;
        int dest                = info.lastUnlockLevel;
        // Input stays blocked until one of the branches below releases it, or until a later level
        // request takes over.
        NewLobbyControl.instance.blockInput = true;
        
        // Moves on to the next level automatically only when one remains on the island and the
        // global flag asks for it.
        bool gotoNext = (nextEvent <= levelC && LPCommon.instance.gotoNextTreasure) ? true : false;
        StartCoroutine(_delay(3.0f, () =>
        {
            // A dest of -1 means nothing was unlocked; see UpdateLevel.
            if (dest != -1)
            {
                bool canMyPhotoMove = (dest <= levelC);

                info.UpdateLastLevel();
                TreasureLevel button = GetLevel(start);
                // Without the start button the animation cannot run, so input is released and the
                // sequence stops.
                if (button == null)
                {
                    Logger.Log("Cant find level button by index : " + start);
                    NewLobbyControl.instance.blockInput = false;
                    return;
                }

                if (canMyPhotoMove)
                {
                    // The photo is taken off the start button after 0.65 s, the same length as the
                    // road move below.
                    StartCoroutine(_delay(0.65f, () =>
                    {
                        button.SetPhoto(start, false);
                    }));
                }

                StartCoroutine(_move(start, dest, 0.65f, 0f, canMyPhotoMove, () =>
                {
                    // After the road reaches dest, Arrived opens that button and may start the
                    // level.
                    Arrived(0, dest, gotoNext);
                }));
            }
            else
            {
                if (gotoNext)
                {
                    PlayNextEvent(nextEvent);
                }
                else
                {
                    NewLobbyControl.instance.blockInput = false;
                }
            }
        }));
    }

    IEnumerator _delay(float delay, Action next)
    {
        // Delays the callback; a null action is allowed and simply ends the coroutine.
        yield return new WaitForSeconds(delay);
        if (next != null)
        {
            next();
        }
    }

    public IEnumerator _move(int start, int dest, float time, float delay, bool canMyPhotoMove, Action next = null)
    {
        // A 0.02 s floor stops the step size from dividing by zero.
        time            = Mathf.Max(0.02f, time);
        float from      = GetValue(start);
        float to        = GetValue(dest);
        // Increment for each 0.02 s step. Example: from 0 to 0.333 over 0.65 s gives about 0.0103
        // per step, roughly 33 steps.
        float unit      = ((to - from) * 0.02f) / time;
        yield return new WaitForSeconds(delay);
        // Moves forward only. If the road is already at or past the target, the loop is skipped
        // and the fill snaps to it.
        while (_roadControl.value < to)
        {
            yield return new WaitForSeconds(0.02f);
            _roadControl.value += unit;
        }
        // Removes any overshoot left by the last step.
        _roadControl.value = to;
        if (next != null)
        {
            next();
        }
        yield return null;
    }

    void Arrived(int stage, int level, bool gotoNext)
    {
        // Levels past levelC only release input.
        if (level <= levelC)
        {
            HorizontalButton button = GetLevel(level);
            if (button != null)
            {
                // Enables the button first if needed, then plays its open effect and moves the
                // photo onto it.
                if (button.IsEnabled == false)
                {
                    button.SetEnable(true);
                }
                button.ShowOpenEffect();
                button.SetPhoto(level, true);
            }
            if (gotoNext)
            {
                // Waits half a second after arrival, then requests the level.
                StartCoroutine(_delay(0.5f, () =>
                {
                    RequestPlayLevelMain(level);
                }));
            }
            else
            {
                // Input is released only for a nonzero level when not moving on.
                if (level != 0)
                    NewLobbyControl.instance.blockInput = false;
            }
        }
        else
        {
            NewLobbyControl.instance.blockInput = false;
        }
    }

    void PlayNextEvent(int level)
    {
        // Levels outside this island are ignored, and nothing is requested for them.
        if (level < levelA || level > levelC)
        {
            return;
        }
        StartCoroutine(_delay(0.5f, () =>
        {
            RequestPlayLevelMain(level);
        }));
    }
}
