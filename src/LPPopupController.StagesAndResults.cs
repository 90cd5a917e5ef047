/*
 * Handles the lobby's server responses for stage unlocking, stage and event info, present mail,
 * friend lists and invites, login verification, level results, the ruby shop and the friend-point
 * treasure box. Most handlers check the error code first: on failure they show a localized dialog,
 * send a Nelo error log and return before any state changes. On success they sync balances into
 * the shared LPCommon and LPGameData singletons, write Growthy analytics, and pass the message on
 * to NewLobbyControl or the popup manager. The four level-result handlers follow one sequence:
 * drop the locally stored result, log heart use, show the result popup and chain popup delegates,
 * call EndProcessStep, then log PlayGameEvent.
 */
using UnityEngine;
using System.Collections.Generic;
using XDR;

public partial class LPPopupController : MonoBehaviour
{
	/// <summary>
	/// On failure this picks a dialog by error code and returns without touching balances. On
	/// success it writes a Growthy unlock log from the response and current local balances, then
	/// confirms the unlock.
	/// </summary>
	void OnStageOpen(RES_StageOpen msg)
	{
		if(msg.nErrCode != 0)
		{
			Logger.Log("OnStageOpen Error = "+msg.nErrCode);
			switch((TALRIREX_ERROR_CODE)msg.nErrCode)
			{
				case TALRIREX_ERROR_CODE.ERR_NOT_ENOUGH_COIN:
					LPCommonDialog.ShowOkay(Localization.Get("lobby_shortage_of_coin"));
					break;

				case TALRIREX_ERROR_CODE.ERR_NOT_ENOUGH_RUBY:
					// The ruby shop opens from the dialog callback only if NewLobbyControl still
					// exists when the callback runs.
					LPCommonDialog.ShowOkay(Localization.Get("lobby_shortage_of_ruby"), () => {
						if(NewLobbyControl.instance)
						{
							NewLobbyControl.instance._chapterPopup.ShowRubyShop();
						}
					});
					break;
				default:
					LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"));
					break;
			}

			// Every error code reaches this Nelo log, after its dialog has been queued.
			LineSDKController.instance.SendNeloLog(msg.GetName(), ((TALRIREX_ERROR_CODE)msg.nErrCode).ToString(), (int)NELO2_LOG_LEVEL.ERROR, msg.nErrCode);
			// Every error path re-enables lobby input before returning.
			LobbyUIControl.instance.SetEnableInput(true);
			return;
		}

		//growthy write log
		if(msg.nOpenMoneyType == (int)MoneyType.MT_RUBY)
		{
			// Type "1" marks a ruby payment; the balance is read before anything in this method
			// changes it.
			string type = "1";
			int before = LPCommon.instance.ruby;
			// The cost is logged as a negative spend, e.g. nOpenCost 5 gives "-5".
			int expenditure = msg.nOpenCost * -1;
			GrowthyController.StageOpenWriteLog(type, msg.nCurrentLevel.ToString(), msg.nUnlockStage.ToString(), expenditure.ToString(), before.ToString());
		}
		else
		{
			// Any money type other than ruby is logged as type "3" against the friend coin
			// balance.
			string type = "3";
			int before = LPCommon.instance.friendCoin;
			int expenditure = msg.nOpenCost * -1;
			GrowthyController.StageOpenWriteLog(type, msg.nCurrentLevel.ToString(), msg.nUnlockStage.ToString(), expenditure.ToString(), before.ToString());
		}

		// Both callbacks passed to ShowOkay call OpenStage with the same stage, so the stage opens
		// whichever one the dialog invokes.
		LPCommonDialog.ShowOkay(Localization.Get("lobby_open_stage"), () => { HorizontalStageController.instance.OpenStage(msg.nUnlockStage); }, ()=>{ HorizontalStageController.instance.OpenStage(msg.nUnlockStage); });
	}

	/// <summary>
	/// Replaces the stored friends' level play info with the server's collection. An empty
	/// collection is reported with code 102 and the user number, but the message is still
	/// forwarded.
	/// </summary>
	void OnUserStageLobbyInfo(RES_V210_LobbyInfo msg)
	{
		LPGameData.instance._dicLevelPlayInfo = msg.friendsLevelPlayInfo;

		if (LPGameData.instance._dicLevelPlayInfo.Count == 0)
		{
			LineSDKController.instance.SendNeloLog(msg.GetName(), "FriendsLevelPlayInfo is empty : "+ LPCommon.instance.user._number, (int)NELO2_LOG_LEVEL.ERROR, 102);
			Logger.LogWarning("_dicLevelPlayInfo is Empty");
		}

		// The Unity object check drops the forward when no lobby controller exists.
		if(NewLobbyControl.instance)
		{
			NewLobbyControl.instance.OnUserStageLobbyInfo(msg);
		}
	}

