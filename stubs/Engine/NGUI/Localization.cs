// Stand-in for NGUI's Localization: the loaded text table of one language, looked up by key.
using System.Collections.Generic;

public static class Localization
{
	static Dictionary<string, string> _dictionary = new Dictionary<string, string>();

	public static string language { get; private set; } = "";

	// Replaces the table with the given language's texts.
	public static void Set(string language, Dictionary<string, string> dictionary)
	{
		Localization.language = language;
		_dictionary = dictionary ?? new Dictionary<string, string>();
	}

	public static bool Exists(string key) { return key != null && _dictionary.ContainsKey(key); }

	// The text for the key, or the key itself when the table has none.
	public static string Get(string key)
	{
		string value;
		if (key != null && _dictionary.TryGetValue(key, out value)) return value;
		return key;
	}

	public static string Format(string key, params object[] parameters) { return string.Format(Get(key), parameters); }

	// The keys of the loaded table; null while no table is loaded.
	public static List<string> GetKeys() { return language == "" ? null : new List<string>(_dictionary.Keys); }
}
