// The services' part of the tables: the crash-log settings asset (Resources/LogNCrashSettings), whose
// collector and performance-list addresses come from the setting GAME_LOGNCRASH.
using Toast.LogNCrash.Implementation;
using UnityEngine;

public static partial class Scenes
{
	static partial void RegisterServices()
	{
		Runtime.RegisterAsset("LogNCrashSettings", () =>
		{
			LogNCrashSettings settings = ScriptableObject.CreateInstance<LogNCrashSettings>();
			string address = StandIns.Settings.Get("LOGNCRASH", "http://127.0.0.1:" + StandIns.Settings.Get("SERVER_PORT", "8490") + "/logncrash");
			Set(settings, "uri", address);
			Set(settings, "performanceUrl", address);
			return settings;
		});
	}
}