	/// <summary>
	/// Event stage messages are passed on only while NewLobbyControl exists; otherwise they are
	/// discarded.
	/// </summary>
	void OnEventStageInfo(RES_V170_EventStageInfo msg)
	{
		if(NewLobbyControl.instance)
		{
			NewLobbyControl.instance.OnEventStageInfo(msg);
		}
	}

	void OnEventStageLobbyInfo(RES_V170_EventStageLobbyInfo msg)
	{
		if (NewLobbyControl.instance)
		{
			NewLobbyControl.instance.OnEventStageLobbyInfo(msg);
		}
	}

	void OnEventStageJoin(RES_V170_EventStageJoin msg)
	{
		if (NewLobbyControl.instance)
		{
			NewLobbyControl.instance.OnEventStageJoin(msg);
		}
	}

	void OnLevelClearRewardList(RES_LevelClearRewardList msg)
	{
		Logger.Log("RES_LevelClearRewardList Count = " + msg.levelClearRewardMap.Count);

		// The whole reward map is replaced, not merged with earlier entries.
		LPGameData.instance._dicLevelRewardInfo = msg.levelClearRewardMap;
	}

	void OnStageOpenEnableInfo(RES_StageOpenEnableInfo msg)
	{
		
	}

	void OnStageOpenPriceInfo(RES_StageOpenPriceInfo msg)
	{
		// Unlike the other forwards here, this one has no existence check, so
		// NewLobbyControl.instance must be set when this response arrives.
		NewLobbyControl.instance.OnStageOpenPriceInfo(msg);
	}


	
	//액자 데일리 이벤트
	public void RequestDailyEvent()
	{
		// The request only carries the user number; this method does not handle the reply.
		REQ_DailyPopType request = new REQ_DailyPopType();
		request.nUserNo = LPCommon.instance.user._number;

		NetworkController.instance.HttpAsyncCall(request);
	}

	void OnSendPresentMail(RES_SendPresentMail msg)
	{
		// Input is re-enabled first, so it comes back on every outcome, including early returns.
		LobbyUIControl.instance.SetEnableInput(true);

		if (msg.nErrCode != 0)
		{
			Logger.Log("OnSendPresentMail Error = "+msg.nErrCode);
			LineSDKController.instance.SendNeloLog(msg.GetName(), ((TALRIREX_ERROR_CODE)msg.nErrCode).ToString(), (int)NELO2_LOG_LEVEL.ERROR, msg.nErrCode);

			// The already-presented and coin-cap codes break out of the switch and continue into
			// the success path, so the UI and coin balance still update. The max-heart code and
			// any unlisted code show a dialog and stop.
			switch((TALRIREX_ERROR_CODE)msg.nErrCode)
			{
				case TALRIREX_ERROR_CODE.ERR_IS_ALREADY_ITEM_PRESENT:
				case TALRIREX_ERROR_CODE.ERR_IS_ALREADY_HEART_PRESENT:
					break;

				case TALRIREX_ERROR_CODE.ERR_EXCEED_MAX_HEARTCOUNT:
					LPCommonDialog.ShowOkay(Localization.Get("lb_error_max_heart"));
					return;

				case TALRIREX_ERROR_CODE.ERR_EXCEED_MAX_COIN:
				case TALRIREX_ERROR_CODE.ERR_EXCEED_DAILY_GAIN_COIN:
					break;

				default:
					LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"));
					return;
			}
		}

		Logger.Log("OnSendPresentMail type = " + (MailType)msg.nMailType + " nFriendIndex = " + msg.nFriendIndex);
		Logger.Log("nRewardFriendsCoin = " + msg.nRewardFriendsCoin);

		// The balance is overwritten with the server's total, not increased by nRewardFriendsCoin.
		LPCommon.instance.friendCoin = (int)msg.nFriendsCoin;

		switch((MailType)msg.nMailType)
		{
			case MailType.MT_HEART_REQ:
				//팝업 나간 상태에서도 요청 UI를 변경한다.
				_lobbyUIControl._popupMgr.UpdateRequestHeartPopup(msg);

				// If the friend is not in the cached friend list, the LINE message goes out with
				// an empty nickname.
				string nick = string.Empty;
				if(LPGameData.instance._dicFriendsInfo.ContainsKey(msg.strFriendMid))
				{
					nick = LPGameData.instance._dicFriendsInfo[msg.strFriendMid]._nick;
				}

				// The LINE message is sent only on full success, while the tolerated error codes
				// still update the popup and Growthy logs.
				if(msg.nErrCode == 0)
				{
					// line_message
					LineSDKController.instance.SendLineMessage("heartwant_lglp2", nick, new List<string>{msg.strFriendMid});
				}

				//growthy
				GrowthyController.SocialRequestHeart(msg.strFriendMid);

				string rewardCoin1 = msg.nRewardFriendsCoin.ToString();
				string nowCoin1 = msg.nFriendsCoin.ToString();
				GrowthyController.MoneyLogSendMail(rewardCoin1, nowCoin1, "8"); //heart request mail reward coin income
				break;

			case MailType.MT_HEART:
				// The minimon detail popup is notified only while it is shown.
				if(_lobbyUIControl._popupMgr.isMinimonDetailPopupShown)
				{
					//모집중인 경우
					_lobbyUIControl._popupMgr.minimonDetailPopup.OnSentPresentMail();
				}

				//팝업을 나간 상태에서도 하트 보내기 UI를 변경한다.
				_lobbyUIControl._popupMgr.UpdateRankingListPopup(msg);

				if(msg.nErrCode == 0)
				{
					// A heart gift is sent under the player's own nickname, whereas a heart
					// request above uses the friend's nickname.
					LineSDKController.instance.SendLineMessage("heartgift_lglp2", LPCommon.instance.user._profile._nick, new List<string>{msg.strFriendMid});
				}

				GrowthyController.SocialSendHeart(msg.strFriendMid);

				string rewardCoin2 = msg.nRewardFriendsCoin.ToString();
				string nowCoin2 = msg.nFriendsCoin.ToString();
				GrowthyController.MoneyLogSendMail(rewardCoin2, nowCoin2, "4"); //heart present mail reward coin income
				break;

			case MailType.MT_GAMEITEM:
				// Mail types other than these three skip the popup, message and Growthy updates,
				// though the coin balance was already synced.
				_lobbyUIControl._popupMgr.UpdateSendGiftFriendPopup(msg);

				if(msg.nErrCode == 0)
				{
					LineSDKController.instance.SendLineMessage("movecount_lglp2", LPCommon.instance.user._profile._nick, new List<string>{msg.strFriendMid});
				}

				GrowthyController.SocialSendItem(msg.strFriendMid);

				string rewardCoin3 = msg.nRewardFriendsCoin.ToString();
				string nowCoin3 = msg.nFriendsCoin.ToString();
				GrowthyController.MoneyLogSendMail(rewardCoin3, nowCoin3, "6"); //item present mail reward coin income
				break;
		}
	}

