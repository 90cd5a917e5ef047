using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Puzzle play: a level opened from the lobby's map and started from its start popup,
// then played with drags on the board and taps on the HUD and the popups.
public class PuzzleTests
{
	// Item types: two taken into a level, and the in-game ones.
	const ushort AddMove = (ushort)ItemType.IT_ADDMOVE, Rainbow = (ushort)ItemType.IT_RAINBOW, Hammer = (ushort)ItemType.IT_HAMMER,
		Refresh = (ushort)ItemType.IT_REFRESH, FailMove = (ushort)ItemType.IT_FAILMOVE;

	internal const string LevelStartPopup = "UI_Popup/_anchor/LevelStartPopup";

	// The game in the lobby; then the level's button on the map and the start popup's play
	// button, which take it into the Stage scene.
	internal static GameSession Play(int level, Action<GameSession> before = null)
	{
		GameSession game = new GameSession("English");
		if (before != null) before(game);
		game.EnterLobby();
		Open(game, level);
		game.Do("tap " + LevelStartPopup + "/Play");
		Assert.True(game.RunUntil(Playing, 20f));
		return game;
	}

	// The game with the server's packs changed: each file named (a path under src/Packs) gets the
	// text that edit makes of it.
	internal static GameSession WithPacks(Dictionary<string, Func<string, string>> edits)
	{
		string packs = Path.Combine(Path.GetTempPath(), "packs-" + Guid.NewGuid().ToString("N"));
		string source = Path.Combine(AppContext.BaseDirectory, "Packs");
		foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
		{
			string to = Path.Combine(packs, Path.GetRelativePath(source, file));
			Directory.CreateDirectory(Path.GetDirectoryName(to));
			File.Copy(file, to);
		}
		foreach (KeyValuePair<string, Func<string, string>> edit in edits)
		{
			string file = Path.Combine(packs, edit.Key);
			File.WriteAllText(file, edit.Value(File.Exists(file) ? File.ReadAllText(file) : null));
		}
		Environment.SetEnvironmentVariable("GAME_PACKS", packs);
		try { return new GameSession("English"); }
		finally { Environment.SetEnvironmentVariable("GAME_PACKS", null); }
	}

	internal static void Open(GameSession game, int level)
	{
		game.Do("tap UI_HLobby/StageController/Chapters/HorizontalStage/_buttonTrans/HorizontalLevel" + (level > 1 ? "#" + (level - 1) : "") + " OnButtonClickedLevel");
		// The popup is up once it takes taps again (the lobby's input comes back after its items
		// are set).
		Assert.True(game.RunUntil(() => game.Shows(LevelStartPopup + "/_level \"" + level + "\"") && !NewLobbyControl.instance.blockInput));
	}

	// A response's values as the server gives them, for a test to change.
	internal static Dictionary<string, object> Answer(GameSession game, string response)
	{
		object values;
		if (!game.server.data.TryGetValue(response, out values)) game.server.data[response] = values = new Dictionary<string, object>();
		return (Dictionary<string, object>)values;
	}

	// One move to play (the server's data puts five more moves on sale for 9 rubies).
	internal static void OneMove(GameSession game)
	{
		Answer(game, "RES_V180_LevelStart")["turnCount"] = 1;
	}

	internal static Stage stage { get { return StageControl.instance._stage; } }

	internal static bool Playing()
	{
		return StageControl.instance != null && stage.inputEnabled && !stage.HasEvent() && GameUIControl.instance._pauseButton.controlIsEnabled;
	}

	internal static bool Settled()
	{
		return !stage.HasEvent() && Jewel.readyCount == 0 && !stage.HasJewelsToBreak();
	}

