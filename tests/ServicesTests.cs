using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Toast.LogNCrash;
using UnityEngine;
using Xunit;

// The crash-log service, as a caller starts it: nothing in the game calls LogNCrash.Initialize.
// Its collector is a receiver on this machine, named by the setting GAME_LOGNCRASH before the
// settings asset is first loaded (the asset is loaded once per run).
public class LogNCrashTests
{
	static readonly List<string> _received = new List<string>();

	static LogNCrashTests()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		new Thread(() =>
		{
			while (true)
			{
				HttpListenerContext context = listener.GetContext();
				string body = new StreamReader(context.Request.InputStream).ReadToEnd();
				lock (_received) _received.Add(context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + " " + body);
				byte[] answer = Encoding.UTF8.GetBytes("{\"header\":{\"isSuccessful\":true}}");
				context.Response.OutputStream.Write(answer, 0, answer.Length);
				context.Response.Close();
			}
		}) { IsBackground = true }.Start();
		Environment.SetEnvironmentVariable("GAME_LOGNCRASH", "http://127.0.0.1:" + port + "/collector");
	}

	// The logs the collector received, as JSON objects.
	static List<SimpleLog> Logs()
	{
		lock (_received)
			return _received.Where(r => r.StartsWith("POST /collector/v2/log ")).Select(r => new SimpleLog(r.Substring(r.IndexOf('{')))).ToList();
	}

	class SimpleLog
	{
		readonly JSONNode _node;
		public SimpleLog(string json) { _node = JSON.Parse(json); }
		public string this[string key] { get { return _node[key]; } }
	}

	static void Clear() { lock (_received) _received.Clear(); }

	[Fact]
	public void LogsReachTheCollectorAndAnUnhandledExceptionIsReportedOnce()
	{
		using (GameSession game = new GameSession("English"))
		{
			Clear();
			LogNCrash.Destroy();
			try
			{
				Assert.True(LogNCrash.Initialize().IsSuccessful);
				// Init asks the performance server for its probe list.
				Assert.True(game.RunUntil(() => { lock (_received) return _received.Any(r => r.StartsWith("GET /collector/v2/perf/")); }, 5f));

				LogNCrash.SetUserID("u-test");
				LogNCrash.SendInfo("level 3 cleared");
				LogNCrash.SendWarn("slow frame");
				LogNCrash.SendError("no reward");
				// (Errors the game logs meanwhile are sent too.)
				string[] sent = { "level 3 cleared", "slow frame", "no reward" };
				Assert.True(game.RunUntil(() => Logs().Count(l => sent.Contains(l["body"])) == 3, 5f));
				List<SimpleLog> logs = Logs().Where(l => sent.Contains(l["body"])).ToList();
				Assert.Equal(new[] { "ERROR no reward", "INFO level 3 cleared", "WARN slow frame" }, logs.Select(l => l["logLevel"] + " " + l["body"]).OrderBy(s => s));
				Assert.All(logs, l => Assert.Equal("u-test", l["UserID"]));

				// A script whose Update throws: the engine hands the exception to the log callback,
				// which reports it once as a crash with its stack, then starts a new session.
				Clear();
				new GameObject("Broken").AddComponent<BrokenScript>();
				Assert.True(game.RunUntil(() => Logs().Any(l => l["body"] == "LogNCrash Init-r"), 5f));
				game.Do("wait 0.3");
				logs = Logs();
				SimpleLog crash = logs.Single(l => l["body"] == "InvalidOperationException: gauge is gone");
				Assert.Equal("FATAL", crash["logLevel"]);
				Assert.Equal("CRASH", crash["logType"]);
				Assert.Contains("BrokenScript.Update", Encoding.UTF8.GetString(Convert.FromBase64String(crash["DmpData"])));
				Assert.Contains(logs, l => l["logType"] == "SESSION" && l["body"] == "LogNCrash Init-r" && l["SessionID"] != crash["SessionID"]);

				// An error logged with its stack goes out as a crash whose dump starts with the error.
				Clear();
				Debug.LogError("the reward table is empty");
				Assert.True(game.RunUntil(() => Logs().Any(l => l["body"] == "the reward table is empty"), 5f));
				SimpleLog error = Logs().First(l => l["body"] == "the reward table is empty");
				Assert.Equal("CRASH", error["logType"]);
				Assert.StartsWith("the reward table is empty\n", Encoding.UTF8.GetString(Convert.FromBase64String(error["DmpData"])));

				// A message and a custom field with quotes in them arrive as they were written.
				Clear();
				LogNCrash.AddCustomField("chest", "the \"gold\" one");
				LogNCrash.SendInfo("chest \"gold\" opened");
				Assert.True(game.RunUntil(() => Logs().Any(l => l["body"] == "chest \"gold\" opened"), 5f));
				Assert.Equal("the \"gold\" one", Logs().First(l => l["body"] == "chest \"gold\" opened")["chest"]);
				LogNCrash.RemoveCustomField("chest");
			}
			finally
			{
				Application.RegisterLogCallback(null);
				LogNCrash.Destroy();
			}
		}
	}

	[Fact]
	public void LogsMadeOfflineAreQueuedInOrderAndSentOnceAtTheNextInitialize()
	{
		using (GameSession game = new GameSession("English"))
		{
			Clear();
			LogNCrash.Destroy();
			string queue = Path.Combine(Application.persistentDataPath, "exception.txt");
			try
			{
				Environment.SetEnvironmentVariable("GAME_OFFLINE", "1");
				Assert.False(LogNCrash.Initialize().IsSuccessful);
				LogNCrash.SendInfo("first");
				LogNCrash.SendWarn("second");
				game.Do("wait 0.2");
				Assert.Empty(Logs());
				Assert.Equal(new[] { "{\"type\":\"INFO\",\"condition\":\"first\",\"stacktrace\":\"\"}", "{\"type\":\"WARN\",\"condition\":\"second\",\"stacktrace\":\"\"}" }, File.ReadAllLines(queue));

				Environment.SetEnvironmentVariable("GAME_OFFLINE", null);
				Assert.True(LogNCrash.Initialize().IsSuccessful);
				Assert.True(game.RunUntil(() => Logs().Count == 2, 5f));
				Assert.Equal(new[] { "INFO first", "WARN second" }, Logs().Select(l => l["logLevel"] + " " + l["body"]).OrderBy(s => s));
				Assert.False(File.Exists(queue));
				Assert.Equal(0, PlayerPrefs.GetInt("LogNCrashFileSeek", -1));

				// Sent records are not sent again.
				LogNCrash.Initialize();
				game.Do("wait 0.3");
				Assert.Equal(2, Logs().Count);
			}
			finally
			{
				Environment.SetEnvironmentVariable("GAME_OFFLINE", null);
				Application.RegisterLogCallback(null);
				LogNCrash.Destroy();
			}
		}
	}
}

