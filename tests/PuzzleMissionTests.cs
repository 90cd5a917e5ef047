using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Missions and scoring: a level's mission counts down in the HUD as the player plays, and
// once it is reached the level clears and its result goes to the server and the result popup.
public class PuzzleMissionTests
{
	const string Maps = "map.mul/AssetBundles/MapData/LPMapFiles.prefab/_maps/";

	// Two neighbours whose swap lines up three or more of the colour.
	static Jewel[] Lines(Category colour)
	{
		Stage stage = PuzzleTests.stage;
		foreach (Jewel a in stage.CollectJewels())
			foreach (Jewel b in stage.CollectJewels())
				if (a.category == colour && a.IsNeighbor(b) && a.IsMovable && b.IsMovable && !a.IsHyper && !b.IsHyper && !a.basehold.hasWall(b.basehold) &&
					stage.HasMatch(b.basehold, new BaseHoldSequence(), new List<BaseHold> { a.basehold }, colour))
					return new[] { a, b };
		return null;
	}

	// Colour Hunt (level 3) asking for three yellows only, with one move: the yellow match reaches
	// it on the last move, so the clear goes out without party time.
	[Fact]
	public void ReachingTheMissionClearsTheLevelWithItsScore()
	{
		using (GameSession game = PuzzleTests.WithPacks(new Dictionary<string, Func<string, string>>
		{
			{ Maps + "mapdata_3.txt", text => text.Replace("{\"category\":\"Yellow\",\"threshold\":15},{\"category\":\"Blue\",\"threshold\":15}", "{\"category\":\"Yellow\",\"threshold\":3}") },
		}))
		{
			PuzzleTests.Answer(game, "RES_V180_LevelStart")["turnCount"] = 1;
			game.EnterLobby();
			PuzzleTests.Open(game, 3);
			game.Do("tap " + PuzzleTests.LevelStartPopup + "/Play");
			Assert.True(game.RunUntil(PuzzleTests.Playing, 20f));
			Assert.True(game.Shows("Bg_2(Clone)/MissionBlock/BlockItem/_text \"3\""));

			PuzzleTests.Drag(game, Lines(Category.Yellow));
			// The goal's count reached: a check mark in place of the number.
			Assert.True(game.Shows("Bg_2(Clone)/MissionBlock/BlockItem/_text \"\""));
			Assert.Equal(0, Scoreboard.instance.GetMissionInfo((int)Category.Yellow));
			Assert.True(PuzzleTests.stage.cleared);
			string score = Scoreboard.instance.score.ToString("n0");
			Assert.True(game.Shows("UI_Stage/Bg_2(Clone)/_scorePack/_score \"" + score + "\""));

			// The party time sets off every hyper, and those its falls make, which now and then takes a minute.
			Assert.True(game.RunUntil(() => game.Shows("LevelResultPopup/_clearMedal [medal_clear"), 120f));
			REQ_V250_PlayLevelResult sent = PuzzleTests.Sent<REQ_V250_PlayLevelResult>(game);
			Assert.True(sent.isComplete);
			Assert.Equal((uint)Scoreboard.instance.score, sent.score);
			Assert.Equal(Math.Max(1, (int)Scoreboard.instance.grade), (int)sent.medal);
			Assert.Equal(3u, sent.levelId);
			// The popup counts its score up to the level's (with what hypers left on the board add once it is cleared).
			Assert.True(game.RunUntil(() => game.Shows("LevelResultPopup/_countScore \"" + Scoreboard.instance.score.ToString("n0") + "\""), 20f));
		}
	}

	const string Y = "Yellow", B = "Brown", G = "Green", W = "White";

	// A board as BoardTests plays it (columns 0 and 1, rows 1 to 5: Y Y B G W and G B Y W G, so
	// swapping (0,3) and (1,3) lines up three yellows in column 0), with the mission given and
	// more keys for some cells.
	static Dictionary<string, object> Level(string condition, object mission, int turn, Dictionary<string, Dictionary<string, object>> cells)
	{
		string[][] columns = { new[] { Y, Y, B, G, W }, new[] { G, B, Y, W, G } };
		List<object> baseHolds = new List<object>();
		for (int x = 0; x < Stage.MAX_BASE_WIDTH; x++)
			for (int y = 0; y < Stage.MAX_BASE_HEIDHT; y++)
			{
				Dictionary<string, object> cell = new Dictionary<string, object> { { "x", x }, { "y", y } };
				if (x < 2 && y >= 1 && y <= 5)
					cell["jewel"] = new Dictionary<string, object> { { "category", columns[x][y - 1] }, { "equipment", "None" } };
				else
					cell["state"] = "NotUsed";
				Dictionary<string, object> more;
				if (cells.TryGetValue(x + "," + y, out more))
					foreach (KeyValuePair<string, object> kv in more) cell[kv.Key] = kv.Value;
				baseHolds.Add(cell);
			}
		return new Dictionary<string, object>
		{
			{ "type", "Turn" }, { "turn", turn }, { "maxCategory", 5 }, { "misteryGrade", 1 },
			{ "minBombTimer", 5 }, { "maxBombTimer", 8 }, { "bombRatio", 0 }, { "windmillRatio", 0 }, { "cupCakeRatio", 0 },
			{ "clearCondition", new Dictionary<string, object> { { "scores", new List<object> { 50, 2000, 3000 } }, { "condition", condition }, { condition, mission } } },
			{ "baseHolds", baseHolds },
		};
	}

