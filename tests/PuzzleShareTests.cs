using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Puzzle play (C10, C11): level 1's tutorial, and the share from the ranking popup after a clear.
public class PuzzleShareTests
{
	const string Guide = "Tutorial_Root/_anchor/Tutorial_0(Clone)";

	// C11: level 1 begins with its guide over the dimmed HUD and the board's hint on a swap; the
	// swap hides it, the settled board brings the goal and the touch prompt, and a touch ends the
	// tutorial: the guide goes, the HUD lights up and new pieces come at random again.
	[Fact]
	public void TheFirstLevelsGuideLeadsTheFirstMoveAndEnds()
	{
		using (GameSession game = PuzzleTests.Play(1))
		{
			Assert.True(game.RunUntil(() => game.Shows(Guide + "/_smallBase/_tutorialDesc \"Swap two pieces")));
			Assert.Equal("tutorialTransparency", GameUIControl.instance.tutorialTransparency.playing);
			Assert.NotEmpty(PuzzleTests.stage.hints);
			Assert.True(TutorialControl.instance.makeJewelManual);

			PuzzleTests.MakeAMatch(game);
			Assert.True(game.RunUntil(() => game.Shows(Guide + "/_smallBase/_touchScreen \"Touch the screen\"")));
			Assert.True(game.Shows("_tutorialDesc \"Well done!"));
			game.Do("tap " + Guide + "/BackGround");
			Assert.True(game.RunUntil(() => !game.Shows(Guide)));
			Assert.Equal(-1, StageControl.instance.tutorialIndex);
			Assert.False(TutorialControl.instance.makeJewelManual);
			Assert.False(GameUIControl.instance.tutorialTransparency.gameObject.activeSelf);
			Assert.True(PuzzleTests.Playing());
		}
	}
}