	void OnGetSentPresentFriends(RES_GetSentPresentFriends msg)
	{
		// Only heart-request and game-item mail types open a popup; other types are ignored.
		switch((MailType)msg.nMailType)
		{
			case MailType.MT_HEART_REQ:
				_lobbyUIControl._popupMgr.ShowRequestHeartPopup(msg);
				break;

			case MailType.MT_GAMEITEM:
				_lobbyUIControl._popupMgr.ShowSendGiftListPopup(msg);
				break;
		}
	}

	void OnFriendRanking(RES_FriendRanking msg)
	{
		_lobbyUIControl._popupMgr.ShowRankingPopup(msg);
	}

	void OnGetInvitedFriends(RES_GetInvitedFriends msg)
	{
		_lobbyUIControl._popupMgr.ShowFriendListPopup(msg);
	}

	void SetInviteEventInfo(COMMON_PROMOTION_MASTER info)
	{
		_lobbyUIControl._popupMgr.friendListPopup.SetEventInfo(info);
	}

	void SetWakeUpFriendEventInfo(RES_V170_WakeUpFriendsEventInfo info)
	{
		// Setting the wake-up info also opens the wake-up list popup right away.
		_lobbyUIControl._popupMgr.friendListPopup.SetWakeUpFriendEventInfo(info);
		//깨워줘! 팝업
		_lobbyUIControl._popupMgr.ShowWakeUpListPopup(info);
	}

	void SetWakeUpFriendEventOpen(bool bOpen)
	{
		_lobbyUIControl._popupMgr.friendListPopup.SetWakeUpFriendEvent(bOpen);
	}

	void SetInviteEventOpen(bool bOpen)
	{
		_lobbyUIControl._popupMgr.friendListPopup.SetEvent(bOpen);
	}

	void OnInviteFriend(RES_InviteFriend msg)
	{
		// Coin-cap codes fall through to the success path. Invite-limit codes and any unlisted
		// code show a dialog and return.
		if (msg.nErrCode != 0)
		{
			Logger.Log("msg.nErrCode = " + msg.nErrCode);
			LineSDKController.instance.SendNeloLog(msg.GetName(), ((TALRIREX_ERROR_CODE)msg.nErrCode).ToString(), (int)NELO2_LOG_LEVEL.ERROR, msg.nErrCode);

			switch ((TALRIREX_ERROR_CODE)msg.nErrCode)
			{
				case TALRIREX_ERROR_CODE.ERR_EXCEED_MAX_INVITE_FRIEND:
				case TALRIREX_ERROR_CODE.ERR_EXCEED_INVITE_COUNT:
					LPCommonDialog.ShowOkay(Localization.Get("lb_error_max_inviteCount"));
					return;

				case TALRIREX_ERROR_CODE.ERR_EXCEED_MAX_COIN:
				case TALRIREX_ERROR_CODE.ERR_EXCEED_DAILY_GAIN_COIN:
					break;

				default:
					LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"));
					return;
			}
		}

		GrowthyController.InviteFriendWriteLog(msg.strFriendMid); //Growthy

		_lobbyUIControl._popupMgr.UpdateInviteFriendPopup(msg);
		// No nErrCode check guards this message, so it also goes out when a tolerated coin-cap
		// code was returned.
		LineSDKController.instance.SendLineMessage("invite_lglp2", LPCommon.instance.user._profile._nick, new List<string>{msg.strFriendMid});
	}

