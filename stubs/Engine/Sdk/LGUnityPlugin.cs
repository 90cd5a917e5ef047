// Stand-in for the platform's sign-in, social and billing SDK (the native side of the LGUnity
// plug-in that LineSDKController talks to). Sign-in logs in one local test account from settings;
// friends and profiles come from a small file; messages and boards are printed; billing answers
// unpaid (cancelled) unless a test sets billingStatus. Answers wait in a queue, as the native side
// would send them to the game, until the game polls them.
using System;
using System.Collections.Generic;
using System.IO;
using MiniJSON;
using StandIns;

namespace LGUnity
{
	public static class LGUnityPlugin
	{
		// One answer to the game: the command it belongs to, its status and error codes (the values
		// of LGUnityCommand, LGUnityStatus and LGUnityError), the request key of a service call, and
		// its data as JSON.
		public class Answer
		{
			public int command, status, error;
			public string key, json;
		}

		const int INIT = 10, LOGIN = 100, LEAD_LINE_LOGIN = 101, DEL_AUTH_INFO = 102, LAN = 300, BILLING = 400;
		const int SUCCESS = 0, FAILURE = 1;
		const int GUEST = 1, LINE = 2;

		// Every call made to the SDK, and everything it printed (messages, boards, billing).
		public static readonly List<string> calls = new List<string>();
		public static readonly List<string> printed = new List<string>();

		// What billing answers: failure with APP_STORE_CANCEL (302), unless a test sets them.
		public static int billingStatus = FAILURE;
		public static int billingError = 302;

		static readonly Queue<Answer> _answers = new Queue<Answer>();
		static int _lastKey;
		static bool _linked;

		public static Answer Poll()
		{
			lock (_answers) return _answers.Count > 0 ? _answers.Dequeue() : null;
		}

		public static void Init(string appId)
		{
			Record("Init " + appId);
			Send(INIT, SUCCESS, 0, null, new Dictionary<string, object> {
				{ "cdn", Settings.Get("CDN", "http://127.0.0.1:8490/cdn") },
				{ "zone", Settings.Get("SERVER_ZONE", "LOCAL") } });
		}

		public static void Login() { Record("Login"); Send(LOGIN, SUCCESS, 0, null, Account()); }

		// Links the guest account to the platform account for the rest of the run.
		public static void LeadLineLogin()
		{
			Record("LeadLineLogin");
			_linked = true;
			Send(LEAD_LINE_LOGIN, SUCCESS, 0, null, Account());
		}

		public static void DeleteAuthInfo() { Record("DeleteAuthInfo"); Send(DEL_AUTH_INFO, SUCCESS, 0, null, null); }

		// All friends, or only those who play the game; answered under the returned key.
		public static string RequestFriends(bool gameFriendsOnly)
		{
			Record("RequestFriends " + (gameFriendsOnly ? "game" : "all"));
			List<object> users = new List<object>();
			foreach (Dictionary<string, object> user in Users("friends"))
				if (!gameFriendsOnly || (user.ContainsKey("game") && (bool)user["game"])) users.Add(user);
			return Send(LAN, SUCCESS, 0, NextKey(), new Dictionary<string, object> { { "users", users } });
		}

		public static string RequestProfiles(List<string> mids)
		{
			Record("RequestProfiles " + string.Join(",", mids));
			List<object> users = new List<object>();
			foreach (string key in new[] { "friends", "profiles" })
				foreach (Dictionary<string, object> user in Users(key))
					if (mids.Contains((string)user["mid"])) users.Add(user);
			return Send(LAN, SUCCESS, 0, NextKey(), new Dictionary<string, object> { { "users", users } });
		}

		public static void SendMessage(string templateId, List<string> toMids, params string[] args)
		{
			Print("SendMessage " + templateId + " to " + string.Join(",", toMids) + " (" + string.Join(", ", args) + ")");
		}

		public static void ShowBoard(string category) { Print("ShowBoard " + category); }

		public static void ShowBoardWithTermId(string termId, string title) { Print("ShowBoard " + termId + " \"" + title + "\""); }

		public static void RequestAggregatedInfo(bool show) { Print("AggregatedInfo " + show); }

		public static void Purchase(string orderId, string productId, string price, string currency)
		{
			Print("Purchase " + productId + " order " + orderId + " " + price + " " + currency + ": " + (billingStatus == SUCCESS ? "paid" : "unpaid, error " + billingError));
			Send(BILLING, billingStatus, billingStatus == SUCCESS ? 0 : billingError, null, new Dictionary<string, object> {
				{ "orderId", orderId }, { "productId", productId } });
		}

		// Clears the queue and the records, for a fresh run.
		public static void Reset()
		{
			lock (_answers) _answers.Clear();
			calls.Clear();
			printed.Clear();
			billingStatus = FAILURE;
			billingError = 302;
			_linked = false;
		}

		static Dictionary<string, object> Account()
		{
			bool line = _linked || Settings.Get("SDK_LOGIN", "line") == "line";
			string mid = Settings.Get("SDK_MID", "u00000000000000000000000000test");
			return new Dictionary<string, object> {
				{ "mid", mid },
				{ "nick", Settings.Get("SDK_NICK", "Tester") },
				{ "photo", Settings.Get("SDK_PHOTO", "") },
				{ "country", Settings.Get("SDK_COUNTRY", "JP") },
				{ "loginType", line ? LINE : GUEST },
				{ "accessToken", "access-" + mid },
				{ "verifyToken", "verify-" + mid } };
		}

		static List<object> Users(string key)
		{
			string file = Settings.Get("SDK_FRIENDS", Path.Combine(AppContext.BaseDirectory, "Sdk", "friends.json"));
			// "$SERVER" in a photo address is the stand-in game server, which serves the pictures.
			string text = File.ReadAllText(file).Replace("$SERVER", "http://127.0.0.1:" + Settings.Get("SERVER_PORT", "8490"));
			Dictionary<string, object> data = Json.Deserialize(text) as Dictionary<string, object>;
			object users;
			return data != null && data.TryGetValue(key, out users) ? (List<object>)users : new List<object>();
		}

		static string NextKey() { return "request-" + (++_lastKey); }

		static string Send(int command, int status, int error, string key, Dictionary<string, object> data)
		{
			Answer answer = new Answer { command = command, status = status, error = error, key = key, json = data == null ? "{}" : Json.Serialize(data) };
			lock (_answers) _answers.Enqueue(answer);
			return key;
		}

		static void Record(string call) { calls.Add(call); }

		static void Print(string line)
		{
			Record(line);
			printed.Add(line);
			Console.WriteLine("SDK: " + line);
		}
	}
}
