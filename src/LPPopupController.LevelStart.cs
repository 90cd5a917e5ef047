/*
 * Handles server responses for the lobby and stage: heart purchases, maintenance warnings, normal
 * and Treasure Island level starts, minimon skill notices, sticker downloads, shop and event
 * popups, and mail lists. The handlers that carry a result code share one pattern. A nonzero code
 * is cast to TALRIREX_ERROR_CODE and shown as a localized LPCommonDialog, lobby input is
 * re-enabled, and most of them report through SendNeloLog. On success the payload is written into
 * the LPCommon and LPGameData singletons and a popup or scene change follows. OnMaintanenceWarning
 * stores a maintenance window that the two level-start handlers consume once and then clear. Both
 * level-start handlers end in a StartLevel overload that fills LPCommon.instance.startGameInfo
 * before the Stage scene runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using XDR;

public partial class LPPopupController : MonoBehaviour
{
    private void OnBuyHeart(RES_V130_BuyHeartGoods msg)
    {
        // Input is re-enabled before any branch, so every outcome of the purchase, including the
        // unknown-goods return, leaves the lobby responsive.
        LobbyUIControl.instance.SetEnableInput(true);
        if (msg.resultCode != 0)
        {
            TALRIREX_ERROR_CODE lineerrorCode = (TALRIREX_ERROR_CODE)msg.resultCode;
            // Each known error gets its own localized text; any code not listed falls to the
            // generic request-failed dialog.
            switch (lineerrorCode)
            {
                case TALRIREX_ERROR_CODE.ERR_NOT_ENOUGH_HEART:
                    LPCommonDialog.ShowOkay(Localization.Get("lobby_not_enough_heart") + "\n" + Localization.Get("lobby_heartshop_desc"), null, null, false);
                    break;

                case TALRIREX_ERROR_CODE.ERR_EXCEED_MAX_HEARTCOUNT:
                    LPCommonDialog.ShowOkay(Localization.Get("lobby_hearts_charging_condition"), null, null, false);
                    break;

                case TALRIREX_ERROR_CODE.ERR_NOT_ENOUGH_RUBY:
                    // The confirm callback sends the player on to the ruby shop, so the shortage
                    // message leads straight to a place to buy more.
                    LPCommonDialog.ShowOkay(Localization.Get("lobby_shortage_of_ruby"), delegate
                    {
                        LobbyUIControl.instance.OnRubyShopButtonClicked();
                    }, null, false);
                    break;

                // Besides the dialog, this case turns off heart purchase in the open heart shop
                // popup, which ERR_EXCEED_MAX_HEARTCOUNT does not do even though it shows the same
                // text.
                case TALRIREX_ERROR_CODE.ERR_FREEHEART_IS_ALREADY_FULL:
                    LPCommonDialog.ShowOkay(Localization.Get("lobby_hearts_charging_condition"), null, null, false);
                    _lobbyUIControl._popupMgr.heartShopPopup.SetHeartPurchaseEnable(false);
                    break;

                case TALRIREX_ERROR_CODE.ERR_ALREADY_TIMEBASE_HEART_APPLIED:
                    LPCommonDialog.ShowOkay(Localization.Get("lb_heart_item_using"), null, null, false);
                    break;

                case TALRIREX_ERROR_CODE.ERR_INVALID_EVENT_KEY:
                    // Both dialog callbacks close the heart shop, so an invalid event key
                    // dismisses the shop whichever way the dialog is closed.
                    LPCommonDialog.ShowOkay(Localization.Get("lb_event_invalid"), delegate
                    {
                        LobbyUIControl.instance._popupMgr.heartShopPopup.OnClosePopupButtonClicked();
                    }, delegate
                    {
                        LobbyUIControl.instance._popupMgr.heartShopPopup.OnClosePopupButtonClicked();
                    }, false);
                    break;

                default:
                    LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"), null, null, false);
                    break;
            }
            // Every failure code, including the ones with custom dialogs, is reported here before
            // returning, so no local state changes on failure.
            LineSDKController.instance.SendNeloLog(msg.GetName(), ((TALRIREX_ERROR_CODE)msg.resultCode).ToString(), 2, msg.resultCode, null);
            return;
        }
        Logger.Log.Invoke("RES_V130_BuyHeartGoods msg.purchasedHeartGoodsId = " + msg.purchasedHeartGoodsId);
        // Taken before LPCommon.instance.ruby is overwritten on the next lines, so it is the
        // signed change from the server: local 100 and currentRuby 90 give -10.
        int rubyDiff = msg.currentRuby - LPCommon.instance.ruby;
        // A goods id missing from _dictHeartData only logs and returns, leaving ruby and hearts
        // unchanged even though the server reported success.
        if (LPGameData.instance._dictHeartData.ContainsKey(msg.purchasedHeartGoodsId))
        {
            HeartGoodsData heartData = LPGameData.instance._dictHeartData[msg.purchasedHeartGoodsId];
            // Read before SetHeart updates the heart state, so it reflects the count before
            // purchase: heartCount 3 gives 2.
            int timebaseheart_before = 5 - LPCommon.instance.heartCount;
            LPCommon.instance.ruby = msg.currentRuby;
            // The second flag passes whether this goods is heart type 2, and UpdateHeart is handed
            // over as the callback to refresh the lobby heart display.
            LPCommon.instance.SetHeart(false, heartData.heartType == 2, msg.heartCount, msg.heartExpireTime, new Action(_lobbyUIControl.UpdateHeart));
            // Heart type 2 takes the branch that logs through BuyTimeHeartWriteLog and names
            // heartData.value in its dialog; all other types refill hearts and disable further
            // purchase.
            if (heartData.heartType == 2)
            {
                GrowthyController.BuyTimeHeartWriteLog(rubyDiff.ToString(), msg.currentRuby.ToString(), timebaseheart_before);
                // Values 1, 2 and 6 map to the event ids ITEM_23, ITEM_24 and ITEM_25; any other
                // value sends no item event but still shows the dialog.
                if (heartData.value == 1)
                {
                    GrowthyController.TimeBaseHearItemEvent("ITEM_23");
                }
                else if (heartData.value == 2)
                {
                    GrowthyController.TimeBaseHearItemEvent("ITEM_24");
                }
                else if (heartData.value == 6)
                {
                    GrowthyController.TimeBaseHearItemEvent("ITEM_25");
                }
                // heartData.value fills the {0} slot of the localized text.
                string sMsg = string.Format(Localization.Get("lb_heart_timebase_equipped"), heartData.value);
                LPCommonDialog.ShowOkay(sMsg, delegate
                {
                    _lobbyUIControl._popupMgr.heartShopPopup.OnClosePopupButtonClicked();
                }, delegate
                {
                    _lobbyUIControl._popupMgr.heartShopPopup.OnClosePopupButtonClicked();
                }, false);
                return;
            }
            else
            {
                GrowthyController.BuyHeartWriteLog(rubyDiff.ToString(), msg.currentRuby.ToString());
                // Purchase is disabled before the dialog, so the shop cannot send a second refill
                // while the confirmation is open.
                _lobbyUIControl._popupMgr.heartShopPopup.SetHeartPurchaseEnable(false);
                LPCommonDialog.ShowOkay(Localization.Get("lobby_fill_up_heart"), delegate
                {
                    _lobbyUIControl._popupMgr.heartShopPopup.OnClosePopupButtonClicked();
                }, delegate
                {
                    _lobbyUIControl._popupMgr.heartShopPopup.OnClosePopupButtonClicked();
                }, false);
                return;
            }
        }
        else
        {
            Logger.Log.Invoke("LPCommon.instance._dictHeartData.Key not exist!!!");
            return;
        }
    }

    /// <summary>
    /// Stores the maintenance window in milliseconds; nothing is shown here, and the level-start
    /// handlers read maintanenceStart later.
    /// </summary>
    private void OnMaintanenceWarning(RES_MaintanenceWarning msg)
    {
        Logger.Log.Invoke("RES_MaintanenceWarning");
        LPCommon.instance.maintanenceStart = msg.beginMills;
        LPCommon.instance.maintanenceEnd = msg.endMills;
    }

    /// <summary>
    /// On success the level start may be held back behind a one-time maintenance notice. The
    /// maintenance window is then cleared whichever path runs.
    /// </summary>
    private void OnLevelStart(RES_V180_LevelStart msg)
    {
        Logger.Log.Invoke("RES_V180_LevelStart Start");
        if (msg.resultCode != 0)
        {
            Logger.Log.Invoke("RES_V180_LevelStart msg.resultCode = " + msg.resultCode);
            TALRIREX_ERROR_CODE lineerrorCode = (TALRIREX_ERROR_CODE)msg.resultCode;
            switch (lineerrorCode)
            {
                // A heart shortage opens the heart shop instead of a dialog, so the player can
                // refill and retry.
                case TALRIREX_ERROR_CODE.ERR_NOT_ENOUGH_HEART:
                    this._lobbyUIControl.OnHeartShopButtonClicked();
                    break;

                case TALRIREX_ERROR_CODE.ERR_IS_ALREADY_EXPIRED_EVENT:
                    LPCommonDialog.ShowOkay(Localization.Get("lb_event_already_expired"), null, null, false);
                    break;

                case TALRIREX_ERROR_CODE.ERR_NOT_ENOUGH_ITEM:
                    LPCommonDialog.ShowOkay(Localization.Get("ERR_NOT_ENOUGH_ITEM"), null, null, false);
                    // The server's inventory map replaces the local one, so the level start popup
                    // and the running stage are refreshed from it to show the real item counts.
                    LPGameData.instance._dicInventory = msg.inventoryMap;
                    if (this._lobbyUIControl._popupMgr.isLevelStartPopupShown)
                    {
                        this._lobbyUIControl._popupMgr.levelStartPopup.SetInventory(true);
                    }
                    // StageControl.instance is tested through Unity's object truthiness, so the
                    // stage count refresh is skipped when no live stage exists.
                    if (StageControl.instance)
                    {
                        StageControl.instance._stage.UpdateItemCount();
                    }
                    break;

                default:
                    LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"), null, null, false);
                    break;
            }
            LobbyUIControl.instance.SetEnableInput(true);
            LineSDKController.instance.SendNeloLog(msg.GetName(), ((TALRIREX_ERROR_CODE)msg.resultCode).ToString(), 2, msg.resultCode, null);
            return;
        }
        Logger.Log.Invoke("RES_V180_LevelStart has no error.");
        // A positive maintanenceStart means a warning has arrived since the last level start; zero
        // skips straight to StartLevel.
        if (LPCommon.instance.maintanenceStart > 0L)
        {
            // Builds the maintenance time from the Unix epoch plus a fixed nine hours plus the
            // stored milliseconds, for example 3,600,000 ms gives 1970-01-01 10:00.
            DateTime sTime = new DateTime(1970, 1, 1, 0, 0, 0, 0).AddHours(9.0).AddMilliseconds(LPCommon.instance.maintanenceStart);
            // The last date the notice was shown is kept in PlayerPrefs under maintanenceStart, so
            // it survives restarts.
            string strRecentMaintance = PlayerPrefs.GetString("maintanenceStart");
            string today = LPCommon.instance.curTimeStamp.ToShortDateString();
            string maintance = sTime.ToShortDateString();
            // Dates are compared as short-date strings. The notice appears only when maintenance
            // falls on the current server date and that date has not been stored yet, so it shows
            // at most once per maintenance date.
            if (today == maintance && strRecentMaintance != maintance)
            {
                // Here StartLevel runs only from the dialog's first callback, so the level waits
                // for the player to confirm the hour and minute shown.
                LPCommonDialog.ShowOkay(string.Format(Localization.Get("lobby_maintanence"), sTime.Hour, sTime.Minute), delegate
                {
                    this.StartLevel(msg);
                }, null, false);
                // The date is saved as soon as the dialog is shown, before the player confirms it.
                PlayerPrefs.SetString("maintanenceStart", maintance);
            }
            else
            {
                this.StartLevel(msg);
            }
        }
        else
        {
            this.StartLevel(msg);
        }
        // Cleared right after the decision; msg is captured by the dialog callback, so a deferred
        // StartLevel still has its data, and a new warning is needed to trigger the notice again.
        LPCommon.instance.maintanenceStart = 0L;
        LPCommon.instance.maintanenceEnd = 0L;
        Logger.Log.Invoke("RES_V180_LevelStart Done");
    }

    /// <summary>
    /// Mirrors OnLevelStart for Treasure Island, but an item shortage only shows the dialog without
    /// replacing inventory, and an ended island gets its own exit flow.
    /// </summary>
    private void OnTreasureIslandLevelStart(RES_TreasureIslandLevelStart msg)
    {
        Logger.Log.Invoke("RES_TreasureIslandLevelStart Start");
        if (msg.resultCode != 0)
        {
            Logger.Log.Invoke("RES_TreasureIslandLevelStart msg.resultCode = " + msg.resultCode);
            TALRIREX_ERROR_CODE lineerrorCode = (TALRIREX_ERROR_CODE)msg.resultCode;
            switch (lineerrorCode)
            {
                case TALRIREX_ERROR_CODE.ERR_NOT_ENOUGH_HEART:
                    this._lobbyUIControl.OnHeartShopButtonClicked();
                    break;

                case TALRIREX_ERROR_CODE.ERR_IS_ALREADY_EXPIRED_EVENT:
                    LPCommonDialog.ShowOkay(Localization.Get("lb_event_already_expired"), null, null, false);
                    break;

                case TALRIREX_ERROR_CODE.ERR_NOT_ENOUGH_ITEM:
                    LPCommonDialog.ShowOkay(Localization.Get("ERR_NOT_ENOUGH_ITEM"), null, null, false);
                    break;

                case TALRIREX_ERROR_CODE.ERR_TREASURE_ISLAND_ALREDY_END:
                    // The same action is used for both dialog callbacks. It checks the island
                    // result notification, then closes every open popup and only then returns the
                    // UI to the TopNBottom state.
                    System.Action endEvent = delegate
                    {
                        LPCommon.instance.CheckIslandResultNotification(delegate
                        {
                            LobbyUIControl.instance._popupMgr.CloseAllEnablePopup(delegate {
                                LobbyUIControl.instance.uiState = UIState.TopNBottom;
                            });
                        });
                    };
                    LPCommonDialog.ShowOkay(Localization.Get("lb_treasure_islandexpired"), endEvent, endEvent, false);
                    break;

                default:
                    LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"), null, null, false);
                    break;
            }
            LobbyUIControl.instance.SetEnableInput(true);
            LineSDKController.instance.SendNeloLog(msg.GetName(), ((TALRIREX_ERROR_CODE)msg.resultCode).ToString(), 2, msg.resultCode, null);
            return;
        }
        Logger.Log.Invoke("RES_TreasureIslandLevelStart has no error.");
        // Same once-per-date maintenance notice as OnLevelStart, with StartLevel deferred to the
        // dialog when it is shown.
        if (LPCommon.instance.maintanenceStart > 0L)
        {
            DateTime sTime = new DateTime(1970, 1, 1, 0, 0, 0, 0).AddHours(9.0).AddMilliseconds(LPCommon.instance.maintanenceStart);
            string strRecentMaintance = PlayerPrefs.GetString("maintanenceStart");
            string today = LPCommon.instance.curTimeStamp.ToShortDateString();
            string maintance = sTime.ToShortDateString();
            if (today == maintance && strRecentMaintance != maintance)
            {
                LPCommonDialog.ShowOkay(string.Format(Localization.Get("lobby_maintanence"), sTime.Hour, sTime.Minute), delegate
                {
                    this.StartLevel(msg);
                }, null, false);
                PlayerPrefs.SetString("maintanenceStart", maintance);
            }
            else
            {
                this.StartLevel(msg);
            }
        }
        else
        {
            this.StartLevel(msg);
        }
        LPCommon.instance.maintanenceStart = 0L;
        LPCommon.instance.maintanenceEnd = 0L;
        Logger.Log.Invoke("RES_TreasureIslandLevelStart Done");
    }

    /// <summary>
    /// Records the level and transaction, writes the server's inventory, turn count, equipped
    /// items, golden time bonus and free equipment type into LPCommon, then either loads the Stage
    /// scene or restarts the stage already loaded.
    /// </summary>
    private void StartLevel(RES_V180_LevelStart msg)
    {
        LPCommon.instance.playingLevel = msg.levelId;
        GrowthyController.TrackSequentialEvent("_gs_", "_ini_");
        // One Growthy item event is sent for each equipped item id, all with -1 and an empty
        // string.
        foreach (ushort item in msg.equippedItemIdList)
        {
            GrowthyController.ItemEvent(msg.levelId, (int)item, -1, string.Empty);
        }
        Logger.Log.Invoke("Growthy has set.");

        LPCommon.instance.nTxId = msg.txId;
        LPGameData.instance._dicInventory = msg.inventoryMap;
        // startGameInfo is read, edited and assigned back to LPCommon.instance.startGameInfo
        // below.
        LPCommon.StartGameInfo startGameInfo = LPCommon.instance.startGameInfo;
        startGameInfo.mapID = msg.levelId;
        startGameInfo.turn = (int)msg.turnCount;
        startGameInfo.lstEquipItems = msg.equippedItemIdList;
        // Minimon skills left from an earlier start are dropped here; OnMinmonSkillActivatedNotify
        // fills the list again when its message arrives.
        startGameInfo.lstMinimonSkills.Clear();
        startGameInfo.nTxId = msg.txId;
        Logger.Log.Invoke("RES_V180_LevelStart nTxId = " + msg.txId);
        LPCommon.instance.startGameInfo = startGameInfo;
        LPCommon.instance.goldenTimeBonus = msg.goldenTimeBonus;
        LPCommon.instance.freeEquipmentType = msg.itemTypeId;
        // Outside the Stage scene, input is re-enabled first and the scene is changed, and nothing
        // below runs.
        if (LPCommon._curScene != "Stage")
        {
            Logger.Log.Invoke("LPCommon._curScene != Stage");
            _lobbyUIControl.SetEnableInput(true);
            LPCommon.ChangeScene("Stage", null);
            return;
        }
        Logger.Log.Invoke("LPCommon._curScene == Stage");
        // Already in Stage, the reset happens inside the FadeInOut coroutine's callback. The root
        // is reset, input returns and the existing StageControl is reactivated and its game UI
        // started.
        base.StartCoroutine(LPCommon.FadeInOut(1.6f, 0.2f, new System.Action(() =>
        {
            ResetRoot(false);
            this._lobbyUIControl.SetEnableInput(true);
            if (StageControl.instance)
            {
                Logger.Log.Invoke("OnLevelStart _ 1");
                StageControl.instance.OnActivated();
                StageControl.instance.StartGameUI();
            }
        })));
    }

    /// <summary>
    /// Used as the Converter for ConvertAll below. The cast is unchecked, so values keep only their
    /// low 16 bits, for example 65537 becomes 1.
    /// </summary>
    private ushort IntToUshort(int obj)
    {
        return (ushort)obj;
    }

    /// <summary>
    /// Treasure Island counterpart of StartLevel. It sets the level, turns, equipped items and
    /// transaction the same way, but leaves inventory, golden time bonus and free equipment type
    /// untouched.
    /// </summary>
    private void StartLevel(RES_TreasureIslandLevelStart msg)
    {
        LPCommon.instance.playingLevel = msg.levelId;
        GrowthyController.TrackSequentialEvent("_gs_", "_ini_");
        foreach (int item in msg.equippedItemIdList)
        {
            GrowthyController.ItemEvent(msg.levelId, item, -1, string.Empty);
        }
        Logger.Log.Invoke("Growthy has set.");

        LPCommon.instance.nTxId = msg.txId;
        LPCommon.StartGameInfo startGameInfo = LPCommon.instance.startGameInfo;
        Logger.Log.Invoke("msg.levelId : " + msg.levelId);
        startGameInfo.mapID = msg.levelId;
        startGameInfo.turn = msg.turnCount;
        foreach(int i in msg.equippedItemIdList)
        {
            Logger.Log.Invoke("equippedItemIdList : " + "{0}" + i);
        }
        // The message carries item ids as int, while startGameInfo.lstEquipItems holds ushort, so
        // the list is converted element by element.
        List<ushort> uEquipItems = msg.equippedItemIdList.ConvertAll(new System.Converter<int, ushort>(IntToUshort));
        foreach(ushort i in uEquipItems)
        {
            Logger.Log.Invoke("uEquipItems : " + "{0}" + i);
        }

        startGameInfo.lstEquipItems = uEquipItems;
        startGameInfo.lstMinimonSkills.Clear();
        startGameInfo.nTxId = msg.txId;
        Logger.Log.Invoke("RES_V180_LevelStart nTxId = " + msg.txId);
        LPCommon.instance.startGameInfo = startGameInfo;
        // Same scene handling as the other overload: change to Stage when elsewhere, otherwise
        // fade and restart the live stage.
        if (LPCommon._curScene != "Stage")
        {
            Logger.Log.Invoke("LPCommon._curScene != Stage");
            _lobbyUIControl.SetEnableInput(true);
            LPCommon.ChangeScene("Stage", null);
            return;
        }
        Logger.Log.Invoke("LPCommon._curScene == Stage");
        base.StartCoroutine(LPCommon.FadeInOut(1.6f, 0.2f, new System.Action(() =>
        {
            ResetRoot(false);
            this._lobbyUIControl.SetEnableInput(true);
            if (StageControl.instance)
            {
                Logger.Log.Invoke("OnLevelStart _ 1");
                StageControl.instance.OnActivated();
                StageControl.instance.StartGameUI();
            }
        })));
    }

    private void OnMinmonSkillActivatedNotify(RES_V230_MinmonSkillActivatedNotify msg)
    {
        Logger.Log.Invoke("RES_V230_MinmonSkillActivatedNotify");
        // The skills are stored only when a startGameInfo exists; otherwise the notice is dropped.
        if (LPCommon.instance.startGameInfo != null)
        {
            LPCommon.instance.startGameInfo.minimonID = msg.minimonId;
            // The server's skill list replaces whatever StartLevel left, which is empty right
            // after a level start.
            LPCommon.instance.startGameInfo.lstMinimonSkills = msg.skillIds;
            Logger.Log.Invoke("LPCommon.instance.startGameInfo.minimonID = " + LPCommon.instance.startGameInfo.minimonID + " skill.Count = " + LPCommon.instance.startGameInfo.lstMinimonSkills.Count);
        }
    }

    private void OnLineStickerDownload(RES_LineStickerDownload msg)
    {
        Logger.Log.Invoke("RES_LineStickerDownload : " + msg.downloadUrl);
        // Input is re-enabled at entry, so it comes back on both the error and success paths.
        LobbyUIControl.instance.SetEnableInput(true);
        if (msg.resultCode != 0)
        {
            Logger.Log.Invoke("RES_LineStickerDownload msg.resultCode = " + msg.resultCode);
            TALRIREX_ERROR_CODE lineerrorCode = (TALRIREX_ERROR_CODE)msg.resultCode;
            // ERR_FAILED, ERR_UNKNOWN_REWARD and unlisted codes all show the same generic failure
            // text.
            switch (lineerrorCode)
            {
                case TALRIREX_ERROR_CODE.ERR_FAILED:
                    LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"), null, null, false);
                    break;

                case TALRIREX_ERROR_CODE.ERR_LINE_VERIFY_INVALIDTOKEN:
                    // An invalid token sends the player back to login from either dialog callback.
                    LPCommonDialog.ShowOkay(Localization.Get("cm_error_invalid_token"), delegate
                    {
                        LPCommon.instance.GotoLogin();
                    }, delegate
                    {
                        LPCommon.instance.GotoLogin();
                    }, false);
                    break;

                case TALRIREX_ERROR_CODE.ERR_UNKNOWN_REWARD:
                    LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"), null, null, false);
                    break;

                default:
                    LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"), null, null, false);
                    break;
            }
            return;
        }
        // The download URL is opened in the platform's external handler only when the result code
        // is zero.
        Application.OpenURL(msg.downloadUrl);
    }
    
    private void OnMinimonGatchaReady(RES_V290_MinimonGatchaReady msg)
    {
        Logger.Log.Invoke("RES_V290_MinimonGatchaReady");
        LobbyUIControl.instance._popupMgr.ShowMinimonGachaPopup(msg,null);
    }

    private void OnRivalNPCRanking(RES_RivalNPCRanking msg)
    {
        Logger.Log.Invoke("RES_RivalNPCRanking");
        if (msg.resultCode != 0)
        {
            Logger.Log.Invoke("RES_RivalNPCRanking msg.resultCode = " + msg.resultCode);
            // An expired event gets the event-ended text; every other code gets the generic
            // failure.
            switch ((TALRIREX_ERROR_CODE)msg.resultCode)
            {
                case TALRIREX_ERROR_CODE.ERR_IS_ALREADY_EXPIRED_EVENT:// 만료된 이벤트
                    LPCommonDialog.ShowOkay(Localization.Get("lb_event_end"), null, null, false);
                    break;
                default:
                    LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"), null, null, false);
                    break;
            }
            LobbyUIControl.instance.SetEnableInput(true);
            return;
        }
        // Input is re-enabled before the competition popup opens with the ranking message.
        LobbyUIControl.instance.SetEnableInput(true);
        LobbyUIControl.instance._popupMgr.ShowCompetitionPopup(msg,null);
    }

    private void OnLineGame3rdAnniversaryPopupInfo(RES_LineGame3rdAnniversaryPopupInfo msg)
    {
        Logger.Log.Invoke("RES_LineGame3rdAnniversaryPopupInfo");
        LobbyUIControl.instance.SetEnableInput(true);
        LobbyUIControl.instance._popupMgr.ShowThirdAnniversaryPopup(msg,null);
    }

    private void OnBuyChristmasPackage(RES_V250_BuyChristmasPackage msg)
    {
        Logger.Log.Invoke("RES_V250_BuyChristmasPackage");
        if (msg.resultCode != 0)
        {
            TALRIREX_ERROR_CODE lineerrorCode = (TALRIREX_ERROR_CODE)msg.resultCode;
            switch (lineerrorCode)
            {
                case TALRIREX_ERROR_CODE.ERR_NOT_ENOUGH_RUBY:
                    LPCommonDialog.ShowOkay(Localization.Get("lobby_shortage_of_ruby"), delegate
                    {
                        LobbyUIControl.instance.OnRubyShopButtonClicked();
                    }, null, false);
                    break;

                default:
                    LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"), null, null, false);
                    break;
            }
            _lobbyUIControl.SetEnableInput(true);
            return;
        }
        _lobbyUIControl.SetEnableInput(true);
        // The open Christmas popup is told about the purchase only when it is shown; the result
        // dialog appears either way.
        if (_lobbyUIControl._popupMgr.isChristmasPopupShown)
        {
            _lobbyUIControl._popupMgr.christmasPopup.OnBuyChristmasPackage();
        }
        // Confirming the result dialog opens the message box through OnMessageButtonClicked.
        LPCommonDialog.ShowOkay(Localization.Get("lb_christmas_resultpopup"), new System.Action(LobbyUIControl.instance.OnMessageButtonClicked), null, false);
    }

    private void OnPlayChargeHeartAndItem(RES_V1_PlayChargeHeartAndItem msg)
    {
        Logger.Log.Invoke("RES_V1_PlayChargeHeartAndItem");
        // _isCharged makes the game-start log fire once; while the flag stays set, repeat
        // responses log nothing.
        if (!StageControl.instance._isCharged)
        {
            GrowthyController.PlayGameStartWriteLog(msg.nPlayLevel.ToString(), LPCommon.instance.heartCount.ToString());
            if (StageControl.instance)
            {
                StageControl.instance._isCharged = true;
            }
        }
    }

    private void OnBuyGameGoodsInGame(RES_V130_BuyGameItemGoods msg)
    {
        Logger.Log.Invoke(string.Concat(new object[]
        {
            "OnBuyGameGoodsInGame msg.nItemType = ",
            msg.nItemType,
            " msg.nErrCode = ",
            msg.nErrCode
        }));
        // Lobby-side items go to LobbyUIControl.CompleteBuyItem and continue items go to the
        // running stage. Item types not listed are ignored.
        switch ((ItemType)msg.nItemType)
        {
            case ItemType.IT_ADDMOVE:
            case ItemType.IT_ADDMOVE_FIVE:
            case ItemType.IT_RAINBOW:
            case ItemType.IT_MIXBALL:
            case ItemType.IT_HAMMER:
            case ItemType.IT_REFRESH:
            case ItemType.IT_MAGICWAND:
            // IT_LEVEL_SKIP is routed here but does not appear in OnGameGoodsListByItemType's
            // lobby group.
            case ItemType.IT_LEVEL_SKIP:
            case ItemType.IT_MAGIC_HAND:
            case ItemType.IT_BOMB_TRIGGER:
                _lobbyUIControl.CompleteBuyItem(msg);
                break;
            case ItemType.IT_FAILMOVE:
            case ItemType.IT_FAILBOMB:
            case ItemType.IT_FAILMOVE_BOMB:
            case ItemType.IT_FAILMOVE_PKG_01:
            case ItemType.IT_FAILMOVE_PKG_02:
            case ItemType.IT_FAILMOVE_PKG_03:
            case ItemType.IT_FAILMOVE_PKG_04:
            case ItemType.IT_FAILMOVE_PKG_05:
            case ItemType.IT_FAILMOVE_PKG_06:
            case ItemType.IT_FAILMOVE_PKG_07:
            case ItemType.IT_FAILMOVE_PKG_08:
            case ItemType.IT_FAILMOVE_PKG_09:
                StageControl.instance._stage.CompleteBuyItem(msg);
                break;
        }
    }

    private void OnEventStatus(RES_V160_EventStatus msg)
    {
        // The collaboration flag, goods events and lobby event display are updated each time. The
        // in-game UI is refreshed only when a GameUIControl instance exists.
        LPCommon.instance.isCollaborationEnabled = msg.isEnableLinePOPCollaboEvent;
        LPGameData.instance.UpdateGoodsEvent(msg);
        _lobbyUIControl.SetLobbyEvent(msg);
        if (GameUIControl.instance != null)
        {
            GameUIControl.instance.UpdateEvent();
        }
    }

    private void OnGameGoodsListByItemType(RES_V130_GetGameGoodsListByItemType msg)
    {
        // Same split as OnBuyGameGoodsInGame: lobby items open the purchase popup, and continue
        // items open the stage's continue popup with the goods list.
        switch ((ItemType)msg.itemType)
        {
            case ItemType.IT_ADDMOVE:
            case ItemType.IT_ADDMOVE_FIVE:
            case ItemType.IT_RAINBOW:
            case ItemType.IT_MIXBALL:
            case ItemType.IT_HAMMER:
            case ItemType.IT_REFRESH:
            case ItemType.IT_MAGICWAND:
            case ItemType.IT_MAGIC_HAND:
            case ItemType.IT_BOMB_TRIGGER:
                _lobbyUIControl.ShowPurchaseItemPopup(msg);
                break;

            case ItemType.IT_FAILMOVE:
            case ItemType.IT_FAILBOMB:
            case ItemType.IT_FAILMOVE_BOMB:
            case ItemType.IT_FAILMOVE_PKG_01:
            case ItemType.IT_FAILMOVE_PKG_02:
            case ItemType.IT_FAILMOVE_PKG_03:
            case ItemType.IT_FAILMOVE_PKG_04:
            case ItemType.IT_FAILMOVE_PKG_05:
            case ItemType.IT_FAILMOVE_PKG_06:
            case ItemType.IT_FAILMOVE_PKG_07:
            case ItemType.IT_FAILMOVE_PKG_08:
            case ItemType.IT_FAILMOVE_PKG_09:
                StageControl.instance._stage.ShowContinuePopup(msg);
                break;
        }
    }

    private void OnPlayLevelMain(RES_PlayLevelMain msg)
    {
        Logger.Log.Invoke("OnPlayLevelMain");
        // This switch has only a default, so every nonzero code shows the generic failure before
        // input is restored.
        if (msg.nErrCode != 0)
        {
            TALRIREX_ERROR_CODE lineerrorCode = (TALRIREX_ERROR_CODE)msg.nErrCode;
            switch (lineerrorCode)
            {
                default:
                    LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"), null, null, false);
                    break;
            }
            // The new lobby's blockInput flag is cleared only when that lobby exists; lobby UI
            // input is re-enabled regardless.
            if (NewLobbyControl.instance != null)
            {
                NewLobbyControl.instance.blockInput = false;
            }
            _lobbyUIControl.SetEnableInput(true);
            LineSDKController.instance.SendNeloLog(msg.GetName(), ((TALRIREX_ERROR_CODE)msg.nErrCode).ToString(), 2, msg.nErrCode, null);
            return;
        }
        // The successful response goes to ShowLevelMainPopup; this handler re-enables no input
        // itself.
        _lobbyUIControl.ShowLevelMainPopup(msg);
    }

    private void OnPlayBonusLevelMain(RES_V120_PlayBonusLevelMain msg)
    {
        Logger.Log.Invoke("OnPlayBonusLevelMain");
        if (msg.nErrCode != 0)
        {
            // As in OnPlayLevelMain, every nonzero code maps to the generic failure dialog.
            TALRIREX_ERROR_CODE lineerrorCode = (TALRIREX_ERROR_CODE)msg.nErrCode;
            switch (lineerrorCode)
            {
                default:
                    LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"), null, null, false);
                    break;
            }
            if (NewLobbyControl.instance != null)
            {
                NewLobbyControl.instance.blockInput = false;
            }
            _lobbyUIControl.SetEnableInput(true);
            LineSDKController.instance.SendNeloLog(msg.GetName(), ((TALRIREX_ERROR_CODE)msg.nErrCode).ToString(), 2, msg.nErrCode, null);
            return;
        }
        _lobbyUIControl.ShowLevelMainPopup(msg);
    }

    private void OnPlayEventLevelMain(RES_V140_EventPlayLevelMain msg)
    {
        Logger.Log.Invoke("OnPlayEventLevelMain");
        if (msg.nErrCode != 0)
        {
            TALRIREX_ERROR_CODE lineerrorCode = (TALRIREX_ERROR_CODE)msg.nErrCode;
            // An expired event gets its own text; all other codes fall to the generic failure.
            switch (lineerrorCode)
            {
                case TALRIREX_ERROR_CODE.ERR_IS_ALREADY_EXPIRED_EVENT:
                    LPCommonDialog.ShowOkay(Localization.Get("lb_event_already_expired"), null, null, false);
                    break;

                default:
                    LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"), null, null, false);
                    break;
            }
            if (NewLobbyControl.instance != null)
            {
                NewLobbyControl.instance.blockInput = false;
            }
            _lobbyUIControl.SetEnableInput(true);
            LineSDKController.instance.SendNeloLog(msg.GetName(), ((TALRIREX_ERROR_CODE)msg.nErrCode).ToString(), 2, msg.nErrCode, null);
            return;
        }
        _lobbyUIControl.ShowLevelMainPopup(msg);
    }

    private void OnTreasureIslandPlayLevelMain(RES_TreasureIslandPlayLevelMain msg)
    {
        Logger.Log.Invoke("RES_TreasureIslandPlayLevelMain");
        if (msg.resultCode != 0)
        {
            TALRIREX_ERROR_CODE lineerrorCode = (TALRIREX_ERROR_CODE)msg.resultCode;
            switch (lineerrorCode)
            {
                case TALRIREX_ERROR_CODE.ERR_IS_ALREADY_EXPIRED_EVENT:
                    LPCommonDialog.ShowOkay(Localization.Get("lb_event_already_expired"), null, null, false);
                    break;

                default:
                    LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"), null, null, false);
                    break;
            }
            if (NewLobbyControl.instance != null)
            {
                NewLobbyControl.instance.blockInput = false;
            }
            _lobbyUIControl.SetEnableInput(true);
            LineSDKController.instance.SendNeloLog(msg.GetName(), ((TALRIREX_ERROR_CODE)msg.resultCode).ToString(), 2, msg.resultCode, null);
            // After the usual failure handling, RemoveNextOnRes is called with the message instead
            // of the CheckNextOnRes call the success path makes.
            RemoveNextOnRes(msg);
            return;
        }
        CheckNextOnRes(msg);
    }

    private void OnPlayBonusLevelReward(RES_V120_PlayBonusLevelReward msg)
    {
        Logger.Log.Invoke("OnPlayBonusLevelReward");
        _lobbyUIControl.ShowBonusLevelRewardPopup(msg);
    }

    private void OnEventInfoList(RES_NoticeInfoList msg)
    {
        Logger.Log.Invoke("OnEventInfoList");
        // On success the first match wins: an open event info popup, then an open minimon gacha
        // popup, then a non-empty notice list opens the event popup, and only an empty list goes
        // on to RequestDailyEvent.
        if (msg.nErrCode == 0)
        {
            if (_lobbyUIControl._popupMgr.isEventInfoPopupShown)
            {
                _lobbyUIControl._popupMgr.eventInfoPopup.OnEventInfoList(msg);
                return;
            }
            else if (_lobbyUIControl._popupMgr.isMinimonGachaPopupShown)
            {
                _lobbyUIControl._popupMgr.minimonGachaPopup.OnEventInfoList(msg);
                return;
            }
            else if (msg.noticeInfoList.Count > 0)
            {
                // Showing the popup ends the handler without requesting the daily event or
                // re-enabling input.
                _lobbyUIControl._popupMgr.ShowEventInfoPopup(true, msg);
            }
            else
            {
                this.RequestDailyEvent();
                return;
            }
        }
        else
        {
            TALRIREX_ERROR_CODE lineerrorCode = (TALRIREX_ERROR_CODE)msg.nErrCode;
            switch (lineerrorCode)
            {
                default:
                    LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"), null, null, false);
                    break;
            }
            LineSDKController.instance.SendNeloLog(msg.GetName(), ((TALRIREX_ERROR_CODE)msg.nErrCode).ToString(), 2, msg.nErrCode, null);
            LobbyUIControl.instance.SetEnableInput(true);
            // A failed notice request still goes on to RequestDailyEvent after the dialog, so one
            // failure does not stop the next request.
            this.RequestDailyEvent();
            return;
        }
    }

    private void OnMailList(RES_V310_MessageList msg)
    {
        Logger.Log.Invoke("OnMailList");
        if (msg.resultCode != 0)
        {
            TALRIREX_ERROR_CODE lineerrorCode = (TALRIREX_ERROR_CODE)msg.resultCode;
            switch (lineerrorCode)
            {
                default:
                    LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"), null, null, false);
                    break;
            }
            LobbyUIControl.instance.SetEnableInput(true);
            LineSDKController.instance.SendNeloLog(msg.GetName(), ((TALRIREX_ERROR_CODE)msg.resultCode).ToString(), 2, msg.resultCode, null);
            return;
        }
        // When the message popup is closed, the count update and list fill run from the callback
        // passed to ShowMessagePopup; when it is already open, they run at once below.
        if (!_lobbyUIControl._popupMgr.isMessagePopupShown)
        {
            _lobbyUIControl._popupMgr.ShowMessagePopup(delegate
            {
                // The badge count adds the three lists: 2 gift, 3 normal and 1 island messages
                // give 6.
                _lobbyUIControl.SetMailCount(msg.giftMessageList.Count + msg.normalMessageList.Count + msg.islandMessageList.Count);
                _lobbyUIControl._popupMgr.messagePopup.OnMailList(msg);
            });
            return;
        }
        _lobbyUIControl.SetMailCount(msg.giftMessageList.Count + msg.normalMessageList.Count + msg.islandMessageList.Count);
        _lobbyUIControl._popupMgr.messagePopup.OnMailList(msg);
    }
}