	void OnUserVerify(RES_V120_UserVerify msg)
	{
		if(msg.nErrCode != 0)
		{
			Logger.Log("RES_V120_UserVerify msg.nErrCode = " + msg.nErrCode);

			// Only these two codes log out of LINE and force a return to login. Other nonzero
			// codes fall through to the user number check.
			if(msg.nErrCode == -1 || msg.nErrCode == 20044)
			{
				LineSDKController.instance.LineLogout();

				LPCommonDialog.ShowOkay(Localization.Get("cm_error_login_fail"), () => { LPCommon.instance.GotoLogin(); }, () => { LPCommon.instance.GotoLogin(); });
				return;
			}
		}

		// A zero user number is treated as a failed login whatever the error code was.
		if(msg.nUserNo == 0)
		{
			LPCommonDialog.ShowOkay(Localization.Get("cm_error_login_fail"), () => { LPCommon.instance.GotoLogin(); }, () => { LPCommon.instance.GotoLogin(); });
			return;
		}

		GrowthyController.TrackSequentialEvent("_al_", "_ini_"); //Login

		Logger.Log("RES_V120_UserVerify - msg.nUserNo : " + msg.nUserNo + " mid = " + msg.strMid);

		// The user number is stored before the friend cache is cleared and before pending results
		// are checked, so later requests carry it.
		LPCommon.instance.user._number = msg.nUserNo;

		LPGameData.instance._dicFriendsInfo.Clear();

		// The next login step runs inside the callback: LINE users request their friends, others
		// go straight to resource download.
		LPCommon.instance.CheckPlayLevelResult(() => {
			if(LPCommon.instance.lineLogin)
			{
				LineSDKController.instance.RequestLineFriends();
			}
			else
			{
				DownloadResources();
			}
		});
	}

