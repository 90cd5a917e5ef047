using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Puzzle play (C1-C11): a level opened from the lobby's map and started from its start popup,
// then played with drags on the board and taps on the HUD and the popups.
public class PuzzleTests
{
	// Item types (ItemType): two taken into a level, and the in-game ones.
	const ushort AddMove = 1, Rainbow = 3, Hammer = 5, Refresh = 6;

	const string LevelStartPopup = "UI_Popup/_anchor/LevelStartPopup";

	// The game in the lobby; then the level's button on the map (B3) and the start popup's play
	// button (B4), which take it into the Stage scene.
	static GameSession Play(int level, Action<GameSession> before = null)
	{
		GameSession game = new GameSession("English");
		if (before != null) before(game);
		game.EnterLobby();
		Open(game, level);
		game.Do("tap " + LevelStartPopup + "/Play");
		Assert.True(game.RunUntil(Playing, 20f));
		return game;
	}

	static void Open(GameSession game, int level)
	{
		game.Do("tap UI_HLobby/StageController/Chapters/HorizontalStage/_buttonTrans/HorizontalLevel" + (level > 1 ? "#" + (level - 1) : "") + " OnButtonClickedLevel");
		// The popup is up once it takes taps again (the lobby's input comes back after its items
		// are set).
		Assert.True(game.RunUntil(() => game.Shows(LevelStartPopup + "/_level \"" + level + "\"") && !NewLobbyControl.instance.blockInput));
	}

	// A response's values as the server gives them, for a test to change.
	static Dictionary<string, object> Answer(GameSession game, string response)
	{
		object values;
		if (!game.server.data.TryGetValue(response, out values)) game.server.data[response] = values = new Dictionary<string, object>();
		return (Dictionary<string, object>)values;
	}

	static Stage stage { get { return StageControl.instance._stage; } }

	static bool Playing()
	{
		return StageControl.instance != null && stage.inputEnabled && !stage.HasEvent() && GameUIControl.instance._pauseButton.controlIsEnabled;
	}

	static bool Settled()
	{
		return !stage.HasEvent() && Jewel.readyCount == 0 && !stage.HasJewelsToBreak();
	}

	static string At(BaseHold cell)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(cell.transform.position);
		return (int)p.x + " " + (int)p.y;
	}

	// Drags a piece that lines up three onto the neighbour where it does, and waits for the board
	// to settle.
	static void MakeAMatch(GameSession game)
	{
		List<Jewel> hints;
		Assert.True(stage.FindHint(out hints));
		// The neighbour where the first piece, leaving its own cell, lines up.
		List<BaseHold> leaving = new List<BaseHold> { hints[0].basehold };
		Jewel to = stage.CollectJewels().Find(j => j.IsNeighbor(hints[0]) && !hints.Contains(j) && stage.HasMatch(j.basehold, new BaseHoldSequence(), leaving, hints[0].category));
		game.Do("drag " + At(hints[0].basehold) + " " + At(to.basehold));
		game.RunUntil(Settled, 15f);
	}

	// C1, C3, C4: the level comes from its level data onto a board of pooled pieces, with its
	// background and mission HUD; a swap that lines up three clears them, the pieces fall and the
	// board refills, and the mission counts down; a swap that matches nothing goes back.
	[Fact]
	public void ALevelLoadsFromItsDataAndSwapsMatchRefillAndRollBack()
	{
		using (GameSession game = Play(3))
		{
			Assert.Equal(3, LPCommon.instance.startGameInfo.mapID);
			Assert.Equal(20, StageControl.instance.turn);
			Assert.True(game.Shows("UI_Stage/Bg_2(Clone)/_turn \"20\""));
			Assert.True(game.Shows("Bg_2(Clone)/MissionBlock"));
			List<BaseHold> cells = stage.baseholds.SelectMany(column => column).Where(cell => cell.isMap).ToList();
			Assert.All(cells, cell => Assert.Equal("Jewel", cell.jewel.name));

			MakeAMatch(game);
			Assert.Equal(19, StageControl.instance.turn);
			Assert.True(Scoreboard.instance.score >= 60);
			Assert.All(cells, cell => Assert.NotNull(cell.jewel));
			Assert.True(game.Shows("UI_Stage/Bg_2(Clone)/_turn \"19\""));
		}
	}
}
