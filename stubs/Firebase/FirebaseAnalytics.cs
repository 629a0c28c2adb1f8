// Stand-in for Firebase Analytics: events and user data are printed and recorded.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Firebase.Analytics
{
    public class Parameter
    {
        readonly string name, value;

        public Parameter(string name, string value)
        {
            this.name = name;
            this.value = value;
        }

        public override string ToString()
        {
            return name + "=" + value;
        }
    }

    public static class FirebaseAnalytics
    {
        public const string UserPropertySignUpMethod = "sign_up_method";

        // Each logged event as printed after "event ", e.g. "ad_rw_clicked place=revive".
        public static readonly List<string> Events = new List<string>();

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            var line = string.Join(" ", parameters.Select(p => p.ToString()).Prepend(name));
            Events.Add(line);
            Console.WriteLine("[firebase] event " + line);
        }

        /// <summary>
        /// Only prints: events logged afterwards are still recorded, whereas the real SDK stops
        /// collecting events while collection is off.
        /// </summary>
        public static void SetAnalyticsCollectionEnabled(bool enabled)
        {
            Console.WriteLine("[firebase] collection " + (enabled ? "on" : "off"));
        }

        public static void SetUserProperty(string name, string property)
        {
            Console.WriteLine("[firebase] user " + name + "=" + property);
        }

        public static void SetUserId(string id)
        {
            Console.WriteLine("[firebase] user id " + id);
        }
    }
}
