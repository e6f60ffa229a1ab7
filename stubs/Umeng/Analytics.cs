// Stand-in for the Umeng analytics SDK: each call prints one line; nothing is sent anywhere.
using System;

namespace Umeng
{
    public static class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId) =>
            Console.WriteLine($"Umeng: session started (channel {channelId})");
        public static void Event(string eventId) => Console.WriteLine("Umeng: event " + eventId);
        public static void onPause() => Console.WriteLine("Umeng: pause");
        public static void onResume() => Console.WriteLine("Umeng: resume");
        public static void onKillProcess() => Console.WriteLine("Umeng: kill process");
    }
}
