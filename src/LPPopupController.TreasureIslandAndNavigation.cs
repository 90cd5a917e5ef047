/*
 * Handles server replies for treasure island requests and drives level navigation from the lobby.
 * Each reply handler first logs the result code and re-enables lobby input. It then either shows
 * one localized OK dialog chosen by the error code or, on success, updates shared state in
 * LPCommon or LPGameData and opens the matching popup. The list, lobby-info, virtual and
 * make-public handlers instead pass a success to CheckNextOnRes and a failure to RemoveNextOnRes,
 * which continues or drops a follow-up tied to that reply. GotoLevel asks LPCommon for the level's
 * game mode and sends the matching play request, falling back to the level lobby.
 */
using UnityEngine;
using System;

public partial class LPPopupController : MonoBehaviour
{
    /// /////////////////////////////////////////////////////////////////////////////
    /// Treasure
    /// /////////////////////////////////////////////////////////////////////////////

    void OnTreasureIslandJoin(RES_TreasureIslandJoin msg)
    {
        // The uint code is cast through int to the enum so the log prints the enum name rather
        // than a bare number.
        Logger.Log("msg.resultCode : " + (TALRIREX_ERROR_CODE)(int)msg.resultCode);
        // Input is re-enabled before any branching, so every outcome, including the early returns
        // below, leaves the lobby accepting input again.
        LobbyUIControl.instance.SetEnableInput(true);

        // On any non-success code exactly one dialog is shown, and the method returns without
        // storing join data or updating the leaderboard.
        if (msg.resultCode != (uint)TALRIREX_ERROR_CODE.ERR_SUCCESS)
        {
            switch ((TALRIREX_ERROR_CODE)(int)msg.resultCode)
            {
                case TALRIREX_ERROR_CODE.ERR_TREASURE_ISLAND_JOINED_ALREADY:
                    LPCommonDialog.ShowOkay(Localization.Get("lb_treasure_joinedalready"));
                    break;
                case TALRIREX_ERROR_CODE.ERR_TREASURE_ISLAND_MEMBER_FULL:
                    LPCommonDialog.ShowOkay(Localization.Get("lb_treasure_allreadyfull"));
                    break;
                case TALRIREX_ERROR_CODE.ERR_TREASURE_ISLAND_NOT_FOUND:
                    LPCommonDialog.ShowOkay(Localization.Get("lb_treasure_notfound"));
                    break;
                case TALRIREX_ERROR_CODE.ERR_TREASURE_ISLAND_ALREDY_END:
                    LPCommonDialog.ShowOkay(Localization.Get("lb_treasure_islandexpired"));
                    break;
                case TALRIREX_ERROR_CODE.ERR_NOT_ENOUGH_TREASURE_COIN:
                    // Both callbacks given to the dialog are identical. If the main treasure popup
                    // is open, each registers OnTreasureExchangeButtonClicked as that popup's
                    // delegate and then closes the popup. If the main popup is not shown,
                    // dismissing the dialog does nothing more.
                    LPCommonDialog.ShowOkay(Localization.Get("lb_treasure_notenoughship"), ()=>{
                                if (_lobbyUIControl._popupMgr.isTreasureMainPopupShown) {
                                    _lobbyUIControl._popupMgr.treasureMainPopup.SetDelegate(()=>{
                                            _lobbyUIControl.OnTreasureExchangeButtonClicked();
                                        }, false);

                                    _lobbyUIControl._popupMgr.treasureMainPopup.OnClosePopupButtonClicked();
                                }
                            }, ()=>{
                                if (_lobbyUIControl._popupMgr.isTreasureMainPopupShown) {
                                    _lobbyUIControl._popupMgr.treasureMainPopup.SetDelegate(()=>{
                                            _lobbyUIControl.OnTreasureExchangeButtonClicked();
                                        }, false);

                                    _lobbyUIControl._popupMgr.treasureMainPopup.OnClosePopupButtonClicked();
                                }
                            }, false);
                    break;

                default:
                    LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"));
                    break;
            }
            return;
        }

        // Join info goes into LPCommon before the leaderboard update starts, so it is already
        // stored by the time the callback opens the main popup.
        LPCommon.instance.UpdateIslandJoinInfo(msg);
        // UpdateIslandUserInfo reports through a callback. The main popup opens only when it
        // succeeds; otherwise a generic failure dialog is shown, while the join info stored above
        // stays in place.
        LPGameData.instance.UpdateIslandUserInfo(msg.leaderBoard, (isSuccess)=>{
                if (isSuccess) {
                    LobbyUIControl.instance._popupMgr.ShowTreasureMainPopup(msg);
                } else {
                    Logger.Log("UpdateIslandUserInfo has failed");
                    LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"));
                }
            });
    }

