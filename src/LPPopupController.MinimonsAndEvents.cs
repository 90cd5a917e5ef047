/*
 * Handles server responses for lobby features: collect events, weekly missions, minimons, lucky
 * mail and bags, ingredients and treasure islands. Most handlers follow one pattern. A result code
 * of 0 means success and updates LPGameData or LPCommon, then refreshes a popup only if it is
 * currently shown, and logs currency or item changes to GrowthyController. Any other code shows a
 * localized OK dialog. Several handlers do not show UI at once but store a delegate on LPCommon
 * (gotLuckymail, gotLuckyBagReward, gotIngredients, canGetIngredients) that receives a next
 * Action, so that whoever calls it later can chain the following step.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using XDR;

public partial class LPPopupController : MonoBehaviour
{


	/// <summary>
	/// Result code 0 and ERR_COLLECT_EVENT_REWARD_PIECE_NOT_ENOUGH both take the success path of
	/// logging, data update and popup routing. Every other code shows a dialog and sends a Nelo
	/// log. Input is re-enabled first, whatever the result.
	/// </summary>
	private void OnReceiveReward(RES_V270_CollectEventReceiveReward msg)
	{
		Logger.Log("RES_V270_CollectEventReceiveReward = " + msg.resultCode);

		LobbyUIControl.instance.SetEnableInput(true);

		if (msg.resultCode == 0 || msg.resultCode == (int)TALRIREX_ERROR_CODE.ERR_COLLECT_EVENT_REWARD_PIECE_NOT_ENOUGH)
		{
			// „Æ§„ÇÖ„Å´„ÇÖ„ÄÅ„Ç§„Éô„É≥„ÉàÁÇπÂ†±ÈÖç„ÇäÂÅ¥Ë®≠ÂÆö„ÄÇ
			foreach (ushort itemId in msg.rewardIdAndCount.Keys) {
				if (itemId != 0) {
					// The checks run in order heart, ruby, friend coin, then generic item, so an
					// id matching several predicates is logged under the first. Balances are read
					// from LPCommon at the moment this runs.
					if (LPGameData.instance.isHeart(itemId)) {
						GrowthyController.MoneyLogEventRewardHeart(msg.rewardIdAndCount[itemId].ToString(), LPCommon.instance.heartCount.ToString(), "7");
					} else if (LPGameData.instance.isRuby(itemId)) {
						GrowthyController.MoneyLogEventRewardRuby(msg.rewardIdAndCount[itemId].ToString(), LPCommon.instance.ruby.ToString(), "7");
					} else if (LPGameData.instance.isFriendCoin(itemId)) {
						GrowthyController.MoneyLogEventRewardCoin(msg.rewardIdAndCount[itemId].ToString(), LPCommon.instance.friendCoin.ToString(), "7");
					} else {
						GrowthyController.CommonRewardItemEvent(LPCommon.instance.lastLevel, itemId, msg.rewardIdAndCount[itemId], "7");
					}
				}

				break;	// per request stuff can be gotten once
			}

			// Game data is updated before any popup is notified, and even when no popup is shown,
			// so the reward state is stored either way.
			LPGameData.instance.OnCollectEventReceiveReward(msg);

			if (LobbyUIControl.instance) {
				// eventType 1 goes to the collection event popup and 2 to the collect minimon
				// popup, each only when that popup is shown. Any other value only updates data.
				switch (msg.eventType) {
					case 1:
						if (LobbyUIControl.instance._popupMgr.isCollectionEventPopupShown) {
							LobbyUIControl.instance._popupMgr.collectionEventPopup.OnReceiveReward(msg);
						}
						break;

					case 2:
						if (LobbyUIControl.instance._popupMgr.isCollectMinimonPopupShown) {
							LobbyUIControl.instance._popupMgr.collectMinimonPopup.OnReceiveReward(msg);
						}
						break;
				}
			}
		} else {
			switch((TALRIREX_ERROR_CODE)msg.resultCode) {
				case TALRIREX_ERROR_CODE.ERR_IS_ALREADY_EXPIRED_EVENT:
				case TALRIREX_ERROR_CODE.ERR_NOT_EVENT_REWARD_PERIOD:
					// Both callbacks run the same cleanup: close whichever event popup is shown
					// and hide its matching lobby button. That way the expired event is removed
					// whichever callback the dialog invokes.
					LPCommonDialog.ShowOkay(
						Localization.Get("lb_event_end"), 
						delegate () {
							if (_lobbyUIControl._popupMgr.isCollectionEventPopupShown) {
								_lobbyUIControl._popupMgr.collectionEventPopup.OnClosePopupButtonClicked();
								if (NewLobbyControl.instance) {
									NewLobbyControl.instance._collectionEventButton.gameObject.SetActive(false);
								}
							}

							if (_lobbyUIControl._popupMgr.isCollectMinimonPopupShown) {
								_lobbyUIControl._popupMgr.collectMinimonPopup.OnClosePopupButtonClicked();
								if (NewLobbyControl.instance) {
									NewLobbyControl.instance._collectMinimonButton.gameObject.SetActive(false);
								}
							}
						},
						delegate () {
							if (_lobbyUIControl._popupMgr.isCollectionEventPopupShown) {
								_lobbyUIControl._popupMgr.collectionEventPopup.OnClosePopupButtonClicked();
								if (NewLobbyControl.instance) {
									NewLobbyControl.instance._collectionEventButton.gameObject.SetActive(false);
								}
							}

							if (_lobbyUIControl._popupMgr.isCollectMinimonPopupShown) {
								_lobbyUIControl._popupMgr.collectMinimonPopup.OnClosePopupButtonClicked();
								if (NewLobbyControl.instance) {
									NewLobbyControl.instance._collectMinimonButton.gameObject.SetActive(false);
								}
							}
						},
						false
					);
					break;

				default:
#pragma warning disable CS0618
					LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"));
#pragma warning restore CS0618
					break;
			}
			// Sends the message name, the enum name of the code, level 2 and the raw code.
			LineSDKController.instance.SendNeloLog(msg.GetName(), ((TALRIREX_ERROR_CODE)msg.resultCode).ToString(), 2/*LOG_LEVEL_NORMAL*/, msg.resultCode);
		}
	}

	/// <summary>
	/// A Valentine cover's claim: its group, of the type 1 collect event, is rewarded.
	/// </summary>
	private void OnCollectEventReceiveItem(RES_V260_CollectEventReceiveItem msg) {
		LobbyUIControl.instance.SetEnableInput(true);
		if (msg.resultCode != 0) {
			LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"));
			return;
		}
		// The type 1 collect event info is indexed by groupId directly, with no presence check,
		// then flagged as rewarded. The valentine popup only redraws when it is shown.
		LPGameData.instance.GetCollectEventTypeInfo(1)._dict[msg.groupId]._isRewardReceived = true;
		if (LobbyUIControl.instance._popupMgr.isValentainEventPopupShown) {
			LobbyUIControl.instance._popupMgr.valentainEventPopup.UpdateChocolate();
		}
	}

	private void OnWeeklyMissionStatus(RES_V200_WeeklyMissionStatus msg) {
		LobbyUIControl.instance.ShowWeeklyMissionPopup(msg);
	}

	private void OnWeeklyMissionRewardNotify(RES_V200_WeeklyMissionRewardNotify msg) {
		// When isAllComplete is true, two events are logged: one with true and then one with
		// false. Otherwise only the false event is logged.
		if (msg.isAllComplete) {
			GrowthyController.WeeklyMissionRewardItemEvent(true);
		}

		GrowthyController.WeeklyMissionRewardItemEvent(false);

		LobbyUIControl.instance.ShowWeeklyRewardNotify(msg);
	}

	private void OnNotifyCollectEventObjectGather(RES_V270_NotifyCollectEventObjectGather msg) {
		LobbyUIControl.instance.ShowCollectEventPieceGatherNotify(msg);
	}

	private void OnBossSuggestion(RES_V210_BossSuggestion msg)
	{
		Logger.Log("OnBossSuggestion");

		// A closed redlist shows the event-end dialog and re-enables input. Any other code,
		// success included, is forwarded to NewLobbyControl when it exists, and this handler does
		// not re-enable input on that path.
		if (msg.resultCode == (int)TALRIREX_ERROR_CODE.ERR_REDLIST_IS_ALREADY_CLOSED) {
#pragma warning disable 0618
			LPCommonDialog.ShowOkay(Localization.Get("lb_event_end"), null, null, false);
#pragma warning restore 0618
			LobbyUIControl.instance.SetEnableInput(true);
			return;
		}

		if (NewLobbyControl.instance) {
			NewLobbyControl.instance.OnBossSuggestion(msg);
		}
	}

	private void OnEquipMinimon(RES_V230_EquipMinimon msg) {
		Logger.Log("OnEquipMinimon");

		// On ERR_MINIMON_NOT_FOUND the handler returns before any data update, without re-enabling
		// input. All other codes are treated as success.
		if (msg.resultCode == (int)TALRIREX_ERROR_CODE.ERR_MINIMON_NOT_FOUND) {
			Logger.Log("ERR_MINIMON_NOT_FOUND");
			LPCommonDialog.ShowOkay(Localization.Get("lb_minimon_not_found"), null, null, false);
			return;
		}

		// The data update comes before the list popup refresh and before the equipped minimon is
		// read for the photo, so both see the new equip state.
		LPGameData.instance.UpdateEquipMinimon(msg);

		Speaker.instance.Play (SoundTags.IG_FX_MINIMON_CHANGE);

		if (LobbyUIControl.instance) {
			if (LobbyUIControl.instance._popupMgr.isMinimonListPopupShown) {
				LobbyUIControl.instance._popupMgr.minimonListPopup.UpdateCurMinimon();
			}

			// The detail and more-detail popups are closed rather than refreshed after an equip
			// change.
			if (LobbyUIControl.instance._popupMgr.isMinimonDetailPopupShown) {
				LobbyUIControl.instance._popupMgr.minimonDetailPopup.OnClosePopupButtonClicked();
			}

			if (LobbyUIControl.instance._popupMgr.isMinimonMoreDetailPopupShown) {
				LobbyUIControl.instance._popupMgr.minimonMoreDetailPopup.OnClosePopupButtonClicked();
			}
		}

		// _setMyMinimon is a static delegate that is invoked only when assigned. It receives the
		// equipped minimon's prefabName, or null when GetEquippedMinimon returns none.
		if (HorizontalPhoto._setMyMinimon != null) {
			LPGameData.MinimonInfo myMinimon = LPGameData.instance.GetEquippedMinimon();

			if (myMinimon != null) {
				HorizontalPhoto._setMyMinimon(myMinimon.prefabName);
			} else {
				HorizontalPhoto._setMyMinimon(null);
			}
		}
	}

	/// <summary>
	/// Mirrors OnEquipMinimon without the sound effect. The photo delegate always receives null
	/// here, since nothing is equipped after an unequip.
	/// </summary>
	private void OnUnequipMinimon(RES_V230_UnequipMinimon msg) {
		Logger.Log("OnUnequipMinimon : " + msg.minimonDescId);

		if (msg.resultCode == (int)TALRIREX_ERROR_CODE.ERR_MINIMON_NOT_FOUND) {
			Logger.Log("ERR_MINIMON_NOT_FOUND");
			LPCommonDialog.ShowOkay(Localization.Get("lb_minimon_not_found"), null, null, false);
			return;
		}

		LPGameData.instance.UpdateUnequipMinimon(msg);

		if (LobbyUIControl.instance) {
			if (LobbyUIControl.instance._popupMgr.isMinimonListPopupShown) {
				LobbyUIControl.instance._popupMgr.minimonListPopup.UpdateCurMinimon();
			}

			if (LobbyUIControl.instance._popupMgr.isMinimonDetailPopupShown) {
				LobbyUIControl.instance._popupMgr.minimonDetailPopup.OnClosePopupButtonClicked();
			}

			if (LobbyUIControl.instance._popupMgr.isMinimonMoreDetailPopupShown) {
				LobbyUIControl.instance._popupMgr.minimonMoreDetailPopup.OnClosePopupButtonClicked();
			}
		}

		if (HorizontalPhoto._setMyMinimon != null) {
			HorizontalPhoto._setMyMinimon(null);
		}
	}

	private void OnLobbyProfileDetailInfo(RES_V230_LobbyProfileDetailInfo msg) {
		Logger.Log("OnLobbyProfileDetailInfo");

		if (LobbyUIControl.instance) {
			// A profile detail response opens the minimon detail popup, with null as the second
			// argument.
			LobbyUIControl.instance._popupMgr.ShowMinimonDetailPopup(msg, null);
		}
	}

	private void OnLobbyMinimonDetailInfo(RES_V230_LobbyMinimonDetailInfo msg) {
		Logger.Log("OnLobbyMinimonDetailInfo");

		if (LobbyUIControl.instance) {
			// A minimon detail response opens the friend minimon list popup.
			LobbyUIControl.instance._popupMgr.ShowFriendMinimonListPopup(msg, null);
		}
	}

	private void OnMinimonGatchaRoulette(RES_V290_MinimonGatcha msg) {
		Logger.Log("OnMinimonGatchaRoulette");

		// On success the branch is chosen by byTicket first and then by gatchaGoodsId. Ids other
		// than 1, 2 and 3 without a ticket log nothing but still update the gacha popup.
		if (msg.resultCode == 0) {
			LobbyUIControl.instance.SetEnableInput(true);

			Logger.Log("msg.gatchaGoodsId = " + msg.gatchaGoodsId + ", msg.byTicket = " + msg.byTicket);
			// Ë™≤Èàë„Éü„Éã„É¢„É≥Áç≤ÂæóÊôÇ„Å´message
			if (msg.byTicket) {
				Logger.Log("Get minimon by ticket");
				// Ticket draws log type 4 when gatchaGoodsId is 2 or more, and type 5 otherwise.
				// For example, id 3 gives 4 and id 1 gives 5.
				int mmType = msg.gatchaGoodsId >= 2 ? 4 : 5;

				foreach(int minimonId in msg.minimonIdList){
					// A minimon id missing from _dicMinimonInfo is logged with an empty name
					// instead of throwing.
					string minimonName = LPGameData.instance._dicMinimonInfo.ContainsKey (minimonId) ? LPGameData.instance._dicMinimonInfo [minimonId].name : string.Empty;
					GrowthyController.MinimonInfoEvent (mmType, minimonName);
				}
			} else if (msg.gatchaGoodsId == 1) {
				Logger.Log("Purchased minimon in Coin.");
				// The difference is the server's balance minus the local friendCoin at this
				// moment. For example, currentCoin 700 against a local 1000 gives -300, logged as
				// "-300". A difference of 0 skips all logging for this draw.
				int substracted = (int)msg.currentCoin - LPCommon.instance.friendCoin;

				if (substracted != 0) {
					string minimonName = string.Empty;

					foreach(int minimonId in msg.minimonIdList){
						minimonName = LPGameData.instance._dicMinimonInfo.ContainsKey (minimonId) ? LPGameData.instance._dicMinimonInfo [minimonId].name : string.Empty;
						GrowthyController.MinimonInfoEvent (2, minimonName);
					}
						
					// minimonName holds the last name set in the loop, or stays empty when
					// minimonIdList is empty.
					GrowthyController.BuyMinimons(3, substracted.ToString(), msg.currentCoin.ToString(), minimonName);
				}
			} else if (msg.gatchaGoodsId == 2) {
				Logger.Log("Purchased minimon in Ruby.");
				int substracted = (int)msg.currentRuby - LPCommon.instance.ruby;

				if (substracted != 0) {
					string minimonName = string.Empty;

					foreach(int minimonId in msg.minimonIdList){
						minimonName = LPGameData.instance._dicMinimonInfo.ContainsKey(minimonId) ? LPGameData.instance._dicMinimonInfo[minimonId].name : string.Empty;
						GrowthyController.MinimonInfoEvent(1, minimonName);
					}

					GrowthyController.BuyMinimons(1, substracted.ToString(), msg.currentRuby.ToString(), minimonName);
				}
			} else if (msg.gatchaGoodsId == 3) {
				Logger.Log("Purchased minimon in Ruby.");
				int substracted = (int)msg.currentRuby - LPCommon.instance.ruby;

				if (substracted != 0) {
					string minimonName = string.Empty;
					foreach(int minimonId in msg.minimonIdList){
						minimonName = LPGameData.instance._dicMinimonInfo.ContainsKey(minimonId) ? LPGameData.instance._dicMinimonInfo[minimonId].name : string.Empty;
						GrowthyController.MinimonInfoEvent(1, minimonName);
					}

					// Goods id 3 computes the ruby difference like id 2 but logs through
					// BuySixMinimons.
					GrowthyController.BuySixMinimons(1, substracted.ToString(), msg.currentRuby.ToString(), minimonName);
				}
			}

			if (LobbyUIControl.instance) {
				// The gacha popup update runs for every success branch when LobbyUIControl exists,
				// including ticket draws and unmatched goods ids.
				LobbyUIControl.instance._popupMgr.UpdateMinimonGachaPopup(msg);
			}
		} else {
			Logger.Log("msg.resultCode = " + msg.resultCode);
			switch((TALRIREX_ERROR_CODE)msg.resultCode)
			{
				case TALRIREX_ERROR_CODE.ERR_NOT_ENOUGH_RUBY:
#pragma warning disable 0618
					// Pressing OK on the ruby shortage dialog opens the ruby shop.
					LPCommonDialog.ShowOkay(Localization.Get("lobby_shortage_of_ruby"),
					delegate () {
						LobbyUIControl.instance.OnRubyShopButtonClicked();
					}, null, false);


#pragma warning restore 0618

					break;

				case TALRIREX_ERROR_CODE.ERR_NOT_ENOUGH_COIN:
#pragma warning disable 0618
					LPCommonDialog.ShowOkay(Localization.Get("lobby_shortage_of_coin"), null, null, false);
#pragma warning restore 0618
					break;

				case TALRIREX_ERROR_CODE.ERR_NOT_ENOUGH_ITEM:
#pragma warning disable 0618
					LPCommonDialog.ShowOkay(Localization.Get("lb_minimon_not_found"), null, null, false);
#pragma warning restore 0618
					break;

				case TALRIREX_ERROR_CODE.ERR_MINIMON_RUBY_DISCOUNT_FAIL:
				case TALRIREX_ERROR_CODE.ERR_MINIMON_COIN_DISCOUNT_FAIL:
				case TALRIREX_ERROR_CODE.ERR_MINIMON_RUBY_DOUBLECHANCE_FAIL:
				case TALRIREX_ERROR_CODE.ERR_MINIMON_COIN_DOUBLECHANCE_FAIL:
#pragma warning disable 0618
					LPCommonDialog.ShowOkay(Localization.Get("lb_event_invalid"), null, null, false);
#pragma warning restore 0618
					break;

				default:
#pragma warning disable 0618
					LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"), null, null, false);
#pragma warning restore 0618
					break;
			}
			LobbyUIControl.instance.SetEnableInput(true);
			// The Nelo detail joins the error name and byTicket, for example "ERR_NOT_ENOUGH_RUBY
			// : False".
			LineSDKController.instance.SendNeloLog(msg.GetName(), string.Format("{0} : {1}", ((TALRIREX_ERROR_CODE)msg.resultCode).ToString(), msg.byTicket.ToString()), 2/*LOG_LEVEL_NORMAL*/, msg.resultCode);
		}
	}
	private void OnLuckyChainMail(RES_V210_LuckyChainMail msg)
	{
		Logger.Log("OnLuckyChainMail");

		// On success NewLobbyControl takes over when present. Only when it is absent does this
		// handler re-enable input.
		if (msg.resultCode == 0)
		{
			if (NewLobbyControl.instance) {
				NewLobbyControl.instance.OnLuckyChainMail(msg);
			} else {
				LobbyUIControl.instance.SetEnableInput(true);
			}
		}
		else
		{
			switch ((TALRIREX_ERROR_CODE)(msg.resultCode))
			{
				case TALRIREX_ERROR_CODE.ERR_REDLIST_IS_ALREADY_CLOSED: {
#pragma warning disable 0618
					LPCommonDialog.ShowOkay(Localization.Get("lb_event_end"), null, null, false);
#pragma warning restore 0618
				}
				break;

				default:
#pragma warning disable 0618
					LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"), null, null, false);
#pragma warning restore 0618
					break;
			}
			LobbyUIControl.instance.SetEnableInput(true);
		}
	}

	private void OnLuckyChainMailReceived(RES_LuckyChainMailReceived msg) {
		Logger.Log("RES_V170_EventStageRewardNotify");

		// Show happyLetter on level end.
		LPCommon.instance.gotLuckymail = delegate(Action next) {
#pragma warning disable 0618
			LPCommonDialog.ShowOkay(Localization.Get("lb_mail_HappyLetter_popup"), next, null, false);
#pragma warning restore 0618
		};
	}

	private void OnMinimonDeckSync(RES_V230_MinimonDeckSync msg)
	{
		Logger.Log("RES_V230_MinimonDeckSync");

		// Data is refreshed before the list and collection popups redraw. LobbyUIControl.instance
		// is dereferenced here without a null check.
		LPGameData.instance.UpdateMinimonInfo(msg);

		if (LobbyUIControl.instance._popupMgr.isMinimonListPopupShown) {
			LobbyUIControl.instance._popupMgr.minimonListPopup.UpdateCurMinimon();
		}

		if (LobbyUIControl.instance._popupMgr.isMinimonCollectionPopupShown) {
			LobbyUIControl.instance._popupMgr.minimonCollectionPopup.UpdateCollection();
		}

		if (NewLobbyControl.instance) {
			NewLobbyControl.instance.OnMinimonDeckSync(msg);
		}
	}

	private void OnMinimonSimpleInfo(RES_V230_LobbyMinimonSimpleInfo msg)
	{
		Logger.Log("RES_V230_LobbyMinimonSimpleInfo");

		if (NewLobbyControl.instance) {
			NewLobbyControl.instance.OnMinimonSimpleInfo(msg);
		}
	}

	private void OnMinimonPossibilityInfo(RES_V230_MinimonPossibilityInfo msg)
	{
		Logger.Log("RES_V230_MinimonPossibilityInfo");

		LobbyUIControl.instance.SetEnableInput(true);

		LPGameData.instance.UpdateMinimonPossibilityInfo(msg);

		// With NewLobbyControl present, the first response only sets isMinimonPossibilityInfo to
		// true, and later responses open the list popup. Without NewLobbyControl, every response
		// opens it.
		if (NewLobbyControl.instance != null) {
			if (NewLobbyControl.instance.isMinimonPossibilityInfo) {
				LobbyUIControl.instance._popupMgr.ShowMinimonListPopup(null);
			}
			NewLobbyControl.instance.isMinimonPossibilityInfo = true;
		} else {
			LobbyUIControl.instance._popupMgr.ShowMinimonListPopup(null);
		}
	}

	private void OnMinimonProductionSkillUse(RES_V220_MinimonProductionSkillUse msg)
	{
		if (msg.resultCode == 0) {
			// Product time is updated first, then NewLobbyControl checks the next product, before
			// any logging or popup notification.
			LPGameData.instance.UpdateProductTime(msg);

			if (NewLobbyControl.instance) {
				NewLobbyControl.instance.CheckNextProduct();
			}

			// rewardId is cast to uint for the type checks. Heart and ruby rewards also go through
			// MoneyLogMinimonProductCoin, each with its own balance. Only coin and heart play a
			// sound.
			if (LPGameData.instance.isFriendCoin((uint)msg.rewardId)) {
				GrowthyController.MoneyLogMinimonProductCoin(msg.rewardAmount.ToString(), LPCommon.instance.friendCoin.ToString());

				Speaker.instance.Play(SoundTags.IG_FX_MINIMON_COLLECT_COIN);
			} else if (LPGameData.instance.isHeart((uint)msg.rewardId)) {
				GrowthyController.MoneyLogMinimonProductCoin(msg.rewardAmount.ToString(), LPCommon.instance.heartCount.ToString());

				Speaker.instance.Play(SoundTags.IG_FX_MINIMON_COLLECT_HEART);
			} else if (LPGameData.instance.isRuby((uint)msg.rewardId)) {
				GrowthyController.MoneyLogMinimonProductCoin(msg.rewardAmount.ToString(), LPCommon.instance.ruby.ToString());
			} else {
				GrowthyController.CommonRewardItemEvent(LPCommon.instance.lastLevel, msg.rewardId, msg.rewardAmount, string.Empty);
			}

			// The list and detail popups are each notified independently, only when shown.
			if (_lobbyUIControl._popupMgr.isMinimonListPopupShown) {
				_lobbyUIControl._popupMgr.minimonListPopup.OnMinimonProductionSkillUse(msg);
			}

			if (_lobbyUIControl._popupMgr.isMinimonDetailPopupShown) {
				_lobbyUIControl._popupMgr.minimonDetailPopup.OnMinimonProductionSkillUse(msg);
			}

		} else {
			Logger.Log("msg.resultCode = " + msg.resultCode);
			// Codes not listed here only produce the log line above and no dialog. Input is not
			// re-enabled on any error path of this handler.
			switch ((TALRIREX_ERROR_CODE)msg.resultCode)
			{
				case TALRIREX_ERROR_CODE.ERR_MINIMON_NOT_FOUND:
					Logger.Log("ERR_MINIMON_NOT_FOUND");
#pragma warning disable 0618
					LPCommonDialog.ShowOkay(Localization.Get("lb_minimon_not_found"), null, null, false);
#pragma warning restore 0618
					break;

				case TALRIREX_ERROR_CODE.ERR_MINIMON_PROD_SKILL_NOT_COMPLETE:
					Logger.Log("ERR_MINIMON_PROD_SKILL_NOT_COMPLETE");
#pragma warning disable 0618
					LPCommonDialog.ShowOkay(Localization.Get("lb_minimon_not_skill_not_charged"), null, null, false);
#pragma warning restore 0618
					break;

				case TALRIREX_ERROR_CODE.ERR_MINIMON_HAS_NOT_PROD_SKILL:
					Logger.Log("ERR_MINIMON_HAS_NOT_PROD_SKILL");
#pragma warning disable 0618
					LPCommonDialog.ShowOkay(Localization.Get("lb_minimon_has_not_skill"), null, null, false);
#pragma warning restore 0618
					break;

				case TALRIREX_ERROR_CODE.ERR_EXCEED_MAX_HEARTCOUNT:
#pragma warning disable 0618
					LPCommonDialog.ShowOkay(Localization.Get("lb_error_max_heart"), null, null, false);
#pragma warning restore 0618
					return;
			}
		}
	}

	private void OnGiveup(RES_V200_GiveUp msg)
	{
	}

	private void OnLuckyBagNotify(RES_LuckyBagNotify msg) {
		Logger.Log("RES_LuckyBagNotify");

		// The item event is logged as soon as the notify arrives, with count 1, while the popup is
		// deferred.
		GrowthyController.ItemEvent(LPCommon.instance.lastLevel, msg.luckyBagItemId, 1, string.Empty);

		// Show lucky bag reward popup on level end.
		LPCommon.instance.gotLuckyBagReward = delegate(Action next) {
			if (LobbyUIControl.instance) {
				LobbyUIControl.instance._popupMgr.ShowLuckyBagRewardPopup(msg, next);
			}
		};
	}

	private void OnLuckyBagLevelProgress(RES_LuckyBagLevelProgress msg) {
		Logger.Log("RES_LuckyBagLevelProgress");

		// Progress is stored only when count is above 0. It writes the same gotLuckyBagReward slot
		// as OnLuckyBagNotify, so whichever of the two handlers runs later decides which popup is
		// shown.
		if (msg.count > 0) {
			// Show lucky bag progress on level end.
			LPCommon.instance.gotLuckyBagReward = delegate(Action next) {
				if (LobbyUIControl.instance) {
					LobbyUIControl.instance._popupMgr.ShowLuckyBagProgressPopup(msg, next);
				}
			};
		}
	}

	private void OnCollectEventUserInfo(RES_V270_CollectEventUserInfo msg) {
		LPGameData.instance.UpdateCollectEventUserInfo(msg);
	}

	private void OnMinimonEvolution(RES_V300_MinimonEvolution msg) {
		Logger.Log("RES_V300_MinimonEvolution : " + msg.resultCode);

		// Every error path re-enables input after its dialog. On ERR_NOT_ENOUGH_RUBY, pressing OK
		// opens the ruby shop through the chapter popup when NewLobbyControl exists.
		if (msg.resultCode != 0) {
			switch ((TALRIREX_ERROR_CODE)msg.resultCode)
			{
				case TALRIREX_ERROR_CODE.ERR_NEXT_EVOLUTION_STEP_NOT_EXISTS:
					Logger.Log("ERR_NEXT_EVOLUTION_STEP_NOT_EXISTS");
#pragma warning disable 0618
					LPCommonDialog.ShowOkay(Localization.Get("lb_evolution_popup_maxequip"), null, null, false);
#pragma warning restore 0618
					break;
					
				case TALRIREX_ERROR_CODE.ERR_MINIMON_EVOLUTION_INGR_INSUFFICENT:
					Logger.Log("ERR_MINIMON_EVOLUTION_INGR_INSUFFICENT");
#pragma warning disable 0618
					LPCommonDialog.ShowOkay(Localization.Get("lb_evolution_popup_notenough1"), null, null, false);
#pragma warning restore 0618
					break;

				case TALRIREX_ERROR_CODE.ERR_NOT_ENOUGH_COIN:
#pragma warning disable 0618
					LPCommonDialog.ShowOkay(Localization.Get("lobby_shortage_of_coin"), null, null, false);
#pragma warning restore 0618
					break;

				case TALRIREX_ERROR_CODE.ERR_NOT_ENOUGH_RUBY:
#pragma warning disable 0618
					LPCommonDialog.ShowOkay(Localization.Get("lobby_shortage_of_ruby"),
					delegate () {
						if (NewLobbyControl.instance) {
							NewLobbyControl.instance._chapterPopup.ShowRubyShop();
						}
					}, null, false);
#pragma warning restore 0618
					break;

				default:
#pragma warning disable 0618
					LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"), null, null, false);
#pragma warning restore 0618
					break;
			}
			
			_lobbyUIControl.SetEnableInput(true);
		} else {
			// On success the resulting minimon id is cast to int for the collection update. The
			// evolution list popup is then notified without a shown check, and this handler does
			// not re-enable input on this path.
			LPGameData.instance.UpdateMinimonCollectionReward((int)msg.resultMinimonId);

			_lobbyUIControl._popupMgr.evolutionListPopup.OnCollectEventUserInfo(msg);
		}
	}

	private void OnIngredientGatherNotify(RES_V300_IngredientGatherNotify msg) {
		// Input is re-enabled before the result is checked, so it happens on both paths. Every
		// nonzero code falls to the default case.
		_lobbyUIControl.SetEnableInput(true);

		Logger.Log("RES_V300_IngredientGatherNotify : " + msg.resultCode);

		if (msg.resultCode != 0) {
			TALRIREX_ERROR_CODE resultCode = (TALRIREX_ERROR_CODE)msg.resultCode;
			switch (resultCode)
			{
				default:
#pragma warning disable 0618
					LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"), null, null, false);
#pragma warning restore 0618
					break;
			}
		} else {
			// Replaces gotIngredients with a delegate that opens the roulette popup and hands it
			// the caller's next Action.
			LPCommon.instance.gotIngredients = delegate(Action next) {
				LobbyUIControl.instance._popupMgr.ShowRoulettePopup(msg, next);
			};
		}
	}

	private void OnIngredientInvenSync(RES_IngredientInvenSync msg) {
		LPGameData.instance.UpdateIngredientInfo(msg.inventory);

		if (_lobbyUIControl._popupMgr.isMinimonMoreDetailPopupShown) {
			_lobbyUIControl._popupMgr.minimonMoreDetailPopup.UpdateMinimonInfo();
		}
	}

	private void OnIngredientContainsLevelIds(RES_IngredientContainsLevelIds msg) {
		Logger.Log("RES_IngredientContainsLevelIds : " + msg.ids.Count);

		// The roulette level list is cleared and refilled, so it always holds exactly the ids of
		// the latest response.
		LPGameData.instance._lstRoulette.Clear();
		LPGameData.instance._lstRoulette.AddRange(msg.ids);

		// CheckLastUpdateDay receives a callback that repositions HorizontalStageController, along
		// with the flag true.
		LPCommon.instance.CheckLastUpdateDay(
			delegate () {
				HorizontalStageController.instance.UpdatePosition();
			}, true
		);
	}

	private void OnPossibleIngredientOnLevel(RES_PossibleIngredientOnLevel msg) {
		// The stored delegate refreshes the level start popup only when it is shown. It then runs
		// next one frame later through _delay rather than immediately.
		LPCommon.instance.canGetIngredients = delegate(Action next) {
			if (_lobbyUIControl._popupMgr.isLevelStartPopupShown) {
				_lobbyUIControl._popupMgr.levelStartPopup.UpdateIngredients(msg);
			}

			StartCoroutine(_delay(next));
		};
	}

	/// <summary>
	/// yield return null resumes the coroutine on the next frame. A null next is skipped.
	/// </summary>
	private IEnumerator _delay(Action next) {
		yield return null;

		if (next != null) {
			next();
		}
	}

	private void OnSpecificIngredientContainsLevelIds(RES_SpecificIngredientContainsLevelIds msg) {
		Logger.Log("RES_SpecificIngredientContainsLevelIds");

		LobbyUIControl.instance.SetEnableInput(true);

		// The treasure box info popup receives the level ids only when it is shown. Otherwise the
		// response is dropped.
		if (_lobbyUIControl._popupMgr.isTreasureBoxInfoPopupShown) {
			_lobbyUIControl._popupMgr.treasureBoxInfoPopup.OnSpecificIngredientContainsLevelIds(msg);
		} else {
			LobbyUIControl.instance.SetEnableInput(true);
		}
	}

	private void OnMinimonAtlasInfo(RES_MinimonAtlasInfo msg) {
		Logger.Log("RES_MinimonAtlasInfo");

		LPGameData.instance.UpdateCollectionInfo(msg);

		// The collection popup opens when NewLobbyControl is absent or has already received atlas
		// info. On the first response with NewLobbyControl present, only the flag is set below.
		if (NewLobbyControl.instance == null || NewLobbyControl.instance.isMinimonAtlasInfo) {
			_lobbyUIControl.SetEnableInput(true);

			_lobbyUIControl._popupMgr.ShowMinimonCollectionPopup(null);
		}

		if (NewLobbyControl.instance != null) {
			NewLobbyControl.instance.isMinimonAtlasInfo = true;
		}
	}

	private void OnMinimonCompleteReward(RES_MinimonCompleteReward msg) {
		Logger.Log("RES_MinimonCompleteReward : " + (TALRIREX_ERROR_CODE)msg.resultCode);

		// Input is re-enabled before the result check. On success, only a shown collection popup
		// is told about the reward.
		_lobbyUIControl.SetEnableInput(true);

		if (msg.resultCode != 0) {
			TALRIREX_ERROR_CODE resultCode = (TALRIREX_ERROR_CODE)msg.resultCode;
			switch (resultCode)
			{
				default:
#pragma warning disable 0618
					LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"), null, null, false);
#pragma warning restore 0618
					break;
			}
		} else {
			if (_lobbyUIControl._popupMgr.isMinimonCollectionPopupShown) {
				_lobbyUIControl._popupMgr.minimonCollectionPopup.OnMinimonCompleteReward(msg);
			}
		}
	}
		
	private void OnTreasureIslandJoinInfo(RES_TreasureIslandJoinInfo msg){
		Logger.Log("RES_TreasureIslandJoinInfo");
		// Join info goes straight to LPCommon, with no result check.
		LPCommon.instance.UpdateIslandJoinInfo (msg);
	}

	private void OnTreasureIslandCreate(RES_TreasureIslandCreate msg){
		// resultCode is cast through int before the enum conversion, both here and in the switch
		// below.
		Logger.Log ("msg.resultCode : " + (TALRIREX_ERROR_CODE)(int)msg.resultCode);
			
		LobbyUIControl.instance.SetEnableInput(true);

		if (msg.resultCode != 0) {
			switch ((TALRIREX_ERROR_CODE)(int)msg.resultCode) 
			{
				case TALRIREX_ERROR_CODE.ERR_TREASURE_ISLAND_JOINED_ALREADY:
					LPCommonDialog.ShowOkay (Localization.Get ("lb_treasure_joinedalready"));
					break;

				case TALRIREX_ERROR_CODE.ERR_TREASURE_ISLAND_MEMBER_FULL:
					LPCommonDialog.ShowOkay (Localization.Get ("lb_treasure_allreadyfull"));
					break;

				case TALRIREX_ERROR_CODE.ERR_TREASURE_ISLAND_NOT_FOUND:
					LPCommonDialog.ShowOkay (Localization.Get ("lb_treasure_notfound"));
					break;

				case TALRIREX_ERROR_CODE.ERR_TREASURE_ISLAND_ALREDY_END:
					LPCommonDialog.ShowOkay (Localization.Get ("lb_treasure_islandexpired"));
					break;

				default:
					LPCommonDialog.ShowOkay (Localization.Get ("lobby_request_fail"));
					break;
			}
			// Every error path shows its dialog and then calls RemoveNextOnRes, while success
			// calls CheckNextOnRes before any state update.
			RemoveNextOnRes (msg);
		} else {
			CheckNextOnRes (msg);

			LPCommon.instance.UpdateIslandJoinInfo (msg);

			// Island user info is updated from leaderBoard with a completion callback. The
			// treasure main popup opens only when that callback reports success, and a failure
			// shows the generic request-fail dialog.
			LPGameData.instance.UpdateIslandUserInfo (msg.leaderBoard, delegate (bool isSuccess) {
				if (isSuccess) {
					LobbyUIControl.instance._popupMgr.ShowTreasureMainPopup (msg, null);
				} else {
					Logger.Log("UpdateIslandUserInfo has failed");
					LPCommonDialog.ShowOkay (Localization.Get ("lobby_request_fail"));
				}
			});
		}
	}
}
