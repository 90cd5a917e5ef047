using UnityEngine;
using System;
using System.Text;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using Toast.LogNCrash.Implementation;

#if UNITY_ANDROID
#endif

namespace Toast.LogNCrash.Implementation
{
	public class LogNCrashManager : MonoBehaviour {
		
		private static readonly string UNITY_GAME_OBJECT_NAME = "LogNCrashManager";
		private static string SESSION_INIT = "SESSION";
		private static string SdkVersion = "unity-sdk-2.2.5.1";
		private static string logVersion = "v2";

		public string base64String;
		public string Performance = null;

		public string Result = null;
		public string Sending = null;
		
		private static bool isPlugin_Init = false;
		private static bool isCrash = false;
		private static string PerformanceURL;
		
		private static LogNCrashManager instance;
		public static LogNCrashManager  Instance
		{
			get
			{
				if (instance == null)
				{
					instance = FindObjectOfType (typeof(LogNCrashManager)) as LogNCrashManager;
					if (!instance)
					{
						instance = (new GameObject {name = UNITY_GAME_OBJECT_NAME}).AddComponent (typeof(LogNCrashManager)) as LogNCrashManager;
						
						DontDestroyOnLoad (instance);
					}
				}
				return instance;
			}
		}
		
		
		public bool Init()
		{
			if (LogNCrashSettings.GetterAppKey == string.Empty ||
			    LogNCrashSettings.GetterVersion == string.Empty ||
			    LogNCrashSettings.GetterUri == string.Empty)
			{
				return false;
			}
			AppDomain currentDomain = AppDomain.CurrentDomain;
			currentDomain.UnhandledException += onUnresolvedExceptionHandler;
			Application.RegisterLogCallback(unity3dHandleException);
			
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				UnityEngine.Debug.Log("LogNCrash Initialize Failed. (Application.internetReachability == NetworkReachability.NotReachable)");
				return false;
			}
			// The performance list comes from the settings' performance server; the address was
			// written here, where no setting reached it.
			PerformanceURL = LogNCrashSettings.GetterPerformance + "/v2/perf/" + LogNCrashSettings.GetterAppKey + 
				"/urls";
			StartCoroutine(Instance.getPerformanceList (PerformanceURL));
			
			return true;
			
		}
		
		private static void onUnresolvedExceptionHandler(System.Object sender, UnhandledExceptionEventArgs args)
		{
			if (args == null || (args.ExceptionObject == null))
				return;
			
			if (!(args.ExceptionObject is Exception))
				return;
			
			Exception e = (Exception) args.ExceptionObject;
			
			StackTrace st = new StackTrace (e, true);
			string condition = e.GetType ().ToString ();
			string stackTrace = st.ToString ();
			
			if (LogNCrashExceptionHandler.Instance.IsDuplication (condition, stackTrace))
			{
				Instance.exceptionReport ("FATAL", condition, condition, stackTrace);
			}
		}
		
		
		private static void unity3dHandleException(string condition, string stackTrace, LogType type)
		{
			if (type == LogType.Log)
			{
				return;
			}
			else if (type == LogType.Error)
			{
				if (stackTrace.Length == 0)
				{
					return;
				}
					
				if (LogNCrashExceptionHandler.Instance.IsDuplication (condition, stackTrace))
				{
					Instance.AddSystemField("logType", "CRASH");
					
					string strtype = string.Empty;
#if UNITY_ARM_64
					strtype = "FATAL";	
#else
					strtype = "ERROR";
#endif
					
					Instance.exceptionReport (strtype, condition, condition, stackTrace);

				}
			}
			else
			{
				if (LogNCrashExceptionHandler.Instance.IsDuplication (condition, stackTrace))
				{
					if(condition.Contains("Disk full"))
					{
						if(LPDownload.instance)
						{
							LPDownload.instance.DiskFull ();
						}
					}
					
					if (type == LogType.Exception)
					{
						Instance.AddSystemField("logType", "CRASH");
						Instance.exceptionReport ("FATAL", condition, condition, stackTrace);
					}
					else if (type == LogType.Assert)
					{
						Instance.AddSystemField("logType", "CRASH");
						Instance.exceptionReport ("ASSERT", condition, condition, stackTrace);
					}
				}
			}
		}
	#region public inetrface
		
		public void Info(string strMsg)
		{
			RemoveSystemField("logType");
			
			Instance.exceptionReport ("INFO", strMsg);
		}
		
