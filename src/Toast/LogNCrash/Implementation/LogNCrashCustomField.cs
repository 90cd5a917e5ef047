/*
 * Keeps user-defined key/value pairs in one static table that is shared by every caller and
 * renders them as JSON members to append to a log record. The table is created lazily by the
 * Instance getter, so every method is reached through that getter and always finds it ready.
 * Adding rejects empty keys and the names listed in strSystemKeyword. Adding also overwrites
 * existing keys. Rendering emits members in Hashtable enumeration order, not insertion order.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Toast.LogNCrash.Implementation
{
	public class LogNCrashCustomField
	{
		static Hashtable tbCustomField;
		/// <summary>
		/// Matched case-sensitively: "body" is refused, "Body" is stored.
		/// </summary>
		string[] strSystemKeyword = {"body","host","projectName","projectVersion","Platform","DeviceModel","NetworkType","NeloSDK","logLevel","ExceptionType","Location","DmpData","SessionID","CountryCode","Locale"};
		private static readonly LogNCrashCustomField instance = new LogNCrashCustomField();
		public static LogNCrashCustomField Instance
		{
			get
			{
				if (tbCustomField == null)
				{
					tbCustomField = new Hashtable ();
				}
				return instance;
			}
		}
		
		public string _getCustomFieldResult()
		{
			string result = string.Empty;

			// Each pair is prefixed with a comma, e.g. key "a", value "b" gives ,"a":"b", so the
			// result can follow the last fixed member before the closing brace; an empty table
			// yields an empty string.
			foreach (string key in tbCustomField.Keys)
			{
				result += ",\"" + _escapeJson(key) + "\":\"" + _escapeJson(tbCustomField[key] as string) + "\"";
			}

			return result;
		}

		internal static string _escapeJson(string s)
		{
			// A null value, including a non-string value turned null by "as string", becomes an
			// empty JSON string.
			if (s == null)
				return string.Empty;
			// The JSON string that MiniJSON writes, without its quotes.
			string json = MiniJSON.Json.Serialize(s);
			return json.Substring(1, json.Length - 2);
		}
		
		public int _getFieldCount()
		{
			return tbCustomField.Count;
		}
		public string _getFieldValue(string key)
		{
			if (tbCustomField == null)
			{
				tbCustomField = new Hashtable ();
			}

			if(!tbCustomField.ContainsKey(key))
				return string.Empty;
			else 
			return tbCustomField[key].ToString ();
		}
		
		public void _addField(string key, string value)
		{
			if (key == null || key == string.Empty) {
				return;
			}

			for (int i = 0; i < strSystemKeyword.Length; i++) {
				if (key.Equals(strSystemKeyword[i])) {
					Debug.Log("Invalid key : '" + key + "'. already used in LogNCrash.");
					return;
				}
			}

			// A repeated key replaces the old value, so at most one entry exists per key.
			if (!tbCustomField.ContainsKey (key)) {
				tbCustomField.Add (key, value);
			} else {
				tbCustomField[key] = value;
			}
		}
		
		public void _removeField(string key)
		{
			for (int i = 0; i < strSystemKeyword.Length; i++) {
				if (key == strSystemKeyword[i]) {
					Debug.Log("Invalid key : '" + key + "'. already used in LogNCrash.");
					return;
				}
			}

			tbCustomField.Remove (key);
		}
		
		public void _removeAll()
		{
			tbCustomField.Clear ();
		}
	}
}
