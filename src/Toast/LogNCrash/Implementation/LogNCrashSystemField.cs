/*
 * Holds the SDK's own fields, such as SessionID, logType and DmpData, in a public static table. It
 * renders them as JSON members the same way the custom fields are rendered. Unlike the custom
 * table, there is no reserved-name or empty-key check. LogNCrashManager appends this output after
 * the custom fields in each report.
 */
using System.Collections;
using System.Collections.Generic;

namespace Toast.LogNCrash.Implementation
{
	public class LogNCrashSystemField
	{
		public static Hashtable tbCustomField;
		
		private static readonly LogNCrashSystemField instance = new LogNCrashSystemField();
		public static LogNCrashSystemField Instance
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
		public string _getFieldValue(string key)
		{
			if (!tbCustomField.ContainsKey(key))
				return string.Empty;
			else
			return tbCustomField[key].ToString ();
		}
		public string _getCustomFieldResult()
		{
			string result = string.Empty;

			foreach (string key in tbCustomField.Keys)
			{
				result += ",\"" + LogNCrashCustomField._escapeJson(key) + "\":\"" + LogNCrashCustomField._escapeJson(tbCustomField[key] as string) + "\"";
			}

			return result;
		}
		
		public int _getFieldCount()
		{
			return tbCustomField.Count;
		}
		
		public void _addField(string key, string value)
		{
			// An existing key is overwritten, so e.g. setting "logType" twice keeps only the last
			// value.
			if (!tbCustomField.ContainsKey (key)) {
				tbCustomField.Add (key, value);
			} else {
				tbCustomField[key] = value;
			}
		}
		
		public void _removeField(string key)
		{
			
			tbCustomField.Remove (key);
		}
		
		public void _removeAll()
		{
			tbCustomField.Clear ();
		}
	}
}
