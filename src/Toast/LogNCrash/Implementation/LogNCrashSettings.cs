/*
 * Holds the log service's app key, endpoint URI, version string and performance server address in
 * a ScriptableObject that is loaded lazily from Resources on first use. Every static getter and
 * setter goes through one cached instance, so a value set at runtime is what later getters return.
 * If no asset is found, an in-memory object carrying the field initializers is used instead.
 */
using UnityEngine;


namespace Toast.LogNCrash.Implementation
{
    public class LogNCrashSettings : ScriptableObject
    {
        const string LogNCrash_ROOT = "Toast";
        const string LogNCrash_PROJECT = "LogNCrash";
        const string LogNCrash_SETTING = "Setting";
        const string LogNCrash_TARGET = "Resources";
        const string LogNCrashSettingsAssetName = "LogNCrashSettings";
        const string LogNCrashSettingsAssetExtension = ".asset";

        /// <summary>
        /// Serialized, so values saved in the asset override these initializers; the initializers
        /// only matter for an object made by CreateInstance.
        /// </summary>
        [SerializeField]
        string appkey = "your app key";

        [SerializeField]
        string uri = "http://api-logncrash.cloud.toast.com";

        [SerializeField]
        string version = "1.0.0";

        [SerializeField]
        string performanceUrl = "your performance server";

        static LogNCrashSettings instance;

        static LogNCrashSettings Instance
        {
            get
            {
                if (instance == null)
                {
                    // Resources.Load looks the asset up by name alone, so it must be called
                    // LogNCrashSettings inside a Resources folder; the as-cast gives null if the
                    // object is of another type.
                    instance = Resources.Load(LogNCrashSettingsAssetName) as LogNCrashSettings;
                    if (instance == null)
                    {
                        // Cached like a loaded asset, so setters called when no asset exists still
                        // reach later getters.
                        instance = CreateInstance<LogNCrashSettings>();
                    }
                }
                return instance;
            }
        }

        public static string GetterPerformance
        {
            get
            {
                return Instance.performanceUrl;
            }
        }

        public static string SetterPerformance
        {
            set
            {
                Instance.performanceUrl = value;
            }
        }
        public static string GetterAppKey
        {
            get
            {
                return Instance.appkey;
            }
        }

        public static string SetterAppKey
        {
            set
            {
                Instance.appkey = value;
            }
        }

        public static string GetterUri
        {
            get
            {
                return Instance.uri;
            }
        }

        public static string SetterUri
        {
            set
            {
                Instance.uri = value;
            }
        }

        public static string GetterVersion
        {
            get
            {
                return Instance.version;
            }
        }

        public static string SetterVersion
        {
            set
            {
                Instance.version = value;
            }
        }

        static void DirtyEditor()
        {
        }
    }
}
