/*
 * Handles server responses for mailbox claims, coupons, ruby purchases, item use and reward
 * gathering. Each response becomes a localized dialog, popup updates and GrowthyController log
 * calls. Error codes are mapped through a switch to a message key, and most handlers fall back to
 * "lobby_request_fail"; failures are usually also reported through SendNeloLog. Successful mail
 * claims branch on the mail type, and many event-style types go through ProcessReceivePresent with
 * caller-supplied callbacks. Purchases take two steps: OnPurchaseReserve stores the product id in
 * _reserveProductID and starts the store purchase, then OnPurchaseResult reads that id for logging
 * and the ruby shop and clears it.
 */
using UnityEngine;

public partial class LPPopupController : MonoBehaviour {

	/// <summary>
	/// Does nothing unless rewardType is a key in _dicRewardInfo: no log and no dialog. Rewards
	/// whose strType is exactly "Ruby", "FriendCoin" or "Heart" are logged only through
	/// growthyAction, which receives that type string. Every other reward is logged with
	/// CommonRewardItemEvent, using code as a string tag. The dialog is chosen separately. Minimon
	/// rewards and the two one-hour items get fixed messages. Any other reward, currency included,
	/// runs notiAction, and when notiAction is null no dialog appears at all.
	/// </summary>
	private void ProcessReceivePresent(string eventName, int rewardType, int rewardAmount, int code, System.Action<string> growthyAction = null, System.Action notiAction = null) {
		string codeStr = code.ToString();
		// Callers passing string.Empty get the level-clear event label. The name is used only in
		// the Minimon message below.
		if(string.IsNullOrEmpty(eventName)) eventName = Localization.Get("lb_level_clear_event");
		if(LPGameData.instance._dicRewardInfo.ContainsKey(rewardType)) {
			LPGameData.RewardInfo info = LPGameData.instance._dicRewardInfo[rewardType];
			if(info.strType == "Ruby" || info.strType == "FriendCoin" || info.strType == "Heart") {
				if (growthyAction != null) growthyAction(info.strType);
			} else {
				GrowthyController.CommonRewardItemEvent(LPCommon.instance.lastLevel, rewardType, rewardAmount, codeStr);
			}

			// This branch is independent of the logging branch above, so a currency reward can
			// still end up calling notiAction.
			if (info.strType == "Minimon") {
				GrowthyController.MinimonInfoEvent(3, LPGameData.instance.GetRewardDescID((uint)rewardType));
				// The list-popup opener is passed as both dialog callbacks, so the Minimon list
				// opens however the dialog is dismissed.
				LPCommonDialog.ShowOkay(string.Format(Localization.Get("lb_msg_event_reward"),
					eventName, LPGameData.instance.GetRewardName((uint)rewardType), rewardAmount),
					LobbyUIControl.instance._popupMgr.ShowMinimonListPopup, LobbyUIControl.instance._popupMgr.ShowMinimonListPopup);
			} else if (rewardType == (int)CommonRewardType.CRT_TIMEBASE_FREEHEART_1HOUR) {
				// The format placeholder in the equip message is filled with ItemValue.TIME cast
				// to int.
				string msgText = string.Format(Localization.Get("lb_heart_timebase_equipped"), (int)ItemValue.TIME);
				LPCommonDialog.ShowOkay(msgText, null, null);
			} else if(rewardType == (int)CommonRewardType.CRT_MOVE_BUFF_FREE_1HOUR) {
				LPCommonDialog.ShowOkay(Localization.Get("lb_movebuff_equipped"), null, null);
			} else {
				if (notiAction != null) notiAction();
			}
		}
	}

