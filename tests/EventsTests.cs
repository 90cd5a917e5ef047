/*
 * End-to-end tests of the game's event features, each driving a fresh GameSession from login into
 * the lobby. Each test edits the fake server's canned answers in game.server.data before or
 * between steps, taps the UI, and runs the game loop until a popup opens or a request shows in
 * game.server.received. Msg, Answer and Notices build the nested dictionaries and lists that the
 * server data already uses. Answer merges new values into an answer, so a test can add notices to
 * the defaults without dropping the ones already there. Open, Dialog, Text and Asked are the
 * checks most assertions are built from.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The events: event stage, treasure island, coin exchange, weekly mission, collection
// events, lucky bag, rival competition, offers, stamps and rewards, themed popups, store review.
public class EventsTests
{
	/// <summary>
	/// Prefix of the anchor every popup hangs under; Open and most popup paths start from it.
	/// </summary>
	const string Popups = "UI_Popup/_anchor/";

	// A notice or answer: its fields by name.
	static Dictionary<string, object> Msg(params object[] pairs)
	{
		// Pairs are read as key, value, key, value. Msg("a", 1L, "b", 2L) sets a to 1 and b to 2,
		// and a repeated key keeps its last value.
		Dictionary<string, object> msg = new Dictionary<string, object>();
		// An odd number of arguments throws on pairs[i + 1], and a key that isn't a string fails
		// the cast.
		for (int i = 0; i < pairs.Length; i += 2) msg[(string)pairs[i]] = pairs[i + 1];
		return msg;
	}

	// Adds to the server's answer of a response type: its values, and its notices after any it has.
	static void Answer(GameSession game, string response, Dictionary<string, object> values)
	{
		// A response type with no answer yet starts from an empty dictionary.
		object current;
		// The existing answer is copied rather than changed in place, so only the entry stored
		// back under the response type changes.
		Dictionary<string, object> answer = game.server.data.TryGetValue(response, out current)
			? new Dictionary<string, object>((Dictionary<string, object>)current) : new Dictionary<string, object>();
		// Only "notify" is merged: the existing notices come first, then the new ones, so existing
		// [A] plus new [B] gives [A, B]. Every other key is simply replaced.
		foreach (KeyValuePair<string, object> pair in values)
			answer[pair.Key] = pair.Key == "notify" && answer.ContainsKey("notify")
				? ((List<object>)answer["notify"]).Concat((List<object>)pair.Value).ToList() : pair.Value;
		// The merged copy replaces the old answer, and later requests of that type get it.
		game.server.data[response] = answer;
	}

	/// <summary>
	/// Notice lists are List&lt;object&gt; because Answer and the test that edits the lobby answer
	/// cast "notify" to that type.
	/// </summary>
	static List<object> Notices(params Dictionary<string, object>[] notices) { return notices.Cast<object>().ToList(); }

	static bool Open(string popup)
	{
		// Open allows for Find returning null, and activeInHierarchy is false when the popup or
		// any of its parents is inactive, so a closed popup reads as not open.
		GameObject go = Player.Find(Popups + popup);
		return go != null && go.activeInHierarchy;
	}

	/// <summary>
	/// Reads under a lock on the list, so the check is serialized with any code that locks the same
	/// list while recording requests.
	/// </summary>
	static bool Asked(GameSession game, string request) { lock (game.server.received) return game.server.received.Contains(request); }

	/// <summary>
	/// Returns null when no common dialog exists, so comparing it with a localized string is false
	/// rather than an exception.
	/// </summary>
	static string Dialog { get { return LPCommonDialog.instance != null ? LPCommonDialog.instance._message.text : null; } }

	static string Text(string path) { return Player.Find(path).GetComponent<UILabel>().text; }

	/// <summary>
	/// Covers the whole event-stage round: joining, a cleared level and the notices it brings, the
	/// store review, and a lost level.
	/// </summary>
	[Fact]
	public void TheEventStageJoinsUnderAVirtualNameAndAPlayedLevelEndsInItsRewardsAndNotices()
	{
		using (GameSession game = new GameSession("English"))
		{
			game.EnterLobby();
			Assert.True(game.Shows("UI_HLobby/_eventStageButton"));
			// The downloaded event pack is the first event, which matches the server's default
			// event stage; the next test changes that.
			Assert.Equal(1u, LPDownload.instance.eventID);

			// Declining the profile asks for a virtual name; entering it joins.
			game.Do("tap UI_HLobby/_eventStageButton");
			Assert.Equal(Localization.Get("lb_event_comment"), Dialog);
			// Declining the profile question leads to the virtual-name question instead of
			// joining.
			game.Do("tap UI_Popup/Dialog/YesNoStyle/No");
			Assert.Equal(Localization.Get("lb_event_virtualname"), Dialog);
			game.Do("tap UI_Popup/Dialog/YesNoStyle/Yes");
			const string map = "UI_HLobby/_anchor/_eventAnchor/HorizontalEventStage/";
			// Waits until the map shows rank 3, which is filled from the join's answer, not merely
			// until the event panel is visible.
			Assert.True(game.RunUntil(() => NewLobbyControl.instance.isEventShown && game.Shows(map + "_myRank \"3\"")));
			Assert.True(Asked(game, "REQ_V170_EventStageJoin"));
			Assert.True(NewLobbyControl.instance.isEventJoined);
			Assert.True(game.Shows(map + "_myScore \"1,200\""));
			Assert.True(game.Shows(map + "_rankScroll/HorizontalRankListItem/_score \"5,400\""));
			// The remaining time is formatted from the server's end time as 6, 23 and 59 through
			// the localized template. The quote left open makes this a prefix check on the label.
			Assert.True(game.Shows(map + "_labelTime \"" + string.Format(Localization.Get("lb_remain_time_string"), 6, 23, 59)));

			// The first level plays; its result brings the event's reward and the other events'
			// level-end notices, one after another.
			game.server.data["RES_V180_LevelStart"] = Msg("levelId", 20001L, "turnCount", 20L, "txId", 77L);
			// These five notices ride on the level result. The assertions below take them in this
			// order: overtaken rival, completed group 3, lucky-bag progress 2 of 5, lucky mail,
			// and last the review request, which only shows back in the lobby.
			Answer(game, "RES_V200_EventLevelResult", Msg("notify", Notices(
				Msg("type", "RES_NPCOvertakeNotify", "npcId", 1L, "rewardType", 1L, "rewardAmount", 5L),
				Msg("type", "RES_V270_NotifyCollectEventObjectGather", "eventType", 1L, "listCompleteGroupId", new List<object> { 3L },
					"mapObjectInfolist", Msg("3", Msg("listObject", Notices(Msg("value", 7L, "order", 0L))))),
				Msg("type", "RES_LuckyBagLevelProgress", "goal", 5L, "count", 2L),
				Msg("type", "RES_LuckyChainMailReceived"),
				Msg("type", "RES_RequestStoreReview", "reviewEventId", "review-1", "rewardType", 1L, "amount", 3L))));
			game.Do("tap " + map + "_buttonTrans/HorizontalLevel OnButtonClickedLevel");
			Assert.True(game.RunUntil(() => Open("LevelStartPopup")));
			Assert.True(Asked(game, "REQ_V140_EventPlayLevelMain"));
			game.Do("tap " + Popups + "LevelStartPopup OnPlayButtonClicked");
			Assert.True(game.RunUntil(() => StageControl.instance != null && StageControl.instance.mode == GameMode.Event, 30f));
			// Gives the board a second to settle before the result is forced.
			game.Do("wait 1");
			// The level ends cleared, as the board reports it.
			StageControl.instance.RequestResult(true);
			Assert.True(game.RunUntil(() => Open("LevelClearRewardPopup")));
			Assert.True(Asked(game, "REQ_V200_EventLevelResult"));
			game.Do("tap " + Popups + "LevelClearRewardPopup OnClosePopupButtonClicked");
			Assert.True(game.RunUntil(() => Open("EventRewardPopup")));
			// The reward line uses reward type 1's name and the amount 5 from the event's reward.
			Assert.Equal(string.Format(Localization.Get("lb_event_earn_reward"), LPGameData.instance.GetRewardName(1), "5"), Text(Popups + "EventRewardPopup/_descLabel"));
			game.Do("tap " + Popups + "EventRewardPopup OnOkay");
			// The rival overtaken, the collection's completed group, the lucky bag's progress, the lucky mail.
			const string upper = Popups + "LevelClearRewardPopup/_rewardDescUpper";
			// The rival notice fills the upper description of the reused clear popup with rival
			// 1's name.
			Assert.True(game.RunUntil(() => Open("LevelClearRewardPopup") && Text(upper) == string.Format(Localization.Get("event_npc_popup"), LPGameData.instance.GetRivalName(1))));
			game.Do("tap " + Popups + "LevelClearRewardPopup OnClosePopupButtonClicked", "wait 1");
			// The completed collection group shows in the same popup, marked by its character
			// image becoming active.
			Assert.True(game.RunUntil(() => Open("LevelClearRewardPopup") && Player.Find(Popups + "LevelClearRewardPopup/_goSnoopy").activeSelf));
			game.Do("tap " + Popups + "LevelClearRewardPopup OnClosePopupButtonClicked");
			Assert.True(game.RunUntil(() => Open("LuckyBagProgressPopup")));
			// The progress label is count over goal from the lucky-bag notice: count 2 and goal 5
			// give "2/5".
			Assert.Equal("2/5", Text(Popups + "LuckyBagProgressPopup/_labelProgress"));
			game.Do("tap " + Popups + "LuckyBagProgressPopup OnOkay");
			Assert.True(game.RunUntil(() => Dialog == Localization.Get("lb_mail_HappyLetter_popup")));
			game.Do("tap UI_Popup/Dialog/OkStyle/OK");

			// Back in the lobby, the store review is asked for; its second step opens the store page.
			game.Do("tap " + Popups + "LevelResultPopup OnLevelMainButtonClicked");
			// The review popup waits until the lobby reports everything ready, which can take up
			// to the longer 30 second limit.
			Assert.True(game.RunUntil(() => NewLobbyControl.instance != null && NewLobbyControl.instance.isAllReady && Open("ReviewPopup"), 30f));
			Assert.Equal(Localization.Get("lobby_review_popup1"), Text(Popups + "ReviewPopup/_descLabel"));
			game.Do("tap " + Popups + "ReviewPopup OnRightButtonClicked");
			Assert.Equal(Localization.Get("lobby_review_popup2"), Text(Popups + "ReviewPopup/_descLabel"));
			// The store page is opened by printing to the console, so the output is captured for
			// the assertion. The finally block restores the real console even if the tap throws.
			System.IO.TextWriter console = System.Console.Out;
			System.IO.StringWriter printed = new System.IO.StringWriter();
			System.Console.SetOut(printed);
			// The half-second beyond one second gives the popup time to open the page and close
			// itself.
			try { game.Do("tap " + Popups + "ReviewPopup OnRightButtonClicked", "wait 1.5"); }
			finally { System.Console.SetOut(console); }
			Assert.Contains("OpenURL: http://review.example/app", printed.ToString());
			Assert.False(Open("ReviewPopup"));

			// A level lost is answered as lost: the demon got away, and no reward follows.
			game.Do("tap UI_HLobby/_eventStageButton", "tap UI_Popup/Dialog/YesNoStyle/Yes");
			// Input must be unblocked before the level button is tapped, or the tap could be
			// ignored.
			Assert.True(game.RunUntil(() => NewLobbyControl.instance.isEventShown && game.Shows(map + "_myRank \"3\"") && !NewLobbyControl.instance.blockInput));
			game.Do("tap " + map + "_buttonTrans/HorizontalLevel OnButtonClickedLevel");
			Assert.True(game.RunUntil(() => Open("LevelStartPopup")));
			game.Do("tap " + Popups + "LevelStartPopup OnPlayButtonClicked");
			Assert.True(game.RunUntil(() => StageControl.instance != null && StageControl.instance.mode == GameMode.Event, 30f));
			game.Do("wait 1");
			StageControl.instance.RequestResult(false);
			Assert.True(game.RunUntil(() => Open("LevelResultPopup")));
			// On a loss the result popup's event line says the demon got away.
			Assert.Equal(Localization.Get("lb_demon_event_desc_02"), LobbyUIControl.instance._popupMgr.levelResultPopup._eventDesciption.text);
			game.Do("wait 1");
			// After a second of waiting, still no event reward has appeared.
			Assert.False(Open("EventRewardPopup"));
		}
	}

	/// <summary>
	/// An event stage whose sequence differs from the downloaded pack sends the player back to the
	/// intro to download again.
	/// </summary>
	[Fact]
	public void AnEventOtherThanTheDownloadedPacksGoesBackToLoginToDownloadItAgain()
	{
		using (GameSession game = new GameSession("English"))
		{
			// Event stage sequence 2 no longer matches the pack downloaded for event 1.
			Answer(game, "RES_V170_EventStageInfo", Msg("eventStageSeq", 2L));
			game.EnterLobby();
			game.Do("tap UI_HLobby/_eventStageButton");
			Assert.Equal(Localization.Get("lb_envent_participate_popup"), Dialog);
			game.Do("tap UI_Popup/Dialog/YesNoStyle/Yes");
			Assert.True(game.RunUntil(() => game.Shows("UI_Intro/StartButton")));
			// Going back clears the downloaded event id, and nothing is joined.
			Assert.Equal(0u, LPDownload.instance.eventID);
			Assert.False(Asked(game, "REQ_V170_EventStageJoin"));

			// The next login downloads the event pack again.
			game.EnterLobby();
			Assert.Equal(1u, LPDownload.instance.eventID);
			// Each login verifies the user once, so two logins give two verify requests.
			Assert.Equal(2, game.server.received.Count(r => r == "REQ_V120_UserVerify"));
		}
	}

	// The server's time is 2026-01-01 00:00 UTC: a plan runs from its begin to its end, and is
	// playable until its playable date.
	static string Plan(int type, string begin, string playable, string end)
	{
		// Builds the JSON text of one event's plan; each date becomes epoch milliseconds through
		// Stamp(string).
		return "{\"event_type\": " + type + ", \"begin\": " + Stamp(begin) + ", \"playable_date\": " + Stamp(playable) + ", \"end\": " + Stamp(end) + "}";
	}

	/// <summary>
	/// The day gets a midnight-UTC suffix. DateTime.Parse turns that into local time, and
	/// ToUniversalTime brings it back to UTC, so the result doesn't depend on the machine's time
	/// zone.
	/// </summary>
	static long Stamp(string day) { return new System.DateTimeOffset(System.DateTime.Parse(day + "T00:00:00Z").ToUniversalTime()).ToUnixTimeMilliseconds(); }

	/// <summary>
	/// Replaces the lobby's event-sync notice with four plans set against the server time, each in
	/// a different phase.
	/// </summary>
	[Fact]
	public void EventPlansShowTheEventsThatRunAndPlayOnlyUntilTheirPlayableDate()
	{
		using (GameSession game = new GameSession("English"))
		{
			// The lobby answer is copied, and its notice list is rebuilt by Select, so the stored
			// default list is not changed.
			Dictionary<string, object> lobby = new Dictionary<string, object>((Dictionary<string, object>)game.server.data["RES_V210_LobbyInfo"]);
			// Only the event-sync notice is swapped; every other lobby notice passes through
			// unchanged.
			lobby["notify"] = ((List<object>)lobby["notify"]).Select(n => (object)(((Dictionary<string, object>)n)["type"].Equals("RES_V170_EventDataSync")
				? Msg("type", "RES_V170_EventDataSync", "eventStatus", new Dictionary<string, object> {
					{ "EVENT_STAGE", Plan(10, "2025-12-25", "2025-12-31", "2026-01-10") },
					{ "LUCKY_BAG", Plan(4, "2025-12-01", "2025-12-20", "2025-12-31") },
					{ "COLLECT_MINIMON", Plan(2, "2026-01-05", "2026-01-10", "2026-01-12") },
					{ "VALENTAIN", Plan(1, "2025-12-25", "2025-12-31", "2026-01-10") } })
				: n)).ToList();
			game.server.data["RES_V210_LobbyInfo"] = lobby;
			game.EnterLobby();

			// Ended and coming events show no button; the event stage after its playable date shows
			// its result image.
			Assert.False(game.Shows("UI_HLobby/_luckybagButton"));
			Assert.False(game.Shows("UI_HLobby/_collectMinimonButton"));
			Assert.True(game.Shows("UI_HLobby/_eventStageButton"));
			// The lobby button swaps its open image for the result image once play is over.
			Assert.True(NewLobbyControl.instance._eventStageResult.activeSelf);
			Assert.False(NewLobbyControl.instance._eventStageOpen.activeSelf);
			Assert.True(LPGameData.instance.isEventOngoing("EVENT_STAGE"));
			Assert.False(LPGameData.instance.isEventPlayable("EVENT_STAGE"));
			Assert.False(LPGameData.instance.isEventOngoing("COLLECT_MINIMON"));

			// A collect event past its playable date shows it has ended.
			game.Do("tap UI_HLobby/_valentainButton");
			Assert.True(game.RunUntil(() => Open("ValentainEventPopup")));
			Assert.Equal(Localization.Get("lb_event_end"), Text(Popups + "ValentainEventPopup/_labelEventPeriod"));
		}
	}

	// Taps through the island tutorial's steps until it closes.
	static void FinishTutorial(GameSession game)
	{
		Assert.True(game.RunUntil(() => Open("TreasureTutorialPopup")));
		// Taps at most 40 times, waiting 0.3 seconds after each, and stops as soon as the popup
		// closes. If it is still open after 40 taps, the assertion below fails.
		for (int i = 0; i < 40 && Open("TreasureTutorialPopup"); i++)
			game.Do("tap " + Popups + "TreasureTutorialPopup OnTouchClicked", "wait 0.3");
		Assert.False(Open("TreasureTutorialPopup"));
	}

	// Runs what the button of a list's row (they share one name) wired to the method runs.
	static void TapRow(string list, int row, string method)
	{
		// The row is picked by child index, because every row has the same name and a path can
		// only reach the first.
		MonoBehaviour item = (MonoBehaviour)Player.Find(list).transform.GetChild(row).GetComponent<LPUIListItem>();
		// Runs the handler by name on the row's list-item component, which is what the row's
		// button would call.
		new EventDelegate(item, method).Execute();
	}

	/// <summary>
	/// Follows an island from the profile question through a joined friend's island, one level, the
	/// island's end and a new island of the player's own.
	/// </summary>
	[Fact]
	public void TreasureIslandFromTheProfileQuestionToAFriendsIslandItsLevelItsEndAndANewIsland()
	{
		using (GameSession game = new GameSession("English"))
		{
			game.EnterLobby();
			game.Do("tap UI_Popup OnButtonTreasureClicked");
			Assert.Equal(Localization.Get("lb_treasure_showprofile"), Dialog);
			// Agreeing asks for a virtual id and stores the flag that the next test sets ahead of
			// time.
			game.Do("tap UI_Popup/Dialog/YesNoStyle/Yes");
			Assert.True(game.RunUntil(() => Open("TreasureIslandPopup")));
			Assert.True(Asked(game, "REQ_TreasureIslandVirtualMid"));
			Assert.True(Asked(game, "REQ_TreasureIslandLobbyInfo"));
			Assert.Equal(1, PlayerPrefs.GetInt("USE Virtual MID", 0));
			Assert.True(game.Shows(Popups + "TreasureIslandPopup/_dragPanel/TreasureIslandListItem/_labelName0 \"" + Localization.Get("island_name_1")));
			FinishTutorial(game);
			Assert.Equal(1, PlayerPrefs.GetInt("island_tutorial_a", 0));

			// The island's list: after the random row, Brown's island, which the player joins.
			game.Do("tap " + Popups + "TreasureIslandPopup/_dragPanel/TreasureIslandListItem OnEnterButtonClicked");
			Assert.True(game.RunUntil(() => Open("TreasureJoinPopup")));
			Assert.True(game.Shows(Popups + "TreasureJoinPopup/_labelClearScore \"3,000\""));
			// Row 0 is the random row, so row 1 is the first friend's island in the join list.
			TapRow(Popups + "TreasureJoinPopup/_dragPanel", 1, "OnGoButtonClicked");
			Assert.True(game.RunUntil(() => Open("TreasureMainPopup")));
			Assert.True(Asked(game, "REQ_TreasureIslandJoin"));
			// Island 7001 comes from the server's default join answer.
			Assert.Equal(7001, LPCommon.instance.islandJoinInfo.joinedIsland);
			Assert.False(LPCommon.instance.isIslandFinished);
			Assert.True(game.Shows(Popups + "TreasureMainPopup/_labelProgress \"2,400"));
			FinishTutorial(game);
			Assert.Equal(1, PlayerPrefs.GetInt("island_tutorial_b", 0));

			// Its ranking, its rewards, and a level.
			game.Do("tap " + Popups + "TreasureMainPopup OnRankButtonClicked");
			Assert.True(game.RunUntil(() => game.Shows(Popups + "TreasureRankPopup/_dragPanel/TreasureRankListItem/_labelCurScore \"1,800\"")));
			game.Do("tap " + Popups + "TreasureRankPopup OnCloseButtonClicked", "tap " + Popups + "TreasureMainPopup OnInfoButtonClicked");
			Assert.True(game.RunUntil(() => Open("TreasureRewardInfoPopup")));
			Assert.True(game.Shows(Popups + "TreasureRewardInfoPopup/_labelTotalCoin \"100\""));
			// The wait lets the info popup finish closing before the level button is tapped.
			game.Do("tap " + Popups + "TreasureRewardInfoPopup OnClosePopupButtonClicked", "wait 0.6");
			game.Do("tap " + Popups + "TreasureMainPopup/_buttonTrans/TreasureLevel OnButtonClickedLevel");
			Assert.True(game.RunUntil(() => Asked(game, "REQ_TreasureIslandPlayLevelMain") && Open("LevelStartPopup")));
			// The start popup is in treasure mode, so the play button starts an island level.
			Assert.Equal(GameMode.Treasure, LobbyUIControl.instance._popupMgr.levelStartPopup.mode);

			// The level plays and ends cleared; meanwhile the island has ended, which shows back at
			// the island.
			game.server.data["RES_TreasureIslandLevelStart"] = Msg("levelId", 40001L, "turnCount", 20L, "txId", 88L);
			game.server.data["RES_TreasureIslandLevelResult"] = Msg("isComplete", true, "levelId", 40001L, "medal", 3L, "score", 3200L, "gatherPoint", 600L,
				"clearAfterTotalPoint", 3000L, "beforeMyRank", 0L, "afterMyRank", 1L, "leaderBoard", ((Dictionary<string, object>)game.server.data["RES_TreasureIslandJoin"])["leaderBoard"]);
			// The detail answer reports the island already over and carries the end notice, so the
			// return to the island shows the result.
			Answer(game, "RES_TreasureIslandDetailInfo", Msg("resultCode", (long)TALRIREX_ERROR_CODE.ERR_TREASURE_ISLAND_ALREDY_END, "notify", Notices(
				Msg("type", "RES_TreasureIslandEndNotify", "isSuccess", true, "islandTypeId", 1L,
					"myRank", Msg("rank", 1L, "point", 1200L, "mid", "u00000000000000000000000000test", "coin", 50L),
					"leaderBoard", ((Dictionary<string, object>)game.server.data["RES_TreasureIslandJoin"])["leaderBoard"]))));
			game.Do("tap " + Popups + "LevelStartPopup OnPlayButtonClicked");
			Assert.True(game.RunUntil(() => StageControl.instance != null && StageControl.instance.mode == GameMode.Treasure, 30f));
			game.Do("wait 1");
			StageControl.instance.RequestResult(true);
			Assert.True(game.RunUntil(() => Asked(game, "REQ_TreasureIslandLevelResult") && Open("TreasureLevelResultPopup")));
			// The player, unranked before, now ranks first in the island's list: the rank-up shows on the way out.
			game.Do("tap " + Popups + "TreasureLevelResultPopup OnLevelMainButtonClicked");
			Assert.True(game.RunUntil(() => Open("PlayRankingPopup")));
			game.Do("tap " + Popups + "PlayRankingPopup OnClosePopupButtonClicked");
			// The result popup can come late, after the detail request, so the longer limit is
			// used.
			Assert.True(game.RunUntil(() => Open("TreasureResultPopup"), 30f));
			Assert.True(Asked(game, "REQ_TreasureIslandDetailInfo"));
			Assert.True(LPCommon.instance.isIslandFinished);
			game.Do("tap " + Popups + "TreasureResultPopup OnCloseButtonClicked", "wait 1");

			// An island ticket from the mailbox makes a new island, kept private, then made public.
			LobbyUIControl.instance._popupMgr.ShowTreasureStartPopup(1, 501, null);
			Assert.True(game.RunUntil(() => Open("TreasureStartPopup")));
			game.Do("tap " + Popups + "TreasureStartPopup OnPlayButtonClicked");
			Assert.Equal(Localization.Get("lb_treasure_prevent_join"), Dialog);
			// Answering No to the join question keeps the new island private.
			game.Do("tap UI_Popup/Dialog/YesNoStyle/No");
			Assert.True(game.RunUntil(() => Asked(game, "REQ_TreasureIslandCreate") && Open("TreasureMainPopup")));
			Assert.Equal(7003, LPCommon.instance.islandJoinInfo.joinedIsland);
			// A private island's id is stored as text; making it public sets it to "0".
			Assert.Equal("7003", PlayerPrefs.GetString("PrivateIslandID"));
			game.Do("tap " + Popups + "TreasureMainPopup OnPublicButtonClicked", "tap UI_Popup/Dialog/OkStyle/OK");
			Assert.True(game.RunUntil(() => PlayerPrefs.GetString("PrivateIslandID") == "0"));
		}
	}

	/// <summary>
	/// Checks the join list's order, the full-island refusal, and the treasure-coin check before
	/// joining.
	/// </summary>
	[Fact]
	public void TheIslandListPutsFullIslandsFirstAndJoiningNeedsATicketAndRoom()
	{
		using (GameSession game = new GameSession("English"))
		{
			// Three islands: 11 with 3 members, 12 with 7 members, 13 with 5. Island 13's expire
			// stamp comes before island 11's.
			Answer(game, "RES_TreasureIslandList", Msg("islandInfos", Notices(
				Msg("islandId", 11L, "ownersMid", "u0000000000000000000000000brown", "islandTypeId", 1L, "expireTimeStamp", 1767232800000L, "currentMemberCount", 3L),
				Msg("islandId", 12L, "ownersMid", "u00000000000000000000000000cony", "islandTypeId", 1L, "expireTimeStamp", 1767236400000L, "currentMemberCount", 7L),
				Msg("islandId", 13L, "ownersMid", "u0000000000000000000000000brown", "islandTypeId", 1L, "expireTimeStamp", 1767229200000L, "currentMemberCount", 5L))));
			// Leaves the player with no treasure coins, so joining can't be paid for.
			Answer(game, "RES_V210_LobbyInfo", Msg("notify", Notices(Coins(150, 0))));
			// These flags skip the profile question and the first tutorial, which the previous
			// test went through.
			PlayerPrefs.SetInt("USE Virtual MID", 1);
			PlayerPrefs.SetInt("island_tutorial_a", 1);
			game.EnterLobby();
			game.Do("tap UI_Popup OnButtonTreasureClicked");
			Assert.True(game.RunUntil(() => Open("TreasureIslandPopup")));
			game.Do("tap " + Popups + "TreasureIslandPopup/_dragPanel/TreasureIslandListItem OnEnterButtonClicked");
			Assert.True(game.RunUntil(() => Open("TreasureJoinPopup")));

			// After the random row: the full island (no member count), then the others by their end time.
			const string list = Popups + "TreasureJoinPopup/_dragPanel";
			// GameSession.Plain normalizes each screen line, and the quoted part is the label.
			// "5/7" before "3/7" means island 13 is listed before island 11, in the order of their
			// expire stamps.
			Assert.Equal(new[] { "", "5/7", "3/7" }, game.Screen.Select(GameSession.Plain).Where(l => l.StartsWith(list + "/TreasureJoinListItem/_labelUser ")).Select(l => l.Split('"')[1]));
			TapRow(list, 1, "OnGoButtonClicked");
			// Row 1 is the full island; the refusal comes before anything is sent.
			Assert.Equal(Localization.Get("lb_treasure_allreadyfull"), Dialog);
			game.Do("tap UI_Popup/Dialog/OkStyle/OK");

			// Without a treasure coin for its fee, joining leads to the coin exchange.
			TapRow(list, 2, "OnGoButtonClicked");
			Assert.Equal(Localization.Get("lb_treasure_notenoughship"), Dialog);
			Assert.False(Asked(game, "REQ_TreasureIslandJoin"));
			game.Do("tap UI_Popup/Dialog/OkStyle/OK");
			Assert.True(game.RunUntil(() => Open("TreasureExchangePopup")));
		}
	}

	// The server's balances.
	static Dictionary<string, object> Coins(long friendCoins, long treasureCoins, long hearts = 4)
	{
		return Msg("type", "RES_V310_AssetSync", "ruby", 25L, "heart", hearts, "mailCount", 2L, "friendCoin", friendCoins, "treasureCoin", treasureCoins,
			"serverTimeStamp", 1767225600000L, "heartRemainSecs", 600L);
	}

	/// <summary>
	/// Buys one treasure coin with friend coins, then checks that the exchange is refused on the
	/// client when the price is too high.
	/// </summary>
	[Fact]
	public void TreasureCoinsAreBoughtWithFriendCoins()
	{
		using (GameSession game = new GameSession("English"))
		{
			game.EnterLobby();
			game.Do("tap UI_Popup OnTreasureExchangeButtonClicked");
			Assert.True(game.RunUntil(() => Open("TreasureExchangePopup")));
			Assert.True(Asked(game, "REQ_ExchangeTreasureCoinInfo"));
			Assert.Equal("1", Text(Popups + "TreasureExchangePopup/_labelShip"));
			// Exchange info from the server: one treasure coin for 50 friend coins.
			Assert.Equal("50", Text(Popups + "TreasureExchangePopup/_labelCoin"));

			game.Do("tap " + Popups + "TreasureExchangePopup OnExchangeButtonClicked");
			Assert.Equal(string.Format(Localization.Get("lb_treasure_reqexchange"), "1"), Dialog);
			game.Do("tap UI_Popup/Dialog/OkStyle/OK");
			Assert.True(game.RunUntil(() => Dialog == Localization.Get("lb_treasure_refill")));
			// After one exchange the player holds 2 treasure coins and 100 friend coins.
			Assert.Equal(2, LPCommon.instance.ship);
			Assert.Equal(100, LPCommon.instance.friendCoin);
			game.Do("tap UI_Popup/Dialog/OkStyle/OK");
			Assert.True(game.RunUntil(() => !Open("TreasureExchangePopup")));

			// With fewer friend coins than the price, nothing is asked of the server.
			Answer(game, "RES_ExchangeTreasureCoinInfo", Msg("needFriendsCoin", 120L));
			game.Do("tap UI_Popup OnTreasureExchangeButtonClicked");
			Assert.True(game.RunUntil(() => Open("TreasureExchangePopup")));
			game.Do("tap " + Popups + "TreasureExchangePopup OnExchangeButtonClicked");
			Assert.Equal(Localization.Get("lobby_shortage_of_coin"), Dialog);
			// Still one exchange request, the one from the first purchase.
			Assert.Equal(1, game.server.received.Count(r => r == "REQ_ExchangeTreasureCoin"));
		}
	}

	/// <summary>
	/// The popup shows today's mission, and its reward notice waits for the next level start.
	/// </summary>
	[Fact]
	public void TheWeeklyMissionShowsTodaysMissionAndItsRewardNoticeFollowsTheLevelStart()
	{
		using (GameSession game = new GameSession("English"))
		{
			game.EnterLobby();
			game.Do("tap UI_Popup OnMissionButtonClicked");
			Assert.True(game.RunUntil(() => Open("WeeklyMissionPopup")));
			Assert.True(Asked(game, "REQ_V200_WeeklyMissionStatus"));
			// 2026-01-01 is a Thursday, the fourth day of the mission week.
			Assert.Equal(Localization.Get("lb_weekly_mission_long_thu"), Text(Popups + "WeeklyMissionPopup/_labelDay"));
			// The reward label shows the day's reward of 10, and the mission level is stored as 1.
			Assert.Equal("10", Text(Popups + "WeeklyMissionPopup/_labelReward"));
			Assert.Equal(1, PlayerPrefs.GetInt("WeeklyMission.Level", 0));
			game.Do("tap " + Popups + "WeeklyMissionPopup OnClosePopupButtonClicked");
			Assert.True(game.RunUntil(() => !Open("WeeklyMissionPopup")));

			// The reward's notice shows once the next level start popup has shown.
			Assert.False(game.Shows("UI_Popup/Dialog/_message"));
			// Calling the level-start check directly releases the held notice.
			LPCommon.instance.CheckNextPopupOnLevelStart();
			Assert.Equal(Localization.Get("lb_weekly_mission_clear"), Dialog);
		}
	}

	/// <summary>
	/// Claims a Valentine cover, a collection group's reward and the collect-minimon reward.
	/// </summary>
	[Fact]
	public void CollectionEventsShowTheirCoversAndGiveTheirRewards()
	{
		using (GameSession game = new GameSession("English"))
		{
			game.EnterLobby();

			// A Valentine cover's claim of the first group: input comes back and the cover is no
			// longer claimable.
			game.Do("tap UI_HLobby/_valentainButton");
			Assert.True(game.RunUntil(() => Open("ValentainEventPopup")));
			// The sound tap comes first, then the claim; the claim sets group 1 of collect event
			// type 1 as received.
			game.Do("tap " + Popups + "ValentainEventPopup/_chocolateCover0 OnPlaySoundClicked", "tap " + Popups + "ValentainEventPopup/_chocolateCover0 OnButtonClicked");
			Assert.True(game.RunUntil(() => LPGameData.instance.GetCollectEventTypeInfo(1)._dict[1]._isRewardReceived));
			Assert.True(Asked(game, "REQ_V260_CollectEventReceiveItem"));
			// The UI camera is enabled again after the claim, which is how input comes back.
			Assert.True(LobbyUIControl.instance._uicamera.enabled);
			game.Do("tap " + Popups + "ValentainEventPopup OnClosePopupButtonClicked", "wait 1");

			// The collection event: its second group is complete, its reward not yet received.
			game.Do("tap UI_HLobby/_collectionEventButton");
			Assert.True(game.RunUntil(() => Open("CollectionEventPopup")));
			// Description B shows while a completed group's reward is waiting; it changes to A
			// once claimed.
			Assert.Equal(Localization.Get("lb_valentain16_desc_B"), Text(Popups + "CollectionEventPopup/_labelDesc"));
			game.Do("tap " + Popups + "CollectionEventPopup/_chocolateCover1 OnButtonClicked");
			Assert.True(game.RunUntil(() => Open("LuckyBagRewardPopup")));
			Assert.True(Asked(game, "REQ_V270_CollectEventReceiveReward"));
			Assert.True(LPGameData.instance.GetCollectEventTypeInfo(1)._dict[2]._isRewardReceived);
			Assert.Equal(Localization.Get("lb_valentain16_desc_A"), Text(Popups + "CollectionEventPopup/_labelDesc"));
			game.Do("tap " + Popups + "LuckyBagRewardPopup OnOkay", "wait 1");

			// The collect-minimon event's reward for three minimons.
			game.Do("tap " + Popups + "CollectionEventPopup OnClosePopupButtonClicked", "wait 1", "tap UI_HLobby/_collectMinimonButton");
			Assert.True(game.RunUntil(() => Open("CollectMinimonPopup")));
			game.Do("tap " + Popups + "CollectMinimonPopup OnThreeButtonClicked");
			// The second receive-reward request is this one; the first came from the collection
			// event.
			Assert.True(game.RunUntil(() => game.server.received.Count(r => r == "REQ_V270_CollectEventReceiveReward") == 2 && Open("LuckyBagRewardPopup")));
		}
	}

	/// <summary>
	/// Opens the single gold bag, then finds no gold bag left and is sent on to the ruby shop.
	/// </summary>
	[Fact]
	public void ALuckyBagOpensToItsRewardAndAGradeWithoutBagsLeadsToTheRubyShop()
	{
		using (GameSession game = new GameSession("English"))
		{
			game.EnterLobby();
			game.Do("tap UI_HLobby/_luckybagButton");
			Assert.True(game.RunUntil(() => Open("LuckyBagPopup")));
			// One gold bag, the second grade.
			Assert.Equal("1", Text(Popups + "LuckyBagPopup/_labelCount1"));
			Assert.Equal("0", Text(Popups + "LuckyBagPopup/_labelCount0"));

			game.Do("tap " + Popups + "LuckyBagPopup OnGoldButtonClicked");
			Assert.True(game.RunUntil(() => Open("LuckyBagRewardPopup")));
			Assert.True(Asked(game, "REQ_V250_UseItem"));
			// The result text is reward type 1's localized name with "X10" appended.
			Assert.Equal(Localization.Format("lb_luckybag_getresult_popup", new[] { Localization.Get(LPGameData.instance.GetRewardInfo(1).strKey) + "X10" }),
				Text(Popups + "LuckyBagRewardPopup/_label"));
			// The ruby balance after opening is 35.
			Assert.Equal(35, LPCommon.instance.ruby);
			game.Do("tap " + Popups + "LuckyBagRewardPopup OnOkay", "wait 1");

			// The bag is used up: no gold bag is left to open.
			Assert.Equal("0", Text(Popups + "LuckyBagPopup/_labelCount1"));
			game.Do("tap " + Popups + "LuckyBagPopup OnGoldButtonClicked");
			Assert.Equal(Localization.Get("lb_luckybag_nothing_1"), Dialog);
			game.Do("tap UI_Popup/Dialog/OkStyle/OK");
			// Confirming the empty-bag dialog requests the ruby goods list and closes the bag
			// popup.
			Assert.True(game.RunUntil(() => Asked(game, "REQ_V280_RubyGoodsList")));
			Assert.False(Open("LuckyBagPopup"));
		}
	}

	/// <summary>
	/// Lists the rivals for the competition's period, then shows the end message once the server
	/// says the event has expired.
	/// </summary>
	[Fact]
	public void TheCompetitionListsTheRivalsForItsPeriod()
	{
		using (GameSession game = new GameSession("English"))
		{
			game.EnterLobby();
			Assert.True(game.Shows("UI_HLobby/_competitionButton"));
			game.Do("tap UI_HLobby/_competitionButton");
			Assert.True(game.RunUntil(() => Open("CompetitionPopup")));
			Assert.True(Asked(game, "REQ_RivalNPCRanking"));
			// The period is built from the localized template with 12, 25, 1 and 10.
			Assert.Equal(string.Format(Localization.Get("lb_third_anniversary_event_period"), 12, 25, 1, 10), Text(Popups + "CompetitionPopup/_labelEventPeriod"));
			// Rivals are listed in the server's order, highest first: x5200, then x4100.
			Assert.Equal(new[] { "x5200", "x4100" }, game.Screen.Select(GameSession.Plain).Where(l => l.StartsWith(Popups + "CompetitionPopup/_dragPanel/CompetitionListItem/_rankInfo ")).Select(l => l.Split('"')[1]));

			// An ended competition answers with its error.
			game.Do("tap " + Popups + "CompetitionPopup OnCloseButtonClicked", "wait 1");
			// This replaces the whole ranking answer instead of merging, so only the error code
			// remains.
			game.server.data["RES_RivalNPCRanking"] = Msg("resultCode", (long)TALRIREX_ERROR_CODE.ERR_IS_ALREADY_EXPIRED_EVENT);
			game.Do("tap UI_HLobby/_competitionButton");
			Assert.True(game.RunUntil(() => Dialog == Localization.Get("lb_event_end")));
			Assert.False(Open("CompetitionPopup"));
		}
	}

	/// <summary>
	/// Shows the boss offer, then buys the lucky-chain offer and checks that an unpaid purchase
	/// changes nothing.
	/// </summary>
	[Fact]
	public void BossAndLuckyChainOffersLeadToAPurchaseThatStaysUnpaid()
	{
		using (GameSession game = new GameSession("English"))
		{
			// The boss offer reuses the lucky-chain mail's goods, so both offers show the same
			// product.
			Dictionary<string, object> rubies = (Dictionary<string, object>)((Dictionary<string, object>)game.server.data["RES_V210_LuckyChainMail"])["rubyGoods"];
			Answer(game, "RES_V210_LobbyInfo", Msg("notify", Notices(Msg("type", "RES_V210_BossSuggestion", "rubyGoods", rubies))));
			// The reserved order's id, price and currency are what the purchase dialog and the
			// billing record use.
			Answer(game, "RES_PurchaseReserve", Msg("orderId", "order-1", "price", "4.99", "currency", "USD"));
			game.EnterLobby();

			// The server's boss offer shows as the lobby opens.
			Assert.True(game.RunUntil(() => Open("ProposalPopup")));
			// "60+6" is the goods' amount plus bonus, and "$4.99" comes from the reserved price
			// and currency.
			Assert.Equal("60+6", Text(Popups + "ProposalPopup/_labelCount"));
			Assert.Equal("$4.99", Text(Popups + "ProposalPopup/_labelCost"));
			Assert.True(game.Shows(Popups + "ProposalPopup/_image <Event_Proposal_Boss>"));
			game.Do("tap " + Popups + "ProposalPopup OnClosePopupButtonClicked");
			Assert.True(game.RunUntil(() => !Open("ProposalPopup")));

			// The lucky-chain mail's offer, bought: billing answers unpaid and no result is sent.
			bool completed = false;
			// The callback only sets the flag, so completed stays false unless the lucky-chain
			// flow finishes.
			NewLobbyControl.instance.RequestLuckyChain(() => completed = true);
			Assert.True(game.RunUntil(() => Open("ProposalPopup")));
			Assert.True(Asked(game, "REQ_V210_LuckyChainMail"));
			game.Do("tap " + Popups + "ProposalPopup RubyItemButtonClickedSound");
			Assert.Equal(string.Format(Localization.Get("lb_rubyshop_purchase"), "60+6", Localization.Get("lb_purchase_language_mark") + "4.99"), Dialog);
			game.Do("tap UI_Popup/Dialog/OkStyle/OK");
			Assert.True(game.RunUntil(() => Dialog == Localization.Get("lobby_request_fail")));
			Assert.True(Asked(game, "REQ_PurchaseReserve"));
			// The plugin's printed log shows the order went through billing and came back unpaid.
			Assert.Contains(LGUnity.LGUnityPlugin.printed, p => p.StartsWith("Purchase ruby_60 order order-1") && p.Contains("unpaid"));
			// An unpaid purchase sends no result, so the callback never runs and rubies stay at
			// 25.
			Assert.False(Asked(game, "REQ_V280_PurchaseResult"));
			Assert.False(completed);
			Assert.Equal(25, LPCommon.instance.ruby);
		}
	}

	/// <summary>
	/// Builds one login-stamp entry; it overloads Stamp by argument types, not the day-string
	/// Stamp.
	/// </summary>
	static Dictionary<string, object> Stamp(bool received, long rewardType, long amount)
	{
		return Msg("isReceived", received, "reward", Msg("rewardType", rewardType, "rewardAmount", amount));
	}

	/// <summary>
	/// Shows the start-up popups in the order the server's notices bring them, and the heart refill
	/// from an empty heart count.
	/// </summary>
	[Fact]
	public void StampAndWelcomePopupsFollowTheServersNoticesAndStampDaysCountFromTheLastReceived()
	{
		using (GameSession game = new GameSession("English"))
		{
			// Two stamps are received and two are not. The newbie stamp has day 1 rewarded, and
			// the last notice leaves 0 hearts.
			Answer(game, "RES_V210_LobbyInfo", Msg("notify", Notices(
				Msg("type", "RES_LoginStampStatus", "beginDate", 1767139200000L, "endDate", 1767743940000L,
					"stampRewords", Notices(Stamp(true, 1, 1), Stamp(true, 3, 50), Stamp(false, 2, 1), Stamp(false, 1, 3)), "bonusReward", Stamp(false, 1, 10)),
				Msg("type", "RES_V170_NewbieStamp", "rewards", Notices(Msg("type", 1L, "amount", 1L, "day", 1L, "isRewarded", true), Msg("type", 3L, "amount", 50L, "day", 2L, "isRewarded", false))),
				Msg("type", "RES_WelcomeNewbieRewardNotify", "rewards", Notices(Msg("type", 1L, "amount", 5L), Msg("type", 3L, "amount", 100L))),
				Msg("type", "RES_LineFriendsRelationReward", "rewardType", 1L, "amount", 3L),
				Coins(150, 1, 0))));
			game.EnterLobby();

			// The friend-relation reward shows at once; the start-up popups once the notices close.
			Assert.Equal(string.Format(Localization.Get("lb_admin_reward"), LPGameData.instance.GetRewardName(1), "3"), Dialog);
			game.Do("tap UI_Popup/Dialog/OkStyle/OK", "tap " + Popups + "NoticePopup OnClosePopupButtonClicked");
			Assert.True(game.RunUntil(() => Open("LoginStampPopup")));
			Assert.True(Asked(game, "REQ_DailyPopType"));
			// The last received stamp is today's, those before it past, those after it to come.
			const string stamps = Popups + "LoginStampPopup/_loginStampSlot";
			// Slot 1 is the last received stamp, so it counts as today; slot 0 is past and slots 2
			// and 3 are to come.
			Assert.True(game.Shows(stamps + "0/_bg [StampbgPastday]"));
			Assert.True(Player.Find(stamps + "0/_stamp").activeSelf);
			Assert.True(game.Shows(stamps + "1/_bg [StampbgPresentday]"));
			Assert.True(Player.Find(stamps + "1/_bonusEff").activeSelf);
			Assert.True(game.Shows(stamps + "2/_bg [StampbgFutureday]"));
			Assert.True(game.Shows(stamps + "3/_bg [StampbgFutureday]"));
			// Today's slot shows the amount of its reward, Stamp(true, 3, 50).
			Assert.True(game.Shows(stamps + "1/_rewardCount \"x50\""));
			// The period label is formatted from the notice's begin and end stamps.
			Assert.Equal("12.31~01.07 08:59", Text(Popups + "LoginStampPopup/_eventPeriod"));

			game.Do("tap " + Popups + "LoginStampPopup OnClosePopupButtonClicked");
			Assert.True(game.RunUntil(() => Open("WelcomeStampPopup")));
			game.Do("tap " + Popups + "WelcomeStampPopup OnClosePopupButtonClicked");
			Assert.True(game.RunUntil(() => Open("RewardPackagePopup")));
			game.Do("tap " + Popups + "RewardPackagePopup OnClosePopupButtonClicked");
			Assert.True(game.RunUntil(() => !Open("RewardPackagePopup")));

			// Out of hearts, a lost level asks for the free refill; the server grants it, and it
			// shows back in the lobby.
			Answer(game, "RES_HeartconsumeAchievement", Msg("resultCode", (long)HeartConsumeAchievementResult.OK));
			// With 0 hearts from the asset notice, checking the hearts requests the free refill.
			LPCommon.instance.CheckRemainHeart();
			Assert.True(game.RunUntil(() => Asked(game, "REQ_HeartConsumeAchievement") && !LPCommon.instance.waitingForChargeEvent));
			// Once the charge is no longer pending, the refill is recorded in this preference.
			Assert.Equal(1, PlayerPrefs.GetInt("FreeHeartCharge", 0));
			LPCommon.instance.CheckNextPopupOnLobby();
			Assert.True(game.RunUntil(() => LobbyUIControl.instance._popupMgr.isHeartPresentPopupShown));
		}
	}

	/// <summary>
	/// Opens the anniversary popup, the event info list and the collaboration popup from their
	/// triggers.
	/// </summary>
	[Fact]
	public void ThemedPopupsOpenFromTheirCallers()
	{
		using (GameSession game = new GameSession("English"))
		{
			// Enables the collaboration event, leaves 0 hearts, and adds an anniversary notice
			// with its invite progress.
			Answer(game, "RES_V210_LobbyInfo", Msg("notify", Notices(
				Msg("type", "RES_V160_EventStatus", "isEnableLinePOPCollaboEvent", true),
				Coins(150, 1, 0),
				Msg("type", "RES_LineGame3rdAnniversaryPopupInfo", "beginDate", 1767139200000L, "endDate", 1767744000000L,
					"inviteProgress", Notices(Msg("strEvtID", "invite", "nGoal", 5L, "nAchive", 2L, "nCommonRewardType", 1L, "nRewardAmount", 5L))))));
			// Two notices give the info list two rows.
			Answer(game, "RES_NoticeInfoList", Msg("noticeInfoList", Notices(
				Msg("llNoticeSeq", 21L, "noticeInfoType", 1L, "thumbnailImageURL", "$SERVER/notice/notice_1.png", "noticeImageURL", "$SERVER/notice/notice_1.png", "noticeLinkURL", ""),
				Msg("llNoticeSeq", 22L, "noticeInfoType", 1L, "thumbnailImageURL", "$SERVER/notice/notice_1.png", "noticeImageURL", "$SERVER/notice/notice_1.png", "noticeLinkURL", ""))));
			// An already-charged answer makes an empty heart count lead to the collaboration popup
			// rather than a refill.
			Answer(game, "RES_HeartconsumeAchievement", Msg("resultCode", (long)HeartConsumeAchievementResult.ALREADY_HEART_CHARGED));
			game.EnterLobby();

			// The anniversary event's popup comes with the server's notice.
			Assert.True(game.RunUntil(() => Open("ThirdAnniversaryPopup")));
			game.Do("tap " + Popups + "ThirdAnniversaryPopup OnClosePopupButtonClicked");
			Assert.True(game.RunUntil(() => !Open("ThirdAnniversaryPopup")));

			// The info button lists the running events.
			game.Do("tap UI_Popup OnInfoButtonClicked");
			Assert.True(game.RunUntil(() => Open("EventInfoPopup") && Asked(game, "REQ_NoticeInfoList")));
			// The rows arrive after the list request, so the test waits for both children.
			Assert.True(game.RunUntil(() => Player.Find(Popups + "EventInfoPopup/_dragPanel").transform.childCount == 2));
			// A row given another notice while its picture still waits behind a download drops that wait.
			EventInfoPopup infoPopup = LobbyUIControl.instance._popupMgr.eventInfoPopup;
			EventInfoListItem row = Player.Find(Popups + "EventInfoPopup/_dragPanel").GetComponentInChildren<EventInfoListItem>();
			// Starts a picture download for notice 20 on the first row's photo.
			infoPopup.Download(row._photo, 20, "notice_20.png");
			// Two new notices in a row on the same row; after the second, nothing waits for the
			// first's picture.
			row.SetInfo(new NOTICE_INFO { llNoticeSeq = 23, thumbnailImageURL = "notice_23.png" });
			row.SetInfo(new NOTICE_INFO { llNoticeSeq = 24, thumbnailImageURL = "notice_24.png" });
			// Cancelling the first new notice's download returns false, meaning it was no longer
			// pending.
			Assert.False(infoPopup.CancelDownload("notice_23.png", 23));
			game.Do("tap " + Popups + "EventInfoPopup OnClosePopupButtonClicked");
			Assert.True(game.RunUntil(() => !Open("EventInfoPopup")));

			// Out of hearts during the collaboration event, a lost level shows its popup.
			LPCommon.instance.CheckRemainHeart();
			Assert.True(game.RunUntil(() => Open("CollaborationPopup")));
			Assert.True(Asked(game, "REQ_HeartConsumeAchievement"));
		}
	}

	/// <summary>
	/// A failed and a given review reward arrive together in the lobby notices.
	/// </summary>
	[Fact]
	public void TheStoreReviewsFinishRewardFollowsTheServersNotice()
	{
		using (GameSession game = new GameSession("English"))
		{
			// A reward the server failed to give says so; a given one shows in the review popup.
			Answer(game, "RES_V210_LobbyInfo", Msg("notify", Notices(
				Msg("type", "RES_StoreReviewFinishReward", "resultCode", 1L),
				Msg("type", "RES_StoreReviewFinishReward", "resultCode", 0L, "rewardType", 1L, "amount", 3L))));
			game.EnterLobby();
			// Result code 1 gives the failure dialog, and code 0 then opens the review popup with
			// its reward.
			Assert.Equal(Localization.Get("lobby_request_fail"), Dialog);
			Assert.True(game.RunUntil(() => Open("ReviewPopup")));
			// The English text combines reward type 1's name and the amount 3.
			Assert.Equal("You got Ruby x3.", Text(Popups + "ReviewPopup/_descLabel"));
		}
	}
}