		public void Info(string strMsg, System.Exception e)
		{
			StackTrace st = new StackTrace (e, true);
			string condition = e.GetType ().ToString ();
			string msg = e.Message.ToString();
			string stackTrace = st.ToString ();
			condition = e.GetType ().Name;
			stackTrace = stackTrace.Split(' ').Length > 4 ? stackTrace.Split(' ')[4] : stackTrace;
			string conditionAdded = condition + ":" + msg;
			Instance.AddSystemField("logType", "HANDLED");
			Instance.exceptionReport ("INFO", strMsg, conditionAdded, stackTrace);
		}
		
		public void Debug(string strMsg)
		{
			RemoveSystemField("logType");
			Instance.exceptionReport ("DEBUG", strMsg);
		}
		
		public void Debug(string strMsg, System.Exception e)
		{
			StackTrace st = new StackTrace (e, true);
			string condition = e.GetType ().ToString ();
			string msg = e.Message.ToString();
			string stackTrace = st.ToString ();
			condition = e.GetType ().Name;
			stackTrace = stackTrace.Split(' ').Length > 4 ? stackTrace.Split(' ')[4] : stackTrace;
			string conditionAdded = condition + ":" + msg;
			Instance.AddSystemField("logType", "HANDLED");
			Instance.exceptionReport ("DEBUG", strMsg, conditionAdded, stackTrace);
		}
		
		public void Warn(string strMsg)
		{
			RemoveSystemField("logType");
			Instance.exceptionReport ("WARN", strMsg);
		}
		
		public void Warn(string strMsg, System.Exception e)
		{
			StackTrace st = new StackTrace (e, true);
			string condition = e.GetType ().ToString ();
			string msg = e.Message.ToString();
			string stackTrace = st.ToString ();
			condition = e.GetType ().Name;
			stackTrace = stackTrace.Split(' ').Length > 4 ? stackTrace.Split(' ')[4] : stackTrace;
			string conditionAdded = condition + ":" + msg;
			Instance.AddSystemField("logType", "HANDLED");
			Instance.exceptionReport ("WARN", strMsg, conditionAdded, stackTrace);
		}
		
		public void Fatal(string strMsg)
		{
			RemoveSystemField("logType");
			Instance.exceptionReport ("FATAL", strMsg);
		}
		
		public void Fatal(string strMsg, System.Exception e)
		{
			StackTrace st = new StackTrace (e, true);
			string condition = e.GetType ().ToString ();
			string msg = e.Message.ToString();
			string stackTrace = st.ToString ();
			condition = e.GetType ().Name;
			stackTrace = stackTrace.Split(' ').Length > 4 ? stackTrace.Split(' ')[4] : stackTrace;
			string conditionAdded = condition + ":" + msg;
			Instance.AddSystemField("logType", "HANDLED");
			Instance.exceptionReport ("FATAL", strMsg, conditionAdded, stackTrace);
		}
		
		public void Error(string strMsg)
		{
			RemoveSystemField("logType");
			Instance.exceptionReport ("ERROR", strMsg);
		}
		
		public void Error(string strMsg, System.Exception e)
		{
			StackTrace st = new StackTrace (e, true);
			string condition = e.GetType ().ToString ();
			string msg = e.Message.ToString();
			string stackTrace = st.ToString ();
			condition = e.GetType ().Name;
			stackTrace = stackTrace.Split(' ').Length > 4 ? stackTrace.Split(' ')[4] : stackTrace;
			string conditionAdded = condition + ":" + msg;
			Instance.AddSystemField("logType", "HANDLED");
			Instance.exceptionReport ("ERROR", strMsg, conditionAdded, stackTrace);
		}
		
	#endregion

		public IEnumerator getPerformanceList(string url)
		{
			WWW www= new WWW(url);
			yield return www;
			if(www.isDone)
			{
				if(www.error != null)
				{
					Performance = www.error;
				}
				else{
					Performance = www.text;
					JSONNode N = JSON.Parse(Performance);
					UnityEngine.Debug.Log(N["result"].Count);
					for (int i= 0; i< N["result"].Count; i++) {
						float timeout = 10;
						string url_json = N["result"][i];
						string pURL = string.Empty;
						if (url_json.Contains("https://"))
						{
							string port_check_url = url_json.Split('/')[2];
							UnityEngine.Debug.Log(port_check_url);
							pURL = port_check_url;
						}
						else if (url_json.Contains("http://"))
						{
							string port_check_url = url_json.Split('/')[2];
							UnityEngine.Debug.Log(port_check_url);
							pURL = port_check_url;
						}
						if (pURL != string.Empty)
						{
							StartCoroutine(getPerformance(N["result"][i], timeout));
						}
					}
				}
			}
		}
		