	void OnPlayLevelResult(RES_V250_PlayLevelResult msg)
	{
		// With an invalid token the stored result is kept and the player is sent to login. Every
		// other error code deletes it before going to login. Both paths log to Nelo and return.
		if(msg.resultCode != 0)
		{
			//error
			switch((TALRIREX_ERROR_CODE)msg.resultCode)
			{
				case TALRIREX_ERROR_CODE.ERR_LINE_VERIFY_INVALIDTOKEN:
					LPCommonDialog.ShowOkay(Localization.Get("cm_error_invalid_token_resend"), () => { LPCommon.instance.GotoLogin(); }, () => { LPCommon.instance.GotoLogin(); });
					break;

				default:
					LPCommon.instance.RemovePlayLevelReult();
					LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"), () => { LPCommon.instance.GotoLogin(); }, () => { LPCommon.instance.GotoLogin(); });
					break;
			}

			LineSDKController.instance.SendNeloLog(msg.GetName(), ((TALRIREX_ERROR_CODE)msg.resultCode).ToString(), (int)NELO2_LOG_LEVEL.ERROR, msg.resultCode);

			return;
		}

		//재전송 할 필요가 없으므로 client에 저장한 result를 지운다
		LPCommon.instance.RemovePlayLevelReult();

		// Worked case: with no item consumed at start, heartCount 5 and a cleared level, "4" is
		// logged; a failed level logs "5".
		if(!msg.isItemConsumeOnLevelStart)
		{
			if(msg.isComplete)
			{
				//하트 소모가 없는 경우 클리어 했다면 1개 빼주고 write
				GrowthyController.PlayGameStartWriteLog(msg.levelId.ToString(), (LPCommon.instance.heartCount - 1).ToString());
			}
			else
			{
				GrowthyController.PlayGameStartWriteLog(msg.levelId.ToString(), LPCommon.instance.heartCount.ToString());
			}
		}

		GrowthyController.TrackSequentialEvent("_ge_", "_ini_"); //Game

		// clearTurn stays 0 when no stage is loaded, and that 0 is what PlayGameEvent receives.
		int clearTurn = 0;

		// The popup, flag and process-step work runs only while a StageControl exists; the Growthy
		// game event below is logged either way.
		if(StageControl.instance)
		{
			_lobbyUIControl.ShowLevelResultPopup(msg);

			// The event and treasure completion flags are reset, while isCompleteLevel is only set
			// on a clear and not reset here.
			LPCommon.instance.hasCameBackLobby = true;
			LPCommon.instance.isCompleteEvent = false;
			LPCommon.instance.isCompleteTreasure = false;

			if (msg.isComplete)
			{
				MATController.instance.CheckLevelClear(msg.levelId);

				//_growthy
				string now = "1";
				GrowthyController.PlayGameCompleteHeartPlus(msg.levelId.ToString(), now);

				Logger.Log("msg.isRankingChange = " + msg.isRankingChange + " msg.isLevelOvertaking = " + msg.isLevelOvertaking);

				LPCommon.instance.isCompleteLevel = true;

				// When the rank changed or a friend was overtaken, closing the result popup opens
				// the ranking popup, and closing that one returns to the level lobby. Otherwise
				// the result popup returns to the lobby directly.
				if (msg.isRankingChange || msg.isLevelOvertaking)
				{
					//랭킹정보 업데이트 팝업, 이전 -> 현재
					_lobbyUIControl._popupMgr.levelResultPopup.SetDelegate(_lobbyUIControl.ShowPlayRankingPopup, false);

					_lobbyUIControl._popupMgr.UpdatePlayRankingPopup(msg);
					_lobbyUIControl._popupMgr.playRankingPopup.SetDelegate(GotoLevelLobby, true);
				}
				else
				{
					_lobbyUIControl._popupMgr.levelResultPopup.SetDelegate(GotoLevelLobby, true);
				}
			}
			else
			{
				_lobbyUIControl._popupMgr.levelResultPopup.SetDelegate(GotoLevelLobby, true);
			}

			if(msg.isComplete)
			{
				// A nonzero sum from the stage history is only reported: a positive value with
				// code 100, a negative one with code 101. Zero sends nothing.
				if(StageControl.instance._stage._history.GetHyperSummation() > 0)
				{
					LineSDKController.instance.SendNeloLog("RES_V250_PlayLevelResult Summation Check 1", "User number = " + LPCommon.instance.user._number, (int)NELO2_LOG_LEVEL.ERROR, 100);
				}
				else if (StageControl.instance._stage._history.GetHyperSummation() < 0)
				{
					LineSDKController.instance.SendNeloLog("RES_V250_PlayLevelResult Summation Check 2", "User number = " + LPCommon.instance.user._number, (int)NELO2_LOG_LEVEL.ERROR, 101);
				}
			}
			
			clearTurn = StageControl.instance.usedTurn;

			Logger.Log("clearTurn = " + clearTurn);

			// EndProcessStep comes after the result popup and its delegates are set up.
			LPCommon.instance.EndProcessStep();
		}

		GrowthyController.PlayGameEvent(false, msg.isComplete, (int)msg.score, clearTurn, (int)msg.levelId, (int)msg.medal);
	}

	/// <summary>
	/// Follows the regular result flow without MAT tracking, ranking popups or the history check,
	/// and adds a friend coin reward log at the end.
	/// </summary>
	void OnPlayBonusLevelResult(RES_V200_BonusLevelResult msg)
	{
		if(msg.resultCode != 0)
		{
			switch((TALRIREX_ERROR_CODE)msg.resultCode)
			{
				case TALRIREX_ERROR_CODE.ERR_LINE_VERIFY_INVALIDTOKEN:
					LPCommonDialog.ShowOkay(Localization.Get("cm_error_invalid_token_resend"), () => { LPCommon.instance.GotoLogin(); }, () => { LPCommon.instance.GotoLogin(); });
					break;

				default:
					LPCommon.instance.RemovePlayLevelReult();
					LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"), () => { LPCommon.instance.GotoLogin(); }, () => { LPCommon.instance.GotoLogin(); });
					break;
			}

			LineSDKController.instance.SendNeloLog(msg.GetName(), ((TALRIREX_ERROR_CODE)msg.resultCode).ToString(), (int)NELO2_LOG_LEVEL.ERROR, msg.resultCode);
			return;
		}

		//재전송 할 필요가 없으므로 client에 저장한 result를 지운다
		LPCommon.instance.RemovePlayLevelReult();

		if(!msg.isItemConsumeOnLevelStart)
		{
			if(msg.isComplete)
			{
				//하트 소모가 없는 경우 클리어 했다면 1개 빼주고 write
				GrowthyController.PlayGameStartWriteLog(msg.levelId.ToString(), (LPCommon.instance.heartCount - 1).ToString());
			}
			else
			{
				GrowthyController.PlayGameStartWriteLog(msg.levelId.ToString(), LPCommon.instance.heartCount.ToString());
			}
		}

		GrowthyController.TrackSequentialEvent("_ge_", "_ini_"); //Game

		int clearTurn = 0;

		if(StageControl.instance)
		{
			_lobbyUIControl.ShowBonusLevelResultPopup(msg);

			LPCommon.instance.hasCameBackLobby = true;
			LPCommon.instance.isCompleteEvent = false;
			LPCommon.instance.isCompleteTreasure = false;

			if (msg.isComplete)
			{
				//_growthy
				string now = "1";
				GrowthyController.PlayGameCompleteHeartPlus(msg.levelId.ToString(), now);

				LPCommon.instance.isCompleteLevel = true;

				//팝업 열기
				_lobbyUIControl._popupMgr.levelResultPopup.SetDelegate(GotoLevelLobby, true);
			}
			else
			{
				_lobbyUIControl._popupMgr.levelResultPopup.SetDelegate(GotoLevelLobby, true);
			}
			
			clearTurn = StageControl.instance.usedTurn;

			Logger.Log("clearTurn = " + clearTurn);

			LPCommon.instance.EndProcessStep();
		}

		GrowthyController.PlayGameEvent(false, msg.isComplete, (int)msg.score, clearTurn, (int)msg.levelId, (int)msg.medal);

		if(msg.isComplete && msg.rewardAmount > 0)
		{
			// The new balance is computed from the local coin count plus the reward; this method
			// does not update LPCommon.friendCoin itself.
			int bonusReward = LPCommon.instance.friendCoin + (int)msg.rewardAmount;

			//_growthy
			string key = "b" + (msg.levelId - 10001 + 1).ToString();
			GrowthyController.PlayGameCompleteFriendCoinPlus(key, (int)msg.rewardAmount, bonusReward);
		}
	}

