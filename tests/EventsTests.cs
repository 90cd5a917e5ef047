using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The events (G1-G11): event stage, treasure island, coin exchange, weekly mission, collection
// events, lucky bag, rival competition, offers, stamps and rewards, themed popups, store review.
public class EventsTests
{
	const string Popups = "UI_Popup/_anchor/";

	// A notice or answer: its fields by name.
	static Dictionary<string, object> Msg(params object[] pairs)
	{
		Dictionary<string, object> msg = new Dictionary<string, object>();
		for (int i = 0; i < pairs.Length; i += 2) msg[(string)pairs[i]] = pairs[i + 1];
		return msg;
	}

	// Adds to the server's answer of a response type: its values, and its notices after any it has.
	static void Answer(GameSession game, string response, Dictionary<string, object> values)
	{
		object current;
		Dictionary<string, object> answer = game.server.data.TryGetValue(response, out current)
			? new Dictionary<string, object>((Dictionary<string, object>)current) : new Dictionary<string, object>();
		foreach (KeyValuePair<string, object> pair in values)
			answer[pair.Key] = pair.Key == "notify" && answer.ContainsKey("notify")
				? ((List<object>)answer["notify"]).Concat((List<object>)pair.Value).ToList() : pair.Value;
		game.server.data[response] = answer;
	}

	static List<object> Notices(params Dictionary<string, object>[] notices) { return notices.Cast<object>().ToList(); }

	static bool Open(string popup)
	{
		GameObject go = Player.Find(Popups + popup);
		return go != null && go.activeInHierarchy;
	}

	static bool Asked(GameSession game, string request) { lock (game.server.received) return game.server.received.Contains(request); }

	static string Dialog { get { return LPCommonDialog.instance != null ? LPCommonDialog.instance._message.text : null; } }

	static string Text(string path) { return Player.Find(path).GetComponent<UILabel>().text; }

	[Fact]
	public void TheEventStageJoinsUnderAVirtualNameShowsItsMapAndAPlayedLevelEndsInItsReward()
	{
		using (GameSession game = new GameSession("English"))
		{
			game.EnterLobby();
			Assert.True(game.Shows("UI_HLobby/_eventStageButton"));
			Assert.Equal(1u, LPDownload.instance.eventID);

			// Declining the profile asks for a virtual name; entering it joins.
			game.Do("tap UI_HLobby/_eventStageButton");
			Assert.Equal(Localization.Get("lb_event_comment"), Dialog);
			game.Do("tap UI_Popup/Dialog/YesNoStyle/No");
			Assert.Equal(Localization.Get("lb_event_virtualname"), Dialog);
			game.Do("tap UI_Popup/Dialog/YesNoStyle/Yes");
			const string map = "UI_HLobby/_anchor/_eventAnchor/HorizontalEventStage/";
			Assert.True(game.RunUntil(() => NewLobbyControl.instance.isEventShown && game.Shows(map + "_myRank \"3\"")));
			Assert.True(Asked(game, "REQ_V170_EventStageJoin"));
			Assert.True(NewLobbyControl.instance.isEventJoined);
			Assert.True(game.Shows(map + "_myScore \"1,200\""));
			Assert.True(game.Shows(map + "_rankScroll/HorizontalRankListItem/_score \"5,400\""));
			Assert.True(game.Shows(map + "_labelTime \"6d 23h"));

			// The first level plays; its result brings the event's reward.
			game.server.data["RES_V180_LevelStart"] = Msg("levelId", 20001L, "turnCount", 20L, "txId", 77L);
			game.Do("tap " + map + "_buttonTrans/HorizontalLevel OnButtonClickedLevel");
			Assert.True(game.RunUntil(() => Open("LevelStartPopup")));
			Assert.True(Asked(game, "REQ_V140_EventPlayLevelMain"));
			game.Do("tap " + Popups + "LevelStartPopup OnPlayButtonClicked");
			Assert.True(game.RunUntil(() => StageControl.instance != null && StageControl.instance.mode == GameMode.Event, 30f));
			game.Do("wait 1");
			// The level ends cleared, as the board reports it.
			StageControl.instance.RequestResult(true);
			Assert.True(game.RunUntil(() => Open("LevelClearRewardPopup")));
			Assert.True(Asked(game, "REQ_V200_EventLevelResult"));
			game.Do("tap " + Popups + "LevelClearRewardPopup OnClosePopupButtonClicked");
			Assert.True(game.RunUntil(() => Open("EventRewardPopup")));
			Assert.Equal(string.Format(Localization.Get("lb_event_earn_reward"), LPGameData.instance.GetRewardName(1), "5"), Text(Popups + "EventRewardPopup/_descLabel"));
		}
	}
}
