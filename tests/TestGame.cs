using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Brasanix;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Base of every test: starts the game as the host does, over a fresh data folder with a fixed
    /// seed, captures all that the game and its services print, and fails a test whose run printed
    /// an exception.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        private StringWriter output;
        protected string dataDir;

        protected void Start(bool tuning = false, bool freshData = true, string remoteConfig = null)
        {
            if (freshData)
            {
                dataDir = Path.Combine(Path.GetTempPath(), "brasanix-tests", Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(dataDir);
            }
            if (remoteConfig != null)
                File.WriteAllText(Path.Combine(dataDir, "remote_config.json"), remoteConfig);
            // A new start is a new process for the game's own statics.
            SetStatic(typeof(GameManager), "FirebaseOK", false);
            SetStatic(typeof(Brasanix.SceneManager), "Initialized", false);
            SetStatic(typeof(UIGlobal), "initialized", false);
            SetStatic(typeof(UIGlobal), "instance", null);
            SetStatic(typeof(UIGlobal), "showCoinInfo", true);
            Firebase.Analytics.FirebaseAnalytics.Events.Clear();
            Facebook.Unity.FB.Events.Clear();
            output = new StringWriter();
            Console.SetOut(output);
            Host.Game.Start(dataDir, 1, tuning);
        }

        protected static void SetStatic(Type type, string name, object value)
        {
            const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
            var property = type.GetProperty(name, flags);
            if (property != null)
                property.SetValue(null, value);
            else
                type.GetField(name, flags).SetValue(null, value);
        }

        /// <summary>Runs an action and returns what it printed.</summary>
        protected string Printing(Action action)
        {
            int from = Printed.Length;
            action();
            return Printed.Substring(from);
        }

        /// <summary>Runs host commands and returns what they printed.</summary>
        protected string Run(params string[] commands) => Printing(() => Array.ForEach(commands, command => Host.Game.Execute(command)));

        protected string Screen => Host.Game.Screen();
        protected string Printed => output.ToString();
        private protected static Profile Profile => Singleton<Profile>.Instance;
        protected static Level Level => Gameplay.Instance.Level;

        protected static T Named<T>(string name) where T : UnityEngine.Component => UnityEngine.Object.FindObjectsOfType<T>().Single(c => c.name == name);

        protected static bool IsOpen(string scene)
        {
            var s = UnityEngine.SceneManagement.SceneManager.GetSceneByName(scene);
            return s.isLoaded && s.GetRootGameObjects().Any(r => r.activeSelf);
        }

        /// <summary>Fills the current layer of the fixed first level, where holding is safe.</summary>
        protected void FillLayer()
        {
            Run("hold 1.1", "release", "wait 1");
        }

        /// <summary>Waits until an obstacle turns over the beam (or away from it); fails if none does in 30 seconds.</summary>
        protected void WaitForObstacle(bool over = true)
        {
            for (int i = 0; Screen.Contains("obstacle over beam: yes") != over; i++)
            {
                Assert.True(i < 600, "no obstacle turned " + (over ? "over" : "away from") + " the beam in 30 seconds");
                Run("wait 0.05");
            }
        }

        /// <summary>Fills the three layers of a level-1 tower and waits out its fall.</summary>
        protected void FinishTower()
        {
            for (int i = 0; i < 3; i++)
                FillLayer();
            Run("wait 2");
        }

        /// <summary>Wins the fixed first level: two towers.</summary>
        protected void WinLevel1()
        {
            FinishTower();
            FinishTower();
        }

        public void Dispose()
        {
            Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
            Assert.DoesNotContain("[exception]", output.ToString());
        }
    }
}
