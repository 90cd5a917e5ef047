/*
 * Runs the lobby screen as a singleton MonoBehaviour. NewLobbyActivate starts a staged coroutine
 * that sends server requests, then polls readiness flags until response handlers set them, and
 * only then builds the side map and stage list. The public On... response handlers receive server
 * messages, pass the data to the stage controllers and set the isXxxReady flags that the coroutine
 * waits on. The Add... methods and the lobby-info handlers put event buttons into a right list and
 * a left list; CheckButtons then positions them, hides any right-side button not listed and
 * empties both lists. ShowEvent and CheckEventShown move the shared _anchor between the home stage
 * at y 0 and the event stage at y -1136. Initialize stops a running activation and clears every
 * flag, so calling it before NewLobbyActivate makes the coroutine wait for fresh responses.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using XDR;

#pragma warning disable 0219

/// <summary>
/// NewLobbyControl class.
/// </summary>
public class NewLobbyControl : MonoBehaviour
{
    /// <summary>
    /// 에디터와 연결되는 이펙트온오프 Class 모음.
    /// </summary>
    [SerializeField] Flyweights _flyweights;
    /// <summary>
    /// Read-only view of the serialized flyweights; _OnActivate polls its started flag before it
    /// requests any server data.
    /// </summary>
    public Flyweights flyweights { get { return _flyweights; } }

    /// <summary>
    /// singleton instance.
    /// </summary>
    public static NewLobbyControl instance { get; private set; }

    /// <summary> 로비 이동 애니메이션 이징. </summary>
    const EZAnimation.EASING_TYPE _lobbyEaseType = (EZAnimation.EASING_TYPE)37;

    /// <summary> 홈 스테이지 컨트롤러. </summary>
    public HorizontalStageController _stageController;

    /// <summary> 이벤트 스테이지 컨트롤러. </summary>
    public HorizontalEventStage _stageEventController;

    /// <summary> 사이드 맵 컨트롤러. </summary>
    public SideMapController _sideMapController;

    /// <summary>
    /// isChapterPopupShown reads this popup's activeSelf and treats a null reference as not shown.
    /// </summary>
    public ChapterPopup _chapterPopup;

    public OpenBonusLevel _openBonusLevel;

    /// <summary> 우측 상단 이벤트 스테이지 버튼 이미지. </summary>
    public GameObject _eventStageOpen;

    /// <summary> 우측 상단 이벤트 스테이지 버튼 이미지. </summary>
    public GameObject _eventStageResult;

    /// <summary> 우측 상단 이벤트 스테이지 버튼. </summary>
    public UIButton _eventStageButton;

    /// <summary> 우측 상단 컴백보상 버튼. </summary>
    public UIButton _comebackButton;

    /// <summary> 우측 상단 이벤트이미지 버튼. </summary>
    public UIButton _jamesButton;

    /// <summary> 우측 상단 이벤트이미지 버튼. </summary>
    public UIButton _brownButton;

    /// <summary> 좌측 하단 이벤트이미지 버튼. </summary>
    public UIButton _christmasButton;

    /// <summary> 좌측 하단 이벤트이미지 버튼. </summary>
    public UIButton _luckybagButton;

    /// <summary> 좌측 하단 이벤트이미지 버튼. </summary>
    public UIButton _collectMinimonButton;

    /// <summary> 좌측 하단 이벤트이미지 버튼. </summary>
    public UIButton _collectionEventButton;

    /// <summary> 좌측 하단 이벤트이미지 버튼. </summary>
    public UIButton _valentainButton;

    /// <summary> 좌측 하단 이벤트이미지 버튼. </summary>
    public UIButton _competitionButton;

    /// <summary> 우측 상단 이벤트 스테이지 버튼 이미지. </summary>
    public UITexture _eventThumnail;

    /// <summary>  버프 타임 UI </summary>
    public TimeBaseItem _buffUI;

    /// <summary>
    /// Counts down to the event end time set in OnEventStageInfo; when it expires, the callback
    /// there hides the open image and shows the result image.
    /// </summary>
    public TimeBaseItem _eventStage;

    /// <summary>
    /// The James and Brown timers are started only by the matching ...InfoOnLobby handlers, and
    /// only when the server reports a remaining time above zero.
    /// </summary>
    public TimeBaseItem _jamesEvent;
    public TimeBaseItem _brownEvent;
    public TimeBaseItem _valentainEvent;

    /// <summary>  미니몬 수집 이벤트 </summary>
    public TimeBaseItem _collectMinimonEvent;

    /// <summary>  주간수집 이벤트 </summary>
    public TimeBaseItem _collectionEvent;

    // 로비 이펙트용.
    /// <summary> 로비 앵커. </summary>
    public GameObject _anchor;

    // 로비 이펙트용.
    /// <summary> 이벤트 앵커. </summary>
    public GameObject _eventAnchor;

    // 이벤트 시작 시간.
    /// <summary> 이벤트 시작 시간. </summary>
    public DateTime eventStartTime;

    // 이벤트 남은 시간.
    /// <summary> 이벤트 남은 시간. </summary>
    private double _eventRemainTime;
    /// <summary>
    /// Takes milliseconds. Each set pushes text to the event stage, but only when both the event
    /// controller and LobbyUIControl exist. Example: 90,061,000 ms gives 1 day, 1 hour and 1 minute
    /// in the localized format, and the leftover second is dropped. Zero or a negative value shows
    /// the event-ended label.
    /// </summary>
    public double eventRemainTime
    {
        get { return _eventRemainTime; }
        set
        {
            _eventRemainTime = value;
            if (_stageEventController != null && LobbyUIControl.instance != null)
            {
                string timeStr = string.Empty;
                if (_eventRemainTime > 0)
                {
                    TimeSpan ts = TimeSpan.FromMilliseconds(_eventRemainTime);
                    timeStr = string.Format(Localization.Get("lb_remain_time_string"), ts.Days, ts.Hours, ts.Minutes);
                    _stageEventController.SetTimeText(timeStr);
                }

                else
                {
                    _stageEventController.SetTimeText(Localization.Get("lb_event_end"));
                }
            }
        }
    }


    /// <summary> total event time. </summary>
    public double eventTotalTime;

    /// <summary> current event ID. </summary>
    uint eventID;

    /// <summary> is in Event Stage. </summary>
    public bool isEventJoined;

    /// <summary> is event is ongoing. </summary>
    public bool isEventStageOngoing;

    /// <summary> is currently showing event stage. </summary>
    public bool isEventShown;

    /// <summary> is lobby info from server ready. </summary>
    public bool isLobbyInfoReady;

    /// <summary> is Minimon Deck sync done. </summary>
    public bool isEventDataSyncReady;

    /// <summary> is event info from server ready. </summary>
    public bool isEventInfoReady;

    /// <summary> is event lobby info from server ready. </summary>
    public bool isEventLobbyInfoReady;

    /// <summary> is chapter price info from server ready. </summary>
    public bool isChapterPriceInfoReady;

    /// <summary>
    /// Deck sync and simple info must both be true before _OnActivate passes its second wait;
    /// possibility info and atlas info gate the later waits. Their response handlers set them true,
    /// and Initialize resets them.
    /// </summary>
    public bool isMinimonDeckSyncReady;
    public bool isMinimonSimpleInfoReady;
    public bool isMinimonPossibilityInfo;
    public bool isMinimonAtlasInfo;

    /// <summary>
    /// Set true only after the buttons have been laid out, and before the notice request and the
    /// screen fade.
    /// </summary>
    public bool isAllReady;

    /// <summary>
    /// List order decides on-screen position. The Add... methods use Contains to avoid duplicates,
    /// but CheckButtons empties both lists, so after a layout pass every button can be added again.
    /// </summary>
    List<UIButton> _listRightButton = new List<UIButton>();
    List<UIButton> _listLeftButton = new List<UIButton>();

    bool _blockInput;
    /// <summary>
    /// Logs on every assignment, even when the value does not change. An actual change turns
    /// scrolling off (when blocking) or on in both stage controllers. Each click handler returns at
    /// once while this is true.
    /// </summary>
    public bool blockInput
    {
        get { return _blockInput; }
        set
        {
            Logger.Log("blockInput = " + value);
            if (_blockInput == value)
                return;

            _blockInput = value;
            if (_stageController != null)
                _stageController._scroll.enabled = !_blockInput;
            if (_stageEventController != null)
                _stageEventController._rankScroll.enabled = !_blockInput;
        }
    }

    /// <summary>
    /// Stored by RequestLuckyChain and run by LuckyChainCompleter. A new request replaces it, and
    /// it is not cleared after it runs.
    /// </summary>
    Action _luckyChainCompleter;

    /// <summary>
    /// The buff timer is shown only while the Valentine button is inactive; otherwise its remaining
    /// time is forced to 0.
    /// </summary>
    public void SetBuffTime(double buffRemainTime)
    {
        if (_valentainButton.gameObject.activeSelf == false)
        {
            _buffUI.remainTime = buffRemainTime;
        }
        else
        {
            _buffUI.remainTime = 0;
        }
    }


    /// <summary>
    /// Counts down about once a second from the server's remaining time. remain = total minus the
    /// milliseconds elapsed since the start, and delta is how far remain dropped since the previous
    /// tick. Example: total 120000 gives 119000 after 1 s, so delta is 1000. If frames stop for 5
    /// minutes, delta is about 300000, which is over 60000, so lobby info is requested again. Its
    /// handler starts a fresh countdown from the server value.
    /// </summary>
    IEnumerator _updateEventTime(double total)
    {
        eventRemainTime = eventTotalTime = total;
        // The nine-hour shift is applied to both the start time and each current reading, so it
        // cancels out in the elapsed-time difference.
        eventStartTime = DateTime.UtcNow.AddHours(9);
        while (eventRemainTime > 0)
        {
            DateTime curtime = DateTime.UtcNow.AddHours(9);
            double remain = eventTotalTime - (curtime - eventStartTime).TotalMilliseconds;
            int delta = (int)(eventRemainTime - remain);
            eventRemainTime = remain;

            if (delta > int.MaxValue)
                delta = int.MaxValue;
            else if (delta < int.MinValue)
                delta = int.MinValue;

            // Taking the absolute value means a clock that jumps backward also counts as a large
            // gap and triggers a re-request.
            delta = Mathf.Abs(delta);

            // if time elapsed or delta > 1 minutes (not focusing?), re-request eventinfo
            if (delta > 60000 || eventRemainTime <= 0)
            {
                RequestEventStageLobbyInfo();
                yield break;
            }
            yield return new WaitForSeconds(1f);
        }
        yield return null;
    }

    /// <summary>
    /// Only the first three values are explicit; the rest count on from 2, so TreasureRoad is 17.
    /// Inserting a member shifts the value of every member after it.
    /// </summary>
    public enum indexer
    {
        HorizontalGate = 0,
        HorizontalBonus = 1,
        HorizontalLevel = 2,
        HorizontalDeco,
        HorizontalBG,
        HorizontalPhoto,
        HorizontalAni,
        HorizontalSprite,
        HorizontalRoad,
        HorizontalBalloon,
        HorizontalMedalEffect,
        HorizontalArrow,
        HorizontalReward,
        SideMapLevelPoint,
        SideMapPhoto,
        HorizontalStageAllGoldEff,
        TreasureLevel,
        TreasureRoad,
    }


    /// <summary>
    /// awake 함수.
    /// </summary>
    void Awake()
    {
        // Assigned before any Start runs, so other objects can reach the lobby through instance
        // from their own Start.
        instance = this;
    }

    /// <summary>
    /// start 함수.
    /// </summary>
    void Start()
    {
        // Closes the chapter popup if it was left active in the scene; CloseChapterPopup does
        // nothing when the popup is hidden.
        CloseChapterPopup();
    }

    /// <summary>
    /// 초기화.
    /// </summary>
    public void Initialize()
    {
        // Stopping by name works only because NewLobbyActivate starts the coroutine by the same
        // string. A coroutine started from an IEnumerator would not be stopped this way.
        StopCoroutine("_OnActivate");

        // 이벤트 아이디 초기화.
        eventID = 0;

        // 이벤트 진행 중.
        isEventStageOngoing = false;

        // 이벤트 상태 보기.
        isEventShown = false;

        // state variables
        isLobbyInfoReady = false;
        isEventDataSyncReady = false;
        isEventInfoReady = false;
        isEventLobbyInfoReady = false;
        isChapterPriceInfoReady = false;

        isMinimonDeckSyncReady = false;
        isMinimonSimpleInfoReady = false;
        isMinimonPossibilityInfo = false;
        isMinimonAtlasInfo = false;

        // With every flag false, a later _OnActivate waits for new responses instead of running
        // ahead on old data.
        isAllReady = false;
    }

    // 이벤트 버튼.
    //=============================================================================
    /// <summary>
    /// 우측 하단 이벤트 스테이지 버튼 추가.
    /// </summary>
    public void AddEventStageButton(bool isOpen)
    {
        // Sets the ongoing flag and switches the open and result images on every call, even when
        // the button is already listed. Only the first call per layout pass binds the click and
        // inserts at index 0, so the button takes position x 0 in CheckButtons.
        Logger.Log("ShowEventStageButton");

        isEventStageOngoing = true;
        _eventStageOpen.gameObject.SetActive(isOpen);
        _eventStageResult.gameObject.SetActive(!isOpen);

        if (_listRightButton.Contains(_eventStageButton))
            return;

        _eventStageButton.gameObject.SetActive(true);
        // Rebinds the first existing onClick entry by method name, so the button must already have
        // at least one delegate.
        _eventStageButton.onClick[0].target = this;
        _eventStageButton.onClick[0].methodName = "OnEventButtonClicked";
        _listRightButton.Insert(0, _eventStageButton);

        // The thumbnail comes from the downloaded event data. The as-cast leaves null if the
        // loaded object is not a Texture2D.
        _eventThumnail.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.EVENTDATA, "Event_Thumnail") as Texture2D;
        _eventThumnail.MakePixelPerfect();
    }

    /// <summary>
    /// Appended at the end of the right list, so it is placed after any button already there and is
    /// the first one dropped when CheckButtons trims the list.
    /// </summary>
    public void AddWakeupButton()
    {
        Logger.Log("ShowWakeupButton");
        if (_listRightButton.Contains(_comebackButton))
            return;

        _comebackButton.gameObject.SetActive(true);
        _comebackButton.onClick[0].target = this;
        _comebackButton.onClick[0].methodName = "OnWakeUpButtonClicked";
        _listRightButton.Add(_comebackButton);
    }

    /// <summary>
    /// The event plan is stored in LPGameData before the ongoing check, so the plan is kept even
    /// when the button stays hidden. When the event is ongoing, the popup also gets the state
    /// string.
    /// </summary>
    public void AddChristmasButton(string key, string state)
    {
        if (_listLeftButton.Contains(_christmasButton))
            return;

        Logger.Log("AddChristmasButton = " + state);
        LPGameData.instance.AddEventPlan(key, state);
        if (LPGameData.instance.isEventOngoing(key))
        {
            _christmasButton.gameObject.SetActive(true);
            _christmasButton.onClick[0].target = this;
            _christmasButton.onClick[0].methodName = "OnChristmasButtonClicked";
            _listLeftButton.Add(_christmasButton);

            LobbyUIControl.instance._popupMgr.christmasPopup.UpdateProductInfo(state);
        }
    }

    /// <summary>
    /// Only hides the object; the button stays in the left list until CheckButtons clears it.
    /// </summary>
    public void HideChristmasButton()
    {
        _christmasButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Unlike the other left-side buttons, an ongoing lucky bag event also turns on the ruby event
    /// in LobbyUIControl.
    /// </summary>
    public void AddLuckyBagButton(string key, string state)
    {
        if (_listLeftButton.Contains(_luckybagButton))
            return;

        Logger.Log("AddLuckyBagButton = " + state);
        LPGameData.instance.AddEventPlan(key, state);
        if (LPGameData.instance.isEventOngoing(key))
        {
            LobbyUIControl.instance.SetRubyEvent(true);
            
            _luckybagButton.gameObject.SetActive(true);
            _luckybagButton.onClick[0].target = this;
            _luckybagButton.onClick[0].methodName = "OnLuckyBagButtonClicked";
            _listLeftButton.Add(_luckybagButton);
        }
    }

    /// <summary>
    /// Same pattern as the other left-side events: register the plan, then show and list the button
    /// only while LPGameData reports the event as ongoing.
    /// </summary>
    public void AddCollectMinimonButton(string key, string state)
    {
        if (_listLeftButton.Contains(_collectMinimonButton))
            return;

        Logger.Log("AddCollectMinimonButton = " + state);
        LPGameData.instance.AddEventPlan(key, state);
        if (LPGameData.instance.isEventOngoing(key))
        {
            _collectMinimonButton.gameObject.SetActive(true);
            _collectMinimonButton.onClick[0].target = this;
            _collectMinimonButton.onClick[0].methodName = "OnCollectMinimonButtonClicked";
            _listLeftButton.Add(_collectMinimonButton);
        }
    }

    /// <summary>
    /// When ongoing, the collection popup's reward display is also refreshed with the server's
    /// state string.
    /// </summary>
    public void AddCollectionEventButton(string key, string state)
    {
        if (_listLeftButton.Contains(_collectionEventButton))
            return;

        Logger.Log("AddCollectionEventButton = " + state);
        LPGameData.instance.AddEventPlan(key, state);
        if (LPGameData.instance.isEventOngoing(key))
        {
            _collectionEventButton.gameObject.SetActive(true);
            _collectionEventButton.onClick[0].target = this;
            _collectionEventButton.onClick[0].methodName = "OnCollectionEventButtonClicked";
            _listLeftButton.Add(_collectionEventButton);
            
            LobbyUIControl.instance._popupMgr.collectionEventPopup.UpdateReward(state);
        }
    }

    public void AddValentainButton(string key, string state)
    {
        if (_listLeftButton.Contains(_valentainButton))
            return;        

        Logger.Log("AddValentainButton = " + state);
        LPGameData.instance.AddEventPlan(key, state);
        if (LPGameData.instance.isEventOngoing(key))
        {
            _valentainButton.gameObject.SetActive(true);
            _valentainButton.onClick[0].target = this;
            _valentainButton.onClick[0].methodName = "OnValentainButtonClicked";
            _listLeftButton.Add(_valentainButton);

            // 밸런타인 이벤트는 3Day / 7Day 보상이 다름.
            LobbyUIControl.instance._popupMgr.valentainEventPopup.UpdateReward(state);
        }
    }

    /// <summary>
    /// Goes into the right list even though it is set up like the left-side buttons, so it shares
    /// the x-step layout and the hide-if-unlisted check in CheckButtons.
    /// </summary>
    public void AddCompetitionButton()
    {
        if (_listRightButton.Contains(_competitionButton))
            return;

        _competitionButton.gameObject.SetActive(true);

        _competitionButton.onClick[0].target = this;
        _competitionButton.onClick[0].methodName = "OnCompetitionButtonClicked";
        _listRightButton.Add(_competitionButton);
    }
    //=============================================================================

    public void CheckNextProduct()
    {
        // Cancelling first keeps only one ShowHasProduct pending. The time is in milliseconds: -1
        // only logs, a positive value schedules the call in seconds (2500 becomes 2.5 s), and 0 or
        // any other negative value calls it at once.
        Logger.Log("CheckNextProduct");

        CancelInvoke("ShowHasProduct");
        double time = LPGameData.instance.GetNextProductTime();

        Logger.Log("time = " + time);
        if (time == -1)
        {
            Logger.Log("Has no minimon!!!");
        }
        else if (time > 0)
        {
            Logger.Log("************************ next product time = " + (float)time / 1000f);
            Invoke("ShowHasProduct", (float)time / 1000f);
        }
        else
        {
            ShowHasProduct();
        }
    }

    /// <summary>
    /// Type 1 marks the weekly collection timer and type 2 the minimon collection timer; any other
    /// type is ignored.
    /// </summary>
    public void SetCheckReward(int type, bool result)
    {
        switch (type)
        {
            case 1:
                _collectionEvent.isChecked = result;
                break;
            case 2:
                _collectMinimonEvent.isChecked = result;
                break;
        }
    }

    public void ShowHasProduct()
    {
    }

    /// <summary>
    /// Checks run in order: input block, event-id match with the downloaded event files, login,
    /// then join state. On an id mismatch, confirming clears the event files and sends the user
    /// back to login. A joined user goes straight to the event stage. Otherwise a consent dialog
    /// opens: agreeing joins with the real profile, and declining offers a second dialog to join
    /// under a virtual name.
    /// </summary>
    public void OnEventButtonClicked()
    {
        Logger.Log("OnEventButtonClicked");

        if (_blockInput)
            return;

        Logger.Log("eventID = " + eventID + ", LPDownload.instance.eventID = " + LPDownload.instance.eventID);

        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        if (eventID != LPDownload.instance.eventID)
        {
            LPCommonDialog.ShowYesNo(Localization.Get("lb_envent_participate_popup"),
                () => {
                    LPDownload.instance.ClearEventFiles();
                    LPCommon.instance.lineLogin = false;
                    LPCommon.instance.GotoLogin();
                    LineSDKController.instance.SendNeloLog("OnEventButtonClicked", "EventId mismatch eventID = " + eventID + ", LPDownload.instance.eventID = " + LPDownload.instance.eventID, 2, 110);
                },null);
            return;
        }


        if (LPCommon.instance.lineLogin == false)
        {
            LineSDKController.instance.LeadLineLogin();
            return;
        }
        
        if (isEventJoined)
            ShowEvent(true);
        else
        {
            LobbyUIControl.instance.SetEnableInput(true);
            LPCommonDialog.ShowYesNo(Localization.Get("lb_event_comment"),
                () => {
                    RequestEventStageJoin(false);                    
                },
                () =>
                {
                    // Canceled => Ask for virtual name.
                    LPCommonDialog.ShowYesNo(Localization.Get("lb_event_virtualname"),
                        () => { RequestEventStageJoin(true); },
                        null, "msg_btn_enter", "lobby_cancel"
                    );
                }
                , "msg_btn_agree", "msg_btn_disagree");          
        }
    }

    /// <summary>
    /// Disables lobby input before passing the click to LobbyUIControl.
    /// </summary>
    public void OnMinimonButtonClicked()
    {
        if (_blockInput)
            return;

        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        LobbyUIControl.instance.SetEnableInput(false);
        LobbyUIControl.instance.OnMinimonButtonClicked();
    }

    /// <summary>
    /// eventID is 0 until OnEventStageInfo stores a sequence, so no join request can go out before
    /// event info has arrived. Input stays disabled until OnEventStageJoin handles the response.
    /// </summary>
    void RequestEventStageJoin(bool useVirtualProfile)
    {
        if (eventID == 0)
        {
            Logger.LogError("EVentStageId is 0");
            return;
        }
            
        LobbyUIControl.instance.SetEnableInput(false);
        REQ_V170_EventStageJoin req = new REQ_V170_EventStageJoin();
        req.eventStageSeq = eventID;
        req.useVirtualProfile = useVirtualProfile;
        req.profileImageURL = LPCommon.instance.user._profile._photo;
        req.nickname = LPCommon.instance.user._profile._nick;
        NetworkController.instance.HttpAsyncCall(req, false, false, true, false);
    }

    /// <summary>
    /// On success, the lobby-info request that follows ends in OnEventStageLobbyInfo, which marks
    /// the user as joined and slides to the event stage. Any other result code only re-enables
    /// input.
    /// </summary>
    public void OnEventStageJoin(RES_V170_EventStageJoin msg)
    {
        switch (msg.resultCode)
        {
            case 0:
                RequestEventStageLobbyInfo();
                break;
            default:
                LobbyUIControl.instance.SetEnableInput(true);
                break;
        }
    }

    /// <summary>
    /// Requires login like the event buttons. Input stays disabled after the request is sent.
    /// </summary>
    public void OnWakeUpButtonClicked()
    {
        Logger.Log("OnWakeUpButtonClicked");

        if (_blockInput)
            return;

        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        if (LPCommon.instance.lineLogin == false)
        {
            LineSDKController.instance.LeadLineLogin();
            return;
        }

        LobbyUIControl.instance.SetEnableInput(false);
        RequestWakeUpFriendEventInfo();
    }

    public void RequestWakeUpFriendEventInfo()
    {
        REQ_V170_WakeUpFriendsEventInfo req = new REQ_V170_WakeUpFriendsEventInfo();
        NetworkController.instance.HttpAsyncCall(req, false, false, false, false);
    }
    //=============================================================================

    /// <summary>
    /// 새 로비 액티베이트.
    /// </summary>
    public void NewLobbyActivate()
    {
        // Started by string name so that Initialize can stop it with StopCoroutine using the same
        // string.
        StartCoroutine("_OnActivate");
    }

    /// <summary>
    /// Activation runs in strict order, and each step waits on flags that response handlers set:
    /// friend info, stage data and lobby UI, flyweights, lobby, price and minimon data, event data
    /// sync, minimon possibility, the optional atlas, optional event info, then stage construction
    /// and button layout, and finally the notice and fade.
    /// </summary>
    IEnumerator _OnActivate()
    {
        // Stage data is not read until both friend lists from LineSDKController report that they
        // have loaded.
        while (!LineSDKController.instance._loadAllFriendInfo
            || !LineSDKController.instance._loadGameFriendInfo)
        {
            yield return null;
        }

        Logger.Log("_OnActivate");
        // STEP 1. Load file/local data.
        LoadStageData();

        // Use RoadMap
        InitLobby();

        Logger.Log("_OnActivate -- 0");
        float elapsedTime = 0f;
        // Each wait loop works the same way: elapsedTime grows by frame time, and once past 90 s
        // it sends one log and is set to -1, which stops it from growing so the log is not
        // repeated. The loop itself keeps waiting with no exit.
        while (flyweights.started == false || LPCommon.instance.waitingForChargeEvent)
        {
            if (elapsedTime >= 0f)
            {
                elapsedTime += Time.deltaTime;
            }

            if (elapsedTime > 90f)
            {
                LineSDKController.instance.SendNeloLog("_OnActivate 0", "Infinite loop " + flyweights.started + ", " + LPCommon.instance.waitingForChargeEvent, 2, 3);
                elapsedTime = -1;
            }

            yield return null;
        }

        // Text data is initialized only while an Intro object exists.
        if (Intro.instance)
            LPGameData.instance.InitTextData();


        Logger.Log("_OnActivate -- 1");
        LPCommon.instance.UpdateLastUpdateDay();
        LobbyUIControl.instance.treasureExpiredTime = 0;

        // STEP 2. Request HorizontalMapInfo & load atlas sprites.
        RequestStageLobbyInfo();

        elapsedTime = 0f;
        // Only the lobby-info request is sent at this step. The four flags are set by
        // OnUserStageLobbyInfo, OnStageOpenPriceInfo, OnMinimonDeckSync and OnMinimonSimpleInfo,
        // and their states are logged every frame while waiting.
        while (!isLobbyInfoReady || !isChapterPriceInfoReady || !isMinimonDeckSyncReady || !isMinimonSimpleInfoReady)
        {
            Logger.Log("isLobbyInfoReady = " + isLobbyInfoReady + ", isChapterPriceInfoReady = " +
                isChapterPriceInfoReady + ", isMinimonDeckSyncReady = " + isMinimonDeckSyncReady + ", isMinimonSimpleInfoReady = " + isMinimonSimpleInfoReady);

            if (elapsedTime >= 0f)
            {
                elapsedTime += Time.deltaTime;
            }

            if (elapsedTime > 90f)
            {
                LineSDKController.instance.SendNeloLog("_OnActivate 1", "Infinite loop " + isLobbyInfoReady + ", " + isChapterPriceInfoReady, 2, 3);
                elapsedTime = -1;
            }

            yield return null;
        }

        // The static flag is cleared before the connect event is sent, so later activations in the
        // same process skip it.
        if (LPCommon._firstConnect)
        {
            LPCommon._firstConnect = false;
            GrowthyController.ConnectEvent();
        }

        elapsedTime = 0f;
        Logger.Log("_OnActivate -- 2");
        while (!isEventDataSyncReady)
        {
            if (elapsedTime >= 0f)
            {
                elapsedTime += Time.deltaTime;
            }

            if (elapsedTime > 90f)
            {
                LineSDKController.instance.SendNeloLog("_OnActivate 2", "Infinite loop ", 2, 3);
                elapsedTime = -1;
            }

            yield return null;
        }

        // Triggers the minimon flow through LobbyUIControl; the next loop waits for the
        // possibility flag.
        LobbyUIControl.instance.OnMinimonButtonClicked();

        elapsedTime = 0f;
        while (!isMinimonPossibilityInfo)
        {
            if (elapsedTime >= 0f)
            {
                elapsedTime += Time.deltaTime;
            }

            if (elapsedTime > 90f)
            {
                LineSDKController.instance.SendNeloLog("_OnActivate 3", "Infinite loop " + isMinimonPossibilityInfo, 2, 3);
                elapsedTime = -1;
            }

            yield return null;
        }

        Logger.Log("_OnActivate -- 3");

        // The atlas request and its wait run only when LPPopupController exists; otherwise this
        // step is skipped.
        if (LPPopupController.instance)
        {
            LPPopupController.instance.RequestMinimonAtlasInfo();


            elapsedTime = 0f;
            while (!isMinimonAtlasInfo)
            {
                if (elapsedTime >= 0f)
                {
                    elapsedTime += Time.deltaTime;
                }

                if (elapsedTime > 90f)
                {
                    LineSDKController.instance.SendNeloLog("_OnActivate 4", "Infinite loop " + isMinimonAtlasInfo, 2, 3);
                    elapsedTime = -1;
                }

                yield return null;
            }
        }        
        

        Logger.Log("_OnActivate -- 4");
        // STEP 6. If event is ongoing, request EventStageInfo.
        if (isEventStageOngoing)
        {
            Logger.Log("_OnActivate -- 5");
            RequestEventStageInfo();

            elapsedTime = 0f;
            while (!isEventInfoReady)
            {
                if (elapsedTime >= 0f)
                {
                    elapsedTime += Time.deltaTime;
                }

                if (elapsedTime > 90f)
                {
                    LineSDKController.instance.SendNeloLog("_OnActivate 5", "Infinite loop ", 2, 3);
                    elapsedTime = -1;
                }

                yield return null;
            }

            Logger.Log("_OnActivate -- 6");
            //STEP 6-1. If Joined, request Info on lobby.
            if (isEventJoined)
            {
                // The event lobby is requested only for users who have already joined. Since
                // isEventJoined is already true, OnEventStageLobbyInfo will not slide to the event
                // on its own.
                RequestEventStageLobbyInfo();

                elapsedTime = 0f;
                while (!isEventLobbyInfoReady)
                {
                    if (elapsedTime >= 0f)
                    {
                        elapsedTime += Time.deltaTime;
                    }

                    if (elapsedTime > 90f)
                    {
                        LineSDKController.instance.SendNeloLog("_OnActivate 6", "Infinite loop ", 2, 3);
                        elapsedTime = -1;
                    }

                    yield return null;
                }
            }
            Logger.Log("_OnActivate -- 7");
        }

        // STEP 8. Decide whether stage or event.
        Logger.Log("_OnActivate -- 8");
        // The side map and stage list are built only now, after every awaited response has been
        // stored.
        _sideMapController.InitSideMapInfo();
        _stageController.InitStageList();


        GameMode mode = LPCommon.instance.GetGameMode();
        isEventShown = false;
        // Event mode shows the event stage only if its lobby info arrived. Treasure mode asks
        // LobbyUIControl for the treasure view unless the island is finished. Any other mode keeps
        // the home stage.
        if (mode == GameMode.Event)
        {
            if (isEventLobbyInfoReady == true)
                isEventShown = true;
        }
        else if (mode == GameMode.Treasure)
        {
            if (LPCommon.instance.isIslandFinished == false)
                LobbyUIControl.instance.RequestTreasureButtonClicked();
        }
        
        // Waits two frames before moving anchors and placing buttons.
        yield return null;
        yield return null;

        // Sets the event anchor to y 1136; CheckEventShown then puts the lobby anchor at 0 or
        // -1136 depending on isEventShown.
        _eventAnchor.transform.localPosition = new Vector3(0, 1136, 0);
        CheckEventShown(false);

        CheckButtons();

        isAllReady = true;

        if (Intro.instance)
        {
            if (LPPopupController.instance)
            {
                // 첫 로그인 시 새로운 공지사항이 있으면 팝업능력치 업데이트를 위한.
                LPPopupController.instance.RequestNoticeInfo();

                // Waits until no response is pending before sending the game data sync, so it does
                // not overlap the notice request.
                while (NetworkController.isWaitingForResponse == true)
                {
                    yield return null;
                }

                LPPopupController.instance.RequestGameDataSync();
                            }

            // Fades out and, in the completion callback, destroys the intro object, runs
            // PostActivate and fades back in with the values reversed. Without an intro,
            // PostActivate runs at once.
            ScreenFade.Fade
            (Color.black, 0, 1, 0.8f, 0.0f, false,
                () =>
                {
                    if (Intro.instance)
                        Destroy(Intro.instance.gameObject);

                    PostActivate();
                    ScreenFade.Fade(Color.black, 1, 0, 0.8f, 0.0f, false, null);
                });
        }
        else
        {
            PostActivate();
        }
    }

    /// <summary>
    /// Runs last in activation. It shows the next queued lobby popup only when returning to the
    /// lobby, then clears that flag whether or not a popup was shown.
    /// </summary>
    void PostActivate()
    {
        // 로비에서 플레이 된 이후나, 알에서 부화되고 돌아왔을 경우.
        if (LPCommon.instance.hasCameBackLobby)
        {
            // 건의함 전송 팝업 출현.
            LPCommon.instance.CheckNextPopupOnLobby();
        }

        LPCommon.instance.hasCameBackLobby = false;

        // The process-step count is sent only until LPCommon reports the process as completed.
        if (!LPCommon.instance.isProcessStepCompleted)
        {
            LPCommon.instance.SendCountedProcessStep();
        }
    }

    public void CheckValidChapter()
    {
    }


    /// <summary>
    /// 로비 UI 초기화.
    /// </summary>
    public void InitLobby()
    {
        // EventDelegate.Set replaces the click lists instead of adding to them, so repeated
        // InitLobby calls do not stack extra James or Brown handlers.
        Logger.Log("InitLobby");

        Speaker.instance.PlayMusic(SoundTags.LobbyMusic);
        LobbyUIControl.instance.uiState = UIState.TopUI;

        EventDelegate.Set(_jamesButton.onClick, new EventDelegate.Callback(OnJamesButtonClick));
        EventDelegate.Set(_brownButton.onClick, new EventDelegate.Callback(OnBrownButtonClick));
    }

    /// <summary>
    /// 이벤트 보기.
    /// </summary>
    public void ShowEvent(bool isShown)
    {
        // Disables input and slides _anchor to y -1136 (event) or 0 (home) over 0.3 s. In the
        // event branch, input returns only after the controller's own ShowEvent callback; in the
        // home branch it returns when the slide ends. In both, CheckEventShown(false) then fixes
        // the final position and UI state.
        isEventShown = isShown;
        Vector3 newPos = Vector3.zero;

        LobbyUIControl.instance.SetEnableInput(false);

        if (isEventShown && _stageEventController)
        {
            _stageEventController.InitAnim();
            newPos.y = -1136f;

            LobbyUIControl.instance.uiState = UIState.None;

            AnimatePosition.Do(_anchor,
                EZAnimation.ANIM_MODE.To, newPos,
                EZAnimation.GetInterpolator(_lobbyEaseType),
                0.3f, 0,
                null, (anim) =>
                {
                    _stageEventController.ShowEvent(() =>
                    {
                        CheckEventShown(false);
                        LobbyUIControl.instance.SetEnableInput(true);
                    });
                });
        }
        else
        {
            _stageController.InitButtonAnim();
            newPos.y = 0f;

            LobbyUIControl.instance.uiState = UIState.TopNBottom;

            AnimatePosition.Do(_anchor,
                EZAnimation.ANIM_MODE.To, newPos,
                EZAnimation.GetInterpolator(_lobbyEaseType),
                0.3f, 0,
                null, (anim) =>
                {
                    CheckEventShown(false);
                    LobbyUIControl.instance.SetEnableInput(true);
                });
        }
    }

    /// <summary>
    /// While the right list holds more than two buttons, removes them in priority order: comeback
    /// first, then James, then Brown. Kept buttons are placed from x 0 in steps of -150, for
    /// example event stage at 0 and competition at -150. Right-side buttons not in the list are
    /// then hidden.
    /// </summary>
    public void CheckButtons()
    {
        // 2이상의 이벤트(? - 얘도 아마 아닐듯)가 진행되면 큰일남 ㅎㅎ
        while (_listRightButton.Count > 2)
        {
            if (_listRightButton.Contains(_comebackButton))
            {
                _listRightButton.Remove(_comebackButton);
            }
            else if (_listRightButton.Contains(_jamesButton))
            {
                _listRightButton.Remove(_jamesButton);
            }
            else if (_listRightButton.Contains(_brownButton))
            {
                _listRightButton.Remove(_brownButton);
            }            
        }

        Vector3 pos = new Vector3(0, 0, 0);
        foreach (UIButton btn in _listRightButton)
        {
            btn.transform.localPosition = pos;
            pos.x -= 150;
        }

        // 이벤트 스테이지는 항상 뒤에 와야한다. (나중에 시작할 가능성이 크기 때문)
        if (!_listRightButton.Contains(_eventStageButton))
            _eventStageButton.gameObject.SetActive(false);

        if (!_listRightButton.Contains(_competitionButton))
            _competitionButton.gameObject.SetActive(false);

        if (!_listRightButton.Contains(_comebackButton))
            _comebackButton.gameObject.SetActive(false);

        if (!_listRightButton.Contains(_brownButton))
            _brownButton.gameObject.SetActive(false);

        if (!_listRightButton.Contains(_jamesButton))
            _jamesButton.gameObject.SetActive(false);

        // Both lists are emptied after layout, so the next registration pass starts over and the
        // Add... guards allow adding again.
        _listRightButton.Clear();

        //////////////////////////////////////////////////////////////////////////

        pos = new Vector3(-636, 0, 0);
        // Left buttons form a column at x -636 going down in steps of 150, for example three
        // buttons at y 0, -150 and -300. Left buttons that are not listed are not hidden here.
        foreach (UIButton btn in _listLeftButton)
        {
            btn.transform.localPosition = pos;
            pos.y -= 150;
        }

        _listLeftButton.Clear();
    }

    /// <summary>
    /// 이벤트 보기 세팅.
    /// </summary>
    public void CheckEventShown(bool hideUnseen)
    {
        // Snaps to the final layout without animating. hideUnseen also deactivates whichever stage
        // controller is off screen. Without an event controller, the home layout is always used,
        // whatever isEventShown says.
        if (_stageEventController)
        {
            if (isEventShown)
            {
                LobbyUIControl.instance.uiState = UIState.None;
                _anchor.transform.localPosition = new Vector3(0, -1136, 0);

                if (hideUnseen)
                    _stageController.gameObject.SetActive(false);

                _stageController.ShowAllGoldEffect(false);
            }
            else
            {
                LobbyUIControl.instance.uiState = UIState.TopNBottom;
                _anchor.transform.localPosition = new Vector3(0, 0, 0);

                if (hideUnseen)
                    _stageEventController.gameObject.SetActive(false);

                _stageController.ShowAllGoldEffect(true);
            }
        }
        else
        {
            LobbyUIControl.instance.uiState = UIState.TopNBottom;
            _anchor.transform.localPosition = new Vector3(0, 0, 0);

            _stageController.ShowAllGoldEffect(true);
        }
    }

    /// <summary>
    /// Destroys the event stage object created by OnEventStageInfo, because this class instantiated
    /// it, then drops references and the singleton. Both list fields become null, so any later
    /// Add... call on this object would throw.
    /// </summary>
    void OnDestroy()
    {
        if (_stageEventController != null)
        {
            Destroy(_stageEventController.gameObject);
            _stageEventController = null;
        }

        _listRightButton.Clear();
        _listRightButton = null;

        _listLeftButton.Clear();
        _listLeftButton = null;

        _stageController = null;
        _sideMapController = null;
        
        _anchor = null;
        _eventAnchor = null;
        _chapterPopup = null;
        _openBonusLevel = null;

        _eventStageOpen = null;
        _eventStageResult = null;

        _eventStageButton = null;
        _eventThumnail = null;        
        _comebackButton = null;
        _buffUI = null;

        _jamesEvent = null;
        _brownEvent = null;
        _valentainEvent = null;

        _collectMinimonEvent = null;
        _collectionEvent = null;

        _jamesButton = null;
        _brownButton = null;
        _christmasButton = null;
        _luckybagButton = null;
        _collectMinimonButton = null;
        _collectionEventButton = null;
        _valentainButton = null;
        _competitionButton = null;

        _flyweights = null;

        instance = null;
    }

    /// <summary>
    /// Passes through to the home stage controller, so it depends on data loaded by LoadStageData
    /// and the lobby-info response.
    /// </summary>
    public HorizontalStageData GetStageData(int stageIndex)
    {
        return _stageController.GetStageData(stageIndex);
    }

    /// <summary>
    /// Sends the user number. OnUserStageLobbyInfo accepts the matching RES_V210_LobbyInfo type and
    /// sets isLobbyInfoReady, which _OnActivate waits for.
    /// </summary>
    public void RequestStageLobbyInfo()
    {
        REQ_V210_LobbyInfo req = new REQ_V210_LobbyInfo();
        req.userNo = LPCommon.instance.user._number;        
        NetworkController.instance.HttpAsyncCall(req, false, false, true, false);     
    }

    public void OnUserStageLobbyInfo(RES_V210_LobbyInfo msg)
    {
        Logger.Log("OnUserStageLobbyInfo");

        _stageController.SetUserStageLobbyInfo(msg);

        isLobbyInfoReady = true;
    }


    /// <summary>
    /// 이벤트 요청.
    /// </summary>
    public void RequestEventStageInfo()
    {
        REQ_V170_EventStageInfo req = new REQ_V170_EventStageInfo();
        NetworkController.instance.HttpAsyncCall(req, false, false, true, false);
    }
    /// <summary>
    /// Creates the event stage controller from its prefab under the event anchor on first use. The
    /// end time is the 1970 epoch plus nine hours plus endDateTime in milliseconds; for example,
    /// 3,600,000 gives 10:00 on the first day. The countdown is that end time minus curTimeStamp.
    /// </summary>
    public void OnEventStageInfo(RES_V170_EventStageInfo msg)
    {
        if (isEventStageOngoing)
        {
            if (_stageEventController == null)
            {
                _stageEventController = LPUtilities.InstPopup<HorizontalEventStage>(_eventAnchor.transform, "Prefabs/Lobby/HorizontalEventStage");
                _stageEventController.gameObject.SetActive(true);
            }

            if (_stageEventController != null)
            {
                DateTime endTime = new DateTime(1970, 01, 01, 0, 0, 0, 0).AddHours(9).AddMilliseconds((double)msg.endDateTime);
                _eventStage.SetRemainTime((endTime - LPCommon.instance.curTimeStamp).TotalMilliseconds,
                    () =>
                    {
                        _eventStageOpen.gameObject.SetActive(false);
                        _eventStageResult.gameObject.SetActive(true);
                    });

                eventID = msg.eventStageSeq;
                isEventJoined = msg.isJoined;
            }
            else
            {
                // This branch runs only if instantiation returned null. It clears the id, join
                // state and ongoing flag so that later steps skip the event.
                Logger.LogError("Can't find HorizontalEventStage prefab in Resources");

                eventID = 0;
                isEventJoined = false;
                isEventStageOngoing = false;
            }            
        }

        // Set even when no event is ongoing, so the event-info wait in _OnActivate always finishes
        // once this response arrives.
        isEventInfoReady = true;
    }

    /// <summary>
    /// 이벤트 로비 요청/입수.
    /// </summary>
    public void RequestEventStageLobbyInfo()
    {
        REQ_V170_EventStageLobbyInfo req = new REQ_V170_EventStageLobbyInfo();
        NetworkController.instance.HttpAsyncCall(req, false, false, true, false);
    }

    /// <summary>
    /// A positive remaining time starts a new countdown coroutine; otherwise the remaining time is
    /// set to 0, which shows the ended label. Only the first response after Initialize is passed to
    /// the event controller.
    /// </summary>
    public void OnEventStageLobbyInfo(RES_V170_EventStageLobbyInfo msg)
    {
        Logger.Log("OnEventStageLobbyInfo");
        Logger.Log("msg.remainTimeMills = " + msg.remainTimeMills);
        if (msg.remainTimeMills > 0)
        {
            // Ealier before endDateTime (minute), request EventStageLobbyInfo to update info.
            StartCoroutine(_updateEventTime(msg.remainTimeMills));
        }

        else
            eventRemainTime = 0;


        if (!isEventLobbyInfoReady && _stageEventController != null)
        {
            _stageEventController.OnEventStageLobbyInfo(msg);
        }

        isEventLobbyInfoReady = true;

        // In case user participate on 30-Minute event period
        // It doesn't show event if user join event within lobby.
        if (!isEventJoined)
        {
            isEventJoined = true;
            ShowEvent(true);
        }
    }
    /// <summary>
    /// 스테이지 오프닝 요청/입수.
    /// </summary>    
    public void OnStageOpenPriceInfo(RES_StageOpenPriceInfo msg)
    {
        // Besides storing the prices, this sets the curtain to 70% black, re-enables input and
        // puts the top panel one depth above the stage panel so it draws on top.
        Logger.Log("OnStageOpenPriceInfo");
        _stageController.SetStageOpenPriceInfo(msg);

        LobbyUIControl.instance._bgCurtain.color = new Color(0, 0, 0, 0.7f);
        LobbyUIControl.instance.SetEnableInput(true);
        LobbyUIControl.instance._topPanel.depth = _stageController._panel.depth + 1;
        
        isChapterPriceInfoReady = true;

        
    }

    /// <summary>
    /// Called first in _OnActivate, before the lobby and network steps.
    /// </summary>
    public void LoadStageData()
    {
        Logger.Log("LoadStageData");
        _stageController.Read();
    }

    public bool isChapterPopupShown
    {
        get { return (_chapterPopup != null) ? _chapterPopup.gameObject.activeSelf : false; }
    }
    /// <summary>
    /// Ignored while the popup is already showing. The popup is shown before it is filled with the
    /// stage data and the continuation.
    /// </summary>
    public void ShowChapterPopup(HorizontalStageData stageData, Action next)
    {
        if (!isChapterPopupShown)
        {
            Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
            _chapterPopup.ShowPopup(null);
            _chapterPopup.InitPopup(stageData, next);
        }
    }

    /// <summary>
    /// The continuation is handed to the popup before it closes so that the close can run it. If
    /// the popup is not showing, next is never called.
    /// </summary>
    public void CloseChapterPopup(Action next = null)
    {
        if (isChapterPopupShown)
        {
            _chapterPopup.SetDelegate(next);
            
            _chapterPopup.OnClosePopupButtonClicked();
        }
            
    }

    public void ShowOpenBonusLevel(List<HorizontalButton> buttons, Action next)
    {
        _openBonusLevel.ShowOpenBonusLevel(buttons, next);
    }

    /// <summary>
    /// Skipped if the James button is already listed. A positive remaining time starts its timer
    /// and lists the button for CheckButtons. Otherwise the button stays unlisted, and CheckButtons
    /// hides it.
    /// </summary>
    public void OnGiftBoxInfoOnLobby(RES_V180_GiftBoxInfoOnLobby msg)
    {
        if (_listRightButton.Contains(_jamesButton))
            return;

        if (msg.remainTime > 0)
        {
            _jamesEvent.gameObject.SetActive(true);
            _jamesEvent.SetRemainTime(msg.remainTime, null);

            _listRightButton.Add(_jamesButton);
        }
        else
        {
            
        }
    }

    /// <summary>
    /// Same rule as the gift-box handler, applied to the Brown button and its timer.
    /// </summary>
    public void OnHeartSubscriptionSaleInfoOnLobby(RES_V180_HeartSubscriptionSaleInfoOnLobby msg)
    {
        if (_listRightButton.Contains(_brownButton))
            return;

        if (msg.remainTime > 0)
        {
            _brownEvent.gameObject.SetActive(true);
            _brownEvent.SetRemainTime(msg.remainTime, null);

            _listRightButton.Add(_brownButton);
        }
        else
        {
        }
    }

    /// <summary>
    /// Bound through EventDelegate in InitLobby rather than by rebinding onClick[0]. Input stays
    /// disabled until the gift-box response opens its popup.
    /// </summary>
    public void OnJamesButtonClick()
    {
        if (_blockInput)
            return;

        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        LobbyUIControl.instance.SetEnableInput(false);
        REQ_V180_GiftBoxInfo req = new REQ_V180_GiftBoxInfo();
        NetworkController.instance.HttpAsyncCall(req, false, false, false, false);
    }

    public void OnBrownButtonClick()
    {
        if (_blockInput)
            return;

        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        LobbyUIControl.instance.SetEnableInput(false);
        REQ_V180_HeartSubscriptionSaleInfo req = new REQ_V180_HeartSubscriptionSaleInfo();
        NetworkController.instance.HttpAsyncCall(req, false, false, false, false);
    }

    /// <summary>
    /// Follows the event-button pattern: input block, sound, login check, then disable input and
    /// open the popup.
    /// </summary>
    public void OnChristmasButtonClicked()
    {
        if (_blockInput)
            return;

        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        if (LPCommon.instance.lineLogin == false)
        {
            LineSDKController.instance.LeadLineLogin();
            return;
        }

        LobbyUIControl.instance.SetEnableInput(false);
        LobbyUIControl.instance._popupMgr.ShowChristmasPopup(null);
    }

    public void OnLuckyBagButtonClicked()
    {
        if (_blockInput)
            return;

        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        if (LPCommon.instance.lineLogin == false)
        {
            LineSDKController.instance.LeadLineLogin();
            return;
        }

        LobbyUIControl.instance.SetEnableInput(false);
        LobbyUIControl.instance._popupMgr.ShowLuckyBagPopup(null);
    }

    public void OnCollectMinimonButtonClicked()
    {
        if (_blockInput)
            return;

        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        if (LPCommon.instance.lineLogin == false)
        {
            LineSDKController.instance.LeadLineLogin();
            return;
        }

        LobbyUIControl.instance.SetEnableInput(false);
        LobbyUIControl.instance._popupMgr.ShowCollectMinimonPopup(null);
    }

    public void OnCollectionEventButtonClicked()
    {
        if (_blockInput)
            return;

        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        if (LPCommon.instance.lineLogin == false)
        {
            LineSDKController.instance.LeadLineLogin();
            return;
        }

        LobbyUIControl.instance.SetEnableInput(false);     
        LobbyUIControl.instance._popupMgr.ShowCollectionEventPopup(null);
    }

    /// <summary>
    /// Unlike the other popup buttons, this one does not disable lobby input before opening its
    /// popup.
    /// </summary>
    public void OnValentainButtonClicked()
    {
        if (_blockInput)
            return;

        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        if (LPCommon.instance.lineLogin == false)
        {
            LineSDKController.instance.LeadLineLogin();
            return;
        }

        LobbyUIControl.instance._popupMgr.ShowValentainEventPopup(null);
    }

    /// <summary>
    /// Sends the ranking request without checking login, unlike the popup-based event buttons.
    /// </summary>
    public void OnCompetitionButtonClicked()
    {
        if (_blockInput)
            return;

        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        LobbyUIControl.instance.SetEnableInput(false);
        REQ_RivalNPCRanking req = new REQ_RivalNPCRanking();
        NetworkController.instance.HttpAsyncCall(req, false, false, false, false);
    }

    /// <summary>
    /// The gift-box and heart-subscription responses both open the same scrolling content popup.
    /// </summary>
    public void OnGiftBoxInfo(RES_V180_GiftBoxInfo msg)
    {
        LobbyUIControl.instance._popupMgr.ShowContensScrollPopup(msg);
    }

    public void OnHeartSubscriptionSaleInfo(RES_V180_HeartSubscriptionSaleInfo msg)
    {
        LobbyUIControl.instance._popupMgr.ShowContensScrollPopup(msg);
    }

    /// <summary>
    /// Stores the continuation and disables input before the mail request; LuckyChainCompleter runs
    /// it later.
    /// </summary>
    public void RequestLuckyChain(Action next)
    {
        _luckyChainCompleter = next;

        LobbyUIControl.instance.SetEnableInput(false);
        REQ_V210_LuckyChainMail req = new REQ_V210_LuckyChainMail();
        NetworkController.instance.HttpAsyncCall(req, false, false, true, false);       
    }

    public void LuckyChainCompleter()
    {
        if (_luckyChainCompleter != null)
            _luckyChainCompleter();
    }

    /// <summary>
    /// Boss suggestions and lucky-chain mail both open the proposal popup.
    /// </summary>
    public void OnBossSuggestion(RES_V210_BossSuggestion msg)
    {
        Logger.Log("OnBossSuggestion");
        LobbyUIControl.instance._popupMgr.ShowProposalPopup(msg);       
    }

    public void OnLuckyChainMail(RES_V210_LuckyChainMail msg)
    {
        Logger.Log("OnLuckyChainMail");
        LobbyUIControl.instance._popupMgr.ShowProposalPopup(msg);
    }


    /// <summary>
    /// OnMinimonDeckSync takes the RES_V230 response and sets the deck-sync flag that _OnActivate
    /// waits on.
    /// </summary>
    public void RequestMinimonDeckSync()
    {
        REQ_V220_MinimonDeckSync req = new REQ_V220_MinimonDeckSync();

        NetworkController.instance.HttpAsyncCall(req, false, false, false, false);
    }


    /// <summary>
    /// Only the flag is set; nothing from the message is used here.
    /// </summary>
    public void OnMinimonDeckSync(RES_V230_MinimonDeckSync msg)
    {
        isMinimonDeckSyncReady = true;
    }

    public void OnMinimonSimpleInfo(RES_V230_LobbyMinimonSimpleInfo msg)
    {
        Logger.Log("RES_V230_LobbyMinimonSimpleInfo");

        // The simple info is stored in LPGameData before the flag is set, so the wait in
        // _OnActivate ends only after the data is in place.
        LPGameData.instance.UpdateMinimonSimpleInfo(msg);
        isMinimonSimpleInfoReady = true;
    }
}
