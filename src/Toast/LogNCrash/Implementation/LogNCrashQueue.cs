/*
 * Stores log records in a file under persistentDataPath, one JSON object per line, and replays
 * them later. LogNCrashManager calls Enqueue when no network is reachable. Dequeue reads every
 * line and hands each record from the saved position onward to LogNCrashManager.exceptionReport.
 * It keeps that position in PlayerPrefs under seekKey, so an interrupted replay resumes after the
 * last record it handed off. Once the position reaches the line count, the file is deleted and the
 * position is reset to 0.
 */
using UnityEngine;
using System.IO;
using System.Collections;

namespace Toast.LogNCrash.Implementation
{
	public class LogNCrashQueue : MonoBehaviour 
	{
		public string fileName = "exception.txt";
		public string seekKey = "LogNCrashFileSeek";
		private static readonly string UNITY_GAME_OBJECT_NAME = "LogNCrashQueue";
		
		private static LogNCrashQueue instance;
		public static LogNCrashQueue Instance
		{
			get
			{
				if (instance == null)
				{
					instance = FindObjectOfType (typeof(LogNCrashQueue)) as LogNCrashQueue;
					if (!instance)
					{
						instance = (new GameObject {name = UNITY_GAME_OBJECT_NAME}).AddComponent (typeof(LogNCrashQueue)) as LogNCrashQueue;
						
						DontDestroyOnLoad (instance);
					}
				}
				return instance;
			}
		}
		
		public void Enqueue(string type, string condition, string stacktrace = null)
		{
			Debug.Log(Application.persistentDataPath);
			Debug.Log ("Type : " + type);
			Debug.Log ("condition : " + condition);
			Debug.Log ("stacktrace : " + stacktrace);
			
			// Append mode creates the file when it is absent.
			FileStream fs = new FileStream(Path.Combine(Application.persistentDataPath, fileName), FileMode.Append, FileAccess.Write);
			StreamWriter sw = new StreamWriter(fs);
			if (stacktrace != null) {
				// Newlines become <br> so a record stays on one line for ReadLine in Dequeue,
				// which turns them back.
				stacktrace = stacktrace.Replace ("\n", "<br>");
			}

			// A null stack trace is written as an empty string, which Dequeue later sends as a
			// plain message.
			string logContent = "{\"type\":\"" + LogNCrashCustomField._escapeJson(type) + "\",\"condition\":\"" + LogNCrashCustomField._escapeJson(condition) + "\",\"stacktrace\":\"" + LogNCrashCustomField._escapeJson(stacktrace) + "\"}";
			
			sw.WriteLine(logContent);
			
			sw.Flush();
			sw.Close();
			fs.Close();
		}
		
		public void Dequeue()
		{
			ArrayList logDatas = new ArrayList();
			
			if (File.Exists(Path.Combine(Application.persistentDataPath, fileName)))
			{
				FileStream fs = new FileStream(Path.Combine(Application.persistentDataPath, fileName), FileMode.Open, FileAccess.Read);
				StreamReader sr = new StreamReader(fs);
				
				string logData = string.Empty;
				
				while ((logData = sr.ReadLine()) != null)
				{
					logDatas.Add(logData);
				}
				
				sr.Close();
				fs.Close();
			}
			
			int seek = PlayerPrefs.GetInt(seekKey, 0);
			
			if (logDatas.Count > 0)
			{
				int temp = logDatas.Count;
				for (int index = seek; index < temp; index++)
				{
					JSONNode N = JSON.Parse(logDatas[index] as string);
					string stacktrace = N["stacktrace"];
					
					if (stacktrace != null) {
						stacktrace = stacktrace.Replace ("<br>", "\n");
					}
					Debug.Log ("Type : " + (string)N["type"]);
					Debug.Log ("condition : " + (string)N["condition"]);
					Debug.Log ("stacktrace : " + stacktrace);
					
					if (stacktrace == string.Empty) {
						Debug.Log ("stacktrace is empty");
						LogNCrashManager.Instance.exceptionReport (N["type"], N["condition"]);
					} else {
						LogNCrashManager.Instance.exceptionReport (N["type"], N["condition"], N["condition"], stacktrace);
					}
					
					seek++;
					
					// Saved after each record, but exceptionReport only starts the send coroutine
					// and does not wait for the send to finish.
					PlayerPrefs.SetInt(seekKey, seek);
				}
			}
			
			// A seek left past a shorter or missing file also lands here, which resets it.
			if (seek >= logDatas.Count && seek != 0)
			{
				File.Delete(Path.Combine(Application.persistentDataPath, fileName));
				seek = 0;
				PlayerPrefs.SetInt(seekKey, seek);
			}
		}
	}
}
