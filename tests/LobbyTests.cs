using System.Collections.Generic;
using MiniJSON;
using UnityEngine;
using Xunit;

// The lobby and its world map.
public class LobbyTests
{
	const string Chapter = "UI_HLobby/StageController/Chapters/HorizontalStage";

	// A level's button on its chapter of the map, where the levels (up to ten) lie in order.
	static string Level(int level, string chapter = Chapter) { return chapter + "/_buttonTrans/HorizontalLevel" + (level % 10 == 1 ? "" : "#" + (level - 1) % 10); }

	static string Shown(string path) { return Player.Find(path) == null ? null : Player.Find(path).GetComponent<UILabel>().text; }

	// Sets values of a response in the server's data, or of a notice that comes with it.
	static void Answer(GameSession game, string response, string values, string notice = null)
	{
		Dictionary<string, object> answer = (Dictionary<string, object>)game.server.data[response];
		// A notice's values go into each notice of its type (a data file may add one).
		List<object> answers = notice == null ? new List<object> { answer }
			: ((List<object>)answer["notify"]).FindAll(n => (string)((Dictionary<string, object>)n)["type"] == notice);
		foreach (Dictionary<string, object> each in answers)
			foreach (KeyValuePair<string, object> pair in (Dictionary<string, object>)Json.Deserialize(values)) each[pair.Key] = pair.Value;
	}

	[Fact]
	public void TheMapShowsProgressAndFriendsAndADragMovesTheRoad()
	{
		using (GameSession game = new GameSession("English"))
		{
			game.EnterLobby();
			Assert.True(game.Shows(Chapter + "/_title \"Meadow Road\""));
			// Played levels show their medal and number, the next one is open, the rest locked.
			Assert.Equal("1", Shown(Level(1) + "/_btn/_goldLabel"));
			Assert.True(game.Shows(Level(1) + "/_btn/_grade [map_num_bg_medal1]"));
			Assert.Equal("2", Shown(Level(2) + "/_btn/_silverLabel"));
			Assert.Equal("3", Shown(Level(3) + "/_btn/_whiteLabel"));
			Assert.True(Player.Find(Level(3) + "/_btn").GetComponent<UIButton>().isEnabled);
			Assert.Equal("4", Shown(Level(4) + "/_btn/_brownLabel"));
			Assert.False(Player.Find(Level(4) + "/_btn").GetComponent<UIButton>().isEnabled);
			// The player's photo is on the current level; a friend's photo comes from the server.
			Assert.True(game.Shows(Level(3) + "/_photoBox/HorizontalPhoto/_frame <_myFrame>"));
			UITexture brown = Player.Find(Level(2) + "/_photoBox/HorizontalPhoto/_photo").GetComponent<UITexture>();
			Assert.True(game.RunUntil(() => brown.mainTexture.width == 40));

			// A drag to the left brings the next chapter; one to the right brings the first back.
			game.Do("drag 500 500 100 500");
			Assert.True(game.RunUntil(() => game.Shows(Chapter + "#1/_title \"Coming soon\" @320,")));
			Assert.Equal(1, HorizontalStageController.instance.GetCurrentIndex());
			Assert.True(game.RunUntil(() => !game.Shows(Level(3) + "/_btn")));
			game.Do("drag 100 500 500 500");
			Assert.True(game.RunUntil(() => game.Shows(Level(3) + "/_btn")));
			Assert.Equal(0, HorizontalStageController.instance.GetCurrentIndex());
		}
	}

