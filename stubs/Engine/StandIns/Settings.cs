// The stand-ins' settings: each is read from an environment variable GAME_<NAME>, else its default,
// and tests may set them directly.
using System;
using System.IO;

namespace StandIns
{
	public static class Settings
	{
		static string _dataFolder;

		// Where the game's saved data, caches and tool files live.
		public static string DataFolder
		{
			get
			{
				if (_dataFolder == null) _dataFolder = Get("DATA", Path.Combine(Environment.CurrentDirectory, "gamedata"));
				Directory.CreateDirectory(_dataFolder);
				return _dataFolder;
			}
			set { _dataFolder = value; }
		}

		// The data that ships with the game (what Resources.Load reads).
		public static string ResourcesFolder = Get("RESOURCES", Path.Combine(AppContext.BaseDirectory, "Resources"));

		public static string Get(string name, string fallback)
		{
			string value = Environment.GetEnvironmentVariable("GAME_" + name);
			return string.IsNullOrEmpty(value) ? fallback : value;
		}
	}
}
