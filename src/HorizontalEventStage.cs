/*
 * Runs the event-mode map screen. OnEventStageLobbyInfo reads the server's lobby message. From it,
 * it works out the highest played level and the shared PlayInfo's lastLevel, lastUnlockLevel and
 * selectLevel, then builds level button data and ranking rows. SetEventLobby loads the images,
 * lays out roads from per-event-type position tables, spawns pooled HorizontalLevel buttons and
 * sets the road's progress value. After a completed level, GotoNext animates roadControl.value
 * from the old level to the unlocked one and may then request the next level from the server.
 * NewLobbyControl.instance.blockInput is raised when this sequence starts and lowered on several
 * of the paths that end without a request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using UnityEngine;

public class HorizontalEventStage : MonoBehaviour {

    // Public Fields.
    public HorizontalStageController _controller;
    [SerializeField]
    public HorizontalRoadController roadControl;

    public UIDraggablePanel2 _rankScroll;

    [SerializeField]
    private Transform _buttonTrans;
    [SerializeField]
    private UILabel _labelTime;
    [SerializeField]
    private UILabel _myRank;
    [SerializeField]
    private UILabel _myScore;
    [SerializeField]
    private Animation _animShow;
    [SerializeField]
    private UIButton _buttonClose;
    [SerializeField]
    public UITexture _textureBG;
    [SerializeField]
    public UITexture _textureTitle;

    // List and Dictionary.
    private List<RankInfo> _lstRank = new List<RankInfo>();
    [SerializeField]
    public List<RoadData> lstRoad = new List<RoadData>();
    
    /// <summary>
    /// Built by SetEventButton with one entry per event level; SetEventLobby turns each entry into
    /// a button.
    /// </summary>
    private List<LevelData> _lstButtonData = new List<LevelData>();

    /// <summary>
    /// Pooled buttons spawned by SetEventLobby, returned to the pool by RemoveAllButtons, and
    /// searched by GetButton.
    /// </summary>
    private List<HorizontalButton> _lstButton = new List<HorizontalButton>();

    /// <summary>
    /// Replaced wholesale by the map in each lobby message.
    /// </summary>
    private Dictionary<uint, XDRFixedReward> _levelClearRewardMap = new Dictionary<uint, XDRFixedReward>();

    // Value Arrays.
    private Vector2[][] _roadPos = new Vector2[][] {
        /* Summer */ 
        new Vector2[] { new Vector2(-84.5f, 131.5f), new Vector2(-48.9f, 113.3f), new Vector2(-16.1f, 93.7f), new Vector2(16.7f, 75.5f), new Vector2(51.6f, 53.8f), 
                        new Vector2(84.4f, 37.7f), new Vector2(84.4f, -24.5f), new Vector2(50.2f, -43.4f), new Vector2(17.4f, -62f), new Vector2(-16f, -82.1f), 
                        new Vector2(-50.5f, -101.7f), new Vector2(-83.9f, -120.3f), new Vector2(-134.8f, -91.1f), new Vector2(-134.8f, -51.9f), new Vector2(-134.8f, -12.1f),
                        new Vector2(-134.8f, 25.5f), new Vector2(-134.8f, 65.3f), new Vector2(-134.8f, 103.5f) },
        /* FINALRace */
        new Vector2[] { new Vector2(-47.9f, 166.8f), new Vector2(-15.8f, 145.8f), new Vector2(17.5f, 127.1f), new Vector2(17.5f, 68.6f), new Vector2(-15.3f, 48.1f),
                        new Vector2(-49.2f, 29.9f), new Vector2(-49.2f, -22.5f), new Vector2(-16.4f, -42.9f), new Vector2(16.3f, -61.8f), new Vector2(16.3f, -119.9f),
                        new Vector2(-16.3f, -138.2f), new Vector2(-48.9f, -158.4f) },
        /* Halloween */
        new Vector2[] { new Vector2(-85.2f, 113.2f), new Vector2(-49.6f, 131.8f), new Vector2(50.8f, 131.8f), new Vector2(84f, 114.4f), new Vector2(134.6f, 23.7f),
                        new Vector2(134.6f, -11.6f), new Vector2(84.1f, -102.4f), new Vector2(49.3f, -121.1f), new Vector2(-51.6f, -121.1f), new Vector2(-83.4f, -100.9f),
                        new Vector2(-83.4f, -41.9f), new Vector2(-50.1f, -24.2f) },
        /* ChristMas */
        new Vector2[] { new Vector2(17.6f, 170f), new Vector2(-17.2f, 152.1f), new Vector2(-115.3f, 91.1f), new Vector2(-150.1f, 73.7f), new Vector2(-199.4f, -12.7f),
                        new Vector2(-199.4f ,-48.4f), new Vector2(-151.8f, -139.1f), new Vector2(-117.9f, -158.3f), new Vector2(-15.8f, -158.3f), new Vector2(18.2f, -139.6f),
                        new Vector2(116.6f, -81.6f), new Vector2(152.2f, -63.8f), new Vector2(202.4f, 26.2f), new Vector2(202.4f, 64f), new Vector2(152f, 91.7f),
                        new Vector2(117.9f, 73.5f), new Vector2(17.8f, 15.8f), new Vector2(-17.9f, -3.4f) }
    };
    /// <summary>
    /// Indexed by (int)LPCommon.EVENT_TYPE like _roadPos. Each inner array needs an entry for every
    /// level from EVENT_MIN_LEVEL to EVENT_MAX_LEVEL, because SetEventButton indexes it by level
    /// minus EVENT_MIN_LEVEL.
    /// </summary>
    private Vector2[][] _buttonPos = new Vector2[][] {
        /* Summer */ 
        new Vector2[] { new Vector2(-131.1f, 157.5f), new Vector2(135.9f, 3.8f), new Vector2(-132.7f, -150.1f) },
        /* FINALRace */
        new Vector2[] { new Vector2(-96.8f, 193.7f), new Vector2(73.5f, 96.9f), new Vector2(-96.8f, 1.6f), new Vector2(73.5f, -95.6f), new Vector2(-96.8f, -190.2f) },
        /* Halloween */
        new Vector2[] { new Vector2(-127.6f, 86.1f), new Vector2(2.3f, 154.6f), new Vector2(136f, 77.4f), new Vector2(136f, -73.6f), new Vector2(3.5f, -150.3f),
                        new Vector2(-129.7f, -78.4f), new Vector2(4.3f, -0.1f) },
        /* ChristMas */
        new Vector2[] { new Vector2(66.6f, 197.4f), new Vector2(-64.2f, 118.1f), new Vector2(-198.2f, 42f), new Vector2(-198.2f, -111f), new Vector2(-65f, -190.3f),
                        new Vector2(69f, -113.4f), new Vector2(202.2f, -36.5f), new Vector2(202.2f, 118.1f), new Vector2(68.2f, 42.8f), new Vector2(-66.6f, -34.1f)}
    };


    // Properties.
    public Transform buttonTrans { get { return _buttonTrans; } }

    /* Normal Methods. */
    public void GotoNext() {
        // Cached Values.
        LPCommon.PlayInfo playInfo = LPCommon.instance.playInfo[GameMode.Event];
        // Read now, not after the delay, because SetEventLobby clears isLevelGiftsReceived right
        // after calling GotoNext.
        bool isEventGiftsReceived = playInfo.isLevelGiftsReceived;

        // Cached Values.
        int nextEvent = playInfo.selectLevel + 1;
        // dest is -1 when OnEventStageLobbyInfo found no newly unlocked level.
        int start = playInfo.lastLevel;
        int dest = playInfo.lastUnlockLevel;

        // Input stays blocked through the 3 second wait and the road animation.
        NewLobbyControl.instance.blockInput = true;

        // 현재 클리어한 레벨이 마지막 레벨이면 isGotoNextEvent는 false 
        bool gotoNextEvent = (nextEvent <= LPCommon.EVENT_MAX_LEVEL && LPCommon.instance.gotoNextEvent) ? true : false;

        StartCoroutine (_delay (3f, () => {
            if (dest != -1) {
                // A dest past EVENT_MAX_LEVEL still animates the road to 1, but no photo moves and
                // Arrived only releases input.
                bool isMyPhotoMove = (dest <= LPCommon.EVENT_MAX_LEVEL);

                // Update playInfo.lastLevel.
                playInfo.UpdateLastLevel();

                // start was taken before UpdateLastLevel, so this is the button of the level being
                // left.
                HorizontalButton preButton = GetButton(start);
                if (preButton == null) {
                    Logger.Log.Invoke("Cant find level button by index : " + start);
                    NewLobbyControl.instance.blockInput = false;
                    return;
                }

                if (isMyPhotoMove) {
                    // 0.65 s matches the move time given to _move, so the old button gets its
                    // photo as the road reaches dest.
                    StartCoroutine (_delay (0.65f, () => {
                        preButton.SetPhoto(start);    
                    }));
                }

                StartCoroutine (_move (start, dest, 0.65f, 0f, isMyPhotoMove, () => {
                    Arrived (0, dest, gotoNextEvent, isEventGiftsReceived);
                }));

            } else {
                // With nothing unlocked, the next level is started directly or input is released.
                if (gotoNextEvent) {
                    PlayNextEvent(nextEvent);
                } else {
                    NewLobbyControl.instance.blockInput = false;
                }
            }
        }));
    }

    private IEnumerator _delay(float delay, System.Action next) {
        yield return new WaitForSeconds(delay);
        if (next != null) {
            next();
        }
    }

    /// <summary>
    /// Moves roadControl.value forward in 0.02 s ticks from wherever it currently is; from only
    /// sets the speed. Example: from 0.25 to 0.5 over 0.65 s gives unit = 0.25 × 0.02 / 0.65 ≈
    /// 0.0077, about 33 ticks. If the value is already at or past to, it is simply set to to.
    /// </summary>
    public IEnumerator _move(int start, int dest, float time, float delay, bool canMyPhotoMove, System.Action next = null) {
        // The 0.02 floor keeps unit finite when time is 0.
        time = Mathf.Max(0.02f, time);

        float from = GetValue(start);
        float to = GetValue(dest);

        float unit = (to - from) * 0.02f / time;

        yield return new WaitForSeconds(delay);

        while (roadControl.value < to) {
            yield return new WaitForSeconds(0.02f);
            roadControl.value += unit;
        }

        // Snaps to the exact target, since the last tick usually overshoots.
        roadControl.value = to;

        if (next != null) {
            next();
        }

        yield return null;
    }

    private void Arrived(int stage, int level, bool gotoNextEvent, bool isEventGiftsReceived) {
        if (level <= LPCommon.EVENT_MAX_LEVEL) {
            HorizontalButton curButton = GetButton(level);
            if (curButton != null) {
                // The button is enabled before its open effect and the player's photo are shown on
                // it.
                if (!curButton.IsEnabled) {
                    curButton.SetEnable(true);
                }

                curButton.ShowOpenEffect();
                curButton.SetPhoto(level, true);
            }

            if (gotoNextEvent) {
                StartCoroutine (_delay (0.5f, () => {
                    RequestPlayEventMain(level);
                }));
            } else {
                // For level 0, input is left blocked here.
                if (level != 0) {
                    NewLobbyControl.instance.blockInput = false;
                }
            }
        } else {

            NewLobbyControl.instance.blockInput = false;
        }
    }

    private void PlayNextEvent(int level)
    {
        // Out-of-range levels are ignored, and no request is made.
        if (level < LPCommon.EVENT_MIN_LEVEL || level > LPCommon.EVENT_MAX_LEVEL)
            return;

        StartCoroutine (_delay (0.5f, () => {
            RequestPlayEventMain(level);
        }));
    }


    /* MonoBehaviour Methods. */
    private void OnDestroy() {

        // RemoveAll runs first because it still uses the lists and roadControl cleared below.
        RemoveAll ();

        _lstRank = null;
        lstRoad.Clear(); lstRoad = null;
        _lstButtonData.Clear(); _lstButtonData = null;
        _levelClearRewardMap.Clear(); _levelClearRewardMap = null;

        _controller = null;
        _rankScroll = null;
        _lstButton = null;
        _buttonTrans = null;
        _labelTime = null;
        _myRank = null;
        _myScore = null;
        _animShow = null;

        _buttonClose = null;
        _textureBG = null;
    }

    public void RemoveAll() {
        RemoveRankingInfo ();
        RemoveLobbyInfo ();
    }

    public void RemoveRankingInfo() {
        _lstRank.Clear ();
    }

    public void RemoveLobbyInfo() {
        RemoveAllPhotos ();
        RemoveAllRoads ();
        RemoveAllButtons ();

        StopCoroutine ("_moveLevel");
        StopCoroutine ("_moveStage");
    }

    public void RemoveAllPhotos() {
    }

    public void RemoveAllRoads() {
        roadControl.RemoveAll ();
    }

    /// <summary>
    /// After OnDestroy the list is null, so the method returns.
    /// </summary>
    public void RemoveAllButtons() {
        if (_lstButton == null)
            return;

        // Buttons go back to the pool only if the pool exists; the list is cleared either way.
        if (NewLobbyControl.instance && NewLobbyControl.instance.flyweights) {
            foreach (HorizontalButton button in _lstButton) {
                if (button) {
                    NewLobbyControl.instance.flyweights.Release(button.gameObject);
                }
            }
        }

        _lstButton.Clear ();
    }

    /// <summary>
    /// Maps a level to road progress. Levels at or below MIN give 0, and levels above MAX give 1.
    /// Example with MIN 1 and MAX 3: with three or fewer stages, level 3 gives 2/3, leaving room
    /// for the value 1; with more than three stages it gives 2/2 = 1.
    /// </summary>
    public float GetValue(int level) {
        if (level <= LPCommon.EVENT_MIN_LEVEL) {
            return 0f;
        } else if (level > LPCommon.EVENT_MAX_LEVEL) {
            return 1f;
        }
        
        float value = 0f;

        if (LPCommon.instance.GetEventStageCount() > 3) {
            value = Mathf.Clamp01((float)(level - LPCommon.EVENT_MIN_LEVEL) / (float)(LPCommon.EVENT_MAX_LEVEL - LPCommon.EVENT_MIN_LEVEL));
        } else {
            value = Mathf.Clamp01((float)(level - LPCommon.EVENT_MIN_LEVEL) / (float)(LPCommon.EVENT_MAX_LEVEL + 1 - LPCommon.EVENT_MIN_LEVEL));
        }


        return value;
    }

    public void SetTimeText(string time) {
        _labelTime.text = time;
    }

    /// <summary>
    /// Shrinks the popup to near-zero scale; _showEvent restores full scale and plays the clip.
    /// </summary>
    public void InitAnim() {
        if (_animShow != null) {
            _animShow.transform.localScale = new Vector3(0.001f, 0.001f, 1.0f);
        }
    }

    /// <summary>
    /// Started by name so StopCoroutine by name can cancel an earlier run before restarting.
    /// </summary>
    public void ShowEvent(System.Action next) {
        StopCoroutine ("_showEvent");
        StartCoroutine ("_showEvent", next);
    }

    private IEnumerator _showEvent(System.Action next) {
        if (_animShow != null) {
            _animShow.transform.localScale = Vector3.one;
            _animShow.Play ("appear_event_popup");
            // Waits out the clip before the callback; with no _animShow the callback runs at once.
            yield return new WaitForSeconds (_animShow ["appear_event_popup"].length);
        }

        if (next != null) {
            next();
        }
    }

    /// <summary>
    /// Rebuilds all roads from scratch, one per position of the current event type, all with the
    /// same prefix and width.
    /// </summary>
    public void SetRoads() {
        lstRoad.Clear();

        foreach (Vector2 pos in _roadPos[(int)LPCommon.EVENT_TYPE]) {
            RoadData road = new RoadData();
            road.category = 0;
            road.pos = pos;
            road.prefix = "Event_road";
            road.width = 170f;

            lstRoad.Add(road);
        }

        // 로드 만들기. --------------------------------
        roadControl.RemoveAll();
        foreach (RoadData data in lstRoad) {
            roadControl.AddRoad(data, NewLobbyControl.indexer.HorizontalRoad);
        }
    }

    public void OnPlayButtonSound() {
        Logger.Log.Invoke ("OnPlayButtonSound");
        Speaker.instance.Play(SoundTags.LB_FX_PLAYBUTTON);
        // Input stays off until OnEventStageLobbyInfo turns it back on once the lobby is all
        // ready.
        LobbyUIControl.instance.SetEnableInput (false);
    }

    public void OnEventStageLobbyInfo(RES_V170_EventStageLobbyInfo msg) {
        // Prepare the Remove.
        RemoveLobbyInfo ();


        Logger.Log.Invoke("***********levelClearRewardMap.Count = " + msg.levelClearRewardMap.Count);
        _levelClearRewardMap = msg.levelClearRewardMap;

        _myRank.text = string.Format("{0}", msg.myRanking.ToString("n0"));
        _myScore.text = string.Format("{0}", msg.myPoint.ToString("n0"));

        // Update userNormalLastPassedLevel.
        int lastEvent = LPCommon.EVENT_MIN_LEVEL - 1;
        // lastEvent starts at MIN - 1, meaning nothing played, and becomes the highest level key
        // with a play count above 0. Example: {1:3, 2:0, 3:1} gives 3.
        if (msg.levelPlayInfo != null) {
            // Loop to traverse the levelPlayInfo.Keys.
            foreach (uint event_ in msg.levelPlayInfo.Keys) {
                uint playNo = msg.levelPlayInfo[event_];

                if (playNo > 0) {
                    lastEvent = Mathf.Max(lastEvent, (int)event_);
                }
            }
        }

        // With three stages lastEvent may reach MAX, so lastLevel = lastEvent + 1 can be MAX + 1;
        // otherwise it stops at MAX - 1, keeping lastLevel at most MAX.
        if (LPCommon.instance.GetEventStageCount() == 3) { // 스테이지가 3개 일때,,
            lastEvent = Mathf.Clamp(lastEvent, LPCommon.EVENT_MIN_LEVEL - 1, LPCommon.EVENT_MAX_LEVEL);
        } else {
            lastEvent = Mathf.Clamp(lastEvent, LPCommon.EVENT_MIN_LEVEL - 1, LPCommon.EVENT_MAX_LEVEL - 1);
        }

        Logger.Log.Invoke("******************************** LPCommon.instance.lastEvent = " + LPCommon.instance.lastEvent + ", lastEvent = " + lastEvent);

        // EVENT MODE
        LPCommon.PlayInfo playInfo = LPCommon.instance.playInfo[GameMode.Event];

        // If a completion is flagged and the stored lastLevel equals the server's last played
        // level, the next level becomes lastUnlockLevel, and GotoNext moves from lastLevel to it.
        // Example: played through 2, lastLevel 2, completion flagged gives unlock 3. Otherwise
        // lastLevel jumps to the next unplayed level and -1 means no unlock.
        if (playInfo.isCompleteLevel && playInfo.lastLevel == lastEvent) {
            playInfo.lastUnlockLevel = lastEvent + 1;
        } else {
            playInfo.lastLevel = lastEvent + 1;
            playInfo.lastUnlockLevel = -1;
        } 
        
        // selectLevel prefers the map that was just started, then lastLevel if it is in range, and
        // otherwise MAX.
        if (LPCommon.instance.startGameInfo.mapID >= LPCommon.EVENT_MIN_LEVEL && 
            LPCommon.instance.startGameInfo.mapID <= LPCommon.EVENT_MAX_LEVEL) {
            playInfo.selectLevel = LPCommon.instance.startGameInfo.mapID;
        } else {
            // 이벤트 시나리오 하다가 인게임 끊김.
            if (playInfo.lastLevel >= LPCommon.EVENT_MIN_LEVEL && 
                playInfo.lastLevel <= LPCommon.EVENT_MAX_LEVEL) {
                playInfo.selectLevel = playInfo.lastLevel;
            // 끝나버림.
            } else {
                playInfo.selectLevel = LPCommon.EVENT_MAX_LEVEL;
            }
        }

        // Update Event Level Info.

        Logger.Log.Invoke("lastEvent = " + playInfo.lastLevel + ", levelPlayInfo.Count = " + (msg.levelPlayInfo != null ? msg.levelPlayInfo.Count : 0));

        // Set the Buttons.
        SetEventButton(msg.levelPlayInfo);

        // Set the Ranking Info.
        SetRankingInfo(msg.lstLevelScoreRanking);

        // Init Ranking List.
        InitRankList();

        // Show This Lobby.
        SetEventLobby();

        if (NewLobbyControl.instance && NewLobbyControl.instance.isAllReady) {
            LobbyUIControl.instance.SetEnableInput (true);
        }
    }

    /* Button Event Methods */
    public void OnButtonClickedClose() {
        // Ignored while a transition has input blocked.
        if (NewLobbyControl.instance && NewLobbyControl.instance.blockInput)
            return;

        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        if (NewLobbyControl.instance) {
            NewLobbyControl.instance.ShowEvent (false);
        }
    }

    /// <summary>
    /// Makes one LevelData per level from MIN to MAX; only levels with an entry in levelPlayInfo
    /// get play info through SetInfo.
    /// </summary>
    private void SetEventButton(Dictionary<uint, uint> levelPlayInfo) {
        _lstButtonData.Clear();

        // Cached Values.
        for (int i = LPCommon.EVENT_MIN_LEVEL; i <= LPCommon.EVENT_MAX_LEVEL; i++) {
            LevelData data = new LevelData();
            float value = GetValue(i);

            data.pos = _buttonPos[(int)LPCommon.EVENT_TYPE][i - LPCommon.EVENT_MIN_LEVEL];
            data.level = i;
            data.spriteName = "Event_btn_stage";
            data.depth = 8;
            data.value = value;

            // levelPlayInfo.
            if (levelPlayInfo != null && levelPlayInfo.ContainsKey((uint)i)) {
                // Cached Values.
                int playNo = (int)levelPlayInfo[(uint)i];

                data.SetInfo(i, playNo);
            }

            _lstButtonData.Add(data);
        }
    }

    /// <summary>
    /// The title is chosen by the language saved in PlayerPrefs.
    /// </summary>
    private void SetImages() {
        _textureBG.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.EVENTDATA, "Event_BG") as Texture2D;

        LPLanguage language = (LPLanguage)EnumHelper.Parse(typeof(LPLanguage), PlayerPrefs.GetString("LPLanguage", string.Empty));
        switch (language) {
        case LPLanguage.English:
            _textureTitle.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.EVENTDATA, "Event_Title_EN") as Texture2D;
            break;

        case LPLanguage.Japanese:
            _textureTitle.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.EVENTDATA, "Event_Title_JP") as Texture2D;
            break;

        case LPLanguage.Korean:
            _textureTitle.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.EVENTDATA, "Event_Title_KR") as Texture2D;
            break;

        case LPLanguage.Chinese:
            _textureTitle.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.EVENTDATA, "Event_Title_CH") as Texture2D;
            break;
        case LPLanguage.Thai:
            _textureTitle.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.EVENTDATA, "Event_Title_TH") as Texture2D;
            break;
        default:
            break;
        }

        // Falls back to the English title whenever mainTexture is still null after the switch.
        if (_textureTitle.mainTexture == null) {
            _textureTitle.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.EVENTDATA, "Event_Title_EN") as Texture2D;
        }

        _textureTitle.MakePixelPerfect ();
    }

    public void SetEventLobby() {
        SetImages ();

        SetRoads();


        foreach (LevelData data in _lstButtonData) {
            // A null from the pool skips that level, so _lstButton can hold fewer buttons than
            // _lstButtonData.
            GameObject obj = (GameObject)NewLobbyControl.instance.flyweights.Acquire((int)NewLobbyControl.indexer.HorizontalLevel);
            if (obj == null) {
                continue;
            }

            HorizontalLevel button = obj.GetComponent<HorizontalLevel>();

            bool isGetClearedMedal = (data.medal > 0);
            button.Init(data, _buttonTrans, this);

            // Set the reward info.
            if (_levelClearRewardMap.ContainsKey((uint)data.level)) {
                Logger.Log.Invoke("NewLobbyControl.instance.eventRemainTime = " + NewLobbyControl.instance.eventRemainTime);

                // The clear reward is shown only on levels without a medal, and only while event
                // time remains.
                if (data.medal == 0 && NewLobbyControl.instance.eventRemainTime > 0) {
                    button.SetLevelReward(
                        _levelClearRewardMap[(uint)data.level],
                        GameMode.Event,
                        false);
                }
            }

            _lstButton.Add(button);
        }

        if (LPCommon.instance.isCompleteEvent) {
            // GotoNext reads the flags it needs before they are reset below; its animation starts
            // 3 s later.
            GotoNext();

            // Init the Complete Info.
            LPCommon.PlayInfo playInfo = LPCommon.instance.playInfo[GameMode.Event];
            playInfo.isCompleteLevel = false;
            playInfo.isLevelGiftsReceived = false;
            playInfo.gotoNextLevel = false;
        }

        // Sets the starting road value; GotoNext's _move later advances from this value.
        roadControl.value = GetValue(LPCommon.instance.lastEvent);
    }

    public void SetRankingInfo(List<EVENT_LEVEL_SCORE_RANKING_PROFILE> lstEventScoreRanking) {
        // Remove Ranking Info.
        RemoveRankingInfo ();

        // Pads the list to at least 10 rows. Example: 4 entries give 4 real rows plus placeholders
        // ranked 5 to 10, and 12 entries give 12 rows.
        int loopCount = (lstEventScoreRanking.Count > 10 ? lstEventScoreRanking.Count : 10);

        // Loop to Traverse the lstRankingInfo.
        for (int loop = 0; loop < loopCount; loop++) {
            RankInfo info = null;

            if (loop < lstEventScoreRanking.Count) {
                info = new RankInfo(lstEventScoreRanking[loop]);
            } else {
                info = new RankInfo(loop + 1);
            }

            _lstRank.Add(info);
        }
    }

    public void InitRankList() {
        ((UIDraggablePanelBase)_rankScroll).transform.localPosition = new Vector3(0f, 0f, 0f);
        _rankScroll.panel.clipOffset = Vector2.zero;

        _rankScroll.Init(_lstRank.Count,
                         delegate(LPUIListItem item, int index) {
                            // Guards against indexes past the rank rows the panel was given.
                            if (index < _lstRank.Count) {
                                HorizontalRankListItem rankItem = (HorizontalRankListItem)item;
                                rankItem.SetEventRankInfo(_lstRank[index]);
                            }
                        },
                        null);

        _rankScroll.ResetPosition();
        ((UIDraggablePanelBase)_rankScroll).transform.localPosition = new Vector2(0f, 0f);
        _rankScroll.panel.clipOffset = new Vector2(0f, 0f);

        _rankScroll.UpdateCurrentPosition();
    }

    /// <summary>
    /// Matches on HorizontalLevel.index, not list position, skips other button types, and returns
    /// null when nothing matches.
    /// </summary>
    public HorizontalButton GetButton(int index) {
        foreach (HorizontalButton button in _lstButton) {
            HorizontalLevel info = button as HorizontalLevel;
            if (info == null) {
                continue;
            }

            if (info.index == index) {
                return info;
            }
        }

        return null;
    }

    // event 요청
    public void RequestPlayEventMain(int eventLevel) {
        Logger.Log.Invoke("RequestPlayEventMain " + eventLevel);
        // Only event mode can be flagged as its last level, and only when the requested level is
        // MAX.
        LPCommon.instance.playInfo[GameMode.Normal].isLastLevel = false;
        LPCommon.instance.playInfo[GameMode.Event].isLastLevel = (eventLevel == LPCommon.EVENT_MAX_LEVEL);
        LPCommon.instance.playInfo[GameMode.Treasure].isLastLevel = false;

        // Input stays blocked; nothing in this class releases it after the request is sent.
        NewLobbyControl.instance.blockInput = true;

        REQ_V140_EventPlayLevelMain req = new REQ_V140_EventPlayLevelMain();
        req.nUserNo = LPCommon.instance.user._number;
        // The level is sent as a ushort.
        req.nPlayLevel = (ushort)eventLevel;

        NetworkController.instance.HttpAsyncCall (req, false, false, true, false);
    }

    public void OnEventInfoButtonClicked() {
        LineSDKController.instance.ShowBoardWithTermId("LGLP2_event", "EVENT");
    }
}