		public IEnumerator getPerformance(string url, float timeout)
		{
			UnityEngine.Debug.Log("getPerformance : " + url);
			
			float timer = 0.0f;
			bool failed = false;
			WWW www= new WWW(url);
			DateTime oldtime = DateTime.UtcNow;
			while (!www.isDone)
			{
				if (timer > timeout)
				{
					failed = true;
					break;
				}

				timer += Time.deltaTime;
				yield return null;
			}
			if (failed)
			{
				www.Dispose();
			
				StartCoroutine(LogNCrashReport("INFO", "performance log", null, null, true, url, "timeout", null));
				UnityEngine.Debug.Log(url + ",timeout");
				yield break;
			}
			yield return www;
			if(www.isDone)
			{
				DateTime newtime = DateTime.UtcNow;
				double diff = (newtime - oldtime).TotalMilliseconds;
				int ndiff = (int) diff;
				
				if(www.error == null)
				{
					UnityEngine.Debug.Log("" + url + "," + diff.ToString());
					string responseHeaders = www.responseHeaders["STATUS"];
					StartCoroutine(LogNCrashReport("INFO", "performance log", null, null, true, url, ndiff.ToString (), parseResponseCode(responseHeaders)));
				}
				else {
					UnityEngine.Debug.Log(url + "," + www.error.ToString());
					StartCoroutine(LogNCrashReport("INFO", "performance log", null, null, true, url, ndiff.ToString (), www.error.ToString()));
				}
			}
		}
		
		public string parseResponseCode(string statusLine) {
			int result = 0;
			String[] components = statusLine.Split(' ');
			if (components.Length < 3) {
				result = -100;
			}
			else if(!Int32.TryParse(components[1], out result)) {
				result = -101;
			}
			
			return result.ToString ();
		}
	#region
		
		public void exceptionReport(string type, string body, string condition = null, string stackTrace = null)
		{
			StartCoroutine(LogNCrashReport (type, body, condition, stackTrace));
		}
		
		public void AddCustomField(string key, string val)
		{
			LogNCrashCustomField.Instance._addField (key, val);
		}
		
		public void RemoveCustomField(string key)
		{
			LogNCrashCustomField.Instance._removeField (key);
		}
		
		public void RemoveAllCustomFields()
		{
			LogNCrashCustomField.Instance._removeAll ();
		}
		
		public void AddSystemField(string key, string val)
		{
			LogNCrashSystemField.Instance._addField (key, val);
		}
		
		public void RemoveSystemField(string key)
		{
			LogNCrashSystemField.Instance._removeField (key);
		}
		
		public void RemoveAllSystemFields()
		{
			LogNCrashSystemField.Instance._removeAll ();
		}
		
		public void FillDeviceInfo()
		{
			RemoveSystemField("SessionID");
			AddSystemField("SessionID", Guid.NewGuid().ToString());
			
			AddSystemField("Unity", Application.unityVersion.ToString());
			AddCustomField("logSource", "logncrash-log");
			
			AndroidJavaObject context = null;
			AndroidJavaObject neloPlugin = null;
			if (context == null)
			{
				AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
				
				using (unityPlayer)
				{
					context = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
				}
				
				AndroidJavaClass pluginClass = new AndroidJavaClass ("com.nelo.logncrashplugins.NeloPlugin");
				
				try
				{
					if (pluginClass != null)
					{
						neloPlugin = pluginClass.CallStatic<AndroidJavaObject> ("instance");
						neloPlugin.Call ("setContext", context);
						AddSystemField("Carrier", neloPlugin.Call<string> ("_getNetworkOperatorName"));
						AddSystemField("CountryCode", neloPlugin.Call<string> ("_getNetworkCountry"));
					}
				} finally
				{
					if (pluginClass != null)
					{
						pluginClass.Dispose ();
					}
				}
			}
		}
		