	static Stage PlayYellows(Dictionary<string, object> level)
	{
		Stage stage = BoardTests.LoadStage(level);
		Assert.False(stage.cleared);
		foreach (Jewel j in new[] { stage[0, 3], stage[1, 3] })
		{
			Vector3 at = Camera.main.WorldToScreenPoint(j.basehold.transform.position);
			Input.MovePointer(at.x, at.y);
			Input.SetButton(0, true);
			Runtime.Frame();
			Input.SetButton(0, false);
			Runtime.Frame();
		}
		return stage;
	}

	static bool Run(Func<bool> done)
	{
		float end = Time.time + 10f;
		do
		{
			Runtime.Run(0.02f);
			if (done()) return true;
		}
		while (Time.time < end);
		return false;
	}

	// The rules the missions of the board's obstacles rest on, played through the real board:
	// jelly under the broken pieces goes, and one of two layers taken at once leaves none; a match
	// beside the boss's damage points hurts it (the damage is applied once the break is over); a
	// goal score counts only on the last move.
	[Fact]
	public void TheBoardsObstaclesAndScoreReachTheirMissions()
	{
		Dictionary<string, object> jelly = new Dictionary<string, object> { { "state", "Normal" }, { "jelly", 1 } };
		Stage stage = PlayYellows(Level("JellyClear", null, 20, new Dictionary<string, Dictionary<string, object>> { { "0,1", jelly }, { "0,2", jelly } }));
		Assert.True(Run(() => stage.cleared));
		Assert.Equal(0, BaseHold.jellyCount);
		Dictionary<string, object> thick = new Dictionary<string, object> { { "state", "Normal" }, { "jelly", 2 } };
		stage = BoardTests.LoadStage(Level("JellyClear", null, 20, new Dictionary<string, Dictionary<string, object>> { { "0,1", thick } }));
		stage.GetBaseHold(0, 1).RemoveJelly(true);
		Assert.Equal(0, BaseHold.jellyCount);

		List<object> ninja = new List<object> { new Dictionary<string, object> { { "category", "Ninja" }, { "threshold", 1 } } };
		Dictionary<string, object> boss = new Dictionary<string, object> { { "state", "Fixture" }, { "fixture", "Boss" }, { "boss", 1 }, { "category", "Ninja" } };
		stage = PlayYellows(Level("BossClear", ninja, 20, new Dictionary<string, Dictionary<string, object>> { { "1,5", boss } }));
		Assert.True(Run(() => stage.cleared));
		Assert.Equal(0, Scoreboard.instance.GetMissionInfo((int)BossCategory.Ninja));

		Dictionary<string, object> score = new Dictionary<string, object> { { "score", 50 } };
		stage = PlayYellows(Level("GoalScore", score, 2, new Dictionary<string, Dictionary<string, object>>()));
		Assert.True(Run(() => Scoreboard.instance.score >= 60 && StageControl.instance.turn == 1 && stage.inputEnabled));
		Assert.False(stage.cleared);
		stage = PlayYellows(Level("GoalScore", score, 1, new Dictionary<string, Dictionary<string, object>>()));
		Assert.True(Run(() => stage.cleared));
	}

	// The chain man and the cake, played through the real board: a break beside the chain man
	// takes its last layer and counts it off in the HUD; the cake falls with the column into the
	// cake exit below it and counts as delivered.
	[Fact]
	public void TheChainManAndTheCakeReachTheirMissions()
	{
		Dictionary<string, object> chainMan = new Dictionary<string, object> { { "state", "Fixture" }, { "fixture", "ChainMan" }, { "chainMan", 4 }, { "durability", 1 } };
		Dictionary<string, object> total = new Dictionary<string, object> { { "total", 1 } };
		Stage stage = PlayYellows(Level("ChainmanClear", total, 20, new Dictionary<string, Dictionary<string, object>> { { "0,4", chainMan } }));
		Assert.True(Run(() => stage.cleared));
		Assert.False(stage.GetBaseHold(0, 4).ContainObject(Fly.Indexer.ChainMan));
		Assert.Contains(Player.Screen(), line => line.Contains("MissionChainman/_remainChainman \"0\""));

		Dictionary<string, object> cake = new Dictionary<string, object> { { "jewel", new Dictionary<string, object> { { "category", G }, { "equipment", "CupCake1" } } } };
		List<object> cakes = new List<object> { new Dictionary<string, object> { { "category", "CupCake1" }, { "threshold", 1 } } };
		stage = PlayYellows(Level("CakeMove", cakes, 20, new Dictionary<string, Dictionary<string, object>> { { "0,4", cake }, { "0,0", new Dictionary<string, object> { { "state", "CakeExit" } } } }));
		Assert.True(Run(() => stage.cleared));
		Assert.Equal(0, Jewel.cupCakeCountA);
	}
}
