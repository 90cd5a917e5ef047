/*
 * Shows how many lucky bags of each of five tiers the player holds and lets them open one through
 * a server request. SetInfo writes the event period and then calls UpdateLuckyBagCount. That
 * method finds item definitions typed "Gatchabox", maps param1 1–5 to fixed label and button
 * indices, remembers each tier's item ID, and turns on a tier's open object only when its
 * inventory count is above zero. Each tier button reads that open object: if it is active, it
 * sends REQ_V250_UseItem for the remembered ID; if not, it shows a dialog leading to the shop or
 * the weekly missions. OnUseItem handles the server response by opening the reward popup.
 */
using UnityEngine;

public class LuckyBagPopup : LPCommonPopup
{
    [SerializeField]
    private UITexture _imageBG;
    [SerializeField]
    private UILabel _labelEventPeriod;
    [SerializeField]
    private UILabel[] _labelCount;
    [SerializeField]
    private UIButton[] _buttonOPen;
    [SerializeField]
    private GameObject[] _goOPen;

    /// <summary>
    /// Tier item IDs stay 0 until UpdateLuckyBagCount finds a matching definition. An ID is only
    /// sent when its open object is active, and that object is set active only in the same branch
    /// that assigns the ID.
    /// </summary>
    uint _platinumID = 0;
    uint _goldID = 0;
    uint _silverID = 0;
    uint _bronzeID = 0;
    uint _happyID = 0;