	/// <summary>
	/// Input is re-enabled first, so the lobby responds again whether the claim failed or
	/// succeeded.
	/// </summary>
	private void OnReceivePresentInMailBox (RES_V1_ReceivePresentInMailBox msg) {
		Logger.Log(string.Format("OnReceivePresentInMailBox -- error : {0}", msg.nErrCode));
		LobbyUIControl.instance.SetEnableInput (true);
		if (msg.nErrCode != 0) {
			switch ((TALRIREX_ERROR_CODE)msg.nErrCode) {
			case TALRIREX_ERROR_CODE.ERR_INVALID_MAIL_ID:
				LPCommonDialog.ShowOkay(Localization.Get("lobby_exceed_max_item"), null, null);
				break;
			case TALRIREX_ERROR_CODE.ERR_INVALID_MAIL_TYPE:
				LPCommonDialog.ShowOkay(Localization.Get("lobby_exceed_max_item"), null, null);
				break;
			case TALRIREX_ERROR_CODE.ERR_LINE_SYNC_CALL_FAILED:
				LPCommonDialog.ShowOkay(Localization.Get("ERR_LINE_SYNC_CALL_FAILED"), null, null);
				break;
			case TALRIREX_ERROR_CODE.ERR_EXCEED_MAX_HEARTCOUNT:
				LPCommonDialog.ShowOkay(Localization.Get("lb_error_max_heart"), null, null);
				break;
			case TALRIREX_ERROR_CODE.ERR_IS_ALREADY_REWARDED:
				LPCommonDialog.ShowOkay(Localization.Get("lb_msg_already_handle"), null, null);
				break;
			case TALRIREX_ERROR_CODE.ERR_ALREADY_TIMEBASE_HEART_APPLIED:
				LPCommonDialog.ShowOkay(Localization.Get("lb_heart_item_using"), null, null);
				break;
			case TALRIREX_ERROR_CODE.ERR_ALREADY_MOVE_BUFF_APPLIED:
				LPCommonDialog.ShowOkay(Localization.Get("lb_movebuff_using"), null, null);
				break;
			case TALRIREX_ERROR_CODE.ERR_INFINITE_HEART_EVENT_ACTIVE:
				LPCommonDialog.ShowOkay(Localization.Get("lobby_hearts_unlimit_error"), null, null);
				break;
			// ERR_FAILED shows no dialog, but it still falls through to the button re-enable and
			// log below.
			case TALRIREX_ERROR_CODE.ERR_FAILED:
				break;
			default:
				LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"), null, null);
				break;
			}
			// On any error the mail's button is re-enabled so the same mail can be claimed again.
			// The error name and code are then sent through SendNeloLog.
			_lobbyUIControl._popupMgr.messagePopup.SetEnableButton(msg.nMailID);
			LineSDKController.instance.SendNeloLog(msg.GetName(), ((TALRIREX_ERROR_CODE)msg.nErrCode).ToString(), 2, msg.nErrCode);
		} else {
			Logger.Log(string.Format("msg.nMailType = {0} mail count = {1}", msg.nMailType, LPCommon.instance.mailCount));
			// The claimed mail is removed from the message popup before any per-type handling,
			// using the current mailCount and the mail id.
			_lobbyUIControl._popupMgr.messagePopup.RemoveAt(LPCommon.instance.mailCount, msg.nMailID);
			// Mail types not listed here show nothing after removal, and MT_LUCKY_CHAIN is
			// explicitly a no-op.
			switch ((MailType)msg.nMailType) {
			case MailType.MT_INVITE :
				string invite = LPCommon.instance.heartCount.ToString();
				Logger.LogError (" what is invite??? ");
				GrowthyController.MoneyLogAdminRewardHeart(invite);
				LPCommonDialog.ShowOkay(Localization.Get("lb_msg_accept_admin_reward"), null, null);
				break;
			case MailType.MT_ADMIN :
				// The reward is classified by isHeart, then isRuby, then isFriendCoin. The claimed
				// amount and the current balance from LPCommon are logged as strings, and anything
				// else is logged under the "AdminReward" tag.
				if (LPGameData.instance.isHeart((uint)msg.nRewardType)) {
					var heart = msg.nRewardAmount.ToString();
					var curHeart = LPCommon.instance.heartCount.ToString();
					GrowthyController.MoneyLogEventRewardHeart(heart, curHeart, "AdminReward");
				} else if (LPGameData.instance.isRuby((uint)msg.nRewardType)) {
					var ruby = msg.nRewardAmount.ToString();
					var curRuby = LPCommon.instance.ruby.ToString();
					GrowthyController.MoneyLogEventRewardRuby(ruby, curRuby, "AdminReward");
				} else if (LPGameData.instance.isFriendCoin((uint)msg.nRewardType)) {
					var coin = msg.nRewardAmount.ToString();
					var curCoin = LPCommon.instance.friendCoin.ToString();
					GrowthyController.MoneyLogEventRewardCoin(coin, curCoin, "AdminReward");
				} else {
					GrowthyController.CommonRewardItemEvent(LPCommon.instance.lastLevel, msg.nRewardType, msg.nRewardAmount, "AdminReward");

				}
				// The two one-hour items are tested before isHeart, so if isHeart also matched one
				// of them, the equip message would still win.
				if (msg.nRewardType == (int)CommonRewardType.CRT_TIMEBASE_FREEHEART_1HOUR) {
					string msgText = string.Format(Localization.Get("lb_heart_timebase_equipped"), (int)ItemValue.TIME);
					LPCommonDialog.ShowOkay(msgText, null, null);
				} else if(msg.nRewardType == (int)CommonRewardType.CRT_MOVE_BUFF_FREE_1HOUR) {
					LPCommonDialog.ShowOkay(Localization.Get("lb_movebuff_equipped"), null, null);
				} else if(LPGameData.instance.isHeart((uint)msg.nRewardType)) {
					LPCommonDialog.ShowOkay(Localization.Get("lb_msg_accept_heart"), null, null);
				} else {
					LPCommonDialog.ShowOkay(string.Format(Localization.Get("lb_msg_accept_admin_reward"), LPGameData.instance.GetRewardName((uint)msg.nRewardType), msg.nRewardAmount), null, null);
				}
				break;
			case MailType.MT_GAMEOVEN :
    			LPCommonDialog.ShowOkay(Localization.Get("lb_msg_accept_heart"), null, null);
    			GrowthyController.GameOvenGetHeart();
    			break;
			case MailType.MT_LEVEL_CLEAR_REWARD_MAIL:
				// Same classification as the admin branch, but with level-clear log calls. The
				// fallback tag is string.Empty.
				if (LPGameData.instance.isHeart((uint)msg.nRewardType)) {
					var heart = msg.nRewardAmount.ToString();
					var curHeart = LPCommon.instance.heartCount.ToString();
					GrowthyController.MoneyLogLevelClearRewardHeart(heart, curHeart);
				} else if (LPGameData.instance.isRuby((uint)msg.nRewardType)) {
					var ruby = msg.nRewardAmount.ToString();
					var curRuby = LPCommon.instance.ruby.ToString();
					GrowthyController.MoneyLogLevelClearRewardRuby(ruby, curRuby);
				} else if (LPGameData.instance.isFriendCoin((uint)msg.nRewardType)) {
					var coin = msg.nRewardAmount.ToString();
					var curCoin = LPCommon.instance.friendCoin.ToString();
					GrowthyController.MoneyLogLevelClearRewardCoin(coin, curCoin);
				} else {
					GrowthyController.CommonRewardItemEvent(LPCommon.instance.lastLevel, msg.nRewardType, msg.nRewardAmount, string.Empty);
				}

				// Apart from the two one-hour items, every level-clear reward shows the same
				// generic accept message, whatever its type.
				if (msg.nRewardType == (int)CommonRewardType.CRT_TIMEBASE_FREEHEART_1HOUR) {
					string msgText = string.Format(Localization.Get("lb_heart_timebase_equipped"), (int)ItemValue.TIME);
					LPCommonDialog.ShowOkay(msgText, null, null);
				} else if(msg.nRewardType == (int)CommonRewardType.CRT_MOVE_BUFF_FREE_1HOUR) {
					LPCommonDialog.ShowOkay(Localization.Get("lb_movebuff_equipped"), null, null);
				} else { 
					LPCommonDialog.ShowOkay(Localization.Get("lb_event_reward_accept"), null, null);
				}
				break;
			// Daily and weekly mission mails share this branch, and both log through the
			// weekly-mission calls.
			case MailType.MT_DAILY_MISSION_REWARD:
			case MailType.MT_WEEKLY_MISSION_REWARD:
				if (LPGameData.instance.isHeart((uint)msg.nRewardType)) {
					var heart = msg.nRewardAmount.ToString();
					var curHeart = LPCommon.instance.heartCount.ToString();
					GrowthyController.MoneyLogWeeklyMissionRewardHeart(heart, curHeart);
				} else if (LPGameData.instance.isRuby((uint)msg.nRewardType)) {
					var ruby = msg.nRewardAmount.ToString();
					var curRuby = LPCommon.instance.ruby.ToString();
					GrowthyController.MoneyLogWeeklyMissionRewardRuby(ruby, curRuby);
				} else if (LPGameData.instance.isFriendCoin((uint)msg.nRewardType)) {
					var coin = msg.nRewardAmount.ToString();
					var curCoin = LPCommon.instance.friendCoin.ToString();
					GrowthyController.MoneyLogWeeklyMissionRewardCoin(coin, curCoin);
				} else {
					GrowthyController.CommonRewardItemEvent(LPCommon.instance.lastLevel, msg.nRewardType, msg.nRewardAmount, string.Empty);
				}
				LPCommonDialog.ShowOkay(string.Format(Localization.Get("lb_msg_accept_admin_reward"), LPGameData.instance.GetRewardName((uint)msg.nRewardType), msg.nRewardAmount), null, null);
				break;
			case MailType.MT_WELCOME_NEWBIE:
				// Currency rewards are logged via NewPlayerEventGetFree with the amount. Any other
				// reward that is neither Minimon nor a one-hour item opens the slingshot gift
				// popup with an empty message, closed through OnHideNewPlayerEventPopup.
				ProcessReceivePresent(string.Empty, msg.nRewardType, msg.nRewardAmount, (int)EventMailCode.CommonPackage, (coinType) => {
					GrowthyController.NewPlayerEventGetFree(coinType, msg.nRewardAmount.ToString());
				}, () => {
					GrowthyController.ItemEvent(LPCommon.instance.lastLevel, (int)ItemType.IT_SLINGSHOT, (int)ItemValue.TIME, "PreGift");
	                LobbyUIControl.instance._popupMgr.ShowJamesGiftPopupWithoutCheck(
	                	LPGameData.instance.GetSlingshotRewardItemKey(), 
	                	LPCommonDialog.EmptyMessageString(), 
	                	LobbyUIControl.instance._popupMgr.OnHideNewPlayerEventPopup, 
	                	LobbyUIControl.instance._popupMgr.OnHideNewPlayerEventPopup
	                );
				});
				break;
			case MailType.MT_COMEBACK:
				// Same flow as the welcome mail, but the gift popup carries the
				// "new_player_wakeup" text and a breadcrumb is logged first.
				ProcessReceivePresent(string.Empty, msg.nRewardType, msg.nRewardAmount, (int)EventMailCode.ComebackUser, (coinType) => {
					GrowthyController.WakeUpEventGetFree(coinType, msg.nRewardAmount.ToString());
				}, () => {
					Nelo.LogBreadcrumb("Wake Up Event!");
                    GrowthyController.ItemEvent(LPCommon.instance.lastLevel, (int)ItemType.IT_SLINGSHOT, (int)ItemValue.TIME, "PreGift");
                    LobbyUIControl.instance._popupMgr.ShowJamesGiftPopupWithoutCheck(
                    	LPGameData.instance.GetSlingshotRewardItemKey(), 
                    	Localization.Get("new_player_wakeup"), 
                    	LobbyUIControl.instance._popupMgr.OnHideNewPlayerEventPopup, 
                    	LobbyUIControl.instance._popupMgr.OnHideNewPlayerEventPopup
                    );
				});
				break;
			// The braces give eventName its own scope inside the switch.
			case MailType.MT_EVOLUTION_COMPLETE_REWARD: {
				string eventName = Localization.Get("lb_msg_maxreward");
				ProcessReceivePresent(eventName, msg.nRewardType, msg.nRewardAmount, (int)EventMailCode.CommonPackage, (coinType) => {
					// Prefers gotoSlingshotForMinimonMailCode when it is non-empty, otherwise uses
					// "minimon_maxreward". For example, an empty stored code logs under
					// "minimon_maxreward".
					string growthCode = (LPCommon.instance.gotoSlingshotForMinimonMailCode.Length > 0) ? LPCommon.instance.gotoSlingshotForMinimonMailCode : "minimon_maxreward";
					GrowthyController.MinimonCodeRewardItemEvent(growthCode, coinType, msg.nRewardAmount.ToString());
				}, () => {
        			// Instead of showing a dialog, the notification path only sets
        			// gotoSlingshotForMinimon. Rewards here that are not Minimon or one-hour items
        			// therefore show nothing.
        			LPCommon.instance.gotoSlingshotForMinimon = true;
				});
				break;
			}
			case MailType.MT_NPC_OVERTAKE: 
				// The NPC-overtake mail uses the "event_npc_mail" label, and its gift popup
				// carries "event_npc_dialog".
				ProcessReceivePresent(Localization.Get("event_npc_mail"), msg.nRewardType, msg.nRewardAmount, (int)EventMailCode.CommonPackage, (coinType) => {
					GrowthyController.GetToNPCRankRewardEvent(coinType, msg.nRewardAmount.ToString());
				}, () => {GrowthyController.ItemEvent(LPCommon.instance.lastLevel, (int)ItemType.IT_SLINGSHOT, (int)ItemValue.TIME, "PreGift");
                    LobbyUIControl.instance._popupMgr.ShowJamesGiftPopupWithoutCheck(
                    	LPGameData.instance.GetSlingshotRewardItemKey(), 
                    	Localization.Get("event_npc_dialog"), 
                    	LobbyUIControl.instance._popupMgr.OnHideNewPlayerEventPopup, 
                    	LobbyUIControl.instance._popupMgr.OnHideNewPlayerEventPopup
                    );
				});
				break;
			case MailType.MT_EVENT_LEVEL_CLEAR_REWARD:
				// No notiAction is passed, so only Minimon and one-hour rewards produce a dialog
				// for this mail type.
				ProcessReceivePresent(Localization.Get("lb_level_clear_event"), msg.nRewardType, msg.nRewardAmount, (int)EventMailCode.CommonPackage, (coinType) => {
					GrowthyController.EventLevelClearRewardEvent(coinType, msg.nRewardAmount.ToString());
				});
				break;
			case MailType.MT_LEVEL_CLEAR_INGR_GATHER:
				ProcessReceivePresent(Localization.Get("lb_msg_Roulettereward"), msg.nRewardType, msg.nRewardAmount, (int)EventMailCode.CommonPackage, (coinType) => {
					// For currency rewards the callback only sets gotRewardFromRollette and logs
					// nothing.
					LPCommon.instance.gotRewardFromRollette = true;

				}, () => {
					GrowthyController.ItemEvent(LPCommon.instance.lastLevel, (int)ItemType.IT_SLINGSHOT, (int)ItemValue.TIME, "PreGift");
					LobbyUIControl.instance._popupMgr.ShowJamesGiftPopupWithoutCheck(
						LPGameData.instance.GetSlingshotRewardItemKey(),
						Localization.Get("event_npc_gift_dialog"),
						LobbyUIControl.instance._popupMgr.OnHideNewPlayerEventPopup,
						LobbyUIControl.instance._popupMgr.OnHideNewPlayerEventPopup
					);
				});
				break;
			case MailType.MT_EVENT_REWARD:
			case MailType.MT_NOTICE_REWARD:
			case MailType.MT_FROM_LINE_OFFICIAL:
			case MailType.MT_COMEBACK_REQ_SEND_REWARD: 
			case MailType.MT_MINIMON_LEVEL_REWARD: 
			case MailType.MT_CHRISTMAS_PACKAGE: 
			case MailType.MT_LUCKY_BAG_OPEN_RESULT:
			case MailType.MT_COLLECT_EVENT_REWARD:
			case MailType.MT_PURCHASE_BONUS:
			case MailType.MT_TREASURE_ISLAND_REWARD: 
				// These ten mail types share one path without a notiAction. Their currency rewards
				// are logged with CommonRewardItemEvent, tagged with MT_FROM_LINE_OFFICIAL's
				// numeric value as a string.
				ProcessReceivePresent(string.Empty, msg.nRewardType, msg.nRewardAmount, (int)EventMailCode.CommonPackage, (coinType) => {
					GrowthyController.CommonRewardItemEvent(LPCommon.instance.lastLevel, msg.nRewardType, msg.nRewardAmount, ((int)MailType.MT_FROM_LINE_OFFICIAL).ToString());
				});
				break;
			case MailType.MT_ATTENDANCE:
				if (LPGameData.instance.isHeart((uint)msg.nRewardType)) {
					var heart = msg.nRewardAmount.ToString();
					var curHeart = LPCommon.instance.heartCount.ToString();
					GrowthyController.MoneyLogAttendRewardHeart(heart, curHeart);
				} else if (LPGameData.instance.isRuby((uint)msg.nRewardType)) {
					var ruby = msg.nRewardAmount.ToString();
					var curRuby = LPCommon.instance.ruby.ToString();
					GrowthyController.MoneyLogAttendRewardRuby(ruby, curRuby);
				} else if (LPGameData.instance.isFriendCoin((uint)msg.nRewardType)) {
					var coin = msg.nRewardAmount.ToString();
					var curCoin = LPCommon.instance.friendCoin.ToString();
					GrowthyController.MoneyLogAttendRewardCoin(coin, curCoin);
				} else {
					GrowthyController.CommonRewardItemEvent(LPCommon.instance.lastLevel, msg.nRewardType, msg.nRewardAmount, "AttendReward");
				}
				// Attendance rewards use their own log calls with the "AttendReward" fallback tag,
				// then always show the daily-reward message.
				Logger.Log(string.Format("msg.nRewardType = {0} mail nRewardAmount = {1}", msg.nRewardType, msg.nRewardAmount));
				LPCommonDialog.ShowOkay(Localization.Get("lb_msg_accept_daily_reward"), null, null);
				break;
			case MailType.MT_HEART:
				// A received heart is logged by the sender's mid and the current heart count. The
				// yes/no dialog hides the message popup only on its first callback.
				GrowthyController.SocialReceiveHeart(msg.strFriendMid);
                var heartAmount = LPCommon.instance.heartCount.ToString();
				GrowthyController.MoneyLogReceiveHeart(heartAmount);
				LPCommonDialog.ShowYesNo(Localization.Get("lb_msg_btn_accept_heart"), LobbyUIControl.instance._popupMgr.HideMessagePopup, null,"msg_btn_yes", "msg_btn_no");
				break;
			case MailType.MT_HEART_REQ:
				GrowthyController.SocialAcceptRequestHeart(msg.strFriendMid);
				LPCommonDialog.ShowOkay(Localization.Get("lb_msg_sendheart_complete"), null, null);
				// After a heart request is accepted, a "heartgift_lglp2" message carrying the
				// player's nickname goes to the one requesting friend.
				LineSDKController.instance.SendLineMessage("heartgift_lglp2", LPCommon.instance.user._profile._nick, new System.Collections.Generic.List<string>() { msg.strFriendMid });
				break;
			case MailType.MT_GAMEITEM :
				GrowthyController.SocialReceiveItem(msg.strFriendMid);
				// A received game item logs a single ItemEvent with fixed id and amount of 1 under
				// the "MessageBox" tag.
				GrowthyController.ItemEvent(LPCommon.instance.lastLevel, 1, 1, "MessageBox");
				LPCommonDialog.ShowYesNo(Localization.Get("lb_msg_btn_accept_item"), null, null,"msg_btn_yes", "msg_btn_no");
				break;
			case MailType.MT_INVITE_REWARD:
				GrowthyController.InviteFriendGetHeart();
				LPCommonDialog.ShowOkay(Localization.Get("lb_msg_accept_heart"), null, null);
				break;
			case MailType.MT_JAMES_GIFT :
				// Six ItemEvent entries are logged, one unit each for six fixed item ids, before
				// the gift-box log and popup.
				GrowthyController.ItemEvent(LPCommon.instance.lastLevel, 2, 1, string.Empty);
				GrowthyController.ItemEvent(LPCommon.instance.lastLevel, 5, 1, string.Empty);
				GrowthyController.ItemEvent(LPCommon.instance.lastLevel, 7, 1, string.Empty);
				GrowthyController.ItemEvent(LPCommon.instance.lastLevel, 6, 1, string.Empty);
				GrowthyController.ItemEvent(LPCommon.instance.lastLevel, 12, 1, string.Empty);
        		GrowthyController.ItemEvent(LPCommon.instance.lastLevel, 13, 1, string.Empty);

		        GrowthyController.ItemLogJamesGiftBox(LPCommon.instance.lastLevel, -1);
				LobbyUIControl.instance._popupMgr.ShowJamesGiftPopup(null);
				break;
			case MailType.MT_LUCKY_CHAIN:
				break;
			}
		}
	}