	/// <summary>
	/// Follows the regular result flow but marks isCompleteEvent on a clear, then logs any clear
	/// reward by its type.
	/// </summary>
	void OnPlayEventLevelResult(RES_V200_EventLevelResult msg)
	{
		if(msg.resultCode != 0)
		{
			switch((TALRIREX_ERROR_CODE)msg.resultCode)
			{
				case TALRIREX_ERROR_CODE.ERR_LINE_VERIFY_INVALIDTOKEN:
					LPCommonDialog.ShowOkay(Localization.Get("cm_error_invalid_token_resend"), () => { LPCommon.instance.GotoLogin(); }, () => { LPCommon.instance.GotoLogin(); });
					break;

				default:
					LPCommon.instance.RemovePlayLevelReult();
					LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"), () => { LPCommon.instance.GotoLogin(); }, () => { LPCommon.instance.GotoLogin(); });
					break;
			}

			LineSDKController.instance.SendNeloLog(msg.GetName(), ((TALRIREX_ERROR_CODE)msg.resultCode).ToString(), (int)NELO2_LOG_LEVEL.ERROR, msg.resultCode);
			return;
		}

		//재전송 할 필요가 없으므로 client에 저장한 result를 지운다
		LPCommon.instance.RemovePlayLevelReult();

		//하트 소모가 없는 경우 클리어 했다면 1개 빼주고 write
		if(!msg.isItemConsumeOnLevelStart)
		{
			if(msg.isComplete)
			{
				GrowthyController.PlayGameStartWriteLog(msg.levelId.ToString(), (LPCommon.instance.heartCount - 1).ToString());
			}
			else
			{
				GrowthyController.PlayGameStartWriteLog(msg.levelId.ToString(), LPCommon.instance.heartCount.ToString());
			}
		}

		GrowthyController.TrackSequentialEvent("_ge_", "_ini_"); //Game

		int clearTurn = 0;

		if(StageControl.instance)
		{

			_lobbyUIControl.ShowEventLevelResultPopup(msg);

			LPCommon.instance.hasCameBackLobby = true;
			// Level and treasure flags are reset here; only isCompleteEvent reflects this result.
			LPCommon.instance.isCompleteLevel = false;
			LPCommon.instance.isCompleteTreasure = false;

			Logger.Log("RES_V200_EventLevelResult isComplete - " + msg.isComplete);

			if (msg.isComplete)
			{
				//_growthy
				string now = "1";
				GrowthyController.PlayGameCompleteHeartPlus(msg.levelId.ToString(), now);

				LPCommon.instance.isCompleteEvent = true;

				//팝업 열기
				_lobbyUIControl._popupMgr.levelResultPopup.SetDelegate(GotoLevelLobby, true);
			}
			else
			{
				_lobbyUIControl._popupMgr.levelResultPopup.SetDelegate(GotoLevelLobby, true);
			}
			
			clearTurn = StageControl.instance.usedTurn;
			Logger.Log("clearTurn = " + clearTurn);

			LPCommon.instance.EndProcessStep();
		}

		Logger.Log("msg.nPlayLevel = " + msg.levelId);

		GrowthyController.PlayGameEvent(false, msg.isComplete, (int)msg.score, clearTurn, (int)msg.levelId, (int)msg.medal);

		// A reward type of 0 skips reward logging. Otherwise heart, ruby and friend coin rewards
		// are logged with the current local balance, which this method does not update, and any
		// other type is logged as an item with "6".
		if(msg.clearRewardType != 0)
		{
			if(LPGameData.instance.isHeart(msg.clearRewardType))
			{
				GrowthyController.MoneyLogLevelClearRewardHeart(msg.clearRewardAmount.ToString(), LPCommon.instance.heartCount.ToString());
			}
			else if(LPGameData.instance.isRuby(msg.clearRewardType))
			{
				GrowthyController.MoneyLogLevelClearRewardRuby(msg.clearRewardAmount.ToString(), LPCommon.instance.ruby.ToString());
			}
			else if(LPGameData.instance.isFriendCoin(msg.clearRewardType))
			{
				GrowthyController.MoneyLogLevelClearRewardCoin(msg.clearRewardAmount.ToString(), LPCommon.instance.friendCoin.ToString());
			}
			else
			{
				GrowthyController.CommonRewardItemEvent(LPCommon.instance.lastLevel, (int)msg.clearRewardType, (int)msg.clearRewardAmount, "6");
			}
		}
	}

