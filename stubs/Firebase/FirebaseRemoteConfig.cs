// Stand-in for Firebase Remote Config: values published in remote_config.json under persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace Firebase.RemoteConfig
{
    public struct ConfigValue
    {
        readonly string value;

        internal ConfigValue(string value)
        {
            this.value = value ?? "";
        }

        public string StringValue { get { return value; } }

        public double DoubleValue
        {
            get { return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : 0; }
        }

        public long LongValue { get { return (long)DoubleValue; } }

        public bool BooleanValue
        {
            get { return new[] { "1", "true", "t", "yes", "y", "on" }.Contains(value.ToLowerInvariant()); }
        }
    }

    public static class FirebaseRemoteConfig
    {
        // Values are held as strings, as the service sends them.
        static Dictionary<string, string> defaults = new Dictionary<string, string>();
        static Dictionary<string, string> fetched = new Dictionary<string, string>();
        static Dictionary<string, string> active = new Dictionary<string, string>();

        public static void SetDefaults(IDictionary<string, object> values)
        {
            defaults = values.ToDictionary(p => p.Key, p => Convert.ToString(p.Value, CultureInfo.InvariantCulture));
        }

        public static Task FetchAsync()
        {
            var task = new Task(() =>
            {
                var path = Path.Combine(UnityEngine.Application.persistentDataPath, "remote_config.json");
                var values = new Dictionary<string, string>();
                if (File.Exists(path))
                {
                    using var doc = JsonDocument.Parse(File.ReadAllText(path));
                    foreach (var p in doc.RootElement.EnumerateObject())
                        values[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText();
                }
                fetched = values;
                Console.WriteLine("[firebase] remote config: " + values.Count + " values fetched");
            });
            // The fetch reads the local file and finishes on the calling thread before the task is
            // returned, whereas the real FetchAsync completes later after a network request.
            task.RunSynchronously();
            return task;
        }

        public static void ActivateFetched()
        {
            active = fetched;
        }

        public static ConfigValue GetValue(string key)
        {
            return new ConfigValue(active.TryGetValue(key, out var v) || defaults.TryGetValue(key, out v) ? v : "");
        }
    }
}