// A script that fails every frame.
public class BrokenScript : MonoBehaviour
{
	void Update() { throw new InvalidOperationException("gauge is gone"); }
}

// The other services that the game's code calls.
public class ServicesTests
{
	// Logging: a caller that turns the file on gets the lines its level lets through in the
	// hour's file under the data folder.
	[Fact]
	public void LogFileTakesTheLevelsLinesInTheHoursFile()
	{
		using (GameSession game = new GameSession("English"))
		{
			string[] names = { WriteLog.GetFileName(), null };
			try
			{
				Logger.Level = 2;
				Logger.WriteLogFile = true;
				Logger.Log("debug");
				Logger.LogWarning("slow frame");
				Logger.LogError("no reward");
			}
			finally
			{
				WriteLog.OnDestroy();
				Logger.Level = 0;
				Logger.WriteLogFile = false;
			}
			names[1] = WriteLog.GetFileName();
			string file = Directory.GetFiles(StandIns.Settings.DataFolder, "*.log").Single();
			Assert.Contains(Path.GetFileName(file), names);
			string[] lines = File.ReadAllLines(file);
			Assert.Equal(2, lines.Length);
			Assert.Matches(@"^\d\d:\d\d:\d\d : warning : slow frame$", lines[0]);
			Assert.Matches(@"^\d\d:\d\d:\d\d : error : no reward$", lines[1]);
		}
	}

