/*
 * Handles server responses for the lobby: events, gift boxes, heart subscriptions, rewards,
 * assets, inventory and the start-up popup chain. Most request handlers share one shape: a nonzero
 * result code is cast to TALRIREX_ERROR_CODE and mapped to a localized OK dialog, lobby input is
 * re-enabled and the error is sent through SendNeloLog. On success the message goes to
 * NewLobbyControl or the popup manager. Several notify handlers show nothing at once; they store a
 * closure in an LPCommon field (welcomeGiftEvent, stampEvent, loginEvent and others) that other
 * code invokes later. State is shared through LPCommon.instance, LPGameData.instance and the
 * PlayerPrefs keys "DailyPopup" and "FreeHeartCharge".
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class LPPopupController : MonoBehaviour {

  #region Message handler
  /// <summary>
  /// A nonzero resultCode means failure. Only ERR_IS_ALREADY_EXPIRED_EVENT gets its own text, and
  /// every other code gets the generic request-fail text. This handler re-enables input only on the
  /// failure branch.
  /// </summary>
  private void OnGiftBoxInfo(RES_V180_GiftBoxInfo msg) {
    if (msg.resultCode != 0) {
      TALRIREX_ERROR_CODE errCode = (TALRIREX_ERROR_CODE)msg.resultCode;
      switch (errCode){
      case TALRIREX_ERROR_CODE.ERR_IS_ALREADY_EXPIRED_EVENT:
        // 이벤트 종료
        LPCommonDialog.ShowOkay(Localization.Get("lb_event_end"));
        break;
      default:
        LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"));
        break;
      }
      // Re-enables lobby input so the player can act again after the failed request, before the
      // error is logged.
      LobbyUIControl.instance.SetEnableInput(true);
      //NELO 로그 추가
      LineSDKController.instance.SendNeloLog(msg.GetName(), ((TALRIREX_ERROR_CODE)msg.resultCode).ToString(), (int)NeloLogType.E_SERVER_ERROR, msg.resultCode);
    }else{
      // On success the whole message is handed on unchanged, and no dialog is shown here.
      NewLobbyControl.instance.OnGiftBoxInfo(msg);
    }
  }

  /// <summary>
  /// Has the same failure handling as OnGiftBoxInfo. On success the message itself is the data for
  /// the send-gift friend list popup.
  /// </summary>
  private void OnAlreadyGiftRecvFriends(RES_V180_AlreadyGiftRecvFriends msg){
    if (msg.resultCode != 0) {
      TALRIREX_ERROR_CODE errCode = (TALRIREX_ERROR_CODE)msg.resultCode;
      switch (errCode){
      case TALRIREX_ERROR_CODE.ERR_IS_ALREADY_EXPIRED_EVENT:
        // 이벤트 종료
        LPCommonDialog.ShowOkay(Localization.Get("lb_event_end"));
        break;
      default:
        LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"));
        break;
      }
      LobbyUIControl.instance.SetEnableInput(true);
      //NELO 로그 추가
      LineSDKController.instance.SendNeloLog(msg.GetName(), ((TALRIREX_ERROR_CODE)msg.resultCode).ToString(), (int)NeloLogType.E_SERVER_ERROR, msg.resultCode);
    }else{
      LobbyUIControl.instance._popupMgr.ShowSendJamesGiftListPopup(msg);
    }
  }

  /// <summary>
  /// Three error codes get specific texts here. The ruby-shortage dialog carries a callback that
  /// opens the ruby shop, so the player is routed there from the dialog.
  /// </summary>
  private void OnBuyGiftBox(RES_V180_BuyGiftBox msg){
    if (msg.resultCode != 0) {
      switch ((TALRIREX_ERROR_CODE)msg.resultCode) {
      case TALRIREX_ERROR_CODE.ERR_IS_ALREADY_EXPIRED_EVENT:
        // 이벤트 종료
        LPCommonDialog.ShowOkay(Localization.Get("lb_event_end"));
        break;
      case TALRIREX_ERROR_CODE.ERR_IS_ALREADY_PURCHASED:
        // 이미 구매함
        LPCommonDialog.ShowOkay(Localization.Get("lb_james_already_purchased"));
        break;
      case TALRIREX_ERROR_CODE.ERR_NOT_ENOUGH_RUBY:
        // 루비 모자람
        LPCommonDialog.ShowOkay(Localization.Get("lobby_shortage_of_ruby"), ()=>{
          LobbyUIControl.instance.OnRubyShopButtonClicked();
        });
        break;
      default:
        LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"));
        break;
      }
      LobbyUIControl.instance.SetEnableInput(true);
      //NELO 로그 추가
      LineSDKController.instance.SendNeloLog(msg.GetName(), ((TALRIREX_ERROR_CODE)msg.resultCode).ToString(), (int)NeloLogType.E_SERVER_ERROR, msg.resultCode);
    }else{
      // On success input is re-enabled first, so the logging and dialog below do not depend on it.
      LobbyUIControl.instance.SetEnableInput(true);
      GrowthyController.ItemLogJamesGiftBox(LPCommon.instance.lastLevel, 1);
      // The delta is server ruby minus local ruby. This handler never writes LPCommon.ruby, so the
      // local value is still the pre-purchase one. For example, local 100 and server 70 log "-30"
      // and "70".
      GrowthyController.MoneyLogJamesGiftBox((msg.currentRuby - LPCommon.instance.ruby).ToString(), msg.currentRuby.ToString());

      // If friendMid is not in _dicFriendsInfo, lineName stays empty and the success text is
      // formatted with an empty name.
      string lineName = string.Empty;
      LPUser user = null;
      if (LPGameData.instance._dicFriendsInfo.TryGetValue(msg.friendMid, out user)) {
        lineName = LPCommon.GetValidString(user._nick);
      }

      // Both callbacks do the same three steps: close the friend list popup, close the contents
      // scroll popup, then send the "james_lglp2" message to the one recipient friendMid with the
      // player's own nick. However the dialog is dismissed, the same follow-up runs.
      LPCommonDialog.ShowOkay(string.Format(Localization.Get("lb_james_send_success"), lineName), () => {
        LobbyUIControl.instance._popupMgr.friendListPopup.OnClosePopupButtonClicked();
        LobbyUIControl.instance._popupMgr.contentsScrollPopup.OnClosePopupButtonClicked();
        LineSDKController.instance.SendLineMessage("james_lglp2", LPCommon.instance.user._profile._nick, new List<string>(){msg.friendMid});
      }
      ,()=>{
        LobbyUIControl.instance._popupMgr.friendListPopup.OnClosePopupButtonClicked();
        LobbyUIControl.instance._popupMgr.contentsScrollPopup.OnClosePopupButtonClicked();
        LineSDKController.instance.SendLineMessage("james_lglp2", LPCommon.instance.user._profile._nick, new List<string>(){msg.friendMid});
      }
      , true);
    }
  }


  /// <summary>
  /// Has no result code check, so every response is forwarded as is.
  /// </summary>
  private void OnHeartSubscriptionSaleInfoOnLobby(RES_V180_HeartSubscriptionSaleInfoOnLobby msg){
    NewLobbyControl.instance.OnHeartSubscriptionSaleInfoOnLobby(msg);
  }

  /// <summary>
  /// Has the same error shape as OnGiftBoxInfo. On success the sale info goes to NewLobbyControl.
  /// </summary>
  private void OnHeartSubscriptionSaleInfo(RES_V180_HeartSubscriptionSaleInfo msg){
    if (msg.resultCode != 0) {
      TALRIREX_ERROR_CODE errCode = (TALRIREX_ERROR_CODE)msg.resultCode;
      switch (errCode){
      case TALRIREX_ERROR_CODE.ERR_IS_ALREADY_EXPIRED_EVENT:
        // 이벤트 종료
        LPCommonDialog.ShowOkay(Localization.Get("lb_event_end"));
        break;
      default:
        LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"));
        break;
      }
      LobbyUIControl.instance.SetEnableInput(true);
      //NELO 로그 추가
      LineSDKController.instance.SendNeloLog(msg.GetName(), ((TALRIREX_ERROR_CODE)msg.resultCode).ToString(), (int)NeloLogType.E_SERVER_ERROR, msg.resultCode);
    }else{
      NewLobbyControl.instance.OnHeartSubscriptionSaleInfo(msg);
    }
  }

  /// <summary>
  /// Mirrors OnBuyGiftBox with "brown" text keys. The ruby-shortage dialog again routes to the ruby
  /// shop.
  /// </summary>
  private void OnBuyHeartSubscription(RES_V180_BuyHeartSubscription msg){
    if (msg.resultCode != 0) {
      switch ((TALRIREX_ERROR_CODE)msg.resultCode) {
      case TALRIREX_ERROR_CODE.ERR_IS_ALREADY_EXPIRED_EVENT:
        // 이벤트 종료
        LPCommonDialog.ShowOkay(Localization.Get("lb_event_end"));
        break;
      case TALRIREX_ERROR_CODE.ERR_IS_ALREADY_PURCHASED:
        // 이미 구매함
        LPCommonDialog.ShowOkay(Localization.Get("lb_brown_already_purchased"));
        break;
      case TALRIREX_ERROR_CODE.ERR_NOT_ENOUGH_RUBY:
        // 루비 모자람
        LPCommonDialog.ShowOkay(Localization.Get("lobby_shortage_of_ruby"), ()=>{
          LobbyUIControl.instance.OnRubyShopButtonClicked();
        });
        break;
      default:
        LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"));
        break;
      }
      LobbyUIControl.instance.SetEnableInput(true);
      //NELO 로그 추가
      LineSDKController.instance.SendNeloLog(msg.GetName(), ((TALRIREX_ERROR_CODE)msg.resultCode).ToString(), (int)NeloLogType.E_SERVER_ERROR, msg.resultCode);
    }else{
      GrowthyController.ItemLogDailyHeart(LPCommon.instance.lastLevel);
      // The ruby delta is taken the same way as in OnBuyGiftBox: server currentRuby minus the
      // local ruby, which this handler does not overwrite.
      GrowthyController.MoneyLogDailyHeart((msg.currentRuby - LPCommon.instance.ruby).ToString(), msg.currentRuby.ToString());
      // The same close method is passed for both dialog callbacks, so the contents scroll popup
      // closes whichever way the dialog ends.
      LPCommonDialog.ShowOkay(Localization.Get("lb_brown_purchase_success"),
        LobbyUIControl.instance._popupMgr.contentsScrollPopup.OnClosePopupButtonClicked,
        LobbyUIControl.instance._popupMgr.contentsScrollPopup.OnClosePopupButtonClicked);
    }
  }

  /// <summary>
  /// ERR_IS_ALREADY_REWARDED maps to the already-refilled text. Other codes, apart from an expired
  /// event, get the generic failure.
  /// </summary>
  private void OnHeartExchangeUsingSubscription(RES_V180_HeartExchangeUsingSubscription msg){
    if (msg.resultCode != 0) {
      switch ((TALRIREX_ERROR_CODE)msg.resultCode) {
      case TALRIREX_ERROR_CODE.ERR_IS_ALREADY_EXPIRED_EVENT:
        // 이벤트 종료
        LPCommonDialog.ShowOkay(Localization.Get("lb_event_end"));
        break;
      case TALRIREX_ERROR_CODE.ERR_IS_ALREADY_REWARDED:
        // 이미 하트 리필함
        LPCommonDialog.ShowOkay(Localization.Get("lb_brown_already_refill"));
        break;
      default:
        LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"));
        break;
      }
      LobbyUIControl.instance.SetEnableInput(true);
      //NELO 로그 추가
      LineSDKController.instance.SendNeloLog(msg.GetName(), ((TALRIREX_ERROR_CODE)msg.resultCode).ToString(), (int)NeloLogType.E_SERVER_ERROR, msg.resultCode);
    }else{
      // On success it logs with no amounts, and either dialog callback closes the heart shop
      // popup.
      GrowthyController.MoneyLogRefillDailyHeart();

      LPCommonDialog.ShowOkay(Localization.Get("lb_brown_refill_success"),
        LobbyUIControl.instance._popupMgr.heartShopPopup.OnClosePopupButtonClicked,
        LobbyUIControl.instance._popupMgr.heartShopPopup.OnClosePopupButtonClicked);
    }
  }

  /// <summary>
  /// Stores the popup as a deferred action instead of showing it. A later assignment to
  /// welcomeGiftEvent replaces this one.
  /// </summary>
  private void OnWelcomeNewbieRewardNotify(RES_WelcomeNewbieRewardNotify msg){
    Logger.Log.Invoke("RES_WelcomeNewbieRewardNotify");
    LPCommon.instance.welcomeGiftEvent = () => {
      _lobbyUIControl._popupMgr.ShowRewardPackagePopup(msg);
    };
  }

  /// <summary>
  /// Writes the same welcomeGiftEvent field as OnWelcomeNewbieRewardNotify, so whichever of the two
  /// responses arrives last is the one kept.
  /// </summary>
  private void OnNotifyWakeUpReward(RES_V170_NotifyWakeUpReward msg){
    Logger.Log.Invoke("RES_V170_NotifyWakeUpReward");
    LPCommon.instance.welcomeGiftEvent = () => {
      _lobbyUIControl._popupMgr.ShowRewardPackagePopup(msg);
    };
  }

  /// <summary>
  /// The stored delegate takes a `next` argument and passes it to ShowEventRewardPopup, so whoever
  /// invokes it decides what follows the popup.
  /// </summary>
  private void OnEventStageReward(RES_V170_EventStageRewardNotify msg) {
    Logger.Log.Invoke("RES_V170_EventStageRewardNotify");
    LPCommon.instance.gotEventClearReward = (next) => {
      _lobbyUIControl.ShowEventRewardPopup(msg, next);
    };
  }

  /// <summary>
  /// Unlike the notify handlers above, this shows its popup immediately instead of storing it.
  /// </summary>
  private void OnNewbieLoginStamp(RES_V170_NewbieStamp msg) {
    _lobbyUIControl.ShowWelcomeStampPopup(msg);
  }

  /// <summary>
  /// A failure only shows the generic dialog and returns. It does not re-enable input or send a
  /// log.
  /// </summary>
  private void OnSendWakeUpMsgToFriend(RES_V170_SendWakeUpMsgToFriend msg){
    if(msg.resultCode != 0){
      LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"));
      return;
    }

    _lobbyUIControl._popupMgr.UpdateWakeUpFriendPopup(msg);
    _lobbyUIControl.UpdateEventAchiveInfo(msg);

    // The message to the friend is sent only when friendsMid is a known friend, but WakeupFriend
    // is logged regardless.
    if (LPGameData.instance._dicFriendsInfo.ContainsKey(msg.friendsMid))
    {
      string lineName = LPGameData.instance._dicFriendsInfo[msg.friendsMid]._nick;
      LineSDKController.instance.SendLineMessage("wakeup_lglp2", LPCommon.instance.user._profile._nick, new List<string> { msg.friendsMid }, lineName);
    }
    GrowthyController.WakeupFriend(msg.friendsMid);

    if(msg.hasReward){
      // The format arguments are, in order, the current invite count, the reward name from the
      // type, and the amount.
      string rewardName = LPGameData.instance.GetRewardName((uint)msg.reward.type);
      string tmpStr = string.Format(Localization.Get("lb_event_invite_complete"), msg.currentInviteCount, rewardName, msg.reward.amount.ToString());
      LPCommonDialog.ShowOkay(tmpStr);
    }
  }

  /// <summary>
  /// Has no result code check. Input is re-enabled, the event is marked open, and then its info is
  /// applied.
  /// </summary>
  private void OnWakeUpFriendsEventInfo(RES_V170_WakeUpFriendsEventInfo msg){
    Logger.Log.Invoke("RES_V170_WakeUpFriendsEventInfo");
    LobbyUIControl.instance.SetEnableInput(true);
    SetWakeUpFriendEventOpen(true);
    SetWakeUpFriendEventInfo(msg);
  }

  /// <summary>
  /// The server value is cast to int and stored as the highest opened chapter.
  /// </summary>
  private void OnMaxChapter(RES_MaxChapter msg){
    Logger.Log.Invoke("RES_MaxChapter maxchapter = " + msg.maxChapter);
    LPCommon.instance.maxOpenChapter = (int)msg.maxChapter;
  }
  /// <summary>
  /// This message reports failure through nErrCode, not resultCode. Failures only show a dialog,
  /// with no input re-enable or log.
  /// </summary>
  private void OnLevelClearReward(RES_LevelClearReward msg) {
    if (msg.nErrCode != 0) {
      Logger.Log.Invoke("RES_LevelClearReward Error = " + msg.nErrCode);
      TALRIREX_ERROR_CODE errCode = (TALRIREX_ERROR_CODE)msg.nErrCode;
      switch (errCode) {
      case TALRIREX_ERROR_CODE.ERR_IS_ALREADY_REWARDED:
        LPCommonDialog.ShowOkay(Localization.Get("lb_already_rewarded"));
        break;
      default:
        LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"));
        break;
      }
    } else {
      // Every matching iteration overwrites gotLevelClearReward, so afterwards it holds a closure
      // for the last reward only. With three rewards, only the third is shown through it. If
      // levelClearRewardType is not 1, nothing is stored. The closure captures r, which is
      // declared inside the loop.
      for (int i = 0; i < msg.rewardList.Count; i++) {
        Reward r = msg.rewardList[i];

        if(msg.levelClearRewardType == 1){
          LPCommon.instance.gotLevelClearReward = (next) => {
            _lobbyUIControl.ShowLevelClearRewardPopup((uint)r.rewardType, (uint)r.rewardAmount, next);
          };
        }
      }
    }
  }
  /// <summary>
  /// Uses the ShowLevelClearRewardPopup overload that also takes the NPC id, stored as a deferred
  /// competition reward.
  /// </summary>
  private void OnNPCOvertakeNotify(RES_NPCOvertakeNotify msg) {
    LPCommon.instance.gotCompetitionReward = (next) => {
      _lobbyUIControl.ShowLevelClearRewardPopup(msg.npcId, (uint)msg.rewardType, (uint)msg.rewardAmount, next);
    };
  }

  /// <summary>
  /// Type 0 acts only when the continue popup is open: it sets that popup's delegate to the stage's
  /// MissionFail and then closes it. Any other type shows the ruby sale popup with the message.
  /// </summary>
  private void OnRubyPromotionPopup(RES_RubyPromotionPopup msg){
    if(msg.promotionPopupType == 0){
      if(_lobbyUIControl._popupMgr.isContinuePopupShown){
        _lobbyUIControl._popupMgr.continuePopup.SetDelegate(StageControl.instance._stage.MissionFail, false);
        _lobbyUIControl._popupMgr.continuePopup.OnClosePopupButtonClicked();
      }
    }else{
      _lobbyUIControl.ShowRubySalePopup(msg);
    }
  }

  /// <summary>
  /// Any nonzero nErrCode is dropped silently. Otherwise a reward notice built from the type name
  /// and amount is shown.
  /// </summary>
  private void OnLineFriendsRelationReward(RES_LineFriendsRelationReward msg) {
    if (msg.nErrCode != 0) {
      return;
    }
    string rewardName = LPGameData.instance.GetRewardName(msg.rewardType);
    string tmpStr = string.Format(Localization.Get("lb_admin_reward"), rewardName, msg.amount.ToString());
    LPCommonDialog.ShowOkay(tmpStr);
  }
  private void OnHeartConsumeAchievement(RES_HeartconsumeAchievement msg){
    Logger.Log.Invoke("msg.resultCode = " + msg.resultCode);
    // The wait flag is cleared for every result code. Codes other than OK and ALREADY_HEART_CHARGED do nothing else.
    LPCommon.instance.waitingForChargeEvent = false;
    if (msg.resultCode == (int)HeartConsumeAchievementResult.OK) {
      // The flag is saved at once, so it persists even if the app ends before PlayerPrefs would
      // otherwise be written.
      PlayerPrefs.SetInt("FreeHeartCharge", 1);
      PlayerPrefs.Save();
      // The heart present popup is deferred through heartChargeEvent, not shown now.
      LPCommon.instance.heartChargeEvent = () => {
        _lobbyUIControl.ShowHeartPresentPopup();
      };
      GrowthyController.HeartFullExhausted();
    } else if (msg.resultCode == (int)HeartConsumeAchievementResult.ALREADY_HEART_CHARGED) {
      // For an already-charged result there is no popup, and the collaboration check runs instead.
      LPCommon.instance.CheckCollaboration();
    }
  }
  /// <summary>
  /// Stores the login stamp popup as a deferred action in stampEvent.
  /// </summary>
  private void OnLoginStampEvent(RES_LoginStampStatus msg){
    Logger.Log.Invoke("RES_LoginStampStatus");
    LPCommon.instance.stampEvent = () => {
      _lobbyUIControl._popupMgr.ShowLoginStampPopup(msg);
    };
  }

  /// <summary>
  /// A zero code is ignored. Only the listed codes produce dialogs, and any other nonzero code is
  /// just logged.
  /// </summary>
  private void OnError(RES_Error msg) {
    if (msg.nErrorCode != 0) {
      Logger.Log.Invoke("RES_Error Error = " + msg.nErrorCode);
      TALRIREX_ERROR_CODE errCode = (TALRIREX_ERROR_CODE)msg.nErrorCode;
      switch (errCode) {
      case TALRIREX_ERROR_CODE.ERR_EXCEED_DAILY_GAIN_COIN:
        LPCommonDialog.ShowOkay(Localization.Get("lb_error_max_dailyCoin_desc"), null);
        break;
      case TALRIREX_ERROR_CODE.ERR_EXCEED_DAILY_COIN_INVITE:
        LPCommonDialog.ShowOkay(Localization.Get("lb_error_max_Coin_InviteItem"), null);
        break;
      case TALRIREX_ERROR_CODE.ERR_EXCEED_DAILY_COIN_SEND_HEART:
        LPCommonDialog.ShowOkay(Localization.Get("lb_error_max_dailyCoin_sendHeart"), null);
        break;
      case TALRIREX_ERROR_CODE.ERR_EXCEED_DAILY_COIN_SEND_ITEM:
        LPCommonDialog.ShowOkay(Localization.Get("lb_error_max_dailyCoin_receiveItem"), null);
        break;
      // Both dialog callbacks send the player back to login, so the expired token cannot be
      // dismissed without re-login.
      case TALRIREX_ERROR_CODE.ERR_LINE_VERIFY_INVALIDTOKEN:
        // LINE accesstoken이 만료된 경우
        LPCommonDialog.ShowOkay(Localization.Get("cm_error_invalid_token"), () => {
          LPCommon.instance.GotoLogin();
        }, () => {
          LPCommon.instance.GotoLogin();
        });
        break;
      }
    }
  }

  private void OnGameAssetSync(RES_V310_AssetSync msg) {
    Logger.Log.Invoke("RES_V310_AssetSync msg.serverTimeStamp = " + msg.serverTimeStamp);
    Logger.Log.Invoke("RES_V310_AssetSync msg.isTimeBaseHeartEnabled = " + msg.isTimeBaseHeartEnabled);
    Logger.Log.Invoke("RES_V310_AssetSync heart = " + msg.heart + " remainTime = " + msg.heartRemainSecs
              + ", moveBuffRemainMills = " + msg.moveBuffRemainMills);

    // Local currency values are overwritten with the server's, and treasureCoin is stored as ship.
    LPCommon.instance.friendCoin = (int)msg.friendCoin;
    LPCommon.instance.ruby = (int)msg.ruby;
    LPCommon.instance.ship = (int)msg.treasureCoin;
    // Heart state is applied through SetHeart, with UpdateHeart passed as its callback.
    LPCommon.instance.SetHeart(msg.isInfiniteHeartEnabled, msg.isTimeBaseHeartEnabled, msg.heart, msg.heartRemainSecs, _lobbyUIControl.UpdateHeart);
    LPCommon.instance.mailCount = (int)msg.mailCount;
    // A Unity object test, false when the reference is null or destroyed.
    if (_lobbyUIControl) {
      _lobbyUIControl.SetMailCount((int)msg.mailCount);
    }

    // When the heart shop is open, purchase is enabled only if heartCount is zero or below.
    if (_lobbyUIControl._popupMgr.isHeartShopPopupShown) {
      // 구매가능 || 하트 완충시
      if (LPCommon.instance.heartCount <= 0){
        _lobbyUIControl._popupMgr.heartShopPopup.SetHeartPurchaseEnable(true);
      }else{
        _lobbyUIControl._popupMgr.heartShopPopup.SetHeartPurchaseEnable(false);
      }
    }

    // The buff time and server time sync are applied last, after currency and hearts.
    LPCommon.instance.SetBuffTime(msg.moveBuffRemainMills);
    LPCommon.instance.OnTimeSync(msg.serverTimeStamp);
  }

  /// <summary>
  /// Callback advances the ranking popup. On failure it is given to the dialog for both outcomes,
  /// so the popup moves on either way.
  /// </summary>
  private void OnShareRankingReward(RES_ShareRankingReward msg) {
    Action Callback = () => {
      _lobbyUIControl._popupMgr.playRankingPopup.GoToNext();
    };
    if (msg.nErrCode != 0) {
      Logger.Log.Invoke("OnShareRankingReward Error = " + msg.nErrCode);
      LineSDKController.instance.SendNeloLog(msg.GetName(), ((TALRIREX_ERROR_CODE)msg.nErrCode).ToString(), (int)NeloLogType.E_SERVER_ERROR, msg.nErrCode);
      TALRIREX_ERROR_CODE errCode = (TALRIREX_ERROR_CODE)msg.nErrCode;
      switch (errCode) {
      case TALRIREX_ERROR_CODE.ERR_EXCEED_DAILY_GAIN_COIN:
        LPCommonDialog.ShowOkay(Localization.Get("lb_error_max_dailyCoin_share"), Callback, Callback);
        break;
      default:
        LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"), Callback, Callback);
        break;
      }
    } else {
      if (msg.shareMsgType == 1) {
        // The delta must be taken before friendCoin is overwritten further down. For example,
        // local 50 and server 80 log "30" and "80". The ranking-up share is type 1 (the beat-level
        // share sends 2), as ResultRankingUpPopup sends it.
        int coin = (int)msg.nFriendsCoin - (int)LPCommon.instance.friendCoin;
        GrowthyController.MoneyLogShereRankingUp(coin.ToString(), msg.nFriendsCoin.ToString());
      } else {
        // Any shareMsgType other than 1 is logged as the beat-level share. The delta is taken the
        // same way, before friendCoin is overwritten below.
        int coin = (int)msg.nFriendsCoin - (int)LPCommon.instance.friendCoin;
        GrowthyController.MoneyLogShereBeatLevel(coin.ToString(), msg.nFriendsCoin.ToString());
      }
      // Success advances the ranking popup directly, and friendCoin is then set to the server
      // value.
      _lobbyUIControl._popupMgr.playRankingPopup.GoToNext();
      Logger.Log.Invoke("OnShareRankingReward msg.nFriendsCoin = " + msg.nFriendsCoin);
      LPCommon.instance.friendCoin = (int)msg.nFriendsCoin;
    }
  }

  /// <summary>
  /// Forwards the heart goods list to open the heart shop popup.
  /// </summary>
  void OnHeartShopPopup(RES_V190_HeartGoodsList msg){
    _lobbyUIControl.ShowHeartShopPopup(msg);
  }

  private void OnUpdateUserInventory(RES_UserInven msg) {
    // Replaces the whole inventory with the message's collection, then refreshes every view that
    // shows item counts.
    LPGameData.instance._dicInventory = msg.lstUserItem;
    foreach (USER_ITEM ul in LPGameData.instance._dicInventory.Values) {
      Logger.Log.Invoke("item type = " + ul.nItemType + " count = " + ul.nRemainCount);
    }
    if (_lobbyUIControl) {
      _lobbyUIControl.UpdateLevelMainInventory();
    }
    // The stage item counts are refreshed only when a StageControl instance exists.
    if (StageControl.instance) {
      StageControl.instance._stage.UpdateItemCount();
    }

    // Each popup that shows inventory data is refreshed only while it is open.
    if (LobbyUIControl.instance._popupMgr.isMessagePopupShown) {
      LobbyUIControl.instance._popupMgr.messagePopup.UpdateBanner();
    }
    if (LobbyUIControl.instance._popupMgr.isLuckyBagPopupShown) {
      LobbyUIControl.instance._popupMgr.luckyBagPopup.UpdateLuckyBagCount();
    }
    if (LobbyUIControl.instance._popupMgr.isTreasureBoxPopupShown) {
      LobbyUIControl.instance._popupMgr.treasureBoxPopup.UpdateInfo();
    }
  }

  /// <summary>
  /// The invite event counts as open only when the "EVT_INVITEDFRIENDS" key is present and its
  /// isEventOpen is true. Its info is applied only when open.
  /// </summary>
  private void OnGetPromotionList(RES_GetPromotionList msg) {
    Logger.Log.Invoke("OnGetPromotionList");
    // 초대 이벤트 기간 확인
    if (msg.lstPromotion.ContainsKey("EVT_INVITEDFRIENDS")) {
      Logger.Log.Invoke("OnGetPromotionList >> EVT_INVITEDFRIENDS");
      bool isOpen = msg.lstPromotion["EVT_INVITEDFRIENDS"].isEventOpen;
      SetInviteEventOpen(isOpen);
      if (isOpen) {
        SetInviteEventInfo(msg.lstPromotion["EVT_INVITEDFRIENDS"]);
      }
    } else {
      SetInviteEventOpen(false);
    }
  }

  /// <summary>
  /// Forwards the coin balance to open the purchase info popup.
  /// </summary>
  private void OnGetCoinBalance(RES_GetCoinBalance msg) {
    _lobbyUIControl.ShowPurchaseInfoPopup(msg);
  }

  /// <summary>
  /// Each achievement is routed by strEvtID. Invite progress updates the lobby, and login and
  /// attendance completions are stored as deferred popups. Unknown ids are only logged.
  /// </summary>
  private void OnAchivementList(RES_GetAchivementList msg) {
    Logger.Log.Invoke("OnAchivementList");
    foreach (COMMON_PROMOTION_ACHIVEMENT achive in msg.lstAchivement) {
      Logger.Log.Invoke("achive.strEvtID " + achive.strEvtID);
      Logger.Log.Invoke("achive.nGoal = " + achive.nGoal + " achive.nAchive = " + achive.nAchive);
      // INVITE EVT
      if (achive.strEvtID == "EVT_INVITEDFRIENDS") {
        // 일정 초대 완료시(뽑기횟수만 갱신됨) 팝업 표시 조건
        bool isInviteEvtNotify = _lobbyUIControl.UpdateEventAchiveInfo(achive);
        // The notice and money log happen only when the goal is reached and UpdateEventAchiveInfo
        // returned true.
        if (achive.nGoal == achive.nAchive && isInviteEvtNotify) {
          string rewardName = LPGameData.instance.GetRewardName(achive.nCommonRewardType);
          string tmpStr = string.Format(Localization.Get("lb_event_invite_complete"), achive.nGoal.ToString(), rewardName, achive.nRewardAmount.ToString());
          LPCommonDialog.ShowOkay(tmpStr);

          // Hearts, ruby and friend coin log the reward amount with the current local balance. Any
          // other reward type is logged as an item with the "InviteFriend" tag.
          if (LPGameData.instance.isHeart(achive.nCommonRewardType)) {
            string amount = achive.nRewardAmount.ToString();
            int result = LPCommon.instance.heartCount;
            GrowthyController.MoneyLogEventRewardHeart(amount, result.ToString(), "1");
          } else if (LPGameData.instance.isRuby(achive.nCommonRewardType)) {
            string amount = achive.nRewardAmount.ToString();
            int result = LPCommon.instance.ruby;
            GrowthyController.MoneyLogEventRewardRuby(amount, result.ToString(), "1");
          } else if (LPGameData.instance.isFriendCoin(achive.nCommonRewardType)) {
            string amount = achive.nRewardAmount.ToString();
            int result = LPCommon.instance.friendCoin;
            GrowthyController.MoneyLogEventRewardCoin(amount, result.ToString(), "1");
          } else {
            GrowthyController.CommonRewardItemEvent(LPCommon.instance.lastLevel, (int)achive.nCommonRewardType, (int)achive.nRewardAmount, "InviteFriend");
          }
        }
      } else if (achive.strEvtID == "EVT_LOGIN_ONCE" || achive.strEvtID == "EVT_LOGIN_DAILY") {
        // LOGIN EVT
        if (achive.nGoal == achive.nAchive) {
          // The closure captures these two copied values instead of the achievement.
          // EVT_LOGIN_ONCE and EVT_LOGIN_DAILY share loginEvent, so if both are complete, the one
          // later in the list wins.
          uint rewardType = achive.nCommonRewardType, amount = achive.nRewardAmount;
          LPCommon.instance.loginEvent = () => {
            _lobbyUIControl._popupMgr.ShowLoginEventPopup(rewardType, amount);
          };
        }
      } else if (achive.strEvtID == "EVT_ATTENDANCE") {
        // ATTENDANCE EVT
        if (achive.nGoal == achive.nAchive) {
          // Attendance works like login: only the last completed attendance entry's reward is kept
          // in attendEvent.
          uint rewardType = achive.nCommonRewardType, amount = achive.nRewardAmount;
          LPCommon.instance.attendEvent = () => {
            _lobbyUIControl._popupMgr.ShowAttendanceEventPopup(rewardType, amount);
          };
        }
      }
    }
  }
  #endregion
  #region Store Review Event
  /// <summary>
  /// Opens the review popup directly with the message.
  /// </summary>
  private void OnRequestStoreReview(RES_RequestStoreReview msg){
    Logger.Log.Invoke("RES_RequestStoreReview");
    _lobbyUIControl._popupMgr.ShowReviewPopup(msg);
  }

  /// <summary>
  /// The switch has only a default case, so every nonzero code shows the generic failure and is
  /// logged.
  /// </summary>
  private void OnStoreReviewFinishReward(RES_StoreReviewFinishReward msg){
    Logger.Log.Invoke("OnStoreReviewFinishReward resultCode = " + msg.resultCode);
    if (msg.resultCode != 0) {
      Logger.Log.Invoke("OnStoreReviewFinishReward Error = " + msg.resultCode);
      TALRIREX_ERROR_CODE errCode = (TALRIREX_ERROR_CODE)msg.resultCode;
      switch (errCode) {
      default:
        LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"));
        break;
      }
      LineSDKController.instance.SendNeloLog(msg.GetName(), ((TALRIREX_ERROR_CODE)msg.resultCode).ToString(), (int)NeloLogType.E_SERVER_ERROR, (int)msg.resultCode);
    } else {
      // The reward popup opens only when both rewardType and amount are nonzero.
      if (msg.rewardType != 0 && msg.amount != 0) {
        _lobbyUIControl._popupMgr.ShowRewardPopup(msg);
      }
    }
  }


  /// <summary>
  /// PlayerPrefs "DailyPopup" holds the PopupType name last recorded as shown. It is parsed back
  /// with Enum.Parse, which throws if the stored text is not a PopupType name, and -1 stands for
  /// nothing stored.
  /// </summary>
  private void OnDailyEventPopup(RES_DailyPopType msg) {
    Logger.Log.Invoke("OnDailyEventPopup list count = " + msg.lstPopupType.Count);
    string popup = PlayerPrefs.GetString("DailyPopup", string.Empty);
    int popupEnum = -1;
    if (popup != string.Empty) {
      popupEnum = (int)Enum.Parse(typeof(PopupType), popup);
    }
    Logger.Log.Invoke("popupEnum = " + popupEnum);

    //팝업이 하나도 없으면 통과시킨다
    if (msg.lstPopupType.Count == 0) {
      LPCommon.instance.CheckNextPopupOnStart();
      return;
    }

    //리스트를 훑는다.
    //저장된 팝업이 리스트에 있다면 다음거로 통과시킨다
    foreach (Int32 popType in msg.lstPopupType) {
      //가장 처음 보여준 팝업과 같은 것이면 통과시킨다.
      if (popupEnum == popType) {
        LPCommon.instance.CheckNextPopupOnStart();
        return;
      } else {
        // Without a line login, any type except PT_PRESENT is recorded as shown and skipped
        // without a request, which ends the daily popup handling.
        if (!LPCommon.instance.lineLogin && popType != (int)PopupType.PT_PRESENT) {
          PlayerPrefs.SetString("DailyPopup", ((PopupType)popType).ToString());
          LPCommon.instance.CheckNextPopupOnStart();
          return;
        }
        Logger.Log.Invoke("(PopupType)popType = " + (PopupType)popType);
        switch ((PopupType)popType) {
        case PopupType.PT_RANKING:
          REQ_FriendRanking reqRanking = new REQ_FriendRanking();
          reqRanking.nUserNo = LPCommon.instance.user._number;
          reqRanking.rankingOffset = 0;
          reqRanking.nRankingType = 2;
          NetworkController.instance.HttpAsyncCall(reqRanking);
          break;
        case PopupType.PT_PRESENT:
          // The present and invite requests are sent only when their friend lists are non-empty.
          // Otherwise the chain moves on, and the type is still recorded.
          if (LPGameData.instance._lstGameFriends.Count > 0) {
            REQ_GetSentPresentFriends reqFriends = new REQ_GetSentPresentFriends();
            reqFriends.nUserNo = LPCommon.instance.user._number;
            reqFriends.nMailType = 3; // 선물함에서 사용하는 하트와 겹치지 않는 번호면 된다.
            NetworkController.instance.HttpAsyncCall(reqFriends);
          } else {
            LPCommon.instance.CheckNextPopupOnStart();
          }
          break;
        case PopupType.PT_INVITE:
          if (LPGameData.instance._lstInviteFriends.Count > 0) {
            REQ_GetInvitedFriends reqInvite = new REQ_GetInvitedFriends();
            reqInvite.nUserNo = LPCommon.instance.user._number;
            NetworkController.instance.HttpAsyncCall(reqInvite);
          } else {
            LPCommon.instance.CheckNextPopupOnStart();
          }
          break;
        case PopupType.PT_GAMEOVEN:
          // The oven request is deferred. When invoked, it disables input and then sends the
          // request, while the chain continues at once.
          LPCommon.instance.ovenEvent = () => {
            LobbyUIControl.instance.SetEnableInput(false);
            REQ_V120_TreasureBoxOpenEnableInfo reqOven = new REQ_V120_TreasureBoxOpenEnableInfo();
            reqOven.userNo = LPCommon.instance.user._number;
            NetworkController.instance.HttpAsyncCall(reqOven);
          };
          LPCommon.instance.CheckNextPopupOnStart();
          break;
        default:
          // Unrecognised types are skipped without being recorded, and the loop tries the next
          // entry.
          continue;
        }

        //오늘 팝업을 보여준것을 기록한다
        PlayerPrefs.SetString("DailyPopup", ((PopupType)popType).ToString());
        return;
      }
    }
  }

  /// <summary>
  /// Notices take priority. Without notices, the event info list is requested if its hide time has
  /// expired, and otherwise the daily event check runs.
  /// </summary>
  private void OnNoticePopup(RES_NoticeList msg) {
    if (msg.noticeList.Count > 0) {
      //공지가 있으면 공지를 보여준다
      _lobbyUIControl.ShowNoticePopup(msg);
    } else  if (EventInfoPopup.IsHideTimeExpired()) {
      EventInfoPopup.RequestEventInfoList();
    } else {
      //공지가 없으면 Daily Event를 확인한다
      RequestDailyEvent();
    }
  }

  private void OnGameDataSync(RES_GameDataSync msg) {
    Logger.Log.Invoke("OnGameDataSync");
    // Only the first "default_oven_price" entry is read. If it is absent, _defaultOvenPrice is
    // left as it was.
    foreach (GameConstValue value in msg.constValues) {
      if (value.name == "default_oven_price") {
        LPCommon.instance._defaultOvenPrice = Convert.ToInt32(value.value);
        break;
      }
    }
    // Goods data and heart data are both initialised from the same message, after the oven price.
    LPGameData.instance.InitGoodsData(msg);
    LPGameData.instance.InitHeartsData(msg);
  }
#endregion
}