	internal static string At(BaseHold cell)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(cell.transform.position);
		return (int)p.x + " " + (int)p.y;
	}

	// Two neighbours the player can swap, whose swap lines pieces up or not (with a mover: the mover's own move lines up).
	internal static Jewel[] Swap(bool matching, Func<Jewel, bool> mover = null)
	{
		foreach (Jewel a in stage.CollectJewels())
			foreach (Jewel b in stage.CollectJewels())
			{
				if (!a.IsNeighbor(b) || !a.IsMovable || !b.IsMovable || a.IsHyper || b.IsHyper || a.basehold.hasWall(b.basehold)) continue;
				bool moves = stage.HasMatch(b.basehold, new BaseHoldSequence(), new List<BaseHold> { a.basehold }, a.category);
				bool lines = moves || stage.HasMatch(a.basehold, new BaseHoldSequence(), new List<BaseHold> { b.basehold }, b.category);
				if (lines == matching && (mover == null || mover(a) && moves)) return new[] { a, b };
			}
		return null;
	}

	// Drags the one piece onto the other and waits for the board to settle.
	internal static void Drag(GameSession game, Jewel[] pair)
	{
		game.Do("drag " + At(pair[0].basehold) + " " + At(pair[1].basehold));
		game.RunUntil(Settled, 15f);
	}

	// A move's cascade can now and then clear the level's whole mission and end the level: a test
	// that needs the level to go on puts it out of reach.
	internal static void OutOfReach()
	{
		Scoreboard.instance.SetMission(new List<object> { new Dictionary<string, object> { { "threshold", 999 }, { "category", "Yellow" } } });
	}

	internal static void MakeAMatch(GameSession game)
	{
		Drag(game, Swap(true));
	}

	// The level comes from its level data onto a board of pooled pieces, with its
	// background and mission HUD; a swap that lines up three clears them, the pieces fall and the
	// board refills, and the mission counts down; a swap that matches nothing goes back.
	[Fact]
	public void ALevelLoadsFromItsDataAndSwapsMatchRefillAndRollBack()
	{
		using (GameSession game = Play(3))
		{
			Assert.Equal(20, StageControl.instance.turn);
			Assert.True(game.Shows("UI_Stage/Bg_2(Clone)/_turn \"20\""));
			Assert.True(game.Shows("Bg_2(Clone)/MissionBlock/BlockItem/_text \"15\""));
			List<BaseHold> cells = stage.baseholds.SelectMany(column => column).Where(cell => cell.isMap).ToList();
			Assert.All(cells, cell => Assert.Equal("Jewel", cell.jewel.name));

			OutOfReach();
			Drag(game, Swap(true, j => j.category == Category.Yellow));
			Assert.Equal(19, StageControl.instance.turn);
			Assert.True(Scoreboard.instance.score >= 60);
			Assert.True(game.RunUntil(() => cells.All(cell => cell.jewel != null)));
			int yellows = Scoreboard.instance.GetMissionInfo((int)Category.Yellow);
			Assert.True(yellows <= 996);
			Assert.True(game.Shows("Bg_2(Clone)/MissionBlock/BlockItem/_text \"" + yellows + "\""));
			Assert.True(game.Shows("UI_Stage/Bg_2(Clone)/_turn \"19\""));
			Assert.True(game.Shows("UI_Stage/Bg_2(Clone)/_scorePack/_score \"" + Scoreboard.instance.score.ToString("n0") + "\""));

			Jewel[] pair = Swap(false);
			BaseHold from = pair[0].basehold;
			Drag(game, pair);
			Assert.Same(pair[0], from.jewel);
			Assert.Equal(19, StageControl.instance.turn);
		}
	}

	// The items chosen in the start popup are charged with the heart and go on the board
	// after the mission popup, then level 2's free item is offered; Pebble, drawn for rubies and
	// equipped from the minimon list, has a skill (every second move, three more moves) that
	// charges as moves pass and then goes off.
	[Fact]
	public void TheItemsTakenTheFreeItemAndTheMinimonSkillGoOnTheBoard()
	{
		using (GameSession game = new GameSession("English"))
		{
			const string gacha = "UI_Popup/_anchor/MinimonGachaPopup", list = "UI_Popup/_anchor/MinimonListPopup";
			game.EnterLobby();
			game.Do("tap UI_Popup OnButtonGachaClicked");
			Assert.True(game.RunUntil(() => game.Shows(gacha + "/_labelSingleRubyCost \"X10\"")));
			game.Do("tap " + gacha + " OnButtonSingleRuby");
			Assert.True(game.RunUntil(() => game.Shows(gacha + "/_labelNames0 \"Pebble\"")));
			Assert.True(game.Shows(gacha + "/_labelSkillDescs0 \"Gives Moves +3 every 2 moves\""));
			game.Do("tap " + gacha + " OnClosePopupButtonClicked", "tap " + gacha + " OnClosePopupButtonClicked", "tap UI_Popup OnMinimonButtonClicked");
			Assert.True(game.RunUntil(() => game.Shows(list + "/Minimons/MinimonListItem/_labelName \"Pebble\"")));
			game.Do("tap " + list + "/Minimons/MinimonListItem");
			Assert.True(game.RunUntil(() => game.Shows("MinimonMoreDetailPopup/_labelEquipButton")));
			game.Do("tap UI_Popup/_anchor/MinimonMoreDetailPopup OnButtonEquipClicked");
			Assert.True(game.RunUntil(() => LPGameData.instance.GetMinimon(5).bEquip && Player.Find("UI_Popup/_anchor/MinimonMoreDetailPopup") == null));
			game.Do("tap " + list + " OnClosePopupButtonClicked");
			Assert.True(game.RunUntil(() => Player.Find(list) == null));
			Open(game, 2);
			game.Do("tap " + LevelStartPopup + "/Item0", "tap " + LevelStartPopup + "/Item1", "tap " + LevelStartPopup + "/Play");

			Assert.True(game.RunUntil(() => game.Shows("MissionPopup/")));
			Assert.Contains("REQ_V1_PlayChargeHeartAndItem", game.server.received);
			Assert.True(game.RunUntil(() => game.Shows("FreeEquipmentPopup/_labelDesc")));
			Assert.True(StageControl.instance._isCharged);
			Assert.Equal(new ushort[] { AddMove, Rainbow }, LPCommon.instance.startGameInfo.lstEquipItems);
			Assert.Single(stage.CollectJewels(), j => j.hyperCategory == HyperCategory.I);
			game.Do("tap UI_Popup/_anchor/FreeEquipmentPopup/_button");
			Assert.True(game.RunUntil(() => Playing() && StageControl.instance.turn == 36));

			MakeAMatch(game);
			Assert.Equal(35, StageControl.instance.turn);
			MakeAMatch(game);
			Assert.True(game.RunUntil(() => StageControl.instance.turn == 37, 5f));
		}
	}

	const string ContinuePopup = "UI_Popup/_anchor/ContinuePopup";

	// The last request of that kind the server got.
	internal static T Sent<T>(GameSession game) where T : XDR.IMessage
	{
		lock (game.server.received) return game.server.requests.OfType<T>().Last();
	}

	// The button takes taps (its popup's effects are over).
	internal static bool Ready(string path)
	{
		GameObject button = Player.Find(path);
		return button != null && button.GetComponent<UIButton>().isEnabled;
	}

	internal static bool InTheLobby()
	{
		return LPCommon._curScene == "NewLobby" && StageControl.instance == null && NewLobbyControl.instance != null && NewLobbyControl.instance.isAllReady;
	}

	// Out of moves the continue popup offers five more for rubies; stopping offers the ruby
	// sale first, and closing that fails the level: the result goes to the server with the score,
	// the result popup shows the fail, and its close goes back to the lobby.
	[Fact]
	public void OutOfMovesStoppingAfterTheRubySaleFailsTheLevel()
	{
		using (GameSession game = Play(3, OneMove))
		{
			OutOfReach();
			MakeAMatch(game);
			Assert.True(game.RunUntil(() => game.Shows(ContinuePopup + "/_itemPrice \"9\"")));
			Assert.True(game.Shows(ContinuePopup + "/_rubyCnt \"25\""));
			game.Do("tap " + ContinuePopup + "/_buttonStop");
			Assert.True(game.RunUntil(() => game.Shows("UI_Popup/_anchor/RubySalePopup/Close")));
			Assert.Contains("REQ_RubyPromotionPopup", game.server.received);
			game.Do("wait 1", "tap UI_Popup/_anchor/RubySalePopup/Close", "tap UI_Popup/Dialog/OkStyle/OK");

			Assert.True(game.RunUntil(() => game.Shows("LevelResultPopup/_heartBreak [failheart00]")));
			REQ_V250_PlayLevelResult sent = Sent<REQ_V250_PlayLevelResult>(game);
			Assert.False(sent.isComplete);
			Assert.Equal((uint)Scoreboard.instance.score, sent.score);
			Assert.Equal(3u, sent.levelId);
			Assert.True(game.RunUntil(() => Ready("UI_Popup/_anchor/LevelResultPopup/_closeButton")));
			game.Do("tap UI_Popup/_anchor/LevelResultPopup/_closeButton");
			Assert.True(game.RunUntil(InTheLobby));
		}
	}

	const string PausePopup = "UI_Popup/_anchor/PausePopup";

	// Out of moves, five more moves bought with rubies through the server; then the pause
	// popup: play resumes, a retry gives up and opens the level's start popup again, and giving up
	// goes back to the lobby.
	[Fact]
	public void RubiesBuyMoreMovesAndThePausePopupResumesRetriesAndGivesUp()
	{
		using (GameSession game = Play(3, OneMove))
		{
			OutOfReach();
			MakeAMatch(game);
			Assert.True(game.RunUntil(() => game.Shows(ContinuePopup + "/_itemPrice \"9\"")));
			game.Do("wait 1", "tap " + ContinuePopup + "/_buttonContinue", "tap UI_Popup/Dialog/YesNoStyle/Yes");
			Assert.True(game.RunUntil(() => Playing() && StageControl.instance.turn == 5));
			Assert.Equal(FailMove, Sent<REQ_V130_GetGameGoodsListByItemType>(game).itemType);
			Assert.Equal(801u, Sent<REQ_V130_BuyGameItemGoods>(game).goodsNo);
			Assert.Equal(16, LPCommon.instance.ruby);
			Assert.True(game.RunUntil(() => !game.Shows(ContinuePopup) && Playing()));

			game.Do("tap UI_Stage/_pauseButton");
			Assert.True(game.RunUntil(() => game.Shows(PausePopup + "/Continue")));
			game.Do("wait 1", "tap " + PausePopup + "/Continue");
			Assert.True(game.RunUntil(() => !game.Shows(PausePopup) && Playing()));

			game.Do("tap UI_Stage/_pauseButton", "wait 1", "tap " + PausePopup + "/Restart");
			Assert.True(game.RunUntil(() => game.Shows(LevelStartPopup + "/_level \"3\"")));
			Assert.Contains("REQ_V200_GiveUp", game.server.received);
			Assert.Equal(3, Sent<REQ_V200_GiveUp>(game).levelNo);
			game.Do("wait 1", "tap " + LevelStartPopup + "/Play");
			Assert.True(game.RunUntil(() => Playing() && StageControl.instance.turn == 1 && Scoreboard.instance.score == 0, 20f));

			game.Do("tap UI_Stage/_pauseButton", "wait 1", "tap " + PausePopup + "/Exit");
			Assert.True(game.RunUntil(InTheLobby));
			Assert.Equal(2, game.server.received.Count(name => name == "REQ_V200_GiveUp"));
		}
	}
}
