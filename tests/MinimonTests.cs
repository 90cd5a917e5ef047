/*
 * Drives the lobby's minimon screens end to end through a GameSession whose server answers from
 * the dictionaries in game.server.data and records each request name in game.server.received. Each
 * test edits those answers, enters the lobby, taps objects by path and handler with game.Do or
 * UICamera.Tap, then waits with RunUntil for a screen line or a game-data value before asserting.
 * Deck and Notice rewrite notices inside the lobby info answer, so they must run before
 * EnterLobby. Shown and Rows read what the screen and the hierarchy hold. DialogSays waits for a
 * localized message, and Sent counts requests, which the tests use to prove that a refused action
 * never reached the server.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Minimons: gacha, list and equipment, production, evolution, collection, treasure boxes.
public class MinimonTests
{
	const string Popups = "UI_Popup/_anchor/";
	/// <summary>
	/// The prefix ends on an opening quote, so a match still needs the message text and, for an
	/// exact match, a closing quote, as DialogSays adds.
	/// </summary>
	const string Dialog = "UI_Popup/Dialog/_message \"";

	// The test player's minimons as the lobby's deck sync gives them, all with their goods ready:
	// an id named twice is a stack of two.
	static void Deck(GameSession game, int equipped, params int[] ids)
	{
		// The notice is the live dictionary inside the lobby info answer, so setting its keys
		// changes what the lobby receives.
		Dictionary<string, object> deck = Notice(game, "RES_V210_LobbyInfo", "RES_V230_MinimonDeckSync");
		deck["equippedMinimonId"] = (long)equipped;
		// Distinct keeps first-seen order and stackCount counts repeats: ids 1, 3, 3 give two
		// entries, id 1 with a stack of 1 and id 3 with a stack of 2.
		deck["minimons"] = ids.Distinct().Select(id => (object)new Dictionary<string, object> {
			{ "minimonDescriptorId", (long)id }, { "stackCount", (long)ids.Count(i => i == id) } }).ToList();
	}

	static Dictionary<string, object> Notice(GameSession game, string response, string type)
	{
		// First throws if the answer has no notice of that type. The cast list holds the same
		// dictionaries as the server data, so callers can edit it in place.
		return ((List<object>)((Dictionary<string, object>)game.server.data[response])["notify"])
			.Cast<Dictionary<string, object>>().First(n => (string)n["type"] == type);
	}

	// What the objects at the path show, in screen order.
	static List<string> Shown(GameSession game, string path)
	{
		// Each plain screen line is read as the path, a space, the shown text, then " @". The
		// trailing space keeps child paths out. For example, a label line for a path yields
		// "\"Sprout\"" with its quotes, and an image line yields "<m_003_Normal>".
		return game.Screen.Select(GameSession.Plain).Where(line => line.StartsWith(path + " ")).Select(line => line.Substring(path.Length + 1, line.LastIndexOf(" @") - path.Length - 1)).ToList();
	}

	static List<GameObject> Rows(string list)
	{
		List<GameObject> rows = new List<GameObject>();
		// Only direct children that are themselves active count, in hierarchy order, so hidden
		// rows are skipped and index 0 is the first visible row.
		foreach (Transform row in Player.Find(list).transform) if (row.gameObject.activeSelf) rows.Add(row.gameObject);
		return rows;
	}

	static bool DialogSays(GameSession game, string key, params object[] args)
	{
		// The localized text is formatted with the arguments and quoted on both sides, so only the
		// whole message matches.
		return game.RunUntil(() => game.Shows(Dialog + string.Format(Localization.Get(key), args) + "\""));
	}

	/// <summary>
	/// The count is taken under a lock on the list itself.
	/// </summary>
	static int Sent(GameSession game, string request) { lock (game.server.received) return game.server.received.Count(r => r == request); }

	[Fact]
	public void GachaDrawsWithFriendCoinsOrRubiesShowsTheMinimonAndSendsAShortageToTheRubyShop()
	{
		using (GameSession game = new GameSession("English"))
		{
			game.EnterLobby();
			game.Do("tap UI_Popup OnButtonGachaClicked");
			string gacha = Popups + "MinimonGachaPopup";
			// The start of the test counts with the default player's 150 friend coins and, as the
			// production test's 26 after one ruby shows, 25 rubies.
			Assert.True(game.RunUntil(() => game.Shows(gacha + "/_labelCoinCost \"X100\"")));
			Assert.True(game.Shows(gacha + "/_labelSingleRubyCost \"X10\""));
			Assert.True(game.Shows(gacha + "/_labelPackageRubyCost \"X90\""));

			game.Do("tap " + gacha + " OnButtonFriendCoin");
			Assert.True(game.RunUntil(() => Player.Find(gacha + "/_result").activeSelf));
			Assert.True(game.Shows(gacha + "/_labelGachaResult \"" + Localization.Get("lobby_minimon_result_desc")));
			// Shows is given only the start of a label where a text ends without a closing quote,
			// as on the line above.
			Assert.True(game.Shows(gacha + "/_labelNames0 \"Sprout\""));
			// The drawn Sprout adds to the one the default player holds, making a stack of two;
			// the 100-coin draw leaves 150 − 100 = 50 coins.
			Assert.Equal(2, LPGameData.instance.GetMinimon(3).stackCount);
			Assert.Equal(50, LPCommon.instance.friendCoin);

			// Back to the draw: one ruby draw is in reach, the package of 90 is not.
			game.Do("tap " + gacha + " OnClosePopupButtonClicked", "tap " + gacha + " OnButtonSingleRuby");
			// Closing hides the result at once, so the wait below sees the second draw's own
			// result.
			Assert.False(Player.Find(gacha + "/_result").activeSelf);
			Assert.True(game.RunUntil(() => Player.Find(gacha + "/_result").activeSelf));
			// The two draws so far are the coin draw and the single ruby draw.
			Assert.Equal(2, Sent(game, "REQ_V290_MinimonGatcha"));
			game.Do("tap " + gacha + " OnClosePopupButtonClicked", "tap " + gacha + " OnButtonPackageRuby");
			Assert.True(DialogSays(game, "lobby_shortage_of_ruby"));
			// 25 rubies are short of the package's 90, so the draw stops before any request and
			// the count stays at 2.
			Assert.Equal(2, Sent(game, "REQ_V290_MinimonGatcha"));
			game.Do("tap UI_Popup/Dialog/OkStyle/OK");
			// The dialog's OK leads to the ruby shop's goods list request.
			Assert.True(game.RunUntil(() => game.server.received.Contains("REQ_V280_RubyGoodsList")));
		}
	}

	[Fact]
	public void AShortageStopsACoinDrawButNotADrawByATicketFromTheMailbox()
	{
		using (GameSession game = new GameSession("English"))
		{
			// Today's coin draw costs 200; the player holds 150 friend coins.
			((Dictionary<string, object>)((Dictionary<string, object>)((Dictionary<string, object>)game.server.data["RES_V290_MinimonGatchaReady"])["gatchaGoodsStat"])["1"])["discountedPrice"] = 200L;
			game.EnterLobby();
			game.Do("tap UI_Popup OnButtonGachaClicked");
			string gacha = Popups + "MinimonGachaPopup";
			Assert.True(game.RunUntil(() => game.Shows(gacha + "/_labelCoinCost \"X200\"")));
			game.Do("tap " + gacha + " OnButtonFriendCoin");
			Assert.True(DialogSays(game, "lobby_shortage_of_coin"));
			game.Do("tap UI_Popup/Dialog/OkStyle/OK");

			// A ticket mail draws as the mailbox's row asks, with the mail's number and no balance.
			LobbyUIControl.instance._popupMgr.minimonGachaPopup.RequestMinimonGatcha(1, 104);
			Assert.True(game.RunUntil(() => Player.Find(gacha + "/_result").activeSelf));
			// Only the ticket draw reached the server; the refused coin draw sent nothing.
			Assert.Equal(1, Sent(game, "REQ_V290_MinimonGatcha"));
		}
	}

	[Fact]
	public void MinimonListEquipsOneMinimonAtATimeFromItsDetailAndUnequipsIt()
	{
		using (GameSession game = new GameSession("English"))
		{
			// Sprout (3) is equipped. Pebble (5) and the first minimon (1) are held too, but the
			// first minimon is never listed.
			Deck(game, 3, 1, 3, 5);
			game.EnterLobby();
			game.Do("tap UI_Popup OnMinimonButtonClicked");
			string list = Popups + "MinimonListPopup";
			Assert.True(game.RunUntil(() => game.Shows(list + "/_labelName \"Sprout\"")));
			// Its skills are told in the downloaded texts.
			Assert.True(game.Shows(list + "/_labelBonus \"[250D01]Score [693401]Score +5%\""));

			// Pebble's row opens its detail, whose button equips it in Sprout's place.
			UICamera.Tap(Rows(list + "/Minimons")[0]);
			string detail = Popups + "MinimonMoreDetailPopup";
			Assert.True(game.RunUntil(() => game.Shows(detail + "/_labelEquipButton \"" + Localization.Get("lobby_minimon_equip"))));
			game.Do("tap " + detail + " OnButtonEquipClicked");
			Assert.True(game.RunUntil(() => game.Shows(list + "/_labelName \"Pebble\"")));
			Assert.True(LPGameData.instance.GetMinimon(5).bEquip);
			Assert.False(LPGameData.instance.GetMinimon(3).bEquip);
			// The detail closes itself after the equip.
			Assert.True(game.RunUntil(() => Player.Find(detail) == null));

			// Pebble, now equipped, is still the first row, so its detail offers to unequip.
			UICamera.Tap(Rows(list + "/Minimons")[0]);
			Assert.True(game.RunUntil(() => game.Shows(detail + "/_labelEquipButton \"" + Localization.Get("lobby_minimon_unequip"))));
			game.Do("tap " + detail + " OnButtonEquipClicked");
			Assert.True(game.RunUntil(() => LPGameData.instance.GetEquippedMinimon() == null));
			// With nothing equipped, the list shows its empty equipped slot.
			Assert.True(Player.Find(list + "/_equippedEmpty").activeSelf);
			// Each action sends exactly one request, in the order tapped.
			Assert.Equal(new[] { "REQ_V230_EquipMinimon", "REQ_V230_UnequipMinimon" }, game.server.received.Where(r => r.Contains("quipMinimon")));
		}
	}

	[Fact]
	public void MinimonListSortsByGradeOrNewestSetAndKeepsTheChoice()
	{
		using (GameSession game = new GameSession("English"))
		{
			Deck(game, 3, 1, 3, 4, 5);
			game.EnterLobby();
			string list = Popups + "MinimonListPopup";
			string images = list + "/Minimons/MinimonListItem/_minimon";
			game.Do("tap UI_Popup OnMinimonButtonClicked");
			// Four minimons are held, but only three images are listed because id 1 is left out.
			Assert.True(game.RunUntil(() => Shown(game, images).Count == 3));
			// Grade first, then the higher id; the first minimon (below 3) is never listed.
			Assert.Equal(new[] { "<m_004_Normal>", "<m_005_Normal>", "<m_003_Normal>" }, Shown(game, images));

			// Newest: Pebble's set came after Sprout's, whose Blossom goes first.
			game.Do("tap " + list + " OnButtonSortClicked", "tap " + list + " OnButtonLastestClicked");
			Assert.Equal(new[] { "<m_005_Normal>", "<m_004_Normal>", "<m_003_Normal>" }, Shown(game, images));
			// The newest choice is saved under this key as 1, and reopening the list below reads
			// it back.
			Assert.Equal(1, PlayerPrefs.GetInt("MinimonListSorting", 0));

			game.Do("tap " + list + " OnClosePopupButtonClicked");
			Assert.True(game.RunUntil(() => Player.Find(list) == null));
			game.Do("tap UI_Popup OnMinimonButtonClicked");
			Assert.True(game.RunUntil(() => Shown(game, images).Count == 3));
			Assert.Equal(new[] { "<m_005_Normal>", "<m_004_Normal>", "<m_003_Normal>" }, Shown(game, images));
		}
	}

	[Fact]
	public void AnEquipTheServerRefusesKeepsTheEquippedMinimon()
	{
		using (GameSession game = new GameSession("English"))
		{
			Deck(game, 3, 1, 3, 5);
			// The equip answer carries only an error code, so no equip is applied.
			game.server.data["RES_V230_EquipMinimon"] = new Dictionary<string, object> { { "resultCode", (long)TALRIREX_ERROR_CODE.ERR_MINIMON_NOT_FOUND } };
			game.EnterLobby();
			game.Do("tap UI_Popup OnMinimonButtonClicked");
			string list = Popups + "MinimonListPopup";
			// The wait covers the list's container and both rows, Pebble and Sprout, being built.
			Assert.True(game.RunUntil(() => Player.Find(list + "/Minimons") != null && Rows(list + "/Minimons").Count == 2));
			UICamera.Tap(Rows(list + "/Minimons")[0]);
			Assert.True(game.RunUntil(() => game.Shows(Popups + "MinimonMoreDetailPopup/_labelEquipButton")));
			game.Do("tap " + Popups + "MinimonMoreDetailPopup OnButtonEquipClicked");
			Assert.True(DialogSays(game, "lb_minimon_not_found"));
			// After the refusal the local data still has Sprout equipped and Pebble not.
			Assert.True(LPGameData.instance.GetMinimon(3).bEquip);
			Assert.False(LPGameData.instance.GetMinimon(5).bEquip);
		}
	}

	[Fact]
	public void CollectingReadyGoodsAddsThemAndStartsTheNextProduction()
	{
		using (GameSession game = new GameSession("English"))
		{
			game.EnterLobby();
			game.Do("tap UI_Popup OnMinimonButtonClicked");
			string row = Popups + "MinimonListPopup/Minimons/MinimonListItem";
			// The first row is Sprout, the default player's only listed minimon, and its product
			// is a ruby.
			Assert.True(game.RunUntil(() => game.Shows(row + "/_spriteProduct <Item_Ruby_M>")));

			// Sprout's ruby of the hour is ready: a tap collects it.
			game.Do("tap " + row);
			Assert.True(game.RunUntil(() => game.Shows(row + "/_labelProductEffect \"+1\"")));
			// The collected ruby takes the player from 25 to 26.
			Assert.Equal(26, LPCommon.instance.ruby);
			Assert.Equal(1767225600000d, LPGameData.instance.GetMinimon(3).lastProductTime);

			// The next one comes in an hour: the tap now opens the detail with the time left.
			game.Do("tap " + row);
			// Only the minutes are matched, since the seconds left depend on the time elapsed
			// since collection.
			Assert.True(game.RunUntil(() => game.Shows(Popups + "MinimonMoreDetailPopup/_labelTime \"00:59:")));
			// The second tap only opened the detail, so the production request was sent once.
			Assert.Equal(1, Sent(game, "REQ_V220_MinimonProductionSkillUse"));
		}
	}

	[Fact]
	public void EvolutionUsesThePickedMinimonAndShowsWhatItBecame()
	{
		using (GameSession game = new GameSession("English"))
		{
			// The player holds two Sprouts with one equipped, leaving one spare to pick.
			Deck(game, 3, 1, 3, 3);
			game.EnterLobby();
			game.Do("tap UI_Popup OnMinimonButtonClicked");
			string list = Popups + "MinimonListPopup";
			Assert.True(game.RunUntil(() => game.Shows(list + "/_labelName \"Sprout\"")));

			// The materials Sprout needs, and where the green leaf goes: the source popup lists the
			// minimons it evolves, each with its detail.
			game.Do("tap " + list + " OnButtonIngredientClicked");
			// Sprout needs two of its first material and the player holds none.
			Assert.True(game.Shows(list + "/Ingredients/Needed0/_labelCount \"[ff5a00]0[fef8d2]/2\""));
			game.Do("tap " + list + "/Ingredients/All/IngredientListItem");
			string source = Popups + "EvolutionIngredientPopup";
			Assert.True(game.RunUntil(() => game.Shows(source + "/_ingredientName \"Green leaf\"")));
			// Sprout is the only minimon the green leaf evolves.
			Assert.Equal(new[] { "\"Sprout\"" }, Shown(game, source + "/Minimons/IngredientMinimonListItem/_name"));
			game.Do("tap " + source + "/Minimons/IngredientMinimonListItem");
			Assert.True(game.RunUntil(() => game.Shows(Popups + "MinimonDetailPopup/_labelMinimonName \"Sprout\"")));
			// The popups close innermost first: the detail, the source, then the ingredient view.
			game.Do("tap " + Popups + "MinimonDetailPopup OnClosePopupButtonClicked", "tap " + source + " OnClosePopupButtonClicked", "tap " + list + " OnClosePopupButtonClicked");

			// The spare Sprout is picked, taken back and picked again, then both become a Blossom.
			game.Do("tap " + list + " OnButtonEvolutionClicked");
			string evolution = Popups + "EvolutionListPopup";
			Assert.True(game.RunUntil(() => game.Shows(evolution + "/_labelDesc \"" + string.Format(Localization.Get("lb_evolution_title1"), 1))));
			// The spare Sprout's row fills slot A and the description asks for the next step.
			game.Do("tap " + evolution + "/Minimons/EvolutionListItem");
			Assert.True(game.Shows(evolution + "/A/_imageMinimon <m_003_Normal>"));
			Assert.True(game.Shows(evolution + "/_labelDesc \"" + Localization.Get("lb_evolution_title2")));
			// Tapping slot A returns the pick, and the description goes back to asking for one
			// minimon.
			game.Do("tap " + evolution + "/A");
			Assert.True(game.Shows(evolution + "/_labelDesc \"" + string.Format(Localization.Get("lb_evolution_title1"), 1)));
			game.Do("tap " + evolution + "/Minimons/EvolutionListItem", "tap " + evolution + " OnButtonEvolutionByIngredient");
			Assert.True(game.RunUntil(() => game.Shows(Popups + "EvolutionResultPopup/_labelName \"Blossom\"")));
			// The Blossom (4) takes Sprout's equipped place.
			Assert.True(LPGameData.instance.GetMinimon(4).bEquip);
			// Both Sprouts, the equipped one and the picked spare, are used up, so Sprout is no
			// longer owned.
			Assert.False(LPGameData.instance.GetMinimon(3).bGet);
			// Once its show ends, a tap on the result plays its sound and leaves the input on; the popup closes.
			Assert.True(game.RunUntil(() => LobbyUIControl.instance._uicamera.enabled));
			game.Do("tap " + Popups + "EvolutionResultPopup OnButtonPlaySound");
			Assert.True(LobbyUIControl.instance._uicamera.enabled);
			game.Do("tap " + Popups + "EvolutionResultPopup OnClosePopupButtonClicked");
			Assert.True(game.RunUntil(() => !game.Shows(Popups + "EvolutionResultPopup/_labelName")));

			// A level's start asks which levels give materials; the map marks them.
			game.Do("tap UI_HLobby/StageController/Chapters/HorizontalStage/_buttonTrans/HorizontalLevel OnButtonClickedLevel");
			Assert.True(game.RunUntil(() => LPGameData.instance._lstRoulette.Count > 0));
			// The level list answer marks levels 2 and 5, the same levels the treasure box
			// information lists.
			Assert.Equal(new uint[] { 2, 5 }, LPGameData.instance._lstRoulette);
		}
	}

	[Fact]
	public void EvolutionTakesSpareCopiesOrSuperMinimonsOfItsGradeAndAsManyAsItsGrade()
	{
		using (GameSession game = new GameSession("English"))
		{
			// Pebble is of Sprout's grade but no super minimon; Blossom is of the next grade.
			Deck(game, 3, 1, 3, 3, 3, 4, 5);
			game.EnterLobby();
			game.Do("tap UI_Popup OnMinimonButtonClicked");
			string list = Popups + "MinimonListPopup";
			Assert.True(game.RunUntil(() => game.Shows(list + "/_labelName \"Sprout\"")));
			game.Do("tap " + list + " OnButtonEvolutionClicked");
			string evolution = Popups + "EvolutionListPopup";
			string row = evolution + "/Minimons/EvolutionListItem";
			Assert.True(game.RunUntil(() => game.Shows(evolution + "/_labelDesc")));
			// Rows that show no minimon read "<>", so they are filtered out; only Sprout is
			// offered.
			Assert.Equal(new[] { "<m_003_Normal>" }, Shown(game, row + "/_minimon").Where(s => s != "<>"));
			// The count is the spare copies, three held minus the one being evolved.
			Assert.Equal("\"2\"", Shown(game, row + "/_labelCount")[0]);

			// A grade 1 evolution takes one minimon: a second tap picks nothing more.
			game.Do("tap " + row, "tap " + row);
			// Only the first tap picks; the count falls from 2 to 1 and stays there.
			Assert.Equal("\"1\"", Shown(game, row + "/_labelCount")[0]);
			Assert.Equal(new[] { "<m_003_Normal>" }, Shown(game, evolution + "/A/_imageMinimon"));
			// Slot B stays hidden, since a grade 1 evolution uses slot A alone.
			Assert.False(Player.Find(evolution + "/B").activeSelf);
			// Picking alone sends no evolution request.
			Assert.Equal(0, Sent(game, "REQ_V300_MinimonEvolution"));
		}
	}

	[Fact]
	public void CollectionAlbumPaysACompletedSetOnceAndNamesWhatAnOpenSetLacks()
	{
		using (GameSession game = new GameSession("English"))
		{
			// The album as after Sprout's evolution: its set is complete.
			List<object> atlas = new List<object>();
			foreach (long id in new long[] { 1, 3, 4 })
				atlas.Add(new Dictionary<string, object> { { "minimonId", id }, { "isRewarded", false } });
			// The atlas answer is built here, so the edits after each claim change the next atlas
			// answer.
			game.server.data["RES_MinimonAtlasInfo"] = new Dictionary<string, object> { { "infos", atlas } };
			game.EnterLobby();
			game.Do("tap UI_Popup OnMinimonButtonClicked");
			string list = Popups + "MinimonListPopup";
			Assert.True(game.RunUntil(() => game.Shows(list + "/_labelName \"Sprout\"")));
			game.Do("tap " + list + " OnButtonCollectionClicked");
			string sets = Popups + "MinimonCollectionPopup/Sets";
			Assert.True(game.RunUntil(() => game.Shows(sets + "/MinimonCollectionSet/_labelReward")));
			// The complete set comes first: Blossom, Sprout, and its five rubies.
			Assert.Equal(new[] { "\"Blossom\"", "\"Sprout\"", "\"Pebble\"" }, Shown(game, sets + "/MinimonCollectionSet/Minimon0/_labelName").Concat(Shown(game, sets + "/MinimonCollectionSet/Minimon1/_labelName")).Where(s => s != "\"\"").OrderBy(s => s == "\"Pebble\""));
			// The complete, unrewarded set's five rubies come before the other set's fifty.
			Assert.Equal(new[] { "\"x5\"", "\"x50\"" }, Shown(game, sets + "/MinimonCollectionSet/_labelReward"));

			UICamera.Tap(Rows(sets)[0].transform.Find("Minimon0").gameObject);
			Assert.True(DialogSays(game, "lb_admin_reward", Localization.Get("reward_ruby"), 5));
			// The five rubies take the player from 25 to 30.
			Assert.Equal(30, LPCommon.instance.ruby);
			// Marking the album rewarded before OK makes the atlas answers that follow report it
			// paid.
			foreach (Dictionary<string, object> info in atlas) info["isRewarded"] = true;
			game.Do("tap UI_Popup/Dialog/OkStyle/OK");
			Assert.True(game.RunUntil(() => Sent(game, "REQ_MinimonAtlasInfo") == 3));

			// Rewarded, the set goes last; Pebble's set lacks Pebble.
			Assert.True(game.RunUntil(() => Shown(game, sets + "/MinimonCollectionSet/_labelReward").SequenceEqual(new[] { "\"x50\"", "\"x5\"" })));
			UICamera.Tap(Rows(sets)[0].transform.Find("Minimon0").gameObject);
			Assert.True(DialogSays(game, "lb_minimoncollection_popup_notenoughmax", "Pebble"));
			// Tapping the open set names the missing minimon and claims nothing, so only one
			// reward request was sent.
			Assert.Equal(1, Sent(game, "REQ_MinimonCompleteReward"));
		}
	}

	[Fact]
	public void TreasureBoxFromTheMailboxOpensIntoIngredientsAndShowsWhereBoxesAre()
	{
		using (GameSession game = new GameSession("English"))
		{
			// The player holds a wooden box; opening it gives two green leaves.
			((Dictionary<string, object>)Notice(game, "RES_V210_LobbyInfo", "RES_UserInven")["lstUserItem"])["39"] =
				new Dictionary<string, object> { { "nItemCode", 1004L }, { "nItemType", 39L }, { "nItemSeq", 1L }, { "nRemainCount", 1L } };
			List<object> reward = new List<object> { new Dictionary<string, object> { { "type", 6L }, { "amount", 2L } } };
			// Using the item answers with the reward, an ingredient sync that sets ingredient 1 to
			// 2, and an empty user inventory that removes the box.
			game.server.data["RES_V250_UseItem"] = new Dictionary<string, object> { { "usedItemId", 39L }, { "notify", new List<object> {
				new Dictionary<string, object> { { "type", "RES_RewardGatherNotify" }, { "itemId", 39L }, { "rewards", reward } },
				new Dictionary<string, object> { { "type", "RES_IngredientInvenSync" }, { "inventory", new Dictionary<string, object> { { "1", 2L } } } },
				new Dictionary<string, object> { { "type", "RES_UserInven" }, { "lstUserItem", new Dictionary<string, object>() } } } } };
			game.EnterLobby();
			game.Do("tap UI_Popup OnMessageButtonClicked");
			Assert.True(game.RunUntil(() => game.Shows(Popups + "MessagePopup")));
			game.Do("tap " + Popups + "MessagePopup OnTreasureBoxButtonClicked");
			string boxes = Popups + "TreasureBoxPopup/Boxes";
			Assert.True(game.RunUntil(() => Shown(game, boxes + "/TreasureBoxListItem/_labelRemainCount").Count == 5));
			// Five box kinds are listed; the held box is the last row.
			Assert.Equal(new[] { "\"x0\"", "\"x0\"", "\"x0\"", "\"x0\"", "\"x1\"" }, Shown(game, boxes + "/TreasureBoxListItem/_labelRemainCount"));

			// A box the player lacks does not open.
			UICamera.Tap(Rows(boxes)[0]);
			// The first row's box count is zero, so tapping it only shows the not-held dialog.
			Assert.True(DialogSays(game, "lb_treasurebox_nothave"));
			game.Do("tap UI_Popup/Dialog/OkStyle/OK");

			UICamera.Tap(Rows(boxes)[4]);
			string result = Popups + "TreasureBoxResultPopup";
			Assert.True(game.RunUntil(() => game.Shows(result + "/_labelReward \"Green leaf\"")));
			// The ingredient count comes from the sync notice's value of 2.
			Assert.Equal(2, LPGameData.instance.GetIngredientInfo(1).count);
			// The empty inventory notice drops the last row's count to zero.
			Assert.Equal("\"x0\"", Shown(game, boxes + "/TreasureBoxListItem/_labelRemainCount")[4]);

			// The box information: a box's rewards and the levels where boxes are found.
			game.Do("tap " + result + " OnClosePopupButtonClicked", "tap " + Popups + "TreasureBoxPopup/_btnGo");
			string info = Popups + "TreasureBoxInfoPopup";
			Assert.True(game.RunUntil(() => game.Shows(info + "/Levels/TreasureBoxLevelListItem/_labelLevel")));
			// The wood button switches the information to that box's rewards.
			game.Do("tap " + info + " OnWoodButtonClicked");
			Assert.True(game.RunUntil(() => Shown(game, info + "/Rewards/TreasureBoxRewardListItem/_imageRewards2").Count == 1));
			Assert.Equal(new[] { "\"2\"", "\"5\"" }, Shown(game, info + "/Levels/TreasureBoxLevelListItem/_labelLevel"));
			// The levels that hold materials have been asked for twice by this point.
			Assert.True(game.RunUntil(() => Sent(game, "REQ_SpecificIngredientContainsLevelIds") == 2));
		}
	}
}
