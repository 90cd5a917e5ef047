/*
 * Exposes the logging library as static calls that forward to the LogNCrashManager singleton.
 * Initialize runs the manager's Init until it succeeds and keeps the outcome in bInitialized. On
 * success it calls LogNCrashQueue.Dequeue and returns a Result with code 0; on failure it returns
 * code 101 and a message. The user ID, log source and log type are stored as named custom fields
 * and read back through GetFieldValue.
 */
using System;

namespace Toast.LogNCrash
{
    public class LogNCrash
    {
        /**
         * LogNCrash 오류 타입
         */

        private enum LogNCrashErrorType
        {
            INIT_SUCCESS = 0,
            INITIALIZATION_FAIL = 101,
        }

        /// <summary>
        /// Shared by Initialize, Destroy and IsInitialized; only Initialize can set it true.
        /// </summary>
        private static bool bInitialized = false;

        /*
         * LogNCrash 초기화
         */

        public static Toast.LogNCrash.Implementation.Result Initialize()
        {
            // A failed Init leaves the flag false, so the next call tries Init again; once it is
            // true, Init is skipped on later calls.
            if (!bInitialized)
            {
                bInitialized = Toast.LogNCrash.Implementation.LogNCrashManager.Instance.Init();
            }

            if (bInitialized)
            {
                // Reached on every successful call, including repeats after the first, so Dequeue
                // runs each time Initialize is called.
                Toast.LogNCrash.Implementation.LogNCrashQueue.Instance.Dequeue();
                return new Implementation.Result(true, ((int)LogNCrashErrorType.INIT_SUCCESS), null);
            }
            else
            {
                return new Implementation.Result(false, ((int)LogNCrashErrorType.INITIALIZATION_FAIL), "Initialization failed");
            }
        }

        /*
         * LogNCrash 초기화 상태를 해제
         */
        public static void Destroy()
        {
            // Only clears the flag and touches neither the manager nor the queue, so a later
            // Initialize calls Init again.
            bInitialized = false;
        }

        public static bool IsInitialized()
        {
            return bInitialized;
        }

        /// <summary>
        /// The Send methods forward without checking bInitialized; each overload taking an
        /// Exception passes it to the manager along with the message.
        /// </summary>
        public static void SendInfo(string strMsg)
        {
            Implementation.LogNCrashManager.Instance.Info(strMsg);
        }

        public static void SendInfo(string strMsg, Exception e)
        {
            Toast.LogNCrash.Implementation.LogNCrashManager.Instance.Info(strMsg, e);
        }

        public static void SendDebug(string strMsg)
        {
            Toast.LogNCrash.Implementation.LogNCrashManager.Instance.Debug(strMsg);
        }

        public static void SendDebug(string strMsg, Exception e)
        {
            Toast.LogNCrash.Implementation.LogNCrashManager.Instance.Debug(strMsg, e);
        }

        public static void SendWarn(string strMsg)
        {
            Toast.LogNCrash.Implementation.LogNCrashManager.Instance.Warn(strMsg);
        }

        public static void SendWarn(string strMsg, Exception e)
        {
            Toast.LogNCrash.Implementation.LogNCrashManager.Instance.Warn(strMsg, e);
        }

        public static void SendFatal(string strMsg)
        {
            Toast.LogNCrash.Implementation.LogNCrashManager.Instance.Fatal(strMsg);
        }

        public static void SendFatal(string strMsg, Exception e)
        {
            Toast.LogNCrash.Implementation.LogNCrashManager.Instance.Fatal(strMsg, e);
        }

        public static void SendError(string strMsg)
        {
            Toast.LogNCrash.Implementation.LogNCrashManager.Instance.Error(strMsg);
        }

        public static void SendError(string strMsg, Exception e)
        {
            Toast.LogNCrash.Implementation.LogNCrashManager.Instance.Error(strMsg, e);
        }

        public static void AddCustomField(string key, string value)
        {
            Toast.LogNCrash.Implementation.LogNCrashManager.Instance.AddCustomField(key, value);
        }

        public static void RemoveCustomField(string key)
        {
            Toast.LogNCrash.Implementation.LogNCrashManager.Instance.RemoveCustomField(key);
        }

        public static void RemoveAllCustomField()
        {
            Toast.LogNCrash.Implementation.LogNCrashManager.Instance.RemoveAllCustomFields();
        }

        /// <summary>
        /// UserID is an ordinary custom field under this key, so RemoveCustomField("UserID") or
        /// RemoveAllCustomField also clears it.
        /// </summary>
        public static void SetUserID(string userID)
        {
            Toast.LogNCrash.Implementation.LogNCrashManager.Instance.AddCustomField("UserID", userID);
        }

        public static string GetUserID()
        {
            // The as-cast returns null when the stored value is not a string.
            return Toast.LogNCrash.Implementation.LogNCrashManager.Instance.GetFieldValue("UserID") as string;
        }

        public static void SetLogSource(string value)
        {
            // Stored under the key "logSource"; GetLogSource reads the same key, and logType below
            // follows the same pattern.
            Toast.LogNCrash.Implementation.LogNCrashManager.Instance.AddCustomField("logSource", value);
        }

        public static string GetLogSource()
        {
            return Toast.LogNCrash.Implementation.LogNCrashManager.Instance.GetFieldValue("logSource") as string;
        }

        public static void SetLogType(string value)
        {
            Toast.LogNCrash.Implementation.LogNCrashManager.Instance.AddCustomField("logType", value);
        }

        public static string GetLogType()
        {
            return Toast.LogNCrash.Implementation.LogNCrashManager.Instance.GetFieldValue("logType") as string;
        }
    }
}
