using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Puzzle play: level 1's tutorial, and the share from the ranking popup after a clear.
public class PuzzleShareTests
{
	const string Guide = "Tutorial_Root/_anchor/Tutorial_0(Clone)";

	// Level 1 begins with its guide over the dimmed HUD and the board's hint on a swap; the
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

	// The tutorial's rules: the skip button ends the tutorial at once, and a device shows a level's
	// tutorial only the first time the level loads.
	[Fact]
	public void TheSkipButtonEndsTheTutorialWhichShowsOnlyOnce()
	{
		using (GameSession game = PuzzleTests.Play(1))
		{
			Assert.True(game.RunUntil(() => game.Shows(Guide + "/_skipButton")));
			game.Do("tap " + Guide + "/_skipButton");
			Assert.True(game.RunUntil(() => !game.Shows(Guide)));
			Assert.Equal(-1, StageControl.instance.tutorialIndex);

			game.Do("tap UI_Stage/_pauseButton", "wait 1", "tap UI_Popup/_anchor/PausePopup/Exit");
			Assert.True(game.RunUntil(PuzzleTests.InTheLobby));
			PuzzleTests.Open(game, 1);
			game.Do("tap " + PuzzleTests.LevelStartPopup + "/Play");
			Assert.True(game.RunUntil(PuzzleTests.Playing));
			game.Do("wait 1");
			Assert.False(game.Shows(Guide));
			Assert.Equal(-1, StageControl.instance.tutorialIndex);
		}
	}

	const string Level1 = "map.mul/AssetBundles/MapData/LPMapFiles.prefab/_maps/mapdata_1.txt";
	const string Ranking = "UI_Popup/_anchor/PlayRankingPopup";
	const string Brown = "u0000000000000000000000000brown";

	// The ranking popup's buttons take taps once its notice has played.
	static bool Shown(GameSession game, string notice)
	{
		return game.Shows(Ranking + "/_notice \"" + notice) && Player.Find(Ranking + "/_shareButton").GetComponent<LPButton>().enabled;
	}

	// Level 1 (its tutorial off) cleared by one move passes the server's ranking-up and
	// beaten friends on to the ranking popup after the result; each share, once confirmed, sends
	// its LINE message and REQ_ShareRankingReward, whose answer brings the friend coins (logged by
	// the share's type) and the next notice. The ranking-up goes to the friend passed, the
	// beaten-level one to the friends selected (none: it asks for one); the last answer goes back
	// to the lobby.
	[Fact]
	public void TheRankingPopupSharesTheRankingUpAndTheBeatenFriends()
	{
		using (GameSession game = PuzzleTests.WithPacks(new Dictionary<string, Func<string, string>>
		{
			{ Level1, text => text.Replace("\"tutorialIndex\":0", "\"tutorialIndex\":-1").Replace("[1000,2000,3000]", "[10,20,30]") },
		}))
		{
			PuzzleTests.Answer(game, "RES_V180_LevelStart")["turnCount"] = 1;
			game.EnterLobby();
			PuzzleTests.Open(game, 1);
			game.Do("tap " + PuzzleTests.LevelStartPopup + "/Play");
			Assert.True(game.RunUntil(PuzzleTests.Playing));
			PuzzleTests.MakeAMatch(game);
			// The cleared level's party time sets off every hyper, and those its falls make, which now and then takes a minute.
			Assert.True(game.RunUntil(() => PuzzleTests.Ready("UI_Popup/_anchor/LevelResultPopup/_closeButton"), 120f));
			Assert.True(PuzzleTests.Sent<REQ_V250_PlayLevelResult>(game).isComplete);

			game.Do("tap UI_Popup/_anchor/LevelResultPopup/_closeButton");
			Assert.True(game.RunUntil(() => Shown(game, "Your rank went up!")));
			Assert.True(game.Shows(Ranking + "/RankingUp/_otherName \"Brown\""));
			Assert.True(game.Shows(Ranking + "/_rewardPoint \"5\""));
			game.Do("tap " + Ranking + "/_shareButton");
			Assert.True(game.Shows("UI_Popup/Dialog/_message \"Tell your friend you passed them"));
			game.Do("tap UI_Popup/Dialog/OkStyle/OK");
			Assert.True(game.RunUntil(() => Shown(game, "You passed 2 friends on this level!")));
			Assert.Equal(1, PuzzleTests.Sent<REQ_ShareRankingReward>(game).shareMsgType);
			Assert.Contains("SendMessage rank2_lglp2 to " + Brown + " (Tester, 1)", LGUnity.LGUnityPlugin.printed);
			Assert.Equal(160, LPCommon.instance.friendCoin);
			Assert.Contains(Growthy.Growthy.calls, call => call.Contains("\"L_MRSN\":\"G012\",\"L_MRSN_DTL\":\"2\"") && call.Contains("\"L_PMONEY_C\":\"10\""));

			// With no friend selected the share only asks for one.
			game.Do("tap " + Ranking + "/BeatLevel/Friend0/User SelectFriend", "tap " + Ranking + "/BeatLevel/Friend1/User SelectFriend", "tap " + Ranking + "/_shareButton");
			Assert.True(game.Shows("UI_Popup/Dialog/_message \"Choose the friends to tell."));
			game.Do("tap UI_Popup/Dialog/OkStyle/OK", "tap " + Ranking + "/BeatLevel/Friend1/User SelectFriend", "tap " + Ranking + "/_shareButton", "tap UI_Popup/Dialog/OkStyle/OK");
			Assert.True(game.RunUntil(PuzzleTests.InTheLobby));
			Assert.Equal(2, PuzzleTests.Sent<REQ_ShareRankingReward>(game).shareMsgType);
			Assert.Contains("SendMessage level_lglp2 to " + Brown + " (Tester, 1)", LGUnity.LGUnityPlugin.printed);
		}
	}
}