	private void OnCouponEnable (RES_V1_CouponEnable msg) {
		Logger.Log(string.Format("OnCouponEnable isCouponEnable = {0}", msg.isCouponEnable));
		// The flag is copied as sent, overwriting any earlier value.
		LPCommon.instance.isCouponEnable = msg.isCouponEnable;
	}

	/// <summary>
	/// Handles a coupon result: errors map to coupon-specific messages, and success builds one
	/// confirmation text and logs by reward kind.
	/// </summary>
	private void OnCouponResult (RES_UseCoupon msg) {
		Logger.Log (string.Format ("OnCouponResult nCommonRewardType = {0}, amount = {1}", msg.nCommonRewardType, msg.nRewardAmount));
		if (msg.nErrCode != 0) {
			switch ((TALRIREX_ERROR_CODE)msg.nErrCode) {
			case TALRIREX_ERROR_CODE.ERR_COUPON_NUMBER_IS_INVALID :
				LPCommonDialog.ShowOkay(Localization.Get("lobby_coupon_fail"), null, null);
				break;
			case TALRIREX_ERROR_CODE.ERR_COUPON_IS_EXPIRED :
				LPCommonDialog.ShowOkay(Localization.Get("lobby_coupon_end"), null, null);
				break;
			case TALRIREX_ERROR_CODE.ERR_IS_ALREADY_REWARDED :
				LPCommonDialog.ShowOkay(Localization.Get("lobby_coupon_one"), null, null);
				break;
			case TALRIREX_ERROR_CODE.ERR_COUPON_IS_ALREADY_USED :
				LPCommonDialog.ShowOkay(Localization.Get("lb_coupon_alreadyuse"), null, null);
				break;
			case TALRIREX_ERROR_CODE.ERR_COUPON_INVALID_COUNTRY :
				LPCommonDialog.ShowOkay(Localization.Get("lobby_coupon_nouse"), null, null);
				break;
			default :
				LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"), null, null);
				break;
			}
		} else {
			//오류가 없을 때, OK버튼을 누르면 팝업 닫음
			string okMsg = string.Format (Localization.Get ("lobby_coupon_success"), LPGameData.instance.GetRewardName (msg.nCommonRewardType), msg.nRewardAmount);
			// Falls back to "xx" when couponInputPopup evaluates false, which in Unity covers both
			// a null and a destroyed object.
			string couponCode = "xx";
			if (LobbyUIControl.instance._popupMgr.couponInputPopup) {
				couponCode = LobbyUIControl.instance._popupMgr.couponInputPopup._keyboardText;
			}
			if (LPGameData.instance.isRuby(msg.nCommonRewardType)) {
				GrowthyController.CouponGetRuby(couponCode, msg.nRewardAmount.ToString());
			} else if (LPGameData.instance.isHeart(msg.nCommonRewardType)) {
				GrowthyController.CouponGetHeart(couponCode, msg.nRewardAmount.ToString());
				// Heart rewards and the two one-hour items append the same extra result line to
				// the confirmation.
				okMsg += ("\n" + Localization.Get("lobby_luckybox_result_heart"));
			}else if (LPGameData.instance.isFriendCoin(msg.nCommonRewardType)) {
				GrowthyController.CouponGetFriendCoin(couponCode, msg.nRewardAmount.ToString());
			} else if (msg.nCommonRewardType == (int)CommonRewardType.CRT_TIMEBASE_FREEHEART_1HOUR || msg.nCommonRewardType == (int)CommonRewardType.CRT_MOVE_BUFF_FREE_1HOUR) { 
				okMsg += ("\n" + Localization.Get("lobby_luckybox_result_heart"));
				GrowthyController.CommonRewardItemEvent(LPCommon.instance.lastLevel, (int)msg.nCommonRewardType, (int)msg.nRewardAmount, "Use Coupon");
			} else {
				GrowthyController.CommonRewardItemEvent(LPCommon.instance.lastLevel, (int)msg.nCommonRewardType, (int)msg.nRewardAmount, "Use Coupon");
			}
			// The close is guarded by isCouponInputPopupShown, so confirming after the popup has
			// already gone does nothing further.
			LPCommonDialog.ShowForcedOkay(okMsg, () => {
				if (_lobbyUIControl._popupMgr.isCouponInputPopupShown) _lobbyUIControl._popupMgr.couponInputPopup.OnClosePopupButtonClicked();
			});
			// Ends the coupon popup's waiting state right after the confirmation is queued.
			LobbyUIControl.instance._popupMgr.couponInputPopup.CancelWait();
		}
	}

