// Stand-in for the NELO2 crash and server-log SDK: each log is printed to the console and kept in
// a list, as the log server would receive it.
using System;
using System.Collections.Generic;

public enum NELO2_LOG_LEVEL
{
	ERROR = 3,
}

public static class Nelo
{
	// Every log sent, as printed.
	public static readonly List<string> logs = new List<string>();

	public static void LogBreadcrumb(string message) { Write("breadcrumb: " + message); }

	public static void SendLog(int level, string name, string message, int errorCode, Dictionary<string, string> fields)
	{
		string extra = string.Empty;
		if (fields != null) foreach (KeyValuePair<string, string> field in fields) extra += " " + field.Key + "=" + field.Value;
		Write("level " + level + " " + name + ": " + message + " (" + errorCode + ")" + extra);
	}

	static void Write(string line)
	{
		logs.Add(line);
		Console.WriteLine("NELO " + line);
	}
}