	// Server error log: a handler's error branch (the lobby's mailbox answered with an error)
	// sends the response's name and error code.
	[Fact]
	public void AHandlersErrorBranchSendsTheServerErrorLog()
	{
		using (GameSession game = new GameSession("English"))
		{
			game.EnterLobby();
			game.server.data["RES_V310_MessageList"] = new Dictionary<string, object> { { "resultCode", (int)TALRIREX_ERROR_CODE.ERR_INVALID_USERNO } };
			Nelo.logs.Clear();
			game.Do("tap UI_Popup OnMessageButtonClicked");
			Assert.True(game.RunUntil(() => Nelo.logs.Count > 0, 5f));
			Assert.Equal(new[] { "level 2 RES_V310_MessageList: ERR_INVALID_USERNO (10003)" }, Nelo.logs);
			Assert.True(game.Shows("UI_Popup/Dialog/_message \"" + Localization.Get("lobby_request_fail") + "\""));
		}
	}

	// Formatter as the lobby's notice step reads the event info popup's hide-for-today stamp:
	// Base64 of the UTC+9 date's 64-bit binary form. No stamp or one of another day asks for the
	// event info list; today's goes on to the daily popup.
	[Fact]
	public void TheHideForTodayStampIsReadInFormattersFormat()
	{
		using (GameSession game = new GameSession("English"))
		{
			Assert.True(game.RunUntil(() => game.Shows("UI_Intro/StartButton")));
			game.server.data["RES_NoticeList"] = new Dictionary<string, object> { { "noticeList", new List<object>() } };
			DateTime today = DateTime.UtcNow.AddHours(9);
			foreach (KeyValuePair<DateTime?, string> step in new[]
			{
				new KeyValuePair<DateTime?, string>(null, "REQ_NoticeInfoList"),
				new KeyValuePair<DateTime?, string>(today, "REQ_DailyPopType"),
				new KeyValuePair<DateTime?, string>(today.AddDays(-1), "REQ_NoticeInfoList"),
			})
			{
				if (step.Key != null) PlayerPrefs.SetString("EventInfoExpiredNotice", Convert.ToBase64String(BitConverter.GetBytes(step.Key.Value.ToBinary())));
				lock (game.server.received) game.server.received.Clear();
				LPPopupController.instance.RequestNoticeInfo();
				// What follows the answer to the notice list, once the chain it starts has settled.
				game.Do("wait 1");
				lock (game.server.received) Assert.Equal(new[] { "REQ_NoticeList", step.Value }, game.server.received.Take(2));
			}
		}
	}

	// Data packs: the packs the download opened serve the screens' loads by type and name (the
	// chapter image from a bundle of its own), the minimon index check and the event pack's clearing
	// (both called as the map tool and the lobby's event button call them); deleting all from the
	// version popup returns to login with no pack left.
	[Fact]
	public void PacksOpenedByTheDownloadServeTheirAssetsUntilDeleted()
	{
		using (GameSession game = new GameSession("English"))
		{
			game.EnterLobby();
			LPDownload packs = LPDownload.instance;
			Assert.Equal("Item_Ruby_S", packs.Load(LPDownload.eResourceType.ICONDATA, "Item_Ruby_S").name);
			Assert.Equal("New_Minimon_Bg_full", packs.Load(LPDownload.eResourceType.IMAGEDATA, "New_Minimon_Bg_full").name);
			Assert.IsType<Texture2D>(packs.Load(LPDownload.eResourceType.EVENTDATA, "Event_Thumnail"));
			Assert.IsType<TextAsset>(packs.Load(LPDownload.eResourceType.MAPDATA, "mapdata_1"));
			Assert.IsType<TextAsset>(packs.Load(LPDownload.eResourceType.TEXTDATA, "textdata"));
			Assert.IsType<Texture2D>(packs.Load(LPDownload.eResourceType.MINIMON_IMAGEDATA, "m_003_Normal"));
			Assert.Null(packs.Load(LPDownload.eResourceType.ICONDATA, "Item_None"));
			Assert.IsType<Texture2D>(packs.Load(LPDownload.eResourceType.CHAPTER, "Chapter_ComingSoon"));
			packs.Unload(LPDownload.eResourceType.CHAPTER, "Chapter_ComingSoon");

			// Minimon indexes run from 3 to the number of minimon images plus 2.
			int images = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Packs", "minimon.mul", "AssetBundles", "MinimonData", "LPMinimonImageFiles.prefab", "_images")).Length;
			Assert.Equal(new[] { 3, 5, images + 2 }, new[] { 1, 5, 99 }.Select(packs.CheckMinimonIndex));

			string cache = Path.Combine(Application.temporaryCachePath, "packs", "AssetBundles");
			Assert.True(File.Exists(Path.Combine(cache, "EventData", "LPEventFiles.prefab")));
			packs.ClearEventFiles();
			Assert.Null(packs.Load(LPDownload.eResourceType.EVENTDATA, "Event_Thumnail"));
			Assert.False(File.Exists(Path.Combine(cache, "EventData", "LPEventFiles.prefab")));
			Assert.NotNull(packs.Load(LPDownload.eResourceType.ICONDATA, "Item_Ruby_S"));

			// Settings, the user number, ten quick taps on the version, then the version popup's delete.
			game.Do("tap UI_Popup OnSettingButtonClicked", "tap UI_Popup/_anchor/SettingPopup/UserNo");
			for (int i = 0; i < 10; i++) game.Do("tap UI_Popup/_anchor/SettingPopup/Version");
			Assert.True(game.RunUntil(() => game.Shows("VersionPopup/versions \"")));
			game.Do("tap UI_Popup/_anchor/VersionPopup OnButtonDeleteAll");
			Assert.True(game.RunUntil(() => game.Shows("UI_Intro/StartButton")));
			Assert.Null(packs.Load(LPDownload.eResourceType.ICONDATA, "Item_Ruby_S"));
			Assert.False(Directory.Exists(cache));
			Assert.Empty(packs.GetCacheInfo());
		}
	}