    void OnTreasureIslandDetailInfo(RES_TreasureIslandDetailInfo msg)
    {
        Logger.Log("msg.resultCode : " + (TALRIREX_ERROR_CODE)(int)msg.resultCode);
        LobbyUIControl.instance.SetEnableInput(true);

        if (msg.resultCode != (uint)TALRIREX_ERROR_CODE.ERR_SUCCESS)
        {
            switch ((TALRIREX_ERROR_CODE)(int)msg.resultCode)
            {
                case TALRIREX_ERROR_CODE.ERR_TREASURE_ISLAND_JOINED_ALREADY:
                    LPCommonDialog.ShowOkay(Localization.Get("lb_treasure_joinedalready"));
                    break;
                case TALRIREX_ERROR_CODE.ERR_TREASURE_ISLAND_MEMBER_FULL:
                    LPCommonDialog.ShowOkay(Localization.Get("lb_treasure_allreadyfull"));
                    break;
                case TALRIREX_ERROR_CODE.ERR_TREASURE_ISLAND_NOT_FOUND:
                    LPCommonDialog.ShowOkay(Localization.Get("lb_treasure_notfound"));
                    break;
                case TALRIREX_ERROR_CODE.ERR_TREASURE_ISLAND_ALREDY_END:
                    // An expired island is not reported at once. The check runs later through the
                    // _delay coroutine, and the expired dialog appears only when
                    // CheckIslandResultNotification(null) returns false.
                    System.Action cb = () => { 
                        if (!LPCommon.instance.CheckIslandResultNotification(null))
                        { 
                            LPCommonDialog.ShowOkay(Localization.Get("lb_treasure_islandexpired"));
                        }
                    };
                    StartCoroutine(_delay(cb));
                    break;

                default:
                    LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"));
                    break;

            }
            return;
        }

        // Unlike the join reply, no join info is stored here; only the leaderboard is refreshed
        // before the main popup opens.
        LPGameData.instance.UpdateIslandUserInfo(msg.leaderBoard, (isSuccess)=>{
                if (isSuccess) {
                    LobbyUIControl.instance._popupMgr.ShowTreasureMainPopup(msg);
                } else {
                    Logger.Log("UpdateIslandUserInfo has failed");
                    LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"));
                }
            });
    }

    /// <summary>
    /// Uses the same error mapping as the join reply, except that a lack of treasure coins falls to
    /// the generic failure dialog. A success refreshes the leaderboard without storing join info.
    /// </summary>
    void OnRandomTreasureIslandsByType(RES_RandomTreasureIslandsByType msg)
    {
        Logger.Log("msg.resultCode : " + (TALRIREX_ERROR_CODE)(int)msg.resultCode);
        LobbyUIControl.instance.SetEnableInput(true);

        if (msg.resultCode != (uint)TALRIREX_ERROR_CODE.ERR_SUCCESS)
        {
            switch ((TALRIREX_ERROR_CODE)(int)msg.resultCode)
            {
                case TALRIREX_ERROR_CODE.ERR_TREASURE_ISLAND_JOINED_ALREADY:
                    LPCommonDialog.ShowOkay(Localization.Get("lb_treasure_joinedalready"));
                    break;
                case TALRIREX_ERROR_CODE.ERR_TREASURE_ISLAND_MEMBER_FULL:
                    LPCommonDialog.ShowOkay(Localization.Get("lb_treasure_allreadyfull"));
                    break;
                case TALRIREX_ERROR_CODE.ERR_TREASURE_ISLAND_NOT_FOUND:
                    LPCommonDialog.ShowOkay(Localization.Get("lb_treasure_notfound"));
                    break;

                case TALRIREX_ERROR_CODE.ERR_TREASURE_ISLAND_ALREDY_END:
                    LPCommonDialog.ShowOkay(Localization.Get("lb_treasure_islandexpired"));
                    break;

                default:
                    LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"));
                    break;
            }
            return;
        }

        LPGameData.instance.UpdateIslandUserInfo(msg.leaderBoard, (isSuccess)=>{
                if (isSuccess) {
                    LobbyUIControl.instance._popupMgr.ShowTreasureMainPopup(msg);
                } else {
                    Logger.Log("UpdateIslandUserInfo has failed");
                    LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"));
                }
            });
    }

