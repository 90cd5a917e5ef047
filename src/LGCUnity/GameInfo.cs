/*
 * Compile-time constants that configure the game's platform SDK: application and channel
 * identifiers, on/off switches for several services, the bundle identifier, store links in
 * app-scheme and browser form for iOS and Android, and Android push title, cache time (kept as a
 * string) and welcome-activity class. Because these are const, callers get the values inlined when
 * they compile, so changing one means recompiling the code that uses it.
 */
namespace LGCUnity
{
    public static class GameInfo
    {
        public const string ApplicationId = "LGLP2";
        public const string ChannelId = "YOUR_CHANNEL_ID";
        public const bool UseSCC = false;
        public const bool UseRanking = false;
        public const bool UsePresent = false;
        public const bool UsePush = true;
        public const string BundleId = "com.lantezo.LGLP2";
        public const string IosMarketAppLink = "itms-app://itunes.apple.com/en/app/line/id443904275";
        public const string IosMarketBrowserLink = "https://itunes.apple.com/en/app/line/id443904275";
        public const bool IosEnableAppController = true;
        public const string AndroidMarketAppLink = "market://details?id=com.lantezo.LGLP2";
        public const string AndroidMarketBrowserLink = "https://play.google.com/store/apps/details?id=com.lantezo.LGLP2";
        public const string AndroidPushTitle = "[TALRIREX]";
        public const string AndroidCacheHitTime = "1000";
        public const string AndroidWelcomeViewClass = "com.lantezo.lgcore.login.WelcomeViewActivity";
        public const bool AndroidUsePushSample = true;
    }
}