	/// <summary>
	/// The store purchase input is unlocked before the result is checked, so it is unlocked on
	/// failure too. On failure a generic message is shown and _reserveProductID is left unchanged.
	/// </summary>
	private void OnPurchaseResult (RES_V280_PurchaseResult msg) {
		Logger.Log ("RES_PurchaseResult");
		LineSDKController.instance.UnlockPurchaseInput();
		if (msg.resultCode != 0) {
			LPCommonDialog.ShowOkay(Localization.Get ("lobby_request_fail"), null, null);

			
			LineSDKController.instance.SendNeloLog (msg.GetName(), ((TALRIREX_ERROR_CODE)msg.resultCode).ToString(), 2, msg.resultCode);

		} else {
			// The log uses the product id stored by OnPurchaseReserve. The local ruby balance is
			// then replaced by the server's currentRuby, not incremented.
			GrowthyController.PurchaseRubyItem(msg.purchasedCount.ToString(), msg.currentRuby.ToString(), _reserveProductID);
			LPCommon.instance.ruby = (int)msg.currentRuby;
			// Only one follow-up runs, chosen by the first match in this order: ruby sale popup,
			// proposal popup, then the default path.
			if (_lobbyUIControl._popupMgr.isRubySalePopupShown) {
				// CheckNextAction runs before the dialog, and both dialog callbacks close the sale
				// popup.
				_lobbyUIControl._popupMgr.rubySalePopup.CheckNextAction ();
				LPCommonDialog.ShowOkay(Localization.Get ("lb_rubyshop_recharge"), 
					() => {_lobbyUIControl._popupMgr.rubySalePopup.OnClosePopupButtonClicked(); }, 
					() => {_lobbyUIControl._popupMgr.rubySalePopup.OnClosePopupButtonClicked(); }, false);
			} else if (_lobbyUIControl._popupMgr.isProposalPopupShown) {
				LPCommonDialog.ShowOkay(Localization.Get ("lb_rubyshop_recharge"), 
					() => {_lobbyUIControl._popupMgr.proposalPopup.SetDelegate(() => {
							if (NewLobbyControl.instance && _lobbyUIControl._popupMgr.isMessagePopupShown) {
								NewLobbyControl.instance.LuckyChainCompleter();
							}
						}, false);
						_lobbyUIControl._popupMgr.proposalPopup.OnClosePopupButtonClicked();
					}, 
					() => {_lobbyUIControl._popupMgr.proposalPopup.SetDelegate(() => {
							if (NewLobbyControl.instance && _lobbyUIControl._popupMgr.isMessagePopupShown) {
								NewLobbyControl.instance.LuckyChainCompleter();
							}
						}, false);
						_lobbyUIControl._popupMgr.proposalPopup.OnClosePopupButtonClicked();
					}, false);
			} else {
				if (_lobbyUIControl._popupMgr.isRubyShopPopupShown) {
					// The ruby shop is given the product id here, before it is cleared below.
					_lobbyUIControl._popupMgr.rubyShopPopup.OnPurchasedGoods (_reserveProductID);
				}
				// Both callbacks run CheckRewardOnPurchasingRuby, so any pending purchase reward
				// check happens however the dialog is closed.
				LPCommonDialog.ShowOkay(Localization.Get("lb_rubyshop_recharge"), LPCommon.instance.CheckRewardOnPurchasingRuby, LPCommon.instance.CheckRewardOnPurchasingRuby, false);
			}
			// Cleared after every success branch, so a later result without a new reservation
			// would log and pass an empty id.
			_reserveProductID = string.Empty;
			MATController.instance.MATSuccessPurchaseEvent();
		}
	}