    /// <summary>
    /// Here resultCode is compared as an int and cast straight to the enum, unlike the handlers
    /// above that cast through uint.
    /// </summary>
    void OnExchangeTreasureShip(RES_ExchangeTreasureCoin msg)
    {
        Logger.Log("msg.resultCode : " + (TALRIREX_ERROR_CODE)msg.resultCode);
        LobbyUIControl.instance.SetEnableInput(true);

        if (msg.resultCode != (int)TALRIREX_ERROR_CODE.ERR_SUCCESS)
        {
            switch ((TALRIREX_ERROR_CODE)msg.resultCode)
            {
                case TALRIREX_ERROR_CODE.ERR_NOT_ENOUGH_COIN:
                    LPCommonDialog.ShowOkay(Localization.Get("lobby_shortage_of_coin"));
                    break;
                case TALRIREX_ERROR_CODE.ERR_EXCEED_MAX_TREASURE_COIN:
                    LPCommonDialog.ShowOkay(Localization.Get("lb_treasure_maxship"));
                    break;
                default:
                    LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"));
                    break;
            }
            return;
        }
        // On success, dismissing the refill dialog closes the exchange popup, but only if that
        // popup is still shown.
        LPCommonDialog.ShowOkay(Localization.Get("lb_treasure_refill"), ()=>{
                if (_lobbyUIControl._popupMgr.isTreasureExchangePopupShown)
                {
                    _lobbyUIControl._popupMgr.treasureExchangePopup.OnCloseButtonClicked();
                }
        });

        // The coin sound plays right after the dialog is opened, not when it is dismissed.
        Speaker.instance.Play(SoundTags.IG_FX_TREASURE_COIN);
    }

    void OnTreasureIslandEndNotify(RES_TreasureIslandEndNotify msg)
    {
        Logger.Log("OnTreasureIslandEndNotify : " + msg.leaderBoard.Count);

        // The end notice carries no result code. The island is marked finished at once, but the
        // result popup is not shown here.
        LPCommon.instance.FinishedIsland();

        // The stored action shows the result popup for this message and hands it the caller's next
        // callback. Assigning replaces any earlier stored action, so only the latest end notice is
        // kept.
        LPCommon.instance.islandResultNotification = (System.Action next)=> {
            _lobbyUIControl._popupMgr.ShowTreasureResultPopup(msg, next);
        };

        return;
    }

    void OnExchangeTreasureCoinInfo(RES_ExchangeTreasureCoinInfo msg)
    {
        // The exchange info reply opens the exchange popup directly, with no result-code check and
        // without touching lobby input.
        _lobbyUIControl._popupMgr.ShowTreasureExchangePopup(msg, null);
    }
    void OnTreasureIslandVirtualMid(RES_TreasureIslandVirtualMid msg)
    {
        Logger.Log("msg.resultCode : " + (TALRIREX_ERROR_CODE)msg.resultCode);
        LobbyUIControl.instance.SetEnableInput(true);

        // A failure shows only the generic dialog and falls through to RemoveNextOnRes. A success
        // hands the reply to CheckNextOnRes and returns, so RemoveNextOnRes runs only on failure.
        if (msg.resultCode != (uint)TALRIREX_ERROR_CODE.ERR_SUCCESS)
        {
            TALRIREX_ERROR_CODE err_code = (TALRIREX_ERROR_CODE)msg.resultCode;
            LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"));
        }
        else
        {
            CheckNextOnRes( msg);
            return;
        }
        RemoveNextOnRes(msg);
    }