	// Game data: the master tables that the lobby loads from the text pack, with what the
	// lobby's answers add (the minimon deck, what can be got, the event plans), looked up as the
	// screens do.
	[Fact]
	public void TheScreensLookupsComeFromTheMasterDataAndTheServersAnswers()
	{
		using (GameSession game = new GameSession("English"))
		{
			// Two event plans by the server's clock: one playing, one past its playable date.
			long now = Convert.ToInt64(((Dictionary<string, object>)game.server.data["RES_V310_AssetSync"])["serverTimeStamp"]), hour = 3600000;
			foreach (Dictionary<string, object> notice in (List<object>)((Dictionary<string, object>)game.server.data["RES_V210_LobbyInfo"])["notify"])
				if ((string)notice["type"] == "RES_V170_EventDataSync")
					notice["eventStatus"] = new Dictionary<string, object>
					{
						{ "LUCKY_BAG", "{\"event_type\":5,\"begin\":" + (now - hour) + ",\"playable_date\":" + (now + hour) + ",\"end\":" + (now + 2 * hour) + "}" },
						{ "RANKING", "{\"event_type\":6,\"begin\":" + (now - 2 * hour) + ",\"playable_date\":" + (now - hour) + ",\"end\":" + (now + hour) + "}" },
					};
			game.EnterLobby();
			LPGameData data = LPGameData.instance;

			Assert.True(data.GetMinimon(3).bEquip);
			Assert.True(data.GetMinimon(1).bGet);
			Assert.False(data.GetMinimon(4).bGet);
			Assert.True(data.GetMinimon(4).bCanGet);
			Assert.Equal(2, data.GetMinimon(4).grade);
			LPGameData.EvolutionInfo evolution = data.GetEvolutionInfo(3);
			Assert.Equal(4, evolution.nextMinimonID);
			Assert.Equal(2, evolution.dictIngredient[1]);

			// Goods of a category by rubies, at the English store's price.
			Assert.Equal(new[] { "ruby_10 10 0.99", "ruby_60 60 4.99" },
				data.GetRubyListByCategory("ruby").Select(r => r.strProductID + " " + r.ruby + " " + r.price.ToString(System.Globalization.CultureInfo.InvariantCulture)));

			// Reward icons from the icon pack, grades from the minimon and ingredient tables.
			UITexture icon = new GameObject("Icon").AddComponent<UITexture>();
			UISprite grade = new GameObject("Grade").AddComponent<UISprite>();
			Assert.True(data.SetRewardTexture(1, icon, true));
			Assert.Equal("Item_Ruby_S", icon.mainTexture.name);
			Assert.True(data.SetRewardTexture(6, icon, true));
			Assert.Equal("Ingredient_001_S", icon.mainTexture.name);
			Assert.True(data.SetRewardGrade(5, grade, LPGameData.GradeSize.Small));
			Assert.Equal("Minimon_GradeStar_1_S", grade.spriteName);
			Assert.False(data.SetRewardGrade(1, grade));
			Assert.False(grade.gameObject.activeSelf);

			LPGameData.IslandInfo island = data.GetIslandInfoByType(1);
			Assert.Equal(3000, island._goal);
			Assert.Equal(1, island._requiredShip);

			// An event plays from its begin to its playable date and runs on to its end; the lobby
			// shows the button of one that runs.
			Assert.True(game.Shows("UI_HLobby/_luckybagButton"));
			Assert.True(data.isEventPlayable("LUCKY_BAG"));
			Assert.True(data.isEventOngoing(5));
			Assert.False(data.isEventPlayable(6));
			Assert.True(data.isEventOngoing("RANKING"));
		}
	}

