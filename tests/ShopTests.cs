using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The shop and purchases (D1-D9), from the lobby through the stand-in server and billing.
public class ShopTests
{
	const string Dialog = "UI_Popup/Dialog/_message \"";
	const string RubyShop = "UI_Popup/_anchor/RubyShopPopup";

	static Dictionary<string, object> Answer(params object[] pairs)
	{
		Dictionary<string, object> values = new Dictionary<string, object>();
		for (int i = 0; i < pairs.Length; i += 2) values[(string)pairs[i]] = pairs[i + 1];
		return values;
	}

	// Sets a value of a notice that the lobby info brings at login.
	static void AtLogin(GameSession game, string type, string field, object value)
	{
		foreach (Dictionary<string, object> notice in (List<object>)((Dictionary<string, object>)game.server.data["RES_V210_LobbyInfo"])["notify"])
			if ((string)notice["type"] == type) notice[field] = value;
	}

	static bool Waits(GameSession game, string text) { return game.RunUntil(() => game.Shows(text)); }

	[Fact]
	public void RubyShopListsTheGoodsAndBillingDecidesThePurchase()
	{
		using (GameSession game = new GameSession("English"))
		{
			game.EnterLobby();
			game.Do("tap UI_Popup OnRubyShopButtonClicked");
			Assert.True(Waits(game, RubyShop + "/_grid/rubyListItem/_price \"$4.99\""));
			Assert.True(game.Shows(RubyShop + "/_grid/rubyListItem/_curCount0 \"66\""));

			// The billing stand-in answers unpaid: the failure shows, nothing is credited and another purchase may start.
			game.Do("tap " + RubyShop + "/_grid/rubyListItem RubyItemButtonClickedSound");
			Assert.True(game.Shows(Dialog + string.Format(Localization.Get("lb_rubyshop_purchase"), "10", "$.99")));
			game.Do("tap UI_Popup/Dialog/OkStyle/OK");
			Assert.True(Waits(game, Dialog + Localization.Get("lobby_request_fail")));
			Assert.Contains("Purchase ruby_10 order order-1 0.99 USD: unpaid, error 302", LGUnity.LGUnityPlugin.printed);
			Assert.DoesNotContain("REQ_V280_PurchaseResult", game.server.received);
			Assert.False(LineSDKController.instance._lockPurchaseInput);
			Assert.Equal(25, LPCommon.instance.ruby);
			game.Do("tap UI_Popup/Dialog/OkStyle/OK");

			// Paid (set by this test only): the server's result gives the balance.
			game.server.data["RES_V280_PurchaseResult"] = Answer("purchasedCount", 10, "currentRuby", 99990);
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
			Assert.Contains("REQ_RubyPromotionPopup", game.server.received);

			game.Do("tap UI_Popup/_anchor/RubySalePopup/_scroll/rubyListItem RubyItemButtonClickedSound", "tap UI_Popup/Dialog/OkStyle/OK");
			Assert.True(Waits(game, Dialog + Localization.Get("lobby_request_fail")));
			Assert.Contains(LGUnity.LGUnityPlugin.printed, line => line.StartsWith("Purchase sally_120 ") && line.EndsWith("unpaid, error 302"));
			game.Do("tap UI_Popup/Dialog/OkStyle/OK");
		}
	}
}
