/*
 * Shows a collection event popup for event type 1, built from the collect-event and event-plan
 * data held in LPGameData. SetInfo fixes the type, then fills the period label and lays out three
 * group covers and their piece items. UpdateChocolate walks every group: it sends completion and
 * unclaimed-reward flags to the matching cover, and it routes the group's pieces to the 9-, 5- or
 * 3-slot item array chosen by the piece count. UpdateReward reads a JSON state string to refresh
 * the covers. A level button or a received reward registers a callback with SetDelegate and then
 * closes the popup; that callback moves the lobby to a stage or to the minimon list.
 */
using UnityEngine;
using System;
using MiniJSON;
using System.Collections.Generic;

/// <summary>
/// 컬렉션 이벤트 팝업.
/// </summary>
public class CollectionEventPopup : LPCommonPopup {

    /// <summary>
    /// 이벤트 배경.
    /// </summary>
    [SerializeField] private UITexture _imageBG;

    /// <summary>
    /// 이벤트 기간.
    /// </summary>
    [SerializeField] private UILabel _labelEventPeriod;

    /// <summary>
    /// 초콜릿 커버.
    /// </summary>
    [SerializeField] private CollectionEventCover[] _chocolateCover;

    /// <summary>
    /// 9개의 초콜릿.
    /// </summary>
    [SerializeField] private CollectionEventItem[] _chocolatesA;

    /// <summary>
    /// 5개의 초콜릿.
    /// </summary>
    [SerializeField] private CollectionEventItem[] _chocolatesB;

    /// <summary>
    /// 3개의 초콜릿.
    /// </summary>
    [SerializeField] private CollectionEventItem[] _chocolatesC;

    /// <summary>
    /// 설명.
    /// </summary>
    [SerializeField] private UILabel _labelDesc;

    /// <summary>
    /// 이벤트 타입.
    /// </summary>
    private int _type;

    /// <summary>
    /// On the destroy.
    /// </summary>
    public void OnDestroy() {

        // Detaches the background texture from the widget before the references are dropped, then
        // lets the base class finish its own teardown.
        this._imageBG.mainTexture = null;
        this._imageBG = null;
        this._labelEventPeriod = null;
        this._chocolateCover = null;
        this._chocolatesA = null;
        this._chocolatesB = null;
        this._chocolatesC = null;
        this._labelDesc = null;
        base.OnDestroy();
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start()
    {
        // The background is loaded by name from downloaded image data; the as-cast yields null if
        // the loaded object is not a Texture2D.
        this._imageBG.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.IMAGEDATA, "Event_Badge_bg")
            as Texture2D;
    }

    /// <summary>
    /// 정보 세팅.
    /// </summary>
    public void SetInfo()
    {
        Logger.Log("SetInfo");

        // A fresh display registers no close callback; only TraceLevels and OnReceiveReward set
        // one.
        this.SetDelegate(null, false);
        // UpdatePeriod and UpdateChocolate both read _type, so it must be set before they run.
        this._type = 1;
        this.UpdatePeriod();
        this.UpdateChocolate();
    }

    /// <summary>
    /// 각각의 상태에 따른 문구 변경.
    /// </summary>
    /// <param name="hasReward">If set to <c>true</c> has reward.</param>
    public void SetDescription(bool hasReward)
    {
        // UpdateChocolate passes true when some completed group still has an unclaimed reward or
        // when every group is complete.
        if (hasReward)
        {
            this._labelDesc.text = Localization.Get("lb_valentain16_desc_B");
        }
        else
        {
            this._labelDesc.text = Localization.Get("lb_valentain16_desc_A");
        }
    }

    /// <summary>
    /// 이벤트 기간 갱신.
    /// </summary>
    public void UpdatePeriod() 
    {
        Logger.Log("UpdatePeriod");

        // Null when LPGameData has no plan for this type; the period label then keeps whatever
        // text it already had.
        LPGameData.EventPlan ep = LPGameData.instance.GetEventPlan(_type);
        if(ep != null) 
        {            
            // Stamps are milliseconds from the Unix epoch, and the epoch is shifted by a fixed
            // nine hours, so the date shown does not depend on the device time zone. For example,
            // startStamp 0 gives 1 January 1970 at 09:00.
            DateTime start = new DateTime(1970, 1, 1, 0, 0, 0, 0).AddHours(9d);
            DateTime end = new DateTime(1970, 1, 1, 0, 0, 0, 0).AddHours(9d);
            Logger.Log("begin = " + ep.startStamp);
            start = start.AddMilliseconds(ep.startStamp);
            Logger.Log("stime = " + start.ToLongDateString());
            Logger.Log("end = " + ep.playableStamp);
            // The end of the range comes from playableStamp.
            end = end.AddMilliseconds(ep.playableStamp);
            Logger.Log("etime = " + end.ToLongDateString());


            // The month/day range is shown only while the event is still playable; otherwise a
            // fixed end message replaces it.
            if (LPGameData.instance.isEventPlayable(_type))
            {
                _labelEventPeriod.text = string.Format(
                    Localization.Get("lb_third_anniversary_event_period"),
                    start.Month, start.Day, end.Month, end.Day);
            }
            else
            {
                //이벤트 종료.
                _labelEventPeriod.text = Localization.Get("lb_event_end");
            }
        }
        else
        {
            Logger.Log("UpdatePeriod : EventPlan is null");
        }
    }

