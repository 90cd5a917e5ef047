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

// The crash-log service (J6), as a caller starts it: nothing in the game calls LogNCrash.Initialize.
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

// The other services that the game's code calls (J2-J10).
public class ServicesTests
{
	// Logging (J5): a caller that turns the file on gets the lines its level lets through in the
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

	// Server error log (J7): a handler's error branch sends the response's name and error code.
	[Fact]
	public void AHandlersErrorBranchSendsTheServerErrorLog()
	{
		using (GameSession game = new GameSession("English"))
		{
			Assert.True(game.RunUntil(() => game.Shows("UI_Intro/StartButton")));
			game.server.data["RES_V310_MessageList"] = new Dictionary<string, object> { { "resultCode", 10003 } };
			Nelo.logs.Clear();
			game.Do("tap UI_Popup OnMessageButtonClicked");
			Assert.True(game.RunUntil(() => Nelo.logs.Count > 0, 5f));
			Assert.Equal(new[] { "level 2 RES_V310_MessageList: ERR_INVALID_USERNO (10003)" }, Nelo.logs);
			Assert.True(game.Shows("UI_Popup/Dialog/_message \"" + Localization.Get("lobby_request_fail") + "\""));
		}
	}

	// Formatter (J10) as the lobby's notice step reads the event info popup's hide-for-today stamp:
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
}
