using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// The match rules of the puzzle board, played through the real Stage with the pointer. The
// levels are two columns wide (x 0 and 1, rows 1 to 5), so only the column is a line of three or
// more; the other cells are not used and nothing refills.
public class BoardTests
{
	const string Y = "Yellow", B = "Brown", G = "Green", U = "Blue", W = "White";

	static void Set(object target, string field, object value)
	{
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (f != null) { f.SetValue(target, value); return; }
		}
		throw new ArgumentException(field);
	}

	// A level dictionary as a map file holds it: column 0 and 1 from row 1 up, the mission given.
	static Dictionary<string, object> Level(string[] column0, string[] column1, string condition, object mission)
	{
		List<object> baseHolds = new List<object>();
		for (int x = 0; x < Stage.MAX_BASE_WIDTH; x++)
		{
			for (int y = 0; y < Stage.MAX_BASE_HEIDHT; y++)
			{
				Dictionary<string, object> cell = new Dictionary<string, object> { { "x", x }, { "y", y } };
				string[] column = x == 0 ? column0 : x == 1 ? column1 : null;
				if (column != null && y >= 1 && y <= column.Length)
					cell["jewel"] = new Dictionary<string, object> { { "category", column[y - 1] }, { "equipment", "None" } };
				else
					cell["state"] = "NotUsed";
				baseHolds.Add(cell);
			}
		}
		return new Dictionary<string, object>
		{
			{ "type", "Turn" }, { "turn", 20 }, { "maxCategory", 5 }, { "misteryGrade", 1 },
			{ "minBombTimer", 5 }, { "maxBombTimer", 8 }, { "bombRatio", 0 }, { "windmillRatio", 0 }, { "cupCakeRatio", 0 },
			{ "clearCondition", new Dictionary<string, object> { { "scores", new List<object> { 1000, 2000, 3000 } }, { "condition", condition }, { condition, mission } } },
			{ "baseHolds", baseHolds },
		};
	}

	static Dictionary<string, object> ScoreLevel(string[] column0, string[] column1)
	{
		return Level(column0, column1, "GoalScore", new Dictionary<string, object> { { "score", 1000 } });
	}

	// The Stage scene as the board needs it: camera, sound, session and game data, HUD, scoreboard,
	// the pool with one template per Fly.Indexer (the jewel, and a plain effect for the rest), the
	// stage and its control. The control is left disabled so it does not load a level of its own.
	static Stage LoadStage(Dictionary<string, object> level)
	{
		Runtime.Reset();
		Runtime.KeepEmpty(typeof(Jewel), "_basehold");
		Runtime.KeepEmpty(typeof(BaseHold), "_jewel", "_oppositeEntrance", "_oppositeExit");
		Runtime.KeepEmpty(typeof(Stage), "_bujang");
		Runtime.KeepEmpty(typeof(Stage).GetNestedType("PickedJewels", BindingFlags.NonPublic), "_lhs", "_rhs");
		foreach (Fly.Indexer index in Enum.GetValues(typeof(Fly.Indexer)))
		{
			string name = index.ToString();
			Runtime.RegisterPrefab("Board/" + name, () =>
			{
				GameObject go = new GameObject(name);
				go.AddComponent<Animation>();
				if (name == "Jewel") go.AddComponent<Jewel>();
				else { go.AddComponent<PackedSprite>(); go.AddComponent<TrailAnimation>(); }
				return go;
			});
		}
		Runtime.RegisterPrefab("Board/BaseHold", () =>
		{
			GameObject go = new GameObject("BaseHold");
			go.AddComponent<BaseHold>();
			return go;
		});
		Runtime.RegisterPrefab("Board/BlockItem", () =>
		{
			GameObject go = new GameObject("BlockItem");
			go.AddComponent<BlockItem>();
			return go;
		});
		Runtime.RegisterPrefab("Prefabs/Background/Bg_2", () =>
		{
			GameObject go = new GameObject("Bg_2");
			go.AddComponent<Background>();
			GameObject block = new GameObject("MissionBlock");
			block.transform.parent = go.transform;
			block.AddComponent<MissionBlock>()._blockItem = (GameObject)Resources.Load("Board/BlockItem");
			// The turn and coin counters play their hurry-up clip below four.
			foreach (string field in new[] { "_turn", "_coin" })
			{
				GameObject counter = new GameObject(field);
				counter.transform.parent = go.transform;
				Set(go.GetComponent<Background>(), field, counter.AddComponent<SpriteText>());
				counter.AddComponent<Animation>();
			}
			return go;
		});
		Runtime.RegisterScene("Stage", () =>
		{
			GameObject camera = new GameObject("Main Camera");
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>().orthographicSize = 480f;
			camera.transform.position = new Vector3(34f, 240f, -1000f);
			new GameObject("Speaker").AddComponent<Speaker>();
			new GameObject("LPCommon").AddComponent<LPCommon>();
			new GameObject("LPGameData").AddComponent<LPGameData>();
			new GameObject("SineGenerator").AddComponent<SineGenerator>();
			new GameObject("GameNGUIControl").AddComponent<GameNGUIControl>();
			GameUIControl gameUI = new GameObject("GameUIControl").AddComponent<GameUIControl>();
			GameObject background = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Background/Bg_2"));
			background.transform.parent = gameUI.transform;
			Set(gameUI, "_background", background.GetComponent<Background>());
			new GameObject("Scoreboard").AddComponent<Scoreboard>();
			Flyweights flyweights = new GameObject("Flyweights").AddComponent<Flyweights>();
			List<Flyweights.Template> templates = new List<Flyweights.Template>();
			foreach (Fly.Indexer index in Enum.GetValues(typeof(Fly.Indexer)))
				templates.Add(new Flyweights.Template { prefab = (GameObject)Resources.Load("Board/" + index), initialSize = 0 });
			Set(flyweights, "_templates", templates);
			Stage stage = new GameObject("Stage").AddComponent<Stage>();
			stage._baseholdPrefab = ((GameObject)Resources.Load("Board/BaseHold")).GetComponent<BaseHold>();
			new GameObject("StageControl").AddComponent<StageControl>().enabled = false;
		});
		Runtime.LoadScene("Stage");

		Stage s = (Stage)UnityEngine.Object.FindObjectOfType(typeof(Stage));
		Assert.True(RunUntil(() => s.started, 10f));
		StageControl.instance.LoadMapData(level);
		// As the mission popup's close does in StageControl.StartGameUI.
		s.preView = false;
		Assert.True(RunUntil(() => s.inputEnabled, 10f));
		return s;
	}

	static bool RunUntil(Func<bool> done, float seconds)
	{
		float end = Time.time + seconds;
		do
		{
			Runtime.Run(0.02f);
			if (done()) return true;
		}
		while (Time.time < end);
		return false;
	}

	// Presses and lets go of the pointer on a cell, a frame each.
	static void Tap(Stage stage, int x, int y)
	{
		Vector3 screen = Camera.main.WorldToScreenPoint(stage.GetBaseHold(x, y).transform.position);
		Input.MovePointer(screen.x, screen.y);
		Input.SetButton(0, true);
		Runtime.Frame();
		Input.SetButton(0, false);
		Runtime.Frame();
	}

	static bool Settled(Stage stage)
	{
		return Jewel.readyCount == 0 && !stage.HasJewelsToBreak() && !stage.HasEvent(typeof(Stage.Fall)) && !stage.HasEvent(typeof(Stage.Match));
	}

	[Fact]
	public void ASwapThatLinesUpThreeClearsThemAndScores()
	{
		// (0,3) Brown and (1,3) Yellow change places: column 0 reads Yellow three times.
		Stage stage = LoadStage(ScoreLevel(new[] { Y, Y, B, G, W }, new[] { G, B, Y, W, G }));
		Jewel[] three = { stage[0, 1], stage[0, 2], stage[1, 3] };
		int turn = StageControl.instance.turn;

		Tap(stage, 0, 3);
		Tap(stage, 1, 3);

		Assert.True(RunUntil(() => three[2].basehold == null && Settled(stage), 5f));
		foreach (Jewel j in three)
			Assert.Null(j.basehold);
		// 20 a piece for a run of three, times the first combo.
		Assert.Equal(60, Scoreboard.instance.score);
		Assert.Equal(turn - 1, StageControl.instance.turn);
		Assert.Equal(Category.Green, stage[0, 1].category);
	}

	[Fact]
	public void DraggingAJewelTowardsANeighbourSwapsThem()
	{
		Stage stage = LoadStage(ScoreLevel(new[] { Y, Y, B, G, W }, new[] { G, B, Y, W, G }));
		Jewel moved = stage[1, 3];
		Vector3 from = Camera.main.WorldToScreenPoint(stage.GetBaseHold(0, 3).transform.position);
		Vector3 to = Camera.main.WorldToScreenPoint(stage.GetBaseHold(1, 3).transform.position);

		// Half way to the neighbour is past the drag threshold.
		Input.MovePointer(from.x, from.y);
		Input.SetButton(0, true);
		Runtime.Frame();
		Input.MovePointer((from.x + to.x) / 2f, (from.y + to.y) / 2f);
		Runtime.Frame();
		Input.SetButton(0, false);
		Runtime.Frame();

		Assert.True(RunUntil(() => moved.basehold == null && Settled(stage), 5f));
		Assert.Equal(60, Scoreboard.instance.score);
	}

	[Fact]
	public void ASwapThatMatchesNothingGoesBack()
	{
		Stage stage = LoadStage(ScoreLevel(new[] { Y, Y, B, G, W }, new[] { G, B, Y, W, G }));
		Jewel lhs = stage[0, 4];
		Jewel rhs = stage[1, 4];
		int turn = StageControl.instance.turn;

		Tap(stage, 0, 4);
		Tap(stage, 1, 4);

		Assert.True(RunUntil(() => stage.inputEnabled && Settled(stage), 5f));
		Assert.Same(lhs, stage[0, 4]);
		Assert.Same(rhs, stage[1, 4]);
		Assert.Equal(0, Scoreboard.instance.score);
		Assert.Equal(turn, StageControl.instance.turn);
	}

	[Fact]
	public void FourInARowLeaveALineHyper()
	{
		Stage stage = LoadStage(ScoreLevel(new[] { Y, Y, B, Y, G }, new[] { G, B, Y, W, G }));

		Tap(stage, 0, 3);
		Tap(stage, 1, 3);

		Assert.True(RunUntil(() => stage.HasHyper() && Settled(stage), 5f));
		List<Jewel> hypers = stage.CollectJewels().FindAll(j => j.IsHyper);
		Assert.Single(hypers);
		Assert.Contains(hypers[0].hyperCategory, new[] { HyperCategory.FourAsc, HyperCategory.FourDsc, HyperCategory.FourVrt });
		// The other three of the four are gone.
		Assert.Equal(7, stage.CollectJewels().Count);
	}

	[Fact]
	public void FiveInARowLeaveARainbow()
	{
		Stage stage = LoadStage(ScoreLevel(new[] { Y, Y, B, Y, Y }, new[] { G, B, Y, W, G }));

		Tap(stage, 0, 3);
		Tap(stage, 1, 3);

		Assert.True(RunUntil(() => stage.HasHyper() && Settled(stage), 5f));
		List<Jewel> hypers = stage.CollectJewels().FindAll(j => j.IsHyper);
		Assert.Single(hypers);
		Assert.Equal(HyperCategory.I, hypers[0].hyperCategory);
		Assert.Equal(6, stage.CollectJewels().Count);
	}

	[Fact]
	public void ClearingTheBlocksAMissionAsksForIsAchieved()
	{
		List<object> blocks = new List<object> { new Dictionary<string, object> { { "category", Y }, { "threshold", 3 } } };
		Stage stage = LoadStage(Level(new[] { Y, Y, B, G, W }, new[] { G, B, Y, W, G }, "BlockClear", blocks));
		Assert.False(stage.cleared);

		Tap(stage, 0, 3);
		Tap(stage, 1, 3);

		Assert.True(RunUntil(() => stage.cleared, 5f));
		Assert.True(Scoreboard.instance.IsAchieved());
		Assert.Equal(0, Scoreboard.instance.GetMissionInfo((int)Category.Yellow));
	}

	[Fact]
	public void ABoardWithNoMoveLeftIsShuffledIntoOneWithAMove()
	{
		// No single swap lines up three here; the stage shuffles the same pieces until one does.
		string[] column0 = { Y, B, G, Y, U };
		string[] column1 = { W, Y, U, G, Y };
		Stage stage = LoadStage(ScoreLevel(column0, column1));

		List<Jewel> hints;
		Assert.True(stage.FindHint(out hints));
		List<string> given = new List<string>(column0);
		given.AddRange(column1);
		List<string> now = stage.CollectJewels().ConvertAll(j => j.category.ToString());
		given.Sort();
		now.Sort();
		Assert.Equal(given, now);
	}

	[Fact]
	public void TurnsLeftAfterTheMissionBecomeHypersThatGoOff()
	{
		List<object> blocks = new List<object> { new Dictionary<string, object> { { "category", Y }, { "threshold", 3 } } };
		Dictionary<string, object> level = Level(new[] { Y, Y, B, G, W }, new[] { G, B, Y, W, G }, "BlockClear", blocks);
		level["turn"] = 3;
		Stage stage = LoadStage(level);

		Tap(stage, 0, 3);
		Tap(stage, 1, 3);

		// The clear banner, then party time: the two turns left become hypers and go off, and
		// with neither left the clear is sent.
		Assert.True(RunUntil(() => stage.isPartyTime, 10f));
		Assert.True(RunUntil(() => StageControl.instance.turn == 0 && !stage.HasHyper() && Settled(stage) && !stage.HasEvent(), 20f));
		Assert.True(stage.cleared);
		Assert.False(stage.inputEnabled);
		// More than the three yellows (60, and 100 each for the mission) scored.
		Assert.True(Scoreboard.instance.score > 360);
	}

	[Fact]
	public void AHintIsASwapThatMakesAMatch()
	{
		Stage stage = LoadStage(ScoreLevel(new[] { Y, Y, B, G, W }, new[] { G, B, Y, W, G }));

		List<Jewel> hints;
		Assert.True(stage.FindHint(out hints));
		// Yellow (1,3) is the one to move, next to the two yellows it joins.
		Assert.Equal(new[] { stage[1, 3], stage[0, 2], stage[0, 1] }, hints.ToArray());
		Assert.False(stage.HasMatch(stage[0, 3], Category.Brown));
		Assert.True(stage.HasMatch(stage[0, 3], Category.Yellow));
	}
}
