// Stand-in for the Facebook SDK: initialisation and app events, printed and recorded.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Facebook.Unity
{
    public static class FB
    {
        // Each logged app event as printed after "event ", e.g. "ad_rw_clicked sum=1 place=revive".
        public static readonly List<string> Events = new List<string>();

        public static bool IsInitialized { get; private set; }

        public static void Init()
        {
            IsInitialized = true;
            Console.WriteLine("[facebook] init");
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            var parts = new List<string> { logEvent };
            if (valueToSum != null)
                parts.Add("sum=" + valueToSum);
            if (parameters != null)
                parts.AddRange(parameters.Select(p => p.Key + "=" + p.Value));
            var line = string.Join(" ", parts);
            Events.Add(line);
            Console.WriteLine("[facebook] event " + line);
        }
    }
}
