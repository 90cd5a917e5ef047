using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LGUnity;
using UnityEngine;
using Xunit;

// Friends and the mailbox (F1-F7): friends from the SDK stand-in's file, answers from the server's data.
public class FriendsTests
{
	const string Cony = "u00000000000000000000000000cony", Brown = "u0000000000000000000000000brown", Sally = "u000000000000000000000000sally";

	static string Rows(string popup, string item) { return "UI_Popup/_anchor/" + popup + "/_dragPanel/" + item; }

	static GameObject At(string path) { return Player.Find(path); }

	static bool Sendable(string path) { return At(path).GetComponent<UIButton>().isEnabled; }

	// Touches the i-th shown object at the path (the rows of a list share their paths) where show puts it.
	static void TouchNth(GameSession game, string path, int i)
	{
		string line = game.Screen.Where(l => l.StartsWith(path + " ")).ElementAt(i);
		string[] at = line.Substring(line.LastIndexOf('@') + 1).Split(',');
		game.Do("touch " + at[0] + " " + at[1]);
	}

	static bool Printed(string line) { return LGUnityPlugin.printed.Contains(line); }

	// Taps the dialog's OK once it shows the text.
	static void Confirm(GameSession game, string text)
	{
		Assert.True(game.RunUntil(() => game.Shows("UI_Popup/Dialog/_message \"" + text + "\"")), "no dialog: " + text);
		game.Do("tap UI_Popup/Dialog/OkStyle/OK");
	}