	// Analytics and attribution: the lobby's connect log carries the player's level and
	// balances; a paid ruby purchase is logged with the server's count and balance and the reserved
	// product, and measured with the goods' price; a clear of the player's current level is measured
	// at its milestone, a replay of an older one is not. (The shop's rows and a played level are
	// not up yet: the row's tap and the result's check are called as they call them.)
	[Fact]
	public void PurchasesAndMilestoneClearsReachAnalyticsAndAttribution()
	{
		using (GameSession game = new GameSession("English"))
		{
			// Levels 1 to 4 played: the player is at level 5.
			Dictionary<string, object> played = new Dictionary<string, object>();
			for (int level = 1; level <= 4; level++) played[level.ToString()] = new Dictionary<string, object> { { "nLevel", level }, { "nMedals", 1 } };
			((Dictionary<string, object>)game.server.data["RES_V210_LobbyInfo"])["levelPlayInfo"] = played;
			game.server.data["RES_PurchaseReserve"] = new Dictionary<string, object> { { "orderId", "order-7" }, { "price", "4.99" }, { "currency", "USD" } };
			game.server.data["RES_V280_PurchaseResult"] = new Dictionary<string, object> { { "purchasedCount", 66 }, { "currentRuby", 91 } };
			Growthy.Growthy.calls.Clear();
			game.EnterLobby();
			Assert.Equal(new object[] { "5", 25L, 150L, 4L }, new[] { "L_ULV", "L_PCASH", "L_FPNT", "L_APNT" }.Select(k => Logged("CONNECT")[k]));

			// What the ruby row's tap sends for the goods (RubyListItem.RubyItemButtonClickedSound).
			MATSDK.MATBinding.calls.Clear();
			LPGameData.RubyInfo goods = LPGameData.instance._dicRubyInfo[2];
			MATController.instance.MATPurchaseRubyShopInfo("Ruby_", goods.ruby + goods.bonus, Convert.ToDouble(goods.price.ToString()), "USD");
			LGUnity.LGUnityPlugin.billingStatus = 0;
			LineSDKController.instance.PurchaseReserve(goods.strProductID);
			Assert.True(game.RunUntil(() => MATSDK.MATBinding.calls.Contains("MeasureEvent: Pay_User"), 5f));
			Assert.Equal(new object[] { "5", "G001", "ruby_60", "66", "91" }, new[] { "L_ULV", "L_MRSN", "L_MRSN_DTL", "L_PMONEY_C", "L_PMONEY_A" }.Select(k => Logged("MONEY")[k]));
			Assert.Equal(new[] { "MeasureEvent: purchase 4.99 USD", "MeasureEvent: Pay_User" }, MATSDK.MATBinding.calls);

			MATSDK.MATBinding.calls.Clear();
			MATController.instance.CheckLevelClear(4);
			MATController.instance.CheckLevelClear(5);
			Assert.Equal(new[] { "MeasureEvent: level5_clear" }, MATSDK.MATBinding.calls);
		}
	}

	// The last log of the type that the analytics stand-in received.
	static Dictionary<string, object> Logged(string type)
	{
		string prefix = "trackCustomEvent " + type + ": ";
		return (Dictionary<string, object>)MiniJSON.Json.Deserialize(Growthy.Growthy.calls.Last(c => c.StartsWith(prefix)).Substring(prefix.Length));
	}
}
