using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

// Feeds the text table of the text pack (before it, the game's own small one) to Localization in the player's language.
public static class LPLocalization
{
	private const string TEXT_TABLE = "localization";

	private static SystemLanguage _language = ReadLanguage();

	public static SystemLanguage LPLanguage
	{
		get { return _language; }
		set { _language = value; }
	}

	/// <summary>
	/// Takes the language saved as "LPLanguage" (a language name), else the device's, and loads it.
	/// </summary>
	public static void UpdateTextAsset()
	{
		_language = ReadLanguage();
		UpdateTextAssetForTextTool();
	}

	/// <summary>
	/// Loads LPLanguage's column of the table. The table is tab-separated: a header row of "KEY" and
	/// one language name per column (English, Japanese, Korean, ...), then a row per key; a "\n" in a
	/// text stands for a line break. A language without a column gets the first one.
	/// </summary>
	public static void UpdateTextAssetForTextTool()
	{
		string text = LoadText(TEXT_TABLE);
		if (text == null)
		{
			Logger.LogError("LPLocalization : no text table " + TEXT_TABLE);
			return;
		}

		string[] lines = text.Replace("\r\n", "\n").Split('\n');
		int column = Array.IndexOf(lines[0].Split('\t'), _language.ToString());
		if (column < 1)
			column = 1;

		Dictionary<string, string> table = new Dictionary<string, string>();
		for (int i = 1; i < lines.Length; ++i)
		{
			string[] cells = lines[i].Split('\t');
			if (cells[0].Length > 0 && column < cells.Length)
				table[cells[0]] = cells[column].Replace("\\n", "\n");
		}
		Localization.Set(_language.ToString(), table);
	}

	/// <summary>
	/// A text of the text pack by name; without a loaded pack (the tools), NAME.txt in the working
	/// folder, where the tools keep their files; else the game's own resources (the texts shown
	/// before the pack is in). Null when none exists.
	/// </summary>
	public static string LoadText(string name)
	{
		TextAsset asset = LPDownload.instance != null ? LPDownload.instance.Load(LPDownload.eResourceType.TEXTDATA, name) as TextAsset : null;
		if (asset != null)
			return asset.text;

		if (File.Exists(name + ".txt"))
			return File.ReadAllText(name + ".txt");
		asset = Resources.Load(name) as TextAsset;
		return asset != null ? asset.text : null;
	}

	private static SystemLanguage ReadLanguage()
	{
		SystemLanguage language;
		if (Enum.TryParse(PlayerPrefs.GetString("LPLanguage", string.Empty), out language))
			return language;
		return Application.systemLanguage;
	}
}