	/// <summary>
	/// Stores a callback in gotPurchaseReward instead of showing anything now. The callback passes
	/// its next action to both dialog callbacks, so the chain continues on either close.
	/// </summary>
	private void OnPurchaseBonusNotify (RES_V280_PurchaseBonusNotify msg) {
		Logger.Log ("RES_V280_PurchaseBonusNotify");
		if (msg.reward != null) LPCommon.instance.gotPurchaseReward = (next) => {
			LPCommonDialog.ShowOkay (string.Format (Localization.Get ("lb_admin_reward"), LPGameData.instance.GetRewardName ((uint)msg.reward.type), msg.reward.amount.ToString()), next, next);
		};
		else {
			Logger.LogError("msg.reward is null!!!");
			// A null reward clears any callback left from an earlier notification.
			LPCommon.instance.gotPurchaseReward = null;
		}
	}

	/// <summary>
	/// Read-only view of the product id held between reservation and purchase result.
	/// </summary>
	public string reserveProductID {get {return _reserveProductID;}}
	
	/// <summary>
	/// Unlocks purchase input on either outcome. The two package errors close the ruby sale popup
	/// from both dialog callbacks, while other errors only show the generic message.
	/// </summary>
	private void OnPurchaseReserve (RES_PurchaseReserve msg) {
		Logger.Log ("RES_PurchaseReserve");
		LineSDKController.instance.UnlockPurchaseInput();
		if (msg.nErrCode != 0) {
			switch ((TALRIREX_ERROR_CODE)msg.nErrCode) {
			case TALRIREX_ERROR_CODE.ERR_SALLY_PACKAGE_EXPIRED :
				LPCommonDialog.ShowOkay(Localization.Get("lb_sally_period_alert"), () => {
					_lobbyUIControl._popupMgr.rubySalePopup.OnClosePopupButtonClicked();
				}, () => {
					_lobbyUIControl._popupMgr.rubySalePopup.OnClosePopupButtonClicked();
				}, false);
				break;
			case TALRIREX_ERROR_CODE.ERR_SALLY_LEONARD_PACKAGE_ALREADY_PURCHASED :
				LPCommonDialog.ShowOkay(Localization.Get("lb_rubysale_already_purchase"), () => {
					_lobbyUIControl._popupMgr.rubySalePopup.OnClosePopupButtonClicked();
				}, () => {
					_lobbyUIControl._popupMgr.rubySalePopup.OnClosePopupButtonClicked();
				}, false);
				break;
			default:
				LPCommonDialog.ShowOkay (Localization.Get ("lobby_request_fail"), null, null);
				break;
			}
			LineSDKController.instance.SendNeloLog(msg.GetName(), ((TALRIREX_ERROR_CODE)msg.nErrCode).ToString(), 2, msg.nErrCode);
		} else {
			// The purchase is started with the whole reserve message, and the product id is stored
			// only after that call.
			LineSDKController.instance.RequestPurchase (msg);
			_reserveProductID = msg.productId;
		}
	}