	/// <summary>
	/// Follows the regular result flow for treasure levels, setting only isCompleteTreasure on a
	/// clear and deciding the ranking popup from the leaderboard.
	/// </summary>
	void OnTreasureIslandLevelResult(RES_TreasureIslandLevelResult msg)
	{
		if(msg.resultCode != 0)
		{
			switch((TALRIREX_ERROR_CODE)msg.resultCode)
			{
				case TALRIREX_ERROR_CODE.ERR_LINE_VERIFY_INVALIDTOKEN:
					LPCommonDialog.ShowOkay(Localization.Get("cm_error_invalid_token_resend"), () => { LPCommon.instance.GotoLogin(); }, () => { LPCommon.instance.GotoLogin(); });
					break;

				default:
					LPCommon.instance.RemovePlayLevelReult();
					LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"), () => { LPCommon.instance.GotoLogin(); }, () => { LPCommon.instance.GotoLogin(); });
					break;
			}

			LineSDKController.instance.SendNeloLog(msg.GetName(), ((TALRIREX_ERROR_CODE)msg.resultCode).ToString(), (int)NELO2_LOG_LEVEL.ERROR, (int)msg.resultCode);
			return;
		}

		//재전송 할 필요가 없으므로 client에 저장한 result를 지운다
		LPCommon.instance.RemovePlayLevelReult();

		//하트 소모가 없는 경우 클리어 했다면 1개 빼주고 write
		if(!msg.isItemConsumeOnLevelStart)
		{
			if(msg.isComplete)
			{
				GrowthyController.PlayGameStartWriteLog(msg.levelId.ToString(), (LPCommon.instance.heartCount - 1).ToString());
			}
			else
			{
				GrowthyController.PlayGameStartWriteLog(msg.levelId.ToString(), LPCommon.instance.heartCount.ToString());
			}
		}

		GrowthyController.TrackSequentialEvent("_ge_", "_ini_"); //Game

		int clearTurn = 0;

		if(StageControl.instance)
		{
			_lobbyUIControl.ShowTreasureLevelResultPopup(msg);

			LPCommon.instance.hasCameBackLobby = true;
			LPCommon.instance.isCompleteLevel = false;
			LPCommon.instance.isCompleteEvent = false;

			Logger.Log("RES_TreasureIslandLevelResult isComplete - " + msg.isComplete);

			if (msg.isComplete)
			{
				//_growthy
				string now = "1";
				GrowthyController.PlayGameCompleteHeartPlus(msg.levelId.ToString(), now);

				LPCommon.instance.isCompleteTreasure = true;

				Logger.Log("msg.afterMyRank : " + msg.afterMyRank + ", msg.beforeMyRank : " + msg.beforeMyRank);
				// The ranking popup appears only when the new rank is an index inside the
				// leaderboard and differs from the old one. E.g. 10 entries, before 5 and after 3
				// shows it; after 10 does not.
				if(msg.afterMyRank < msg.leaderBoard.Count && msg.afterMyRank != msg.beforeMyRank)
				{
					//랭킹정보 업데이트 팝업, 이전 -> 현재
					_lobbyUIControl._popupMgr.treasureLevelResultPopup.SetDelegate(_lobbyUIControl.ShowPlayRankingPopup, false);

					_lobbyUIControl._popupMgr.UpdatePlayRankingPopup(msg);
					_lobbyUIControl._popupMgr.playRankingPopup.SetDelegate(GotoLevelLobby, true);
				}
				else
				{
					//팝업 열기
					_lobbyUIControl._popupMgr.treasureLevelResultPopup.SetDelegate(GotoLevelLobby, true);
				}
			}
			else
			{
				_lobbyUIControl._popupMgr.treasureLevelResultPopup.SetDelegate(GotoLevelLobby, true);
			}

			clearTurn = StageControl.instance.usedTurn;

			Logger.Log("clearTurn = " + clearTurn);

			LPCommon.instance.EndProcessStep();
		}

		Logger.Log("msg.nPlayLevel = " + msg.levelId);

		GrowthyController.PlayGameEvent(false, msg.isComplete, msg.score, clearTurn, msg.levelId, msg.medal);
	}