    void OnTreasureIslandLobbyInfo(RES_TreasureIslandLobbyInfo msg)
    {
        Logger.Log("msg.resultCode : " + (TALRIREX_ERROR_CODE)(int)msg.resultCode);
        LobbyUIControl.instance.SetEnableInput(true);

        if (msg.resultCode != (uint)TALRIREX_ERROR_CODE.ERR_SUCCESS)
        {
            switch ((TALRIREX_ERROR_CODE)(int)msg.resultCode)
            {
                case TALRIREX_ERROR_CODE.ERR_TREASURE_ISLAND_JOINED_ALREADY:
                    LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"));
                    break;

                default:
                    LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"));
                    break;
            }
        }
        else
        {
            // Lobby info is stored before CheckNextOnRes, so anything continued from this reply
            // sees the updated data.
            LPGameData.instance.UpdateIslandLobbyInfo(msg);

            CheckNextOnRes( msg);
            return;
        }
        RemoveNextOnRes(msg);
    }

    void OnTreasureIslandList(RES_TreasureIslandList msg)
    {
        Logger.Log("msg.resultCode : " + (TALRIREX_ERROR_CODE)(int)msg.resultCode);
        LobbyUIControl.instance.SetEnableInput(true);

        // Routes success and failure the same way as the virtual reply, with no data stored on
        // success.
        if (msg.resultCode != (uint)TALRIREX_ERROR_CODE.ERR_SUCCESS)
        {
            switch ((TALRIREX_ERROR_CODE)(int)msg.resultCode)
            {
                case TALRIREX_ERROR_CODE.ERR_TREASURE_ISLAND_JOINED_ALREADY:
                    LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"));
                    break;

                default:
                    LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"));
                    break;
            }
        }
        else
        {
            CheckNextOnRes( msg);
            return;
        }
        RemoveNextOnRes(msg);
    }

    public void OnTreasureIslandMakePublic(RES_TreasureIslandMakePublic msg)
    {
        Logger.Log("msg.resultCode : " + (TALRIREX_ERROR_CODE)msg.resultCode);
        LobbyUIControl.instance.SetEnableInput(true);

        if (msg.resultCode != (uint)TALRIREX_ERROR_CODE.ERR_SUCCESS)
        {
            switch ((TALRIREX_ERROR_CODE)msg.resultCode)
            {
                case TALRIREX_ERROR_CODE.ERR_TREASURE_ISLAND_JOINED_ALREADY:
                    LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"));
                    break;

                default:
                    LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"));
                    break;
            }
            // RemoveNextOnRes is called inside the failure branch rather than after it. The effect
            // matches the other handlers, because the success branch returns.
            RemoveNextOnRes(msg);
        }
        else
        {
            CheckNextOnRes( msg);
            return;
        }

    }
    /// <summary>
    /// Resets lobby presentation in order. Popups are reinitialised, background depth is set to 0,
    /// LPDownload's temporary assets are unloaded and the sine generator is reinitialised. Then
    /// LPCommon's event state is reset, with resetAllEvent passed through.
    /// </summary>
    public void ResetRoot(bool resetAllEvent = false)
    {
        Logger.Log("ResetRoot");

        _lobbyUIControl._popupMgr.InitPopup();

        _lobbyUIControl.SetBGDepth(0);

        // LPDownload and SineGenerator steps are skipped when their instances are null; LPCommon
        // and the lobby UI are used without a check.
        if (LPDownload.instance != null)
            LPDownload.instance.UnloadTemporaryAsset();

        if(SineGenerator.instance != null)
            SineGenerator.instance.Init();

        LPCommon.instance.ResetEvent(resetAllEvent);

    }

    /// /////////////////////////////////////////////////////////////////////////////
    /// GotoLevel
    /// /////////////////////////////////////////////////////////////////////////////
    public void GotoLevelLobby()
    {
        // The lobby view is set before ChangeScene. playingLevel is set to -1 after the call, so
        // no level is recorded as playing.
        LPCommon.instance._lobbyView = LOBBY_VIEW.LEVEL_LOBBY;
        LPCommon.ChangeScene("NewLobby");
        LPCommon.instance.playingLevel = -1;
    }

