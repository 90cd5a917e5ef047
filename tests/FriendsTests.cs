/*
 * Tests of the friend list, gifts, hearts, ranking, mailbox, wake-up call, friend-coin oven and
 * profile pictures, each driven through a fresh GameSession. A test shapes what the server will
 * answer by writing entries of game.server.data before the request that reads them. It then acts
 * through the host's tap, touch and wait commands and waits with RunUntil. Results are read from
 * three places: the screen lines, LGUnityPlugin.printed and calls, and the names in
 * game.server.received. The helpers below build row paths, touch one of several rows that share a
 * path, confirm dialogs and build server data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LGUnity;
using UnityEngine;
using Xunit;

// Friends and the mailbox: friends from the SDK stand-in's file, answers from the server's data.
public class FriendsTests
{
	/// <summary>
	/// Friend ids as they appear in the printed SendMessage lines and in the strFriendMid values of
	/// the server data.
	/// </summary>
	const string Cony = "u00000000000000000000000000cony", Brown = "u0000000000000000000000000brown", Sally = "u000000000000000000000000sally";

	/// <summary>
	/// Path of a list row under a popup's drag panel. For example, Rows("RankingPopup",
	/// "RankingListItem") gives "UI_Popup/_anchor/RankingPopup/_dragPanel/RankingListItem", which
	/// Shows matches on every row of the list.
	/// </summary>
	static string Rows(string popup, string item) { return "UI_Popup/_anchor/" + popup + "/_dragPanel/" + item; }

	/// <summary>
	/// Player.Find's result, which can be null while the object is not there yet, as the level card
	/// wait below checks.
	/// </summary>
	static GameObject At(string path) { return Player.Find(path); }

	/// <summary>
	/// The path must be found, since the component is read from the found object without a null
	/// check.
	/// </summary>
	static bool Sendable(string path) { return At(path).GetComponent<UIButton>().isEnabled; }

	// Touches the i-th shown object at the path (the rows of a list share their paths) where show puts it.
	static void TouchNth(GameSession game, string path, int i)
	{
		// Plain drops the #N of repeated names, so all rows match one path, and the trailing space
		// keeps longer names from matching. ElementAt throws when fewer than i + 1 rows are shown.
		string line = game.Screen.Where(l => GameSession.Plain(l).StartsWith(path + " ")).ElementAt(i);
		// The screen line ends with the object's position after its last '@'. For example,
		// "@320,480" splits into "320" and "480".
		string[] at = line.Substring(line.LastIndexOf('@') + 1).Split(',');
		// Touching the position reaches one row exactly, where a tap by path could not tell the
		// rows apart.
		game.Do("touch " + at[0] + " " + at[1]);
	}

	// Enters the lobby and closes the day's notice, which lies over the middle of the screen.
	static void EnterLobbyPastTheNotice(GameSession game)
	{
		game.EnterLobby();
		Assert.True(game.RunUntil(() => game.Shows("UI_Popup/_anchor/NoticePopup")));
		// The half-second wait lets the notice finish closing before the caller's next tap.
		game.Do("tap UI_Popup/_anchor/NoticePopup OnClosePopupButtonClicked", "wait 0.5");
	}

	/// <summary>
	/// Exact match against each line the plugin printed, such as the SendMessage lines checked
	/// below.
	/// </summary>
	static bool Printed(string line) { return LGUnityPlugin.printed.Contains(line); }

	// Taps the dialog's OK once it shows the text.
	static void Confirm(GameSession game, string text)
	{
		// The message is matched with its quotes, so a longer text that only starts with it would
		// also match; the failure message names the missing text.
		Assert.True(game.RunUntil(() => game.Shows("UI_Popup/Dialog/_message \"" + text + "\"")), "no dialog: " + text);
		game.Do("tap UI_Popup/Dialog/OkStyle/OK");
	}

	static Dictionary<string, object> Data(params object[] pairs)
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		// Alternating keys and values: Data("nRank", 1L, "nScore", 52000L) holds two entries. A
		// repeated key keeps its last value, and an odd count throws at pairs[i + 1].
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
			// Sally's row showing means the list has loaded, so the checks that follow need no
			// wait.
			Assert.True(game.RunUntil(() => game.Shows(row + "/_nick \"Sally\"")));
			// Friends who play already are not in the list; each invite earns the server's reward.
			Assert.True(game.Shows(row + "/_nick \"Moon\""));
			Assert.False(game.Shows(row + "/_nick \"Cony\""));
			Assert.True(game.Shows(row + "/_rewardCount \"10\""));

			game.Do("tap " + row + "/_sendButton");
			Confirm(game, "Send an invitation to this friend?");
			// The invite goes out as a plugin message to Sally's id, and the server is told of it
			// by REQ_InviteFriend.
			Assert.True(game.RunUntil(() => Printed("SendMessage invite_lglp2 to " + Sally + " (Tester)")));
			Assert.Contains("REQ_InviteFriend", game.server.received);
			// Sally is invited: her button is off, and a tap asks nothing more.
			Assert.False(Sendable(row + "/_sendButton"));
			// A second tap on the disabled button must open no confirmation dialog.
			game.Do("tap " + row + "/_sendButton");
			Assert.False(game.Shows("UI_Popup/Dialog/_message"));
		}
	}

	[Fact]
	public void WithoutASignInTheFriendButtonLeadsToTheSignInAndThenToTheList()
	{
		// Environment variables are shared by the whole process, so the finally below clears this
		// one, or later sessions would also log in as a guest.
		Environment.SetEnvironmentVariable("GAME_SDK_LOGIN", "guest");
		try
		{
			using (GameSession game = new GameSession("English"))
			{
				game.EnterLobby();
				Assert.False(LPCommon.instance.lineLogin);
				game.Do("tap UI_Popup OnFriendButtonClicked");
				// The guest is led to the sign-in and no friend list is asked for.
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
			// Setting null removes the variable.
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
			EnterLobbyPastTheNotice(game);
			string gift = Rows("FriendListPopup", "GiftListItem");
			Assert.True(game.RunUntil(() => game.Shows(gift + "/_nick \"Brown\"")));
			// Split('[', ']')[1] takes the sprite name inside the brackets, e.g. "... /_buttonIcon
			// [icon_Send_move] @10,20" gives "icon_Send_move". The order is that of the rows: Cony
			// can be sent a gift, Brown is already checked.
			Assert.Equal(new[] { "icon_Send_move", "icon_Check_move" }, game.Screen.Select(GameSession.Plain).Where(l => l.StartsWith(gift + "/_buttonIcon ")).Select(l => l.Split('[', ']')[1]));
			game.Do("tap " + gift + "/_sendButton");
			Confirm(game, "Send a gift to this friend?");
			Assert.True(game.RunUntil(() => Printed("SendMessage movecount_lglp2 to " + Cony + " (Tester)")));
			Assert.False(Sendable(gift + "/_sendButton"));
			// Shows matches any row, so this holds once Cony's row changes; Brown's row showed the
			// check already.
			Assert.True(game.Shows(gift + "/_buttonIcon [icon_Check_move]"));
			game.Do("tap UI_Popup/_anchor/FriendListPopup OnCloseButtonClicked");
			Confirm(game, "Close the gift list?");
			// Closing asks for confirmation first; the popup is gone only after the OK.
			Assert.True(game.RunUntil(() => !game.Shows(gift)));

			// A heart from the ranking: Brown can have his again in an hour, Cony gets hers now.
			game.Do("tap UI_Popup OnRankingButtonClicked");
			string rank = Rows("RankingPopup", "RankingListItem");
			Assert.True(game.RunUntil(() => game.Shows(rank + "/_nick \"Brown\"")));
			// The rows run Cony, Tester, Brown, as the ranking test shows, and the player's own
			// row has no icon, hence the empty middle entry.
			Assert.Equal(new[] { "icon_HeartSend", "", "icon_HeartSent" }, game.Screen.Select(GameSession.Plain).Where(l => l.StartsWith(rank + "/_buttonIcon ")).Select(l => l.Split('[', ']')[1]));
			game.Do("tap " + rank + "/_sendButton");
			Confirm(game, "Send a heart to this friend?");
			Assert.True(game.RunUntil(() => Printed("SendMessage heartgift_lglp2 to " + Cony + " (Tester)")));
			Assert.True(game.Shows(rank + "/_buttonIcon [icon_HeartSent]"));
			// No row may still offer a heart once Cony's is sent.
			Assert.False(game.Shows(rank + "/_buttonIcon [icon_HeartSend]"));
			Assert.Equal(160, LPCommon.instance.friendCoin);
			game.Do("tap UI_Popup/_anchor/RankingPopup OnCloseButtonClicked");

			// Asking for hearts, from the heart shop: Brown was asked today already.
			game.Do("tap UI_Popup OnHeartShopButtonClicked");
			Assert.True(game.RunUntil(() => game.Shows("UI_Popup/_anchor/HeartShopPopup")));
			game.Do("tap UI_Popup/_anchor/HeartShopPopup OnRequestHeartClicked");
			string ask = Rows("RequestHeartPopup", "RequestFriendListItem");
			Assert.True(game.RunUntil(() => game.Shows(ask + "/_nick \"Brown\"")));
			// The items are read from the popup's list in their order, since the enabled state is
			// not in the screen lines.
			List<RequestFriendListItem> asked = LobbyUIControl.instance._popupMgr.requestHeartPopup._dragPanel.mList.Cast<RequestFriendListItem>().ToList();
			Assert.True(asked[0]._requestButton.isEnabled);
			Assert.False(asked[1]._requestButton.isEnabled);
			// The tap by path reaches the first row, Cony's, which is the one still enabled.
			game.Do("tap " + ask + "/_requestButton");
			Confirm(game, "Ask this friend for a heart?");
			Assert.True(game.RunUntil(() => Printed("SendMessage heartwant_lglp2 to " + Cony + " (Cony)")));
			// The same item object is checked again after the request.
			Assert.False(asked[0]._requestButton.isEnabled);
		}
	}
	[Fact]
	public void TheRankingListsFriendsByLevelOrMedalsAndALevelCardByScore()
	{
		using (GameSession game = new GameSession("English"))
		{
			game.EnterLobby();
			game.Do("tap UI_Popup OnRankingButtonClicked");
			string rank = Rows("RankingPopup", "RankingListItem");
			Assert.True(game.RunUntil(() => game.Shows(rank + "/_nick \"Brown\"")));
			// Gets the text of one part on each row. The substring skips the row path, the '/' and
			// the space, and Split(" @") cuts off the position. For example, "…/_nick \"Cony\"
			// @10,20" gives "\"Cony\"".
			Func<string, IEnumerable<string>> shown = part => game.Screen.Select(GameSession.Plain).Where(l => l.StartsWith(rank + "/" + part + " ")).Select(l => l.Substring(rank.Length + part.Length + 2).Split(" @")[0]);
			Assert.Equal(new[] { "\"Cony\"", "\"Tester\"", "\"Brown\"" }, shown("_nick"));
			Assert.Equal(new[] { "[medal_1]", "[medal_2]", "[medal_3]" }, shown("_medal"));
			Assert.Equal(new[] { "\"6\"", "\"3\"", "\"2\"" }, shown("_rankInfo"));
			// Only two of the three rows show a minimon.
			Assert.Equal(new[] { "<m_003_Ranking>", "<m_003_Ranking>" }, shown("_minimon"));
			// The player's own row has no heart to send.
			Assert.Equal(2, game.Screen.Select(GameSession.Plain).Count(l => l.StartsWith(rank + "/_sendButton ")));

			game.Do("tap UI_Popup/_anchor/RankingPopup OnMedalRankingClicked");
			Assert.True(game.RunUntil(() => game.Shows(rank + "/_rankIcon [medal_rankingboard]")));
			Assert.Equal(new[] { "\"15\"", "\"5\"", "\"2\"" }, shown("_rankInfo"));
			// Switching to medals asks the server for the ranking again, so it has received two
			// requests.
			Assert.Equal(2, game.server.received.Count(r => r == "REQ_FriendRanking"));
			game.Do("tap UI_Popup/_anchor/RankingPopup OnCloseButtonClicked");
			Assert.True(game.RunUntil(() => !game.Shows(rank)));

			// A level's card lists the friends' best scores on it, in ten places.
			game.server.data["RES_PlayLevelMain"] = Data("lstFriendLevelScoreRanking", new List<object> {
				Data("nRank", 1L, "nScore", 52000L, "strFriendMid", Cony),
				Data("nRank", 2L, "nScore", 31000L, "strFriendMid", "u00000000000000000000000000test"),
				Data("nRank", 3L, "nScore", 1200L, "strFriendMid", Brown) });
			// The level button without #N is the chapter's first level.
			game.Do("tap UI_HLobby/StageController/Chapters/HorizontalStage/_buttonTrans/HorizontalLevel OnButtonClickedLevel");
			LevelRankingListItem[] places = null;
			// The popup may not exist yet, hence the null test. places is assigned inside the
			// condition so the wait ends only when all ten places are built.
			Assert.True(game.RunUntil(() => At("UI_Popup/_anchor/LevelStartPopup") != null && (places = At("UI_Popup/_anchor/LevelStartPopup").GetComponentsInChildren<LevelRankingListItem>()).Length == 10));
			Assert.Equal(new[] { "Cony", "Tester", "Brown", "" }, places.Take(4).Select(p => p._nick.text));
			// The expected scores are formatted with N0 under the current culture, so the digit
			// grouping matches whatever the labels use.
			Assert.Equal(new[] { 52000.ToString("N0"), 31000.ToString("N0"), 1200.ToString("N0"), "" }, places.Take(4).Select(p => p._score.text));
			Assert.Equal("medal_1", places[0]._medal.spriteName);
			// An empty place still shows its number.
			Assert.Equal("4", places[3]._rank.text);
		}
	}
	/// <summary>
	/// The mailbox's rows in list order; only the tab shown is listed.
	/// </summary>
	static List<MessageListItem> MailRows() { return LobbyUIControl.instance._popupMgr.messagePopup._dragPanel.mList.Cast<MessageListItem>().ToList(); }

	[Fact]
	public void TheMailboxListsItsTabsAndAcceptingAPresentUpdatesTheBalances()
	{
		using (GameSession game = new GameSession("English"))
		{
			EnterLobbyPastTheNotice(game);
			game.Do("tap UI_Popup OnMessageButtonClicked");
			string mail = Rows("MessagePopup", "MessageListItem");
			Assert.True(game.RunUntil(() => game.Shows(mail + "/_message")));
			// It opens on the messages: a friend's request, the game team's gifts, an event's reward.
			Assert.True(game.Shows("MessagePopup/_giftCount \"2\""));
			Assert.True(game.Shows("MessagePopup/_messageCount \"4\""));
			Assert.True(game.Shows("MessagePopup/_treasureCount \"1\""));
			Assert.True(game.Shows("UI_Popup/_mailCnt0 \"7\""));
			Assert.Equal(new[] { "Brown says", "", "", "" }, MailRows().Select(m => m._nick.text));
			// The bracketed hex before each text is a colour tag of the label.
			Assert.Equal(new[] { "[B57119]Asks you for a heart.", "[B57119]A gift from the game team: Ruby x10",
				"[B57119]A gift from the game team: Sticker x1", "[B57119]Wake-up call reward: Friend coin x20" }, MailRows().Select(m => m._message.text));
			Assert.Equal(new[] { "Send", "Accept", "Accept", "Accept" }, MailRows().Select(m => m._buttonLabel.text));
			Assert.Equal(new[] { "10m 0s", "2d 0h", "2d 0h", "1d 0h" }, MailRows().Select(m => m._remainTime.text));

			// The sticker's mail opens its download page.
			StringWriter console = new StringWriter();
			TextWriter stdout = Console.Out;
			Console.SetOut(console);
			try
			{
				// The third accept button (index 2) belongs to the sticker's mail.
				TouchNth(game, mail + "/_acceptBtn", 2);
				// The URL uses the port GameSession chose for the server.
				Assert.True(game.RunUntil(() => console.ToString().Contains("OpenURL: http://127.0.0.1:" + Environment.GetEnvironmentVariable("GAME_SERVER_PORT") + "/sticker/9")));
			}
			finally
			{
				Console.SetOut(stdout);
			}
			Assert.Contains("REQ_LineStickerDownload", game.server.received);

			// The gifts: a heart from Cony accepted fills a heart and leaves the other gift.
			game.Do("tap UI_Popup/_anchor/MessagePopup OnGiftBoxClicked", "wait 0.1");
			Assert.True(game.Shows(mail + "/_nick \"Cony says\""));
			Assert.Equal(new[] { "[B57119]Sent you a heart!", "[B57119]Sent you an item!" }, MailRows().Select(m => m._message.text));
			// The tap by path takes the first row, Cony's heart.
			game.Do("tap " + mail + "/_acceptBtn");
			Assert.True(game.RunUntil(() => game.Shows("UI_Popup/Dialog/_message \"You got a heart! Close the mailbox and play?\"")));
			// Five hearts after the one accepted.
			Assert.True(game.Shows("UI_Popup/_heartCnt \"5\""));
			Assert.True(game.Shows("MessagePopup/_giftCount \"1\""));
			// Brown's item is the only gift left.
			Assert.Equal(new[] { "Brown says" }, MailRows().Select(m => m._nick.text));
			game.Do("tap UI_Popup/Dialog/YesNoStyle/Yes");
			// Yes on the dialog closes the mailbox.
			Assert.True(game.RunUntil(() => !game.Shows(mail)));
		}
	}
	static Dictionary<string, object> Mail(long id, MailType type, long reward, long amount, string friend = "", long eventType = 0)
	{
		// The mail type is cast to long to match the other numbers of the server data.
		return Data("nMailID", id, "nMailType", (long)type, "nRewardType", reward, "nRewardAmount", amount, "strFriendMid", friend, "nEventType", eventType, "remainTime", 3600000L);
	}

	[Fact]
	public void EachMailTypeShowsItsTextAndAcceptingItGivesItsReward()
	{
		using (GameSession game = new GameSession("English"))
		{
			// All nine mails sit in the normal list, the tab the mailbox opens on, and the gift
			// and island lists are empty.
			game.server.data["RES_V310_MessageList"] = Data("giftMessageList", new List<object>(), "islandMessageList", new List<object>(), "normalMessageList", new List<object> {
				Mail(201, MailType.MT_ADMIN, 4, 2),
				Mail(202, MailType.MT_HEART_REQ, 0, 0, Brown),
				Mail(203, MailType.MT_HEART, 2, 1, "u000000000000000000000000nobody"),
				Mail(204, MailType.MT_EVENT_ATTEND, 1, 3),
				Mail(205, MailType.MT_EVENT_STAMP, 3, 50, "", (long)LPGameData.EventType.RetentionWakeup),
				Mail(206, MailType.MT_EVENT_FRIENDS, 2, 1),
				Mail(207, MailType.MT_RUBY_PROMOTION, 0, 0),
				Mail(208, MailType.MT_EVENT_TREASURE, 7, 1),
				Mail(209, MailType.MT_EVENT_JAMES_RELAY, 4, 1, Cony) });
			EnterLobbyPastTheNotice(game);
			game.Do("tap UI_Popup OnMessageButtonClicked");
			string mail = Rows("MessagePopup", "MessageListItem");
			// Waits for the whole list, which has one row per mail.
			Assert.True(game.RunUntil(() => MailRows().Count == 9));
			Assert.Equal(new[] {
				"A gift from the game team: Hammer x2", "Asks you for a heart.", "Sent you a heart!",
				"Attendance reward: Ruby x3", "Wake-up call reward: Friend coin x50", "A heart from the friend oven!",
				"A special ruby offer is here!", "Take your Island ticket to the treasure island!", "A relay gift from Cony has arrived!" },
				MailRows().Select(m => m._message.text.Replace("[B57119]", "")));
			// A friend's mail names the friend, or an unknown sender; the game's own show an icon.
			Assert.Equal(new[] { "", "Brown says", "UNKNOWN", "", "", "", "", "", "" }, MailRows().Select(m => m._nick.text));
			Assert.Equal(new[] { "Accept", "Send", "Accept", "Accept", "Accept", "Accept", "View", "View", "Accept" }, MailRows().Select(m => m._buttonLabel.text));
			// Index 5 is the MT_EVENT_FRIENDS mail, which shows the heart icon.
			Assert.Equal("Item_Heart_M", MailRows()[5]._iconImage.mainTexture.name);

			// The game team's item: the server's answer names it and its amount.
			game.server.data["RES_V1_ReceivePresentInMailBox"] = Data("nMailType", (long)MailType.MT_ADMIN, "nRewardType", 4L, "nRewardAmount", 2L);
			TouchNth(game, mail + "/_acceptBtn", 0);
			Confirm(game, "You got Hammer x2.");
			// The accepted mail leaves the list: 9 rows become 8.
			Assert.Equal(8, MailRows().Count);

			// A friend's request for a heart: accepting sends him one, with a message. (The rows move
			// up; the first row's button takes taps again after a second.)
			game.server.data["RES_V1_ReceivePresentInMailBox"] = Data("nMailType", (long)MailType.MT_HEART_REQ, "strFriendMid", Brown);
			game.Do("wait 1");
			TouchNth(game, mail + "/_acceptBtn", 0);
			Confirm(game, "Heart sent!");
			Assert.True(Printed("SendMessage heartgift_lglp2 to " + Brown + " (Tester)"));
			// With the first two mails gone, the heart from the unknown sender is now the first
			// row.
			Assert.Equal("UNKNOWN", MailRows()[0]._nick.text);
		}
	}
	[Fact]
	public void TheWakeUpCallListsFriendsAwayAndEarnsItsRewards()
	{
		using (GameSession game = new GameSession("English"))
		{
			// Friends woke the player up: the login brings the welcome-back rewards, shown at the start.
			Dictionary<string, object> verify = (Dictionary<string, object>)game.server.data["RES_V120_UserVerify"];
			((List<object>)verify["notify"]).Add(Data("type", "RES_V170_NotifyWakeUpReward", "rewards", new List<object> {
				Data("type", 1L, "amount", 5L), Data("type", 3L, "amount", 30L) }));
			EnterLobbyPastTheNotice(game);
			// Waiting on the second count means both are built.
			Assert.True(game.RunUntil(() => game.Shows("RewardPackagePopup/_counts1 \"*30\"")));
			Assert.True(game.Shows("RewardPackagePopup/_counts0 \"*5\""));
			// The type 1 reward's texture.
			Assert.True(game.Shows("RewardPackagePopup/_textures0 <Item_Ruby_M>"));
			game.Do("tap UI_Popup/_anchor/RewardPackagePopup OnOkayButtonClicked");
			Assert.True(game.RunUntil(() => !game.Shows("RewardPackagePopup")));

			// Cony played lately; Brown did not, and waking him up is worth ten coins.
			game.Do("tap UI_HLobby OnWakeUpButtonClicked");
			string row = Rows("FriendListPopup", "WakeupListItem");
			Assert.True(game.RunUntil(() => game.Shows(row + "/_nick \"Brown\"")));
			Assert.False(game.Shows(row + "/_nick \"Cony\""));
			Assert.True(game.Shows(row + "/_rewardCount \"10\""));
			// The invite event shows one of ten, and its first goal is three friends.
			Assert.True(game.Shows("FriendListPopup/_inviteEvent/_progressLabel \"1/10\""));
			Assert.True(game.Shows("FriendListPopup/_inviteEvent/_inviteGoalCnt0 \"3 friends\""));

			// The third friend woken reaches the first goal.
			game.server.data["RES_V170_SendWakeUpMsgToFriend"] = Data("currentInviteCount", 3L, "hasReward", true, "reward", Data("type", 3L, "amount", 30L));
			game.Do("tap " + row + "/_sendButton");
			Confirm(game, "Send a wake-up message to this friend?");
			Assert.True(game.RunUntil(() => Printed("SendMessage wakeup_lglp2 to " + Brown + " (Tester, Brown)")));
			// The dialog composes the new count and the reward's name and amount.
			Assert.True(game.RunUntil(() => game.Shows("UI_Popup/Dialog/_message \"You invited 3 friends! You got Friend coin x30.\"")));
			Assert.True(game.Shows("FriendListPopup/_inviteEvent/_progressLabel \"3/10\""));
			// After the send, Brown's button is off.
			Assert.False(Sendable(row + "/_sendButton"));
		}
	}

	[Fact]
	public void TheFriendCoinOvenTakesItsPriceAndGivesAPrize()
	{
		using (GameSession game = new GameSession("English"))
		{
			game.EnterLobby();
			game.Do("tap UI_Popup OnFriendPointButtonClicked");
			Assert.True(game.RunUntil(() => game.Shows("FriendPointPopup/_priceLabel \"X100\"")));
			game.Do("tap UI_Popup/_anchor/FriendPointPopup OnFriendPointGachaClicked");
			Assert.True(game.RunUntil(() => game.Shows("FriendPointGachaPopup/_item_desc \"Heart +1!\"")));
			Assert.True(game.Shows("FriendPointGachaPopup/_resultCount \"X1\""));
			Assert.True(game.Shows("FriendPointGachaPopup/_resultTitle [item_text_heart_en]"));
			Assert.True(game.Shows("UI_Popup/_heartCnt \"5\""));
			// The price of 100 is taken from the balance, leaving 50.
			Assert.Equal(50, LPCommon.instance.friendCoin);
			game.Do("tap UI_Popup/_anchor/FriendPointGachaPopup OnCloseGachaPopup", "tap UI_Popup/_anchor/FriendPointPopup OnClosePopupButtonClicked");
			Assert.True(game.RunUntil(() => !game.Shows("FriendPointPopup")));

			// Fifty coins left do not pay a hundred: the oven says so and asks the server nothing.
			game.Do("tap UI_Popup OnFriendPointButtonClicked");
			Assert.True(game.RunUntil(() => game.Shows("FriendPointPopup/_priceLabel")));
			game.Do("tap UI_Popup/_anchor/FriendPointPopup OnFriendPointGachaClicked");
			// Checked at once, with no wait: the shortage is found before any request is sent.
			Assert.True(game.Shows("UI_Popup/Dialog/_message \"Not enough friend coins.\""));
			// Only the first draw reached the server.
			Assert.Equal(1, game.server.received.Count(r => r == "REQ_V120_TreasureBoxOpen"));
		}
	}
	[Fact]
	public void AFriendIsSentOneHeartADayAndAFullFriendNone()
	{
		using (GameSession game = new GameSession("English"))
		{
			game.EnterLobby();
			game.Do("tap UI_Popup OnRankingButtonClicked");
			string rank = Rows("RankingPopup", "RankingListItem");
			Assert.True(game.RunUntil(() => game.Shows(rank + "/_nick \"Cony\"")));

			// Cony's hearts are full: she gets none, and can have one later.
			game.server.data["RES_SendPresentMail"] = Data("nErrCode", (long)TALRIREX_ERROR_CODE.ERR_EXCEED_MAX_HEARTCOUNT, "nFriendsCoin", 150L);
			game.Do("tap " + rank + "/_sendButton");
			Confirm(game, "Send a heart to this friend?");
			// The error gets its own dialog after the confirmation.
			Confirm(game, "This friend has full hearts already.");
			// The heart is not counted as sent, so the button stays on.
			Assert.True(Sendable(rank + "/_sendButton"));
			Assert.True(game.Shows(rank + "/_buttonIcon [icon_HeartSend]"));

			// She had one today already (sent from another phone): no message goes, and her row shows it.
			game.server.data["RES_SendPresentMail"] = Data("nErrCode", (long)TALRIREX_ERROR_CODE.ERR_IS_ALREADY_HEART_PRESENT, "nFriendsCoin", 150L);
			game.Do("tap " + rank + "/_sendButton");
			Confirm(game, "Send a heart to this friend?");
			// This error code turns the button off, as a sent heart does.
			Assert.True(game.RunUntil(() => !Sendable(rank + "/_sendButton")));
			Assert.False(game.Shows(rank + "/_buttonIcon [icon_HeartSend]"));
			// Both attempts reached the server, but neither produced a plugin message.
			Assert.Equal(2, game.server.received.Count(r => r == "REQ_SendPresentMail"));
			Assert.DoesNotContain(LGUnityPlugin.printed, line => line.StartsWith("SendMessage heartgift_lglp2"));
		}
	}

	// A blank PNG of the size, as a picture file holds it.
	static byte[] Png(int size) { return new Texture2D(size, size, TextureFormat.RGB24, false).EncodeToPNG(); }

	[Fact]
	public void APictureComesFromTheServerOnceThenFromTheCacheUntilItsRevisionChanges()
	{
		using (GameSession game = new GameSession("English"))
		{
			game.EnterLobby();
			game.Do("tap UI_Popup OnFriendButtonClicked");
			string photo = Rows("FriendListPopup", "FriendListItem") + "/_photo";
			// Sally's picture (32 pixels on the server) is kept in the cache, its revision noted.
			Assert.True(game.RunUntil(() => game.Shows(photo + " <32x32>")));
			// The cache file is named by the friend's id.
			string cached = Path.Combine(Application.temporaryCachePath, Sally);
			Assert.True(File.Exists(cached));
			Assert.Equal("sally_1", Versioning.dictionary[Sally].revision);

			// Opened again, the list takes the picture from the cache (which holds one of 20 now).
			File.WriteAllBytes(cached, Png(20));
			game.Do("tap UI_Popup/_anchor/FriendListPopup OnCloseButtonClicked");
			Assert.True(game.RunUntil(() => !game.Shows(photo)));
			game.Do("tap UI_Popup OnFriendButtonClicked");
			Assert.True(game.RunUntil(() => game.Shows(photo + " <20x20>")));

			// A picture of another revision replaces the cached one.
			UITexture texture = At(photo).GetComponent<UITexture>();
			// Downloads under Sally's key from a URL of another revision, brown_1 instead of the
			// noted sally_1.
			DownLoadUrl.instance.Download(texture, "http://127.0.0.1:" + Environment.GetEnvironmentVariable("GAME_SERVER_PORT") + "/profile.net/brown_1/small", Sally);
			Assert.True(game.RunUntil(() => game.Shows(photo + " <40x40>")));
			Assert.Equal("brown_1", Versioning.dictionary[Sally].revision);
			// The cache now holds the server's file byte for byte.
			Assert.Equal(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Packs", "www", "profile.net", "brown_1", "small")), File.ReadAllBytes(cached));
		}
	}
}