	[Fact]
	public void ProgressDecidesTheMedalsTheOpenLevelsAndTheBonusLevel()
	{
		using (GameSession game = new GameSession("English"))
		{
			Answer(game, "RES_V210_LobbyInfo", "{ \"currentLevelId\": 5, \"levelPlayInfo\": { \"1\": { \"nLevel\": 1, \"nMedals\": 1 }, "
				+ "\"2\": { \"nLevel\": 2, \"nMedals\": 3 }, \"3\": { \"nLevel\": 3, \"nMedals\": 3 }, \"4\": { \"nLevel\": 4, \"nMedals\": 3 } } }");
			game.EnterLobby();
			Assert.Equal("1", Shown(Level(1) + "/_btn/_bronzeLabel"));
			Assert.True(game.Shows(Level(1) + "/_btn/_grade [map_num_bg_medal3]"));
			Assert.True(Player.Find(Level(5) + "/_btn").GetComponent<UIButton>().isEnabled);
			Assert.False(Player.Find(Level(6) + "/_btn").GetComponent<UIButton>().isEnabled);
			// Not all gold: the bonus road is dotted, and its button asks for the chapter's reward.
			Assert.True(game.Shows(Chapter + "/_buttonTrans/HorizontalBonus/_btn/_sprite [bonus_button]"));
			Assert.True(game.Shows("HorizontalBonus/_dotAnchor/_dot0"));
		}
		using (GameSession game = new GameSession("English", extra: "progress"))
		{
			// All gold (the extra data's progress): back on chapter 1, the bonus road is open and its
			// button plays the bonus level.
			game.EnterLobby();
			game.Do("drag 100 500 500 500");
			Assert.True(game.RunUntil(() => game.Shows(Level(3) + "/_btn")));
			Assert.True(game.Shows(Chapter + "/_buttonTrans/HorizontalBonus/_btn/_sprite [bonus_button_open]"));
			Assert.False(game.Shows("HorizontalBonus/_dotAnchor"));
			game.Do("tap " + Chapter + "/_buttonTrans/HorizontalBonus/_btn");
			Assert.True(game.RunUntil(() => game.server.received.Contains("REQ_V120_PlayBonusLevelMain")));
			Assert.True(game.RunUntil(() => LobbyUIControl.instance._popupMgr.isLevelStartPopupShown && !NewLobbyControl.instance.blockInput));
			Assert.Equal(GameMode.Bonus, LobbyUIControl.instance._popupMgr.levelStartPopup.mode);
		}
	}

	[Fact]
	public void TheSideListJumpsToAChapterButNotWhileARequestIsPending()
	{
		using (GameSession game = new GameSession("English"))
		{
			game.EnterLobby();
			// Closing the notice asks for the event info: while that is on its way, the list stays shut.
			game.Do("tap UI_Popup/_anchor/NoticePopup/Close", "tap UI_HLobby/SideMapButton");
			Assert.False(game.Shows("_sideMapVeiw/Close"));
			Assert.True(game.RunUntil(() => game.server.received.Contains("REQ_DailyPopType") && !NetworkController.isWaitingForResponse));
			game.Do("tap UI_HLobby/SideMapButton");
			Assert.True(game.RunUntil(() => game.Shows("SideMapListItem#1/_medalCount \"1/10\"")));
			game.Do("wait 1", "tap UI_HLobby/SideMap/_sideMapVeiw/ChapterList/SideMapListItem/Button");
			Assert.True(game.RunUntil(() => HorizontalStageController.instance.GetCurrentIndex() == 1));
			Assert.True(game.RunUntil(() => game.Shows(Chapter + "#1/_title \"Coming soon\" @320,")));
		}
	}