    public void OnDestroy()
    {
        _imageBG.mainTexture = null;
        _imageBG = null;
        _labelEventPeriod = null;
        _labelCount = null;
        _buttonOPen = null;
        _goOPen = null;
        base.OnDestroy();
    }
    void Start()
    {
        // The "as" cast leaves the texture null if the loaded resource is not a Texture2D.
        _imageBG.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.IMAGEDATA, "Event_LuckyBag_bg") as Texture2D;
    }

    // Set Info
    public void SetInfo()
    {
        // The base time is the epoch plus nine hours. The initial stime and etime values are
        // overwritten below.
        System.DateTime begin = new System.DateTime(1970, 1, 1, 0, 0, 0, 0).AddHours(9);
        System.DateTime stime = begin;
        System.DateTime end = new System.DateTime(1970, 1, 1, 0, 0, 0, 0).AddHours(9);
        System.DateTime etime = end;

        LPGameData.EventPlan dataEvent = LPGameData.instance.GetEventPlan("LUCKY_BAG");
        Logger.Log("begin = " + dataEvent.startStamp);
        stime = begin.AddMilliseconds(dataEvent.startStamp);
        Logger.Log("stime = " + stime.ToLongDateString());

        Logger.Log("end = " + dataEvent.endStamp);
        etime = end.AddMilliseconds(dataEvent.endStamp);
        Logger.Log("etime = " + etime.ToLongDateString());

        // The format gets four arguments: start month, start day, end month and end day. A
        // startStamp of 0 would give month 1, day 1.
        _labelEventPeriod.text = string.Format(Localization.Get("lb_third_anniversary_event_period"), new object[] { stime.Month, stime.Day, etime.Month, etime.Day });

        UpdateLuckyBagCount();
    }

    public void UpdateLuckyBagCount()
    {
        Logger.Log("**********************UpdateLuckyBagCount");
        // Every label is reset to "0" and every open object hidden first, so a tier with no
        // inventory entry shows 0 and cannot be opened.
        foreach (var label in _labelCount)
            label.text = "0";
        foreach (var go in _goOPen)
            go.SetActive(false);

        // This loop only logs the inventory.
        foreach (USER_ITEM item in LPGameData.instance._dicInventory.Values)
        {
            Logger.Log("_dicInventory = " + item.nItemType + ", count = " + item.nRemainCount);
        }
        // The same key is cast to ushort for the inventory lookup. A param1 outside 1–5 is
        // ignored. If two definitions share a param1, the later one in iteration overwrites that
        // tier's ID and label.
        foreach (int key in LPGameData.instance._dicItemInfo.Keys)
        {
            LPGameData.ItemInfo info = LPGameData.instance._dicItemInfo[key];
            if (info.strType == "Gatchabox")
            {
                switch (info.param1)
                {
                    case 1:
                        _platinumID = (uint)key;
                        if (LPGameData.instance._dicInventory.ContainsKey((ushort)key))
                        {
                            // A count of 0 still writes "0" but leaves the open object hidden.
                            int count = (int)LPGameData.instance._dicInventory[(ushort)key].nRemainCount;
                            _labelCount[0].text = count.ToString();
                            _goOPen[0].SetActive(count > 0);
                        }
                        break;
                    case 2:
                        _goldID = (uint)key;
                        if (LPGameData.instance._dicInventory.ContainsKey((ushort)key))
                        {
                            int count = (int)LPGameData.instance._dicInventory[(ushort)key].nRemainCount;
                            _labelCount[1].text = count.ToString();
                            _goOPen[1].SetActive(count > 0);
                        }
                        break;
                    case 3:
                        _silverID = (uint)key;
                        if (LPGameData.instance._dicInventory.ContainsKey((ushort)key))
                        {
                            int count = (int)LPGameData.instance._dicInventory[(ushort)key].nRemainCount;
                            _labelCount[2].text = count.ToString();
                            _goOPen[2].SetActive(count > 0);
                        }
                        break;
                    case 4:
                        _bronzeID = (uint)key;
                        if (LPGameData.instance._dicInventory.ContainsKey((ushort)key))
                        {
                            int count = (int)LPGameData.instance._dicInventory[(ushort)key].nRemainCount;
                            _labelCount[3].text = count.ToString();
                            _goOPen[3].SetActive(count > 0);
                        }
                        break;
                    case 5:
                        _happyID = (uint)key;
                        if (LPGameData.instance._dicInventory.ContainsKey((ushort)key))
                        {
                            int count = (int)LPGameData.instance._dicInventory[(ushort)key].nRemainCount;
                            _labelCount[4].text = count.ToString();
                            _goOPen[4].SetActive(count > 0);
                        }
                        break;
                }
            }
        }
    }

    private void GotoRubyShop()
    {
        // The action is stored with SetDelegate before the close starts. When run, it switches the
        // lobby state, disables input and requests the ruby goods list.
        SetDelegate(() =>
        {
            LobbyUIControl.instance.uiState = UIState.TopNBottom;
            LobbyUIControl.instance.SetEnableInput(false);
            REQ_V280_RubyGoodsList msg = new REQ_V280_RubyGoodsList();
            NetworkController.instance.HttpAsyncCall(msg, false, false, false);
        });
        OnClosePopupButtonClicked();
    }

    private void GotoWeeklyMission()
    {
        // Same pattern as GotoRubyShop, but the stored action asks the lobby for the weekly
        // mission.
        SetDelegate(() =>
        {
            LobbyUIControl.instance.uiState = UIState.TopNBottom;
            LobbyUIControl.instance.RequestWeeklyMission(null);
        });
        OnClosePopupButtonClicked();
    }

    // Platinum button clicked delegate
    public void OnPlatinumButtonClicked()
    {
        // Input is enabled first. Then, while an earlier request still waits for a response, the
        // click does nothing.
        LobbyUIControl.instance.SetEnableInput(true);
        if (NetworkController.isWaitingForResponse)
            return;
        // Index 0 is the tier with param1 1. Its open object, set by UpdateLuckyBagCount, decides
        // between the dialog and the use request.
        if (_goOPen[0].activeSelf == false)
        {
            LPCommonDialog.ShowOkay(Localization.Get("lb_luckybag_nothing_1"), GotoRubyShop);
        }
        else
        {
            // 서버에 아이템 사용 요청, 결과 받은 팝업을 띄움ㄴ
            LobbyUIControl.instance.SetEnableInput(false);
            // Asks to use one bag of this tier. Input stays disabled until the response is handled
            // elsewhere.
            REQ_V250_UseItem msg = new REQ_V250_UseItem();
            msg.itemId = _platinumID;
            msg.count = 1;
            NetworkController.instance.HttpAsyncCall(msg, false, false, false);
        }
    }
    // Gold button clicked delegate
    public void OnGoldButtonClicked()
    {
        LobbyUIControl.instance.SetEnableInput(true);
        if (NetworkController.isWaitingForResponse)
            return;
        // Same flow as the platinum button, for index 1 and the gold ID.
        if (_goOPen[1].activeSelf == false)
        {
            LPCommonDialog.ShowOkay(Localization.Get("lb_luckybag_nothing_1"), GotoRubyShop);
        }
        else
        {
            LobbyUIControl.instance.SetEnableInput(false);
            REQ_V250_UseItem msg = new REQ_V250_UseItem();
            msg.itemId = _goldID;
            msg.count = 1;
            NetworkController.instance.HttpAsyncCall(msg, false, false, false);
        }
    }
    // Silver button clicked delegate
    public void OnSilverButtonClicked()
    {
        LobbyUIControl.instance.SetEnableInput(true);
        if (NetworkController.isWaitingForResponse)
            return;
        // Same flow, for index 2 and the silver ID.
        if (_goOPen[2].activeSelf == false)
        {
            LPCommonDialog.ShowOkay(Localization.Get("lb_luckybag_nothing_1"), GotoRubyShop);
        }
        else
        {
            LobbyUIControl.instance.SetEnableInput(false);
            REQ_V250_UseItem msg = new REQ_V250_UseItem();
            msg.itemId = _silverID;
            msg.count = 1;
            NetworkController.instance.HttpAsyncCall(msg, false, false, false);
        }
    }
    // Bronze button clicked delegate
    public void OnBronzeButtonClicked()
    {
        LobbyUIControl.instance.SetEnableInput(true);
        if (NetworkController.isWaitingForResponse)
            return;
        // Same flow, for index 3 and the bronze ID.
        if (_goOPen[3].activeSelf == false)
        {
            LPCommonDialog.ShowOkay(Localization.Get("lb_luckybag_nothing_1"), GotoRubyShop);
        }
        else
        {
            LobbyUIControl.instance.SetEnableInput(false);
            REQ_V250_UseItem msg = new REQ_V250_UseItem();
            msg.itemId = _bronzeID;
            msg.count = 1;
            NetworkController.instance.HttpAsyncCall(msg, false, false, false);
        }
    }
    // Happy button clicked delegate
    public void OnHappyButtonClicked()
    {
        LobbyUIControl.instance.SetEnableInput(true);
        if (NetworkController.isWaitingForResponse)
            return;
        // Unlike the other tiers, an empty index 4 shows a different message that leads to the
        // weekly missions instead of the ruby shop.
        if (_goOPen[4].activeSelf == false)
        {
            LPCommonDialog.ShowOkay(Localization.Get("lb_luckybag_nothing_2"), GotoWeeklyMission);
        }
        else
        {
            LobbyUIControl.instance.SetEnableInput(false);
            REQ_V250_UseItem msg = new REQ_V250_UseItem();
            msg.itemId = _happyID;
            msg.count = 1;
            NetworkController.instance.HttpAsyncCall(msg, false, false, false);
        }
    }
    // 선물 아이템 사용 서버 응답 delegate
    public void OnUseItem(RES_V250_UseItem msg)
    {
        // Looks up the reward by its type and the used item by ID. If either lookup returns null,
        // no popup is shown.
        var reward = LPGameData.instance.GetRewardInfo((uint)msg.boxOpenReward.type);
        var usedItemInfo = LPGameData.instance.GetItemInfo(msg.usedItemId);
        if (reward != null && usedItemInfo != null)
        {
            // Minimon rewards use a message without an amount. Other rewards append "X" and the
            // amount to the localized name, for example name + "X3". The used item's param1 tells
            // the popup which tier was opened.
            if (reward.strType == "Minimon")
                LobbyUIControl.instance._popupMgr.ShowLuckyBagRewardPopup(usedItemInfo.param1, Localization.Format("lb_luckybag_getresult_popup2", new string[] { Localization.Get(reward.strKey) }));
            else
                LobbyUIControl.instance._popupMgr.ShowLuckyBagRewardPopup(usedItemInfo.param1, Localization.Format("lb_luckybag_getresult_popup", new string[] { Localization.Get(reward.strKey) + "X" + msg.boxOpenReward.amount }));
        }
    }
    // Detail button clicked delegate
    public void OnDetailButtonClicked()
    {
        LobbyUIControl.instance.SetEnableInput(true);
        // Opens a board with a fixed term ID and a localized title.
        LineSDKController.instance.ShowBoardWithTermId("LGLP2_happy2016", Localization.Get("lb_luckybag_title"));
    }

    public void OnPlaySoundButtonClicked()
    {
        // This button disables lobby input and plays the confirm sound.
        LobbyUIControl.instance.SetEnableInput(false);
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
    }

}