    void RequestPlayLevelMain(int level)
    {
        REQ_PlayLevelMain req = new REQ_PlayLevelMain();
        req.nUserNo = LPCommon.instance.user._number;
        // The level is narrowed to ushort, so in the default unchecked context out-of-range values
        // wrap: 65536 becomes 0 and -1 becomes 65535.
        req.nPlayLevel = (ushort)level;
        NetworkController.instance.HttpAsyncCall(req, false, false, true, false);
    }

    public void RequestPlayBonusLevelMain(int bonusLevel)
    {
        REQ_V120_PlayBonusLevelMain req = new REQ_V120_PlayBonusLevelMain();
        req.nUserNo = LPCommon.instance.user._number;
        req.nPlayBonusLevel = (ushort)bonusLevel;
        NetworkController.instance.HttpAsyncCall(req, false, false, true, false);
    }

    public void RequestPlayEventLevelMain(int eventLevel)
    {
        REQ_V140_EventPlayLevelMain req = new REQ_V140_EventPlayLevelMain();
        req.nUserNo = LPCommon.instance.user._number;
        req.nPlayLevel = (ushort)eventLevel;
        NetworkController.instance.HttpAsyncCall(req, false, false, true, false);
    }

    public void RequestPlayTreasureLevelMain(int bonusLevel)
    {
        REQ_V120_PlayBonusLevelMain req = new REQ_V120_PlayBonusLevelMain();
        req.nUserNo = LPCommon.instance.user._number;
        req.nPlayBonusLevel = (ushort)bonusLevel;
        NetworkController.instance.HttpAsyncCall(req, false, false, true, false);
    }

    /// /////////////////////////////////////////////////////////////////////////////

    void GotoLevel(int level)
    {
        Logger.Log("GotoLevel = " + level);

        // The game mode comes from LPCommon.GetGameModeByLevel. Any mode not listed sends the
        // player back to the level lobby instead of sending a request.
        switch (LPCommon.instance.GetGameModeByLevel(level))
        {
            case GameMode.Normal:
                RequestPlayLevelMain(level);
                break;
            case GameMode.Bonus:
                RequestPlayBonusLevelMain(level);
                break;
            case GameMode.Event:
                RequestPlayEventLevelMain(level);
                break;
            case GameMode.Treasure:
                RequestPlayTreasureLevelMain(level);
                break;

            default:
                GotoLevelLobby();
                break;
        }
    }

    public void GotoCurrentLevel()
    {
        GotoLevel(LPCommon.instance.startGameInfo.mapID);
    }

    public void GotoNextLevel()
    {
        // The next level is mapID + 1, for example 12 gives 13. Its mode is looked up afresh, so
        // the request sent depends on whatever mode level 13 maps to, or the player goes to the
        // lobby if none matches.
        GotoLevel(LPCommon.instance.startGameInfo.mapID + 1);
    }

    public void RequestNoticeInfo()
    {
        REQ_NoticeList req = new REQ_NoticeList();
        req.nUserNo = LPCommon.instance.user._number;
        NetworkController.instance.HttpAsyncCall(req, true, false, false, false);
    }

     public void RequestGameDataSync()
    {
        REQ_GameDataSync req = new REQ_GameDataSync();
        req.userNo = LPCommon.instance.user._number;
        NetworkController.instance.HttpAsyncCall(req, false, true, false, false);
    }

    public void RequestMinimonAtlasInfo()
    {
        // The atlas request sets no user number, unlike the other requests here.
        REQ_MinimonAtlasInfo req = new REQ_MinimonAtlasInfo();
        NetworkController.instance.HttpAsyncCall(req, false, false, false, false);
    }

    private static void ShowPopupRejectMail()
    {
        // Both reject helpers show the same lb_event_reward_accept message in an OK dialog.
        LPCommonDialog.ShowOkay(Localization.Get("lb_event_reward_accept"));
    }

    private static void ShowPopupRejectAllMail()
    {
        LPCommonDialog.ShowOkay(Localization.Get("lb_event_reward_accept"));
    }
}