	[Fact]
	public void ALevelOpensItsStartPopupAndPlayLoadsTheStage()
	{
		using (GameSession game = new GameSession("English"))
		{
			game.EnterLobby();
			const string popup = "UI_Popup/_anchor/LevelStartPopup/";
			// Level 1 runs the first tutorial: only its first item may be taken, the others are greyed.
			game.Do("tap " + Level(1) + "/_btn");
			Assert.True(game.RunUntil(() => LobbyUIControl.instance._popupMgr.isLevelStartPopupShown && !NewLobbyControl.instance.blockInput));
			for (int i = 0; i < 3; i++)
			{
				Assert.Equal(i == 0, Player.Find(popup + "Item" + i).GetComponent<UIButton>().isEnabled);
				Assert.True(game.Shows(popup + "Item" + i + "/Sprite [level_item_0" + (i + 1) + (i == 0 ? "]" : "_inactive]")));
			}
			game.Do("tap UI_Popup/_anchor/LevelStartPopup OnCloseButtonClicked");
			Assert.True(game.RunUntil(() => !LobbyUIControl.instance._popupMgr.isLevelStartPopupShown && !NewLobbyControl.instance.blockInput));

			game.Do("tap " + Level(3) + "/_btn");
			Assert.True(game.RunUntil(() => LobbyUIControl.instance._popupMgr.isLevelStartPopupShown && !NewLobbyControl.instance.blockInput));
			Assert.Contains("REQ_PlayLevelMain", game.server.received);
			// The level's goal, the friends' scores and the item slots with their counts.
			Assert.Equal("3", Shown(popup + "_level"));
			Assert.Equal(Localization.Get("lobby_mission_clear_block"), Shown(popup + "_conditions/_clearBlock"));
			Assert.Equal("15", Shown(popup + "_conditions/_clearBlock/_normalBlock0/count"));
			Assert.True(game.Shows(popup + "_grid/LevelRankingListItem/_score \"5,200\""));
			Assert.True(game.Shows(popup + "_grid/LevelRankingListItem#1/_medal [medal_2]"));
			Assert.Equal("1", Shown(popup + "_InventoryCnt0"));
			Assert.Equal("0", Shown(popup + "_InventoryCnt2"));
			// Without a tutorial, on a level that allows items, every item may be taken.
			for (int i = 0; i < 3; i++)
			{
				Assert.True(Player.Find(popup + "Item" + i).GetComponent<UIButton>().isEnabled);
				Assert.True(game.Shows(popup + "Item" + i + "/Sprite [level_item_0" + (i + 1) + "]"));
			}

			// An item chosen, then play: the level starts with it in the Stage scene.
			game.Do("tap " + popup + "Item0", "tap " + popup + "Play");
			Assert.True(game.RunUntil(() => StageControl.instance != null));
			Assert.Contains("REQ_V180_LevelStart", game.server.received);
			Assert.Equal(3, LPCommon.instance.startGameInfo.mapID);
			Assert.Equal(new ushort[] { 1 }, LPCommon.instance.startGameInfo.lstEquipItems);
		}
	}

	[Fact]
	public void PlayWithoutHeartsOpensTheHeartShop()
	{
		using (GameSession game = new GameSession("English"))
		{
			game.server.data["RES_V180_LevelStart"] = Json.Deserialize("{ \"resultCode\": " + (long)TALRIREX_ERROR_CODE.ERR_NOT_ENOUGH_HEART + " }");
			game.EnterLobby();
			game.Do("tap " + Level(2) + "/_btn");
			Assert.True(game.RunUntil(() => LobbyUIControl.instance._popupMgr.isLevelStartPopupShown && !NewLobbyControl.instance.blockInput));
			game.Do("tap UI_Popup/_anchor/LevelStartPopup/Play");
			Assert.True(game.RunUntil(() => LobbyUIControl.instance._popupMgr.isHeartShopPopupShown));
			Assert.Contains("REQ_V190_HeartGoodsList", game.server.received);
			Assert.Null(StageControl.instance);
		}
	}

	[Fact]
	public void AChapterGateOpensForRubiesButNotWithTooFewFriendCoins()
	{
		using (GameSession game = new GameSession("English", extra: "progress"))
		{
			// The extra data's progress: chapter 1 done, chapter 2 reached but locked, 50 friend coins
			// where it costs 90.
			game.EnterLobby();
			const string chapter = Chapter + "#1";
			Assert.True(game.Shows(chapter + "/_title \"Berry Hills\" @320,"));
			Assert.True(game.Shows(chapter + "/_buttonTrans/HorizontalGate/_btn/_sprite [gatea]"));
			Assert.False(Player.Find(Level(11, chapter) + "/_btn").GetComponent<UIButton>().isEnabled);

			game.Do("tap " + chapter + "/_buttonTrans/HorizontalGate/_btn");
			Assert.True(game.RunUntil(() => NewLobbyControl.instance.isChapterPopupShown));
			Assert.Equal("9", Shown("UI_HLobby/ChapterPopup/_ruby"));
			Assert.Equal("90", Shown("UI_HLobby/ChapterPopup/_coin"));
			game.Do("wait 0.6", "tap UI_HLobby/ChapterPopup/_coinButton", "tap UI_Popup/Dialog/OkStyle/OK");
			Assert.Equal(Localization.Get("lobby_shortage_of_coin"), LPCommonDialog.instance._message.text);
			Assert.DoesNotContain("REQ_StageOpen", game.server.received);

			game.Do("tap UI_Popup/Dialog/OkStyle/OK", "tap UI_HLobby/ChapterPopup/_rubyButton", "tap UI_Popup/Dialog/OkStyle/OK");
			Assert.True(game.RunUntil(() => game.Shows("UI_Popup/Dialog/_message \"" + Localization.Get("lobby_open_stage"))));
			Assert.Contains("REQ_StageOpen", game.server.received);
			// The gate opens and the road leads on to the chapter's first level.
			game.Do("tap UI_Popup/Dialog/OkStyle/OK");
			Assert.True(game.RunUntil(() => game.Shows(Level(11, chapter) + "/HorizontalMedalEffect")));
			Assert.True(game.RunUntil(() => game.server.received.Contains("REQ_PlayLevelMain")));
			Assert.True(game.Shows(chapter + "/_buttonTrans/HorizontalGate/_btn/_sprite [gateb]"));
			Assert.False(HorizontalStageController.instance.IsLocked(1));
		}
	}

