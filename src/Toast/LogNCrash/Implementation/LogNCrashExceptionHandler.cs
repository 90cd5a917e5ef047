/*
 * Lets only the first report of a given message and stack trace through. The log callbacks in
 * LogNCrashManager send a report only when IsDuplication returns true.
 */
using System;
using System.Collections;

namespace Toast.LogNCrash.Implementation
{
	public sealed class LogNCrashExceptionHandler
	{
		public Hashtable tbHash;
		public Hashtable tbHashCount;
		private static readonly LogNCrashExceptionHandler instance = new LogNCrashExceptionHandler();
		public static LogNCrashExceptionHandler Instance
		{
			get
			{
				return instance;
			}
		}
		#region
		public int GetHashTableLength(){
			
			if (tbHash == null)
			{
				tbHash = new Hashtable ();
			}
			
			return (int)tbHash.Count;
		}
		
		public int GetHashCountTableLength(){
			
			if (tbHashCount == null)
			{
				tbHashCount = new Hashtable ();
			}
			
			return (int)tbHashCount.Count;
		}
		#endregion

		/// <summary>
		/// Joins condition and stackTrace into one key and keeps a per-key count. The first call
		/// for a key moves the count from 0 to 1 and returns true, and every later call returns
		/// false; e.g. ("E","at X") is true once, then always false.
		/// </summary>
		public bool IsDuplication(string condition, string stackTrace)
		{
			bool duplicated = false;

			if (tbHash == null)
			{
				tbHash = new Hashtable ();
			}
			
			if (tbHashCount == null)
			{
				tbHashCount = new Hashtable ();
			}

			if (!tbHash.ContainsValue (condition + stackTrace))
			{
				// The value check scans every stored string.
				tbHash.Add(tbHash.Count, condition + stackTrace);
				tbHashCount.Add(condition + stackTrace, 0);
			}
		
			string strCurr = condition + stackTrace;
			
			int count = (int)tbHashCount [strCurr];

			if (count < 1)
			{
				count++;
				tbHashCount[strCurr] = count;
				duplicated = true;
			}
			else
			{
				duplicated = false;
			}
		
			return duplicated;
		}
	}
}