    /// <summary>
    /// 리워드.
    /// </summary>
    /// <param name="strState">String state.</param>
    public void UpdateReward(string strState)
    {
        Logger.Log("UpdateReward = " + strState);

        /* 미니 몬 모으기 */
        var dict = (Dictionary<string, object>)Json.Deserialize(strState);
        object outData = null;

        // 최상단
        foreach(string key in dict.Keys) {
            Logger.Log(key);
        }

        // Expected shape: a top-level group_list array whose entries carry an id and a reward_list
        // object keyed by reward numbers. Without group_list, no cover is touched.
        if (dict.TryGetValue("group_list", out outData)) 
        {
            var list = (List<object>)outData;
            foreach (var e in list)
            {
                var item = (Dictionary<string, object>)e;

                int id = 0;
                if (item.TryGetValue("id", out outData))
                {
                    // Convert.ToInt32 accepts whatever numeric type the JSON parser produced for
                    // the id.
                    id = Convert.ToInt32(outData);
                }

                if (item.TryGetValue("reward_list", out outData)) 
                {
                    var rList = (Dictionary<string, object>)outData;

                    foreach (string key in rList.Keys)
                    {
                        // Only the first key of reward_list is used, because the loop breaks after
                        // one pass, and the key text is parsed as the reward number. Group ids are
                        // 1-based: id 2 updates _chocolateCover[1].
                        int reward = Convert.ToInt32(key);
                        this._chocolateCover[id-1].UpdateMinimon(id, reward);
                        Logger.Log("index = "+ (id-1) + ",reward = " + reward);
                        break;
                    }
                } 
            }
        }


    }

    /// <summary>
    /// Updates the chocolate.
    /// </summary>
    public bool UpdateChocolate()
    {
        bool hasNew = false;

        // With no collect-event data for this type, the method returns false and leaves the
        // covers, items and description unchanged.
        LPGameData.CollectEventTypeInfo ce = LPGameData.instance.GetCollectEventTypeInfo(this._type);

        if (ce == null)
        {
            return false;
        }

        // hasReward turns true once any completed group is still unclaimed. isAllComplete starts
        // true and any incomplete group clears it, so an empty group dictionary leaves it true.
        bool hasReward = false;
        bool isAllComplete = true;

        foreach (int i in ce._dict.Keys)
        {
            LPGameData.CollectEventGroupInfo cinfo = ce._dict[i];

            // hasNew, the return value, is true when any group is completed, claimed or not.
            if (cinfo._isCompleted)
            {
                hasNew = true;
            }

            if (cinfo._isCompleted && !cinfo._isRewardReceived)
            {
                hasReward = true;
            }

            if (!cinfo._isCompleted)
            {
                isAllComplete = false;
            }

            // Group ids 1, 2 and 3 each drive one cover, at index id minus one. Other ids update
            // no cover, but their pieces are still laid out below.
            switch (i) {
            case 1:
                this._chocolateCover[0].SetInfo(this._type, i, cinfo._isCompleted, !cinfo._isRewardReceived);
                break;
            case 2:
                this._chocolateCover[1].SetInfo(this._type, i, cinfo._isCompleted, !cinfo._isRewardReceived);
                break;
            case 3:
                this._chocolateCover[2].SetInfo(this._type, i, cinfo._isCompleted, !cinfo._isRewardReceived);
                break;
            }

            int l = 0;
            // The group's piece count selects the target array: 9 pieces fill _chocolatesA, 5 fill
            // _chocolatesB and 3 fill _chocolatesC, in dictionary enumeration order, with l as the
            // slot index. Any other count is only logged.
            switch (cinfo._dict.Count)
            {
            case 9:             
                foreach(int k in cinfo._dict.Keys)
                {
                    this._chocolatesA[l].SetInfo(this, cinfo._dict[k]);
                    ++l;
                }
                break;
            case 5:
                foreach(int k in cinfo._dict.Keys)
                {
                    this._chocolatesB[l].SetInfo(this, cinfo._dict[k]);
                    ++l;
                }
                break;
            case 3:
                foreach(int k in cinfo._dict.Keys)
                {
                    this._chocolatesC[l].SetInfo(this, cinfo._dict[k]);
                    ++l;
                }
                break;
            default:
                Logger.Log("PieceInfo is wrong!!!!");
                break;
            }    
                    
        }

        // Example: one group completed and claimed, another incomplete, gives hasReward false and
        // isAllComplete false, so desc_A is shown.
        SetDescription (hasReward || isAllComplete);
        return hasNew;               
    }