	[Fact]
	public void TheBonusButtonOfAChapterNotAllGoldGivesItsReward()
	{
		using (GameSession game = new GameSession("English"))
		{
			game.EnterLobby();
			game.Do("tap " + Chapter + "/_buttonTrans/HorizontalBonus/_btn");
			Assert.True(game.RunUntil(() => game.Shows("UI_Popup/_anchor/BonusLevelPopup/_labelReward \"3\"")));
			Assert.Contains("REQ_V120_PlayBonusLevelReward", game.server.received);
			Assert.True(NewLobbyControl.instance.blockInput);
			game.Do("tap UI_Popup/_anchor/BonusLevelPopup/OK");
			Assert.True(game.RunUntil(() => !NewLobbyControl.instance.blockInput));
			Assert.False(game.Shows("BonusLevelPopup/_labelReward"));
		}
	}

	[Fact]
	public void AFriendsPhotoOpensTheProfileAndTheFriendsMinimons()
	{
		using (GameSession game = new GameSession("English"))
		{
			game.EnterLobby();
			game.Do("tap " + Level(2) + "/_photoBox");
			Assert.True(game.RunUntil(() => LobbyUIControl.instance._popupMgr.isMinimonDetailPopupShown));
			Assert.Contains("REQ_V230_LobbyProfileDetailInfo", game.server.received);
			Assert.Equal("u0000000000000000000000000brown", LobbyUIControl.instance._popupMgr.minimonDetailPopup._mid);
			Assert.True(game.Shows("MinimonDetailPopup/_goA/_lstSpriteMinimon <m_001_Normal>"));
			// The friend's photo, through the server.
			UITexture photo = Player.Find("UI_Popup/_anchor/MinimonDetailPopup/_photo").GetComponent<UITexture>();
			Assert.True(game.RunUntil(() => photo.mainTexture != null && photo.mainTexture.width == 40));

			game.Do("wait 0.5", "tap UI_Popup/_anchor/MinimonDetailPopup/_goA/ButtonA");
			Assert.True(game.RunUntil(() => game.Shows("FriendMinimonListPopup/_dragPanel/FriendMinimonListItem/_minimon <m_004_Normal>")));
			Assert.Contains("REQ_V230_LobbyMinimonDetailInfo", game.server.received);
		}
	}