	static Dictionary<string, object> Data(params object[] pairs)
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		for (int i = 0; i < pairs.Length; i += 2) data[(string)pairs[i]] = pairs[i + 1];
		return data;
	}

	[Fact]
	public void TheFriendListShowsWhomToInviteAndAnInviteSendsTheMessage()
	{
		using (GameSession game = new GameSession("English"))
		{
			game.EnterLobby();
			game.Do("tap UI_Popup OnFriendButtonClicked");
			string row = Rows("FriendListPopup", "FriendListItem");
			Assert.True(game.RunUntil(() => game.Shows(row + "/_nick \"Sally\"")));
			// Friends who play already are not in the list; each invite earns the server's reward.
			Assert.True(game.Shows(row + "/_nick \"Moon\""));
			Assert.False(game.Shows(row + "/_nick \"Cony\""));
			Assert.True(game.Shows(row + "/_rewardCount \"10\""));

			game.Do("tap " + row + "/_sendButton");
			Confirm(game, "Send an invitation to this friend?");
			Assert.True(game.RunUntil(() => Printed("SendMessage invite_lglp2 to " + Sally + " (Tester)")));
			Assert.Contains("REQ_InviteFriend", game.server.received);
			// Sally is invited: her button is off, and a tap asks nothing more.
			Assert.False(Sendable(row + "/_sendButton"));
			game.Do("tap " + row + "/_sendButton");
			Assert.False(game.Shows("UI_Popup/Dialog/_message"));
		}
	}

	[Fact]
	public void WithoutASignInTheFriendButtonLeadsToTheSignInAndThenToTheList()
	{
		Environment.SetEnvironmentVariable("GAME_SDK_LOGIN", "guest");
		try
		{
			using (GameSession game = new GameSession("English"))
			{
				game.EnterLobby();
				Assert.False(LPCommon.instance.lineLogin);
				game.Do("tap UI_Popup OnFriendButtonClicked");
				Assert.Contains("LeadLineLogin", LGUnityPlugin.calls);
				Assert.DoesNotContain("REQ_GetInvitedFriends", game.server.received);

				// The linked account logs in again from the start, now with its friends.
				game.EnterLobby();
				Assert.True(LPCommon.instance.lineLogin);
				game.Do("tap UI_Popup OnFriendButtonClicked");
				Assert.True(game.RunUntil(() => game.Shows(Rows("FriendListPopup", "FriendListItem") + "/_nick \"Sally\"")));
			}
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_SDK_LOGIN", null);
		}
	}
	[Fact]
	public void GiftsAndHeartsGoToAFriendOnceADayAndFriendsSentToShowIt()
	{
		using (GameSession game = new GameSession("English"))
		{
			// Today's start-up popup is the gift list; the server says Brown had his gift today.
			game.server.data["RES_DailyPopType"] = Data("lstPopupType", new List<object> { 3L });
			game.EnterLobby();
			Assert.True(game.RunUntil(() => game.Shows("UI_Popup/_anchor/NoticePopup")));
			game.Do("tap UI_Popup/_anchor/NoticePopup OnClosePopupButtonClicked");
			string gift = Rows("FriendListPopup", "GiftListItem");
			Assert.True(game.RunUntil(() => game.Shows(gift + "/_nick \"Brown\"")));
			Assert.Equal(new[] { "icon_Send_move", "icon_Check_move" }, game.Screen.Where(l => l.StartsWith(gift + "/_buttonIcon ")).Select(l => l.Split('[', ']')[1]));
			game.Do("tap " + gift + "/_sendButton");
			Confirm(game, "Send a gift to this friend?");
			Assert.True(game.RunUntil(() => Printed("SendMessage movecount_lglp2 to " + Cony + " (Tester)")));
			Assert.False(Sendable(gift + "/_sendButton"));
			Assert.True(game.Shows(gift + "/_buttonIcon [icon_Check_move]"));
			game.Do("tap UI_Popup/_anchor/FriendListPopup OnCloseButtonClicked");
			Confirm(game, "Close the gift list?");
			Assert.True(game.RunUntil(() => !game.Shows(gift)));

			// A heart from the ranking: Brown can have his again in an hour, Cony gets hers now.
			game.Do("tap UI_Popup OnRankingButtonClicked");
			string rank = Rows("RankingPopup", "RankingListItem");
			Assert.True(game.RunUntil(() => game.Shows(rank + "/_nick \"Brown\"")));
			Assert.Equal(new[] { "icon_HeartSend", "", "icon_HeartSent" }, game.Screen.Where(l => l.StartsWith(rank + "/_buttonIcon ")).Select(l => l.Split('[', ']')[1]));
			game.Do("tap " + rank + "/_sendButton");
			Confirm(game, "Send a heart to this friend?");
			Assert.True(game.RunUntil(() => Printed("SendMessage heartgift_lglp2 to " + Cony + " (Tester)")));
			Assert.True(game.Shows(rank + "/_buttonIcon [icon_HeartSent]"));
			Assert.False(game.Shows(rank + "/_buttonIcon [icon_HeartSend]"));
			Assert.Equal(160, LPCommon.instance.friendCoin);
			game.Do("tap UI_Popup/_anchor/RankingPopup OnCloseButtonClicked");

			// Asking for hearts, from the heart shop: Brown was asked today already.
			game.Do("tap UI_Popup OnHeartShopButtonClicked");
			Assert.True(game.RunUntil(() => game.Shows("UI_Popup/_anchor/HeartShopPopup")));
			game.Do("tap UI_Popup/_anchor/HeartShopPopup OnRequestHeartClicked");
			string ask = Rows("RequestHeartPopup", "RequestFriendListItem");
			Assert.True(game.RunUntil(() => game.Shows(ask + "/_nick \"Brown\"")));
			List<RequestFriendListItem> asked = LobbyUIControl.instance._popupMgr.requestHeartPopup._dragPanel.mList.Cast<RequestFriendListItem>().ToList();
			Assert.True(asked[0]._requestButton.isEnabled);
			Assert.False(asked[1]._requestButton.isEnabled);
			game.Do("tap " + ask + "/_requestButton");
			Confirm(game, "Ask this friend for a heart?");
			Assert.True(game.RunUntil(() => Printed("SendMessage heartwant_lglp2 to " + Cony + " (Cony)")));
			Assert.False(asked[0]._requestButton.isEnabled);
		}
	}
}
