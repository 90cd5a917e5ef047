using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Missions and scoring (C4): a level's mission counts down in the HUD as the player plays, and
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

			Assert.True(game.RunUntil(() => game.Shows("LevelResultPopup/_clearMedal [medal_clear"), 40f));
			REQ_V250_PlayLevelResult sent = PuzzleTests.Sent<REQ_V250_PlayLevelResult>(game);
			Assert.True(sent.isComplete);
			Assert.Equal((uint)Scoreboard.instance.score, sent.score);
			Assert.Equal(Math.Max(1, (int)Scoreboard.instance.grade), (int)sent.medal);
			Assert.Equal(3u, sent.levelId);
			// The popup counts its score up to the level's.
			Assert.True(game.RunUntil(() => game.Shows("LevelResultPopup/_countScore \"" + score + "\""), 20f));
		}
	}
}