	[Fact]
	public void TheHudShowsHeartsWithTheirRefillMailAndTheEventButtonsOfTheStatus()
	{
		using (GameSession game = new GameSession("English"))
		{
			Answer(game, "RES_V210_LobbyInfo", "{ \"heartRemainSecs\": 2, \"moveBuffRemainMills\": 90000 }", "RES_V310_AssetSync");
			Answer(game, "RES_V310_AssetSync", "{ \"heart\": 5, \"heartRemainSecs\": 0, \"moveBuffRemainMills\": 90000 }");
			Answer(game, "RES_V210_LobbyInfo", "{ \"eventStatus\": { \"LUCKY_BAG\": \"{\\\"begin\\\": 1, \\\"end\\\": 4102444800000}\" } }", "RES_V170_EventDataSync");
			game.EnterLobby();
			Assert.True(game.Shows("UI_Popup/_mailCnt0 \"2\""));
			// Only the ongoing event has its button, and it tags the ruby shop.
			Assert.True(game.Shows("UI_HLobby/_luckybagButton"));
			Assert.False(game.Shows("UI_HLobby/_christmasButton"));
			Assert.True(game.Shows("UI_Popup/_rubyEventImage [event_tag]"));
			Assert.True(game.Shows("UI_HLobby/_buffUI/_time \"00:01:"));

			// The heart timer runs out: the server's count comes, and the hearts are full.
			Assert.True(game.RunUntil(() => Shown("UI_Popup/_heartCnt") == "5"));
			Assert.Contains("REQ_V310_AssetSync", game.server.received);
			Assert.True(game.Shows("UI_Popup/_heartFull"));
			Assert.False(game.Shows("UI_Popup/_heartTime"));
		}
	}

	[Fact]
	public void TheTopBarAndTheGachaPopupShowTheBalancesAsTheyChange()
	{
		using (GameSession game = new GameSession("English"))
		{
			game.EnterLobby();
			Assert.True(game.RunUntil(() => Shown("UI_Popup/_friendCoin0") == "150"));
			Assert.Equal("25", Shown("UI_Popup/_ruby"));

			// A friend-coin draw of 100 leaves 50, on the popup and on the top bar.
			game.Do("tap UI_Popup OnButtonGachaClicked");
			string gacha = "UI_Popup/_anchor/MinimonGachaPopup";
			Assert.True(game.RunUntil(() => game.Shows(gacha + "/_labelCoinCost \"X100\"")));
			game.Do("tap " + gacha + " OnButtonFriendCoin");
			Assert.True(game.RunUntil(() => Shown(gacha + "/_labelCoin") == "50"));
			Assert.True(game.RunUntil(() => Shown("UI_Popup/_friendCoin7") == "50"));
		}
	}

	[Fact]
	public void TheStartUpChainShowsTheNoticeThenEventInfoThenTheDailyPopupOncePerDay()
	{
		using (GameSession game = new GameSession("English"))
		{
			game.server.data["RES_DailyPopType"] = Json.Deserialize("{ \"lstPopupType\": [4] }");
			game.EnterLobby();
			UITexture image = Player.Find("UI_Popup/_anchor/NoticePopup/_noticImg").GetComponent<UITexture>();
			Assert.True(game.RunUntil(() => image.mainTexture != null && image.mainTexture.width == 1));
			Assert.DoesNotContain("REQ_DailyPopType", game.server.received);

			game.Do("tap UI_Popup/_anchor/NoticePopup/Close");
			// No event info today: the day's popup, the oven, comes next.
			Assert.True(game.RunUntil(() => game.server.received.Contains("REQ_V120_TreasureBoxOpenEnableInfo")));
			List<string> sent = game.server.received;
			Assert.True(sent.IndexOf("REQ_NoticeInfoList") < sent.IndexOf("REQ_DailyPopType"));
			Assert.Equal("PT_GAMEOVEN", PlayerPrefs.GetString("DailyPopup"));

			// Asked again the same day, the oven is not shown twice.
			LPPopupController.instance.RequestDailyEvent();
			game.RunUntil(() => sent.FindAll(r => r == "REQ_DailyPopType").Count == 2 && !NetworkController.isWaitingForResponse);
			Assert.Single(sent.FindAll(r => r == "REQ_V120_TreasureBoxOpenEnableInfo"));

			// A list of several, none of them the one shown: only the first, the ranking, is shown and kept.
			game.server.data["RES_DailyPopType"] = Json.Deserialize("{ \"lstPopupType\": [1, 3] }");
			LPPopupController.instance.RequestDailyEvent();
			Assert.True(game.RunUntil(() => sent.Contains("REQ_FriendRanking") && !NetworkController.isWaitingForResponse));
			Assert.Equal("PT_RANKING", PlayerPrefs.GetString("DailyPopup"));
			Assert.DoesNotContain("REQ_GetSentPresentFriends", sent);
		}
	}
}