	//루비 상점
	void OnRubyShopList(RES_V280_RubyGoodsList msg)
	{
		// An empty list shows a failure dialog, reports ERR_EMPTY_RUBY_ITEM and re-enables input,
		// but since this branch doesn't return, the shop popup is still opened with the empty
		// list.
		if(msg.rubyGoods.Count == 0)
		{
			LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"));
			LineSDKController.instance.SendNeloLog(msg.GetName(), "Goods count is zero!!!", (int)NELO2_LOG_LEVEL.ERROR, (int)TALRIREX_ERROR_CODE.ERR_EMPTY_RUBY_ITEM);
			LobbyUIControl.instance.SetEnableInput(true);
		}

		_lobbyUIControl.ShowRubyShopPopup(msg);
	}
	
	//루비 상점

	//친구 응모권
	void OnTreasureBoxOpen(RES_V120_TreasureBoxOpen msg)
	{
		Logger.Log("OnTreasureBoxOpen");

		// Every error code unlocks the friend-point button and logs to Nelo. Only the invalid
		// event key case closes the friend-point popup, through both dialog callbacks.
		if(msg.nErrCode != 0)
		{
			switch ((TALRIREX_ERROR_CODE)msg.nErrCode)
			{
				case TALRIREX_ERROR_CODE.ERR_INVALID_EVENT_KEY:
					LPCommonDialog.ShowOkay(Localization.Get("lb_event_invalid"), () => { LobbyUIControl.instance._popupMgr.friendPointPopup.OnClosePopupButtonClicked(); }, () => { LobbyUIControl.instance._popupMgr.friendPointPopup.OnClosePopupButtonClicked(); });
					break;

				case TALRIREX_ERROR_CODE.ERR_NOT_ENOUGH_COIN:
					LPCommonDialog.ShowOkay(Localization.Get("lobby_shortage_of_coin"));
					break;

				case TALRIREX_ERROR_CODE.ERR_EXCEED_MAX_HEARTCOUNT:
					LPCommonDialog.ShowOkay(Localization.Get("lb_error_max_heart"));
					break;

				case TALRIREX_ERROR_CODE.ERR_NOT_ENOUGH_RUBY:
					LPCommonDialog.ShowOkay(Localization.Get("lobby_shortage_of_ruby"));
					break;

				default:
					LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"));
					break;
			}

			LobbyUIControl.instance._popupMgr.friendPointPopup.UnlockButton();
			LineSDKController.instance.SendNeloLog(msg.GetName(), ((TALRIREX_ERROR_CODE)msg.nErrCode).ToString(), (int)NELO2_LOG_LEVEL.ERROR, msg.nErrCode);
			return;
		}

		// The reward is the server total minus the local balance, so it must be computed before
		// that balance is overwritten below. E.g. local 100 and server 130 gives "30".
		int coinReward = (int)msg.nFriendsCoin - LPCommon.instance.friendCoin;
		
		GrowthyController.GameOvenOpen(msg.nRewardType, coinReward.ToString(), msg.nFriendsCoin.ToString());

		// Ruby and friend coin are synced from the server totals after the Growthy open log.
		LPCommon.instance.ruby = (int)msg.nRuby;
		LPCommon.instance.friendCoin = (int)msg.nFriendsCoin;
		
		// A ruby reward gets an extra ruby log, and a heart reward an item log with quantity 1.
		// Other reward types add no further log.
		if(LPGameData.instance.isRuby(msg.nRewardType) == true)
		{
			GrowthyController.GameOvenGetRuby();
		}
		else if(LPGameData.instance.isHeart(msg.nRewardType) == true)
		{
			GrowthyController.ItemEventOvenOpen(LPCommon.instance.lastLevel, msg.nRewardType, 1, string.Empty);
		}

		_lobbyUIControl.ShowFriendPointGacha(msg);
	}

	void OnTreasureBoxOpenEnableInfo(RES_V120_TreasureBoxOpenEnableInfo msg)
	{
		Logger.Log("OnTreasureBoxOpenEnableInfo");

		//result info update
		_lobbyUIControl.ShowFriendPointPopup(msg);
	}
	//친구 응모권
}