		public string GetFieldValue(string key)
		{
			return LogNCrashCustomField.Instance._getFieldValue (key);
		}
		
		
		public IEnumerator LogNCrashReport(string type, string body, string condition, string stackTrace, bool performance = false, string performance_url = null, string performance_result = null, string performance_status = null)
		{
			bool bCrash = false;
			bool bInit = false;
			
			if (type == "INIT")
			{
				type = "INFO";
				bInit = true;
			}
			
			if (!isPlugin_Init)
			{
				FillDeviceInfo();
				
				isPlugin_Init = true;
			}
			
			string networkType = "Unknown";
			
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				// The queued record keeps the body, which Dequeue sends again as the body; the
				// condition it kept is null for a plain message, which then went out empty.
				LogNCrashQueue.Instance.Enqueue(type, body, stackTrace);
			}
			else
			{
				string deviceModel = SystemInfo.deviceModel;
				
				if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
				{
					networkType = "Cellular";
				}
				else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
				{
					networkType = "Wi-Fi";
				}
				
				DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
				TimeSpan timeSpan = DateTime.UtcNow - epochStart;
				double cur_msSinceEpoch = timeSpan.TotalMilliseconds;
				string cur_str = cur_msSinceEpoch.ToString();
				double cur_time = double.Parse(cur_str);
				
				String logContent = "{\"logVersion\":\"" + logVersion + "\",\"body\":\"" + LogNCrashCustomField._escapeJson(body) + "\",\"projectName\":\"" + LogNCrashSettings.GetterAppKey + "\",\"projectVersion\":\"" + LogNCrashSettings.GetterVersion + "\",\"Platform\":\"" + SystemInfo.operatingSystem.ToString () + "\",\"DeviceModel\":\"" + deviceModel + "\",\"NetworkType\":\"" + networkType + "\",\"sendTime\":\"" + Math.Truncate(cur_time) + "\",\"SymMethod\":\"none\",\"CrashStyle\":\"unity-cs\",\"SdkVersion\":\"" + SdkVersion + "\",\"logLevel\":\"" + type + "\"";
				if (stackTrace != null)
				{
					string dmp = condition + "\n" + stackTrace;
					byte[] bytesToEncode = Encoding.UTF8.GetBytes (dmp);
					string encodedText = Convert.ToBase64String (bytesToEncode);
					
					AddSystemField ("DmpData", encodedText);
				}
				
				logContent += LogNCrashCustomField.Instance._getCustomFieldResult();
				logContent += LogNCrashSystemField.Instance._getCustomFieldResult();
				logContent += "}";
				
				if (bInit)
				{
					JSONNode N = JSON.Parse(logContent);
					N["logType"] = SESSION_INIT;
					logContent = N.ToString();
					
					bInit = false;
				}

				if (performance)
				{
					JSONNode N = JSON.Parse(logContent);
					N["logType"] = "PERFORMANCE";
					N["Url"] = performance_url;
					N["Latency"] = performance_result;
					N["PerfVersion"] = "1.0.0";
					N["Status"] = performance_status;
					logContent = N.ToString();
					UnityEngine.Debug.Log("" + logContent);
				}
				if (stackTrace != null)
				{
					bCrash = true;
					
					RemoveSystemField("DmpData");
				}
				Dictionary<string, string> header = new Dictionary<string, string>();
				header.Add ("Content-Type", "application/json");

				string protocol = string.Empty;
				if (!LogNCrashSettings.GetterUri.Contains("http://") && !LogNCrashSettings.GetterUri.Contains("https://")) {
					protocol = "http://";
				}

				string url = protocol + LogNCrashSettings.GetterUri + "/" + logVersion + "/log";
				WWW www = new WWW (url, UTF8Encoding.UTF8.GetBytes (logContent) , header);
				
				yield return www;
				
				if (www.isDone)
				{
					JSONNode N = JSON.Parse(logContent);
					
					Sending += (string)N["logType"] + "[" + (string)N["SessionID"] + "]";
					
					Result = www.text.ToString();
					
					JSONNode H = JSON.Parse(Result);
					
					Sending += "(" + Result + "),";
					
					if (bCrash)
					{
						RemoveSystemField("SessionID");
						AddSystemField("SessionID", Guid.NewGuid().ToString());
						
						Instance.exceptionReport ("INIT", "LogNCrash Init-r");
						bCrash = false;
					}
				}
			}
		}
	#endregion
	}
	
	public class Result
	{
		public bool isSuccessful;
		public int resultCode;
		public string resultString;
		
		public Result(bool isSuccessful, int resultCode, string resultString)
		{
			this.isSuccessful = isSuccessful;
			this.resultCode = resultCode;
			this.resultString = resultString;
		}
		
		#region Getters
		
		public bool IsSuccessful { get { return isSuccessful; } }
		public int ResultCode { get { return resultCode; } }
		public string ResultString { get { return resultString; } }
		
		#endregion
		
		public override string ToString ()
		{
			return "isSuccessful=" + isSuccessful + ", resultCode=" + resultCode + ", resultString=" + resultString;
		}
	}
}