    /// <summary>
    /// Tracelevel.
    /// </summary>
    /// <param name="level">Level.</param>
    private void TraceLevels(int level)
    {
        // Without the lobby or stage controller there is nowhere to move, so the popup stays open
        // and input is left as it was.
        if (LobbyUIControl.instance == null || HorizontalStageController.instance == null)
        {
            return;
        }

        // Lobby input is turned off here and is turned back on only in the completion callback
        // passed to GoToPosition.
        LobbyUIControl.instance.SetEnableInput(false);
        this.SetDelegate(() =>
                         {
            LobbyUIControl.instance.uiState = UIState.TopNBottom;
            
            HorizontalStageController.instance.GoToPosition(
                HorizontalStageController.instance.GetStageIndex(level),
                10.0f,
                () =>
                {
                LobbyUIControl.instance.SetEnableInput(true);
            });
        }, false);
        
        // The callback is registered first; closing then goes through the override below, which
        // also shows the stage contents again.
        this.OnClosePopupButtonClicked();
    }

    /// <summary>
    /// On the level button clicked.
    /// </summary>
    /// <param name="level">Level.</param>
    public void OnLevelButtonClicked(int level)
    {
        Logger.Log("OnButtonClickLevel = " + level);
        this.TraceLevels(level);
    }

    /// <summary>
    /// 팝업 닫기.
    /// </summary>
    public override void OnClosePopupButtonClicked()
    {
        base.OnClosePopupButtonClicked();

        // Stage contents are shown again on every close, including the closes started by
        // TraceLevels and OnReceiveReward, whenever a stage controller exists.
        if (HorizontalStageController.instance != null)
        {
            HorizontalStageController.instance.ShowContents(true);
        }
    }

    /// <summary>
    /// On the chocolates a button clicked.
    /// </summary>
    public void OnChocolatesAButtonClicked()
    {
        // These chocolate handlers only re-enable lobby input; OnPlaySoundButtonClicked is the
        // handler that disables it.
        LobbyUIControl.instance.SetEnableInput(true);
    }

    /// <summary>
    /// On the chocolates b button clicked.
    /// </summary>
    public void OnChocolatesBButtonClicked()
    {
        LobbyUIControl.instance.SetEnableInput(true);
    }

    /// <summary>
    /// On the chocolates c button clicked.
    /// </summary>
    public void OnChocolatesCButtonClicked()
    {
        LobbyUIControl.instance.SetEnableInput(true);
    }

    /// <summary>
    /// On the play sound button clicked.
    /// </summary>
    public void OnPlaySoundButtonClicked()
    {
        // Input stays disabled until another handler, such as a chocolate button handler, enables
        // it again.
        LobbyUIControl.instance.SetEnableInput(false);
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
    }

    /// <summary>
    /// On the receive reward.
    /// </summary>
    /// <param name="msg">Message.</param>
    public void OnReceiveReward(RES_V270_CollectEventReceiveReward msg)
    {        
        LPGameData.RewardInfo rewardInfo = null;
        ushort rewardCount = 0;

        // Only the first entry of rewardIdAndCount is read: its key looks up the reward info and
        // its value is the count. An empty map leaves rewardInfo null, so no reward popup appears.
        foreach (ushort k in msg.rewardIdAndCount.Keys)
        {
            rewardInfo = LPGameData.instance.GetRewardInfo(k);
            rewardCount = msg.rewardIdAndCount[k];
            break;
        }

        // The covers and items are refreshed even when no reward popup follows.
        this.UpdateChocolate();

        if(rewardInfo != null) {
            // 최종으로 보상 받을 미니몬 그룹 ID = (현재 EventType - 1) * 3 + GroupID
            int miniMonGroupID = (msg.eventType - 1) * 3 + msg.groupId;
            
            // Worked group ids: eventType 1 with groupId 2 gives (1-1)*3+2 = 2, and eventType 2
            // with groupId 1 gives 4. When the reward popup finishes, it registers navigation to
            // the minimon list and closes this popup.
            LobbyUIControl.instance._popupMgr.ShowLuckyBagRewardPopup(miniMonGroupID,
                                                                      string.Format(Localization.Get("lb_luckybag_getresult_popup2"), Localization.Get(rewardInfo.strKey)),
                                                                      () =>
                                                                      {
                // 미니몬 리스트로.
                this.SetDelegate(() =>
                                 {
                    LobbyUIControl.instance.uiState = UIState.TopNBottom;
                    LobbyUIControl.instance._popupMgr.ShowMinimonListPopup(null);
                }, false);
                this.OnClosePopupButtonClicked();
            });
        }
    }
}