	private void OnUseGameItem (RES_V250_UseItem msg) {
		Logger.Log("RES_V250_UseItem = " + msg.resultCode);
		// The playing level is read once at entry and used for the consumption log.
		int playingLevel  = LPCommon.instance.playingLevel;
		// ERR_SLINGSHOT_GET_RETRY is handled like success: the stage applies the item and
		// consumption is logged.
		if (msg.resultCode != 0 && msg.resultCode != (int)TALRIREX_ERROR_CODE.ERR_SLINGSHOT_GET_RETRY) {
			switch ((TALRIREX_ERROR_CODE)msg.resultCode) {
			case TALRIREX_ERROR_CODE.ERR_INVALID_ITEMTYPE :
				LPCommonDialog.ShowOkay(Localization.Get("ERR_INVALID_ITEMTYPE"), null, null);
				break;
			case TALRIREX_ERROR_CODE.ERR_NOT_ENOUGH_ITEM :
				LPCommonDialog.ShowOkay(Localization.Get("ERR_NOT_ENOUGH_ITEM"), null, null);
				break;
			default :
				LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"), null, null);
				break;
			}
			LineSDKController.instance.SendNeloLog(msg.GetName(), ((TALRIREX_ERROR_CODE)msg.resultCode).ToString(), 2, msg.resultCode);
			// The stage is told about the outcome only when the treasure box popup is not shown
			// and a StageControl instance exists.
			if (!LobbyUIControl.instance._popupMgr.isTreasureBoxPopupShown && StageControl.instance) {
				StageControl.instance._stage.ExecuteUsingItem(false);
			}
			LobbyUIControl.instance.SetEnableInput(true);
		} else {
			LobbyUIControl.instance.SetEnableInput(true);
			if (!LobbyUIControl.instance._popupMgr.isTreasureBoxPopupShown && StageControl.instance) {
				StageControl.instance._stage.ExecuteUsingItem(true);
			}
			// An amount of -1 records one use of the item.
			GrowthyController.ItemEvent(playingLevel, msg.usedItemId, -1, string.Empty);
			// The lucky bag popup shows what its bag held.
			if (LobbyUIControl.instance._popupMgr.isLuckyBagPopupShown) {
				LobbyUIControl.instance._popupMgr.luckyBagPopup.OnUseItem(msg);
			}
		}
	}

	private void OnRewardGatherNotify (RES_RewardGatherNotify msg) {
		Logger.Log ("RES_RewardGatherNotify");
		// Skipped when no LobbyUIControl instance exists, so the gather result is then not shown.
		if (LobbyUIControl.instance) {
			LobbyUIControl.instance._popupMgr.ShowTreasureBoxResultPopup (msg, null);
		}
	}
}
