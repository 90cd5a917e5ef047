// Stand-in for the Growthy analytics SDK: each call is kept in a list, as the service would receive it.
using System.Collections.Generic;

namespace Growthy
{
	public static class Growthy
	{
		// Every call, as "method: arguments".
		public static readonly List<string> calls = new List<string>();

		public static void trackCustomEvent(string data, string eventName) { calls.Add("trackCustomEvent " + eventName + ": " + data); }

		public static void trackSequentialEvent(string value, string name) { calls.Add("trackSequentialEvent " + name + ": " + value); }

		public static void sendProfile(string data, bool isUpdate) { calls.Add("sendProfile " + isUpdate + ": " + data); }

		public static void flushCustomEvents() { calls.Add("flushCustomEvents"); }

		public static void flushAllEvents() { calls.Add("flushAllEvents"); }
	}
}
