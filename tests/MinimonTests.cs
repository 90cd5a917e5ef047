using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Minimons (E1-E6): gacha, list and equipment, production, evolution, collection, treasure boxes.
public class MinimonTests
{
	const string Popups = "UI_Popup/_anchor/";
	const string Dialog = "UI_Popup/Dialog/_message \"";

	// The test player's minimons as the lobby's deck sync gives them, all with their goods ready:
	// an id named twice is a stack of two.
	static void Deck(GameSession game, int equipped, params int[] ids)
	{
		Dictionary<string, object> deck = Notice(game, "RES_V210_LobbyInfo", "RES_V230_MinimonDeckSync");
		deck["equippedMinimonId"] = (long)equipped;
		deck["minimons"] = ids.Distinct().Select(id => (object)new Dictionary<string, object> {
			{ "minimonDescriptorId", (long)id }, { "stackCount", (long)ids.Count(i => i == id) } }).ToList();
	}

	static Dictionary<string, object> Notice(GameSession game, string response, string type)
	{
		return ((List<object>)((Dictionary<string, object>)game.server.data[response])["notify"])
			.Cast<Dictionary<string, object>>().First(n => (string)n["type"] == type);
	}

	// What the objects at the path show, in screen order.
	static List<string> Shown(GameSession game, string path)
	{
		return game.Screen.Where(line => line.StartsWith(path + " ")).Select(line => line.Substring(path.Length + 1, line.LastIndexOf(" @") - path.Length - 1)).ToList();
	}

	static List<GameObject> Rows(string list)
	{
		List<GameObject> rows = new List<GameObject>();
		foreach (Transform row in Player.Find(list).transform) if (row.gameObject.activeSelf) rows.Add(row.gameObject);
		return rows;
	}

	static bool DialogSays(GameSession game, string key, params object[] args)
	{
		return game.RunUntil(() => game.Shows(Dialog + string.Format(Localization.Get(key), args) + "\""));
	}

	static int Sent(GameSession game, string request) { return game.server.received.Count(r => r == request); }

	[Fact]
	public void GachaDrawsWithFriendCoinsOrRubiesShowsTheMinimonAndSendsAShortageToTheRubyShop()
	{
		using (GameSession game = new GameSession("English"))
		{
			game.EnterLobby();
			game.Do("tap UI_Popup OnButtonGachaClicked");
			string gacha = Popups + "MinimonGachaPopup";
			Assert.True(game.RunUntil(() => game.Shows(gacha + "/_labelCoinCost \"X100\"")));
			Assert.True(game.Shows(gacha + "/_labelSingleRubyCost \"X10\""));
			Assert.True(game.Shows(gacha + "/_labelPackageRubyCost \"X90\""));

			game.Do("tap " + gacha + " OnButtonFriendCoin");
			Assert.True(game.RunUntil(() => Player.Find(gacha + "/_result").activeSelf));
			Assert.True(game.Shows(gacha + "/_labelGachaResult \"" + Localization.Get("lobby_minimon_result_desc")));
			Assert.True(game.Shows(gacha + "/_labelNames0 \"Sprout\""));
			Assert.Equal(2, LPGameData.instance.GetMinimon(3).stackCount);
			Assert.Equal(50, LPCommon.instance.friendCoin);

			// Back to the draw: one ruby draw is in reach, the package of 90 is not.
			game.Do("tap " + gacha + " OnClosePopupButtonClicked", "tap " + gacha + " OnButtonSingleRuby");
			Assert.False(Player.Find(gacha + "/_result").activeSelf);
			Assert.True(game.RunUntil(() => Player.Find(gacha + "/_result").activeSelf));
			Assert.Equal(2, Sent(game, "REQ_V290_MinimonGatcha"));
			game.Do("tap " + gacha + " OnClosePopupButtonClicked", "tap " + gacha + " OnButtonPackageRuby");
			Assert.True(DialogSays(game, "lobby_shortage_of_ruby"));
			Assert.Equal(2, Sent(game, "REQ_V290_MinimonGatcha"));
			game.Do("tap UI_Popup/Dialog/OkStyle/OK");
			Assert.True(game.RunUntil(() => game.server.received.Contains("REQ_V280_RubyGoodsList")));
		}
	}
}
