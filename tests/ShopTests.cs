/*
 * Drives the lobby's shops and purchase flows through GameSession taps against game.server. The
 * server's canned answers live in game.server.data, keyed by response name. Answer builds a
 * replacement answer, and AtLogin edits a notice inside the login lobby info, so both must run
 * before the request they change. Each test checks the dialogs shown, the request names in
 * game.server.received, the lines the plugin printed, and the ruby, heart and inventory values
 * held by LPCommon and LPGameData. Billing answers unpaid unless LGUnityPlugin.billingStatus is
 * set to 0, and one test sets it to 0 and then restores it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The shop and purchases, from the lobby through the stand-in server and billing.
public class ShopTests
{
	const string Dialog = "UI_Popup/Dialog/_message \"";
	const string RubyShop = "UI_Popup/_anchor/RubyShopPopup";

	/// <summary>
	/// Reads the arguments as key, value pairs, so "a", 1, "b", 2 gives a → 1 and b → 2. A repeated
	/// key keeps its last value. A non-string key throws InvalidCastException, and an odd count
	/// throws IndexOutOfRangeException at pairs[i + 1].
	/// </summary>
	static Dictionary<string, object> Answer(params object[] pairs)
	{
		Dictionary<string, object> values = new Dictionary<string, object>();
		for (int i = 0; i < pairs.Length; i += 2) values[(string)pairs[i]] = pairs[i + 1];
		return values;
	}

	// Sets a value of a notice that the lobby info brings at login.
	static void AtLogin(GameSession game, string type, string field, object value)
	{
		// Casts the stored lobby info to its notice list and changes every notice whose type
		// matches; if none matches, nothing changes. It has to run before EnterLobby to affect the
		// login.
		foreach (Dictionary<string, object> notice in (List<object>)((Dictionary<string, object>)game.server.data["RES_V210_LobbyInfo"])["notify"])
			if ((string)notice["type"] == type) notice[field] = value;
	}

	/// <summary>
	/// Runs the game until the text appears; the result is whatever game.RunUntil returns.
	/// </summary>
	static bool Waits(GameSession game, string text) { return game.RunUntil(() => game.Shows(text)); }

	[Fact]
	public void RubyShopListsTheGoodsAndBillingDecidesThePurchase()
	{
		using (GameSession game = new GameSession("English"))
		{
			game.EnterLobby();
			game.Do("tap UI_Popup OnRubyShopButtonClicked");
			// The goods arrive after the popup opens, so the test waits until a $4.99 row is on
			// screen before the other rows are checked.
			Assert.True(game.RunUntil(() => game.Screen.Exists(line => line.StartsWith(RubyShop + "/_grid/rubyListItem") && line.Contains("/_price \"$4.99\""))));
			Assert.Contains(game.Screen, line => line.StartsWith(RubyShop + "/_grid/rubyListItem") && line.Contains("/_price \"$0.99\""));
			Assert.Contains(game.Screen, line => line.StartsWith(RubyShop + "/_grid/rubyListItem") && line.Contains("/_curCount0 \"66\""));

			// The billing stand-in answers unpaid: the failure shows, nothing is credited and another purchase may start.
			game.Do("tap " + RubyShop + "/_grid/rubyListItem RubyItemButtonClickedSound");
			// The dialog names 10 rubies for $0.99, so the tap reached the 10-ruby row.
			Assert.True(game.Shows(Dialog + string.Format(Localization.Get("lb_rubyshop_purchase"), "10", "$0.99")));
			game.Do("tap UI_Popup/Dialog/OkStyle/OK");
			Assert.True(Waits(game, Dialog + Localization.Get("lobby_request_fail")));
			// The exact line pins the product, order, amount and currency sent to billing, and the
			// unpaid result with error 302.
			Assert.Contains("Purchase ruby_10 order order-1 0.99 USD: unpaid, error 302", LGUnity.LGUnityPlugin.printed);
			Assert.DoesNotContain("REQ_V280_PurchaseResult", game.server.received);
			Assert.False(LineSDKController.instance._lockPurchaseInput);
			// The ruby total stays at the 25 it started with, because no purchase result was sent.
			Assert.Equal(25, LPCommon.instance.ruby);
			game.Do("tap UI_Popup/Dialog/OkStyle/OK");

			// Paid (set by this test only): the server's result gives the balance.
			game.server.data["RES_V280_PurchaseResult"] = Answer("purchasedCount", 10, "currentRuby", 99990);
			// The finally block puts billingStatus back to 1 even when the wait fails, so later
			// purchases answer unpaid again.
			try
			{
				LGUnity.LGUnityPlugin.billingStatus = 0;
				game.Do("tap " + RubyShop + "/_grid/rubyListItem RubyItemButtonClickedSound", "tap UI_Popup/Dialog/OkStyle/OK");
				Assert.True(Waits(game, Dialog + Localization.Get("lb_rubyshop_recharge")));
			}
			finally
			{
				LGUnity.LGUnityPlugin.billingStatus = 1;
			}
			// The balance comes from currentRuby in the answer above, not from 25 plus 10.
			Assert.Equal(99990, LPCommon.instance.ruby);
			game.Do("tap UI_Popup/Dialog/OkStyle/OK", "wait 0.5");

			// Past 99,999 rubies the shop refuses before asking the server.
			int reserves = game.server.received.Count(name => name == "REQ_PurchaseReserve");
			game.Do("tap " + RubyShop + "/_grid/rubyListItem RubyItemButtonClickedSound");
			Assert.True(game.Shows(Dialog + Localization.Get("lb_rubyshop_exceed")));
			game.Do("tap UI_Popup/Dialog/OkStyle/OK", "wait 0.5");
			Assert.Equal(reserves, game.server.received.Count(name => name == "REQ_PurchaseReserve"));
		}
	}

	[Fact]
	public void TheSaleOfferOpensFromTheHeartShopAndLeadsIntoTheRubyPurchase()
	{
		using (GameSession game = new GameSession("English"))
		{
			game.EnterLobby();
			// The offer comes on the heart shop's 30th close.
			PlayerPrefs.SetInt("heartShopClose", 29);
			game.Do("tap UI_Popup OnHeartShopButtonClicked");
			Assert.True(Waits(game, "UI_Popup/_anchor/HeartShopPopup"));
			game.Do("tap UI_Popup/_anchor/HeartShopPopup OnCloseButtonClicked");
			Assert.True(Waits(game, "UI_Popup/_anchor/RubySalePopup/_scroll/rubyListItem/_curCount0 \"120\""));
			// The offer's goods come from the server, so this request must have been sent.
			Assert.Contains("REQ_RubyPromotionPopup", game.server.received);

			game.Do("tap UI_Popup/_anchor/RubySalePopup/_scroll/rubyListItem RubyItemButtonClickedSound", "tap UI_Popup/Dialog/OkStyle/OK");
			Assert.True(Waits(game, Dialog + Localization.Get("lobby_request_fail")));
			// Only the start and end are matched, because the order and price in the middle are
			// not fixed by this test.
			Assert.Contains(LGUnity.LGUnityPlugin.printed, line => line.StartsWith("Purchase sally_120 ") && line.EndsWith("unpaid, error 302"));
			game.Do("tap UI_Popup/Dialog/OkStyle/OK");
		}
	}

	[Fact]
	public void HeartShopSellsHeartsForRuby()
	{
		using (GameSession game = new GameSession("English"))
		{
			game.EnterLobby();
			game.Do("tap UI_Popup OnHeartShopButtonClicked");
			// With a heart price of 4, the purchase below takes the ruby from 25 to 21.
			Assert.True(Waits(game, "UI_Popup/_anchor/HeartShopPopup/_nosaleHeartPrice \"4\""));
			game.Do("tap UI_Popup/_anchor/HeartShopPopup OnBuyHeartButtonClicked", "tap UI_Popup/Dialog/OkStyle/OK");
			Assert.True(Waits(game, Dialog + Localization.Get("lobby_fill_up_heart")));
			Assert.Equal(9, LPCommon.instance.heartCount);
			Assert.Equal(21, LPCommon.instance.ruby);
			// The lobby's own heart counter must show the new count too, not just LPCommon.
			Assert.True(game.Shows("UI_Popup/_heartCnt \"9\""));
			// Its OK closes the shop.
			game.Do("tap UI_Popup/Dialog/OkStyle/OK");
			Assert.True(game.RunUntil(() => !LobbyUIControl.instance._popupMgr.isHeartShopPopupShown));
		}
	}

	[Fact]
	public void HeartSubscriptionIsSoldThenRefillsHeartsOnceADay()
	{
		using (GameSession game = new GameSession("English"))
		{
			// Setting heart to 0 in the login's asset sync sets up the state for the subscription
			// purchase below.
			AtLogin(game, "RES_V310_AssetSync", "heart", 0);
			game.EnterLobby();
			game.Do("tap UI_HLobby OnBrownButtonClick");
			string row = "UI_Popup/_anchor/ContentsScrollPopup/_dragPanel/ContentsScrollItem";
			// The row shows a price of 20 against an earlier 30.
			Assert.True(Waits(game, row + "/_newCost \"20\""));
			Assert.True(game.Shows(row + "/_prevCost \"30\""));
			game.Do("tap " + row + " OnButtonClicked", "tap UI_Popup/Dialog/OkStyle/OK");
			Assert.True(Waits(game, Dialog + Localization.Get("lb_brown_purchase_success")));
			Assert.Contains("REQ_V180_BuyHeartSubscription", game.server.received);
			game.Do("tap UI_Popup/Dialog/OkStyle/OK");
			Assert.True(game.RunUntil(() => !LobbyUIControl.instance._popupMgr.isContentsScrollPopupShown));

			// With days left and no refill today, the heart shop offers the refill.
			game.server.data["RES_V190_HeartGoodsList"] = Answer("heartSubscriptionRemainDays", 30, "isExchangedToday", false,
				"heartGoodsList", new List<object> { Answer("id", 1, "salePrice", 4) });
			game.Do("tap UI_Popup OnHeartShopButtonClicked");
			// The popup can appear before its refill part is switched on, so both conditions are
			// awaited together.
			Assert.True(game.RunUntil(() => game.Shows("UI_Popup/_anchor/HeartShopPopup") && LobbyUIControl.instance._popupMgr.heartShopPopup._heartRefill.activeSelf));
			game.Do("tap UI_Popup/_anchor/HeartShopPopup OnRefillButtonClicked", "tap UI_Popup/Dialog/OkStyle/OK");
			Assert.True(Waits(game, Dialog + Localization.Get("lb_brown_refill_success")));
			Assert.Contains("REQ_V180_HeartExchangeUsingSubscription", game.server.received);
		}
	}

	[Fact]
	public void GiftBoxIsBoughtForAFriendAndTheMessageGoesThroughTheSdk()
	{
		using (GameSession game = new GameSession("English"))
		{
			game.EnterLobby();
			game.Do("tap UI_HLobby OnJamesButtonClick");
			string row = "UI_Popup/_anchor/ContentsScrollPopup/_dragPanel/ContentsScrollItem";
			Assert.True(Waits(game, row + "/_newCost \"10\""));
			game.Do("tap " + row + " OnButtonClicked");
			// The friends who play: Brown already got one, so only Cony's row may send.
			FriendListPopup friends = LobbyUIControl.instance._popupMgr.friendListPopup;
			// Waiting for exactly two rows makes sure the friend list has loaded before the
			// buttons are read.
			Assert.True(game.RunUntil(() => friends._dragPanel.mList.Count == 2));
			Assert.True(((JamesListItem)friends._dragPanel.mList[0])._sendButton.isEnabled);
			Assert.False(((JamesListItem)friends._dragPanel.mList[1])._sendButton.isEnabled);

			game.Do("tap UI_Popup/_anchor/FriendListPopup/_dragPanel/JamesListItem OnSendJamesGiftButtonClicked", "tap UI_Popup/Dialog/OkStyle/OK");
			Assert.True(game.RunUntil(() => LPCommonDialog.instance._sysMessage.text == string.Format(Localization.Get("lb_james_send_success"), "Cony")));
			game.Do("tap UI_Popup/Dialog/OkStyle/OK");
			// The gift message is checked as the line the plugin printed, which names the
			// recipient's id.
			Assert.Contains("SendMessage james_lglp2 to u00000000000000000000000000cony (Tester)", LGUnity.LGUnityPlugin.printed);
			Assert.True(game.RunUntil(() => !LobbyUIControl.instance._popupMgr.isFriendListPopupShown && !LobbyUIControl.instance._popupMgr.isContentsScrollPopupShown));
		}
	}

	[Fact]
	public void SeasonalPackageOpensFromItsLobbyButtonAndAsksTheServer()
	{
		using (GameSession game = new GameSession("English"))
		{
			// The event JSON gives a begin and end time and a price and goods id for each of three
			// entries; the popup prices below come from it.
			AtLogin(game, "RES_V170_EventDataSync", "eventStatus", Answer("CHRISTMAS",
				"{\"begin\": 1704067200000, \"end\": 4102444800000, \"cony\": {\"price\": 30, \"goods_id\": 11}, \"edward\": {\"price\": 50, \"goods_id\": 12}, \"brown\": {\"price\": 80, \"goods_id\": 13}}"));
			game.EnterLobby();
			game.Do("tap UI_HLobby/_christmasButton");
			// 50 is the edward price from the JSON, so the popup read the event data given at
			// login.
			Assert.True(Waits(game, "UI_Popup/_anchor/ChristmasPopup/_labelEdwardPrice \"50\""));
			game.Do("tap UI_Popup/_anchor/ChristmasPopup OnEdwardButtonClicked", "tap UI_Popup/Dialog/OkStyle/OK");
			Assert.True(Waits(game, Dialog + Localization.Get("lb_christmas_resultpopup")));
			Assert.Contains("REQ_V250_BuyChristmasPackage", game.server.received);
			// An analytics call naming ITEM_56 must have been made for this purchase.
			Assert.Contains(Growthy.Growthy.calls, call => call.Contains("ITEM_56"));
		}
	}

	[Fact]
	public void PurchaseInfoFromTheSettingsShowsThePaidAndFreeRubies()
	{
		using (GameSession game = new GameSession("English"))
		{
			game.EnterLobby();
			game.Do("tap UI_Popup OnSettingButtonClicked");
			Assert.True(game.RunUntil(() => LobbyUIControl.instance._popupMgr.isSettingPopupShown));
			game.Do("tap UI_Popup/_anchor/SettingPopup OnPurchaseInfoButtonClicked");
			// The 10 paid and 15 free rubies add up to the 25 the account holds in the other
			// tests.
			Assert.True(Waits(game, "UI_Popup/_anchor/PurchaseInfoPopup/_payRuby \"10\""));
			Assert.True(game.Shows("UI_Popup/_anchor/PurchaseInfoPopup/_freeRuby \"15\""));
		}
	}

	[Fact]
	public void CouponTypedInItsPopupIsUsedAndAnEmptyOneIsRefused()
	{
		using (GameSession game = new GameSession("English"))
		{
			game.EnterLobby();
			game.Do("tap UI_Popup OnSettingButtonClicked");
			Assert.True(game.RunUntil(() => LobbyUIControl.instance._popupMgr.isSettingPopupShown));
			game.Do("tap UI_Popup/_anchor/SettingPopup OnCouponButtonClicked");
			string popup = "UI_Popup/_anchor/CouponInputPopup";
			Assert.True(game.RunUntil(() => LobbyUIControl.instance._popupMgr.isCouponInputPopupShown));

			// With nothing typed, OK is refused on the device and no REQ_UseCoupon is sent.
			game.Do("tap " + popup + "/_okButton");
			Assert.True(game.Shows(Dialog + Localization.Get("lb_coupon_notfill")));
			game.Do("tap UI_Popup/Dialog/OkStyle/OK");
			Assert.DoesNotContain("REQ_UseCoupon", game.server.received);

			// The waits give the keyboard time to open and the typed text time to reach the label
			// before it is checked.
			game.Do("tap " + popup + " popupKeyBoard", "wait 0.3", "type " + popup + "/_couponNumber AB12CD34EF56", "wait 0.3");
			Assert.True(game.Shows(popup + "/_couponNumber \"AB12CD34EF56\""));
			game.Do("tap " + popup + "/_okButton");
			// The success text formats the reward name with the amount 5.
			Assert.True(Waits(game, Dialog + string.Format(Localization.Get("lobby_coupon_success"), Localization.Get("reward_ruby"), 5)));
			Assert.Contains(Growthy.Growthy.calls, call => call.Contains("AB12CD34EF56"));
			game.Do("tap UI_Popup/Dialog/OkStyle/OK");
			Assert.True(game.RunUntil(() => !LobbyUIControl.instance._popupMgr.isCouponInputPopupShown));

			// The server's error code shows its dialog, and the OK button waits before it takes another tap.
			game.server.data["RES_UseCoupon"] = Answer("nErrCode", (long)TALRIREX_ERROR_CODE.ERR_COUPON_IS_EXPIRED);
			game.Do("tap UI_Popup/_anchor/SettingPopup OnCouponButtonClicked", "wait 0.5", "tap " + popup + "/_okButton");
			Assert.True(Waits(game, Dialog + Localization.Get("lobby_coupon_end")));
			// The OK button is tapped again straight after the dialog closes; the count of 2 (the
			// success and the expired try) shows that this third tap was ignored.
			game.Do("tap UI_Popup/Dialog/OkStyle/OK", "tap " + popup + "/_okButton", "wait 0.5");
			Assert.Equal(2, game.server.received.Count(name => name == "REQ_UseCoupon"));
		}
	}

	[Fact]
	public void AnItemWithNoneLeftIsBoughtAtLevelStartAndFillsTheInventory()
	{
		using (GameSession game = new GameSession("English"))
		{
			game.EnterLobby();
			game.Do("tap UI_HLobby/StageController/Chapters/HorizontalStage/_buttonTrans/HorizontalLevel OnButtonClickedLevel");
			string start = "UI_Popup/_anchor/LevelStartPopup";
			// The count starts at 0, which is why choosing Item2 offers a purchase.
			Assert.True(Waits(game, start + "/_InventoryCnt2 \"0\""));

			// Choosing the mix ball, which the shipped inventory has none of, offers it for ruby.
			game.Do("tap " + start + "/Item2");
			string popup = "UI_Popup/_anchor/PurchaseItemPopup";
			Assert.True(Waits(game, popup + "/_itemSinglePrice \"5\""));
			Assert.True(game.Shows(popup + "/_rubyCnt \"25\""));
			game.Do("tap " + popup + " OnPurchaseItemClicked", "tap UI_Popup/Dialog/OkStyle/OK");
			Assert.True(Waits(game, Dialog + string.Format(Localization.Get("lobby_fill_up_item"), Localization.Get("lobby_item_mix_ball"), 1)));
			// The inventory entry at key 4 now holds one item.
			Assert.Equal(1u, LPGameData.instance._dicInventory[4].nRemainCount);
			// 25 rubies minus the single price of 5 leaves 20.
			Assert.Equal(20, LPCommon.instance.ruby);
			// Its OK equips the ball bought and closes the purchase.
			game.Do("tap UI_Popup/Dialog/OkStyle/OK");
			Assert.True(game.RunUntil(() => !LobbyUIControl.instance._popupMgr.isPurchaseItemPopupShown));
			Assert.True(game.Shows(start + "/_InventoryCnt2 \"1\""));
			// Toggle 2 is the one for Item2, so the bought ball is selected.
			Assert.True(LobbyUIControl.instance._popupMgr.levelStartPopup._itemToggle[2].value);
		}
	}

	[Fact]
	public void TooLittleRubyShowsTheShortageAndOffersTheRubyShop()
	{
		using (GameSession game = new GameSession("English"))
		{
			// This answer is set before the lobby so the heart purchase gets the error code
			// instead of the success answer.
			game.server.data["RES_V130_BuyHeartGoods"] = Answer("resultCode", (long)TALRIREX_ERROR_CODE.ERR_NOT_ENOUGH_RUBY);
			game.EnterLobby();
			game.Do("tap UI_Popup OnHeartShopButtonClicked");
			Assert.True(Waits(game, "UI_Popup/_anchor/HeartShopPopup/_nosaleHeartPrice"));
			game.Do("tap UI_Popup/_anchor/HeartShopPopup OnBuyHeartButtonClicked", "tap UI_Popup/Dialog/OkStyle/OK");
			Assert.True(Waits(game, Dialog + Localization.Get("lobby_shortage_of_ruby")));
			// The heart and ruby values stay at their starting 4 and 25, because the failed answer
			// changed nothing.
			Assert.Equal(4, LPCommon.instance.heartCount);
			Assert.Equal(25, LPCommon.instance.ruby);
			game.Do("tap UI_Popup/Dialog/OkStyle/OK");
			// Closing the shortage dialog leads on into the ruby shop.
			Assert.True(Waits(game, RubyShop + "/_grid/rubyListItem"));
		}
	}

	[Fact]
	public void AlreadyBoughtAndExpiredAnswersShowTheirDialogsAndUnlockInput()
	{
		using (GameSession game = new GameSession("English"))
		{
			game.EnterLobby();
			string row = "UI_Popup/_anchor/ContentsScrollPopup/_dragPanel/ContentsScrollItem";
			game.server.data["RES_V180_BuyHeartSubscription"] = Answer("resultCode", (long)TALRIREX_ERROR_CODE.ERR_IS_ALREADY_PURCHASED);
			game.Do("tap UI_HLobby OnBrownButtonClick");
			Assert.True(Waits(game, row + "/_newCost"));
			game.Do("tap " + row + " OnButtonClicked", "tap UI_Popup/Dialog/OkStyle/OK");
			Assert.True(Waits(game, Dialog + Localization.Get("lb_brown_already_purchased")));
			// The UI camera being enabled shows that input was unlocked after the error.
			Assert.True(LobbyUIControl.instance._uicamera.enabled);
			game.Do("tap UI_Popup/Dialog/OkStyle/OK", "tap UI_Popup/_anchor/ContentsScrollPopup OnClosePopupButtonClicked");
			Assert.True(game.RunUntil(() => !LobbyUIControl.instance._popupMgr.isContentsScrollPopupShown));

			// The gift box's event is over: the server says so before the box opens.
			game.server.data["RES_V180_GiftBoxInfo"] = Answer("resultCode", (long)TALRIREX_ERROR_CODE.ERR_IS_ALREADY_EXPIRED_EVENT);
			game.Do("tap UI_HLobby OnJamesButtonClick");
			Assert.True(Waits(game, Dialog + Localization.Get("lb_event_end")));
			Assert.True(LobbyUIControl.instance._uicamera.enabled);
			// The error arrives before the box opens, so the scroll popup never appears.
			Assert.False(LobbyUIControl.instance._popupMgr.isContentsScrollPopupShown);
		}
	}

	[Fact]
	public void AnExpiredSaleRefusesTheReserveAndClosesTheOffer()
	{
		using (GameSession game = new GameSession("English"))
		{
			// The reserve answer carries the expired-sale code, so the purchase stops before
			// billing.
			game.server.data["RES_PurchaseReserve"] = Answer("nErrCode", (long)TALRIREX_ERROR_CODE.ERR_SALLY_PACKAGE_EXPIRED);
			game.EnterLobby();
			PlayerPrefs.SetInt("heartShopClose", 29);
			game.Do("tap UI_Popup OnHeartShopButtonClicked");
			Assert.True(Waits(game, "UI_Popup/_anchor/HeartShopPopup"));
			game.Do("tap UI_Popup/_anchor/HeartShopPopup OnCloseButtonClicked");
			Assert.True(Waits(game, "UI_Popup/_anchor/RubySalePopup/_scroll/rubyListItem"));
			game.Do("tap UI_Popup/_anchor/RubySalePopup/_scroll/rubyListItem RubyItemButtonClickedSound", "tap UI_Popup/Dialog/OkStyle/OK");
			Assert.True(Waits(game, Dialog + Localization.Get("lb_sally_period_alert")));
			// No billing line was printed, so billing was never asked.
			Assert.DoesNotContain(LGUnity.LGUnityPlugin.printed, line => line.StartsWith("Purchase "));
			Assert.False(LineSDKController.instance._lockPurchaseInput);
			game.Do("tap UI_Popup/Dialog/OkStyle/OK");
			Assert.True(game.RunUntil(() => !LobbyUIControl.instance._popupMgr.isRubySalePopupShown));
		}
	}
}
