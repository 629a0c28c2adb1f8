using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Brasanix;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    public static class Game
    {
        static bool holding;

        public static void Start(string dataDir, int seed, bool tuning = false)
        {
            holding = false;
            Engine.Reset(dataDir);
            UnityEngine.Random.InitState(seed);
            Scenes.Register(tuning);
            UnityEngine.SceneManagement.SceneManager.LoadScene("GameManager", LoadSceneMode.Additive);
            Engine.RunSeconds(1);
        }

        public static bool Execute(string line)
        {
            var words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return !Engine.QuitRequested;
            }
            string name = string.Join(" ", words.Skip(1));
            float seconds = 0.1f;
            switch (words[0])
            {
                case "hold" when words.Length == 1 || words.Length == 2 && Number(words[1], out seconds):
                    if (!holding)
                    {
                        Engine.TouchDown();
                        holding = true;
                    }
                    Engine.RunSeconds(seconds);
                    break;
                case "release" when words.Length == 1:
                    if (holding)
                    {
                        Engine.TouchUp();
                        holding = false;
                    }
                    Engine.RunFrames(1);
                    break;
                case "wait" when words.Length == 2 && Number(words[1], out seconds):
                    Engine.RunSeconds(seconds);
                    break;
                case "press" when words.Length > 1:
                    Step(Engine.Click(name), "no active button or toggle: " + name);
                    break;
                case "slide" when words.Length > 2 && Number(words[words.Length - 1], out float value):
                    name = string.Join(" ", words.Skip(1).Take(words.Length - 2));
                    Step(Engine.SetSlider(name, value), "no active slider: " + name);
                    break;
                case "back" when words.Length == 1:
                    Engine.PressBack();
                    Engine.RunFrames(1);
                    break;
                case "screen" when words.Length == 1:
                    Console.Write(Screen());
                    break;
                case "quit" when words.Length == 1:
                    return false;
                default:
                    Console.WriteLine("unknown command: " + line.Trim());
                    break;
            }
            return !Engine.QuitRequested;
        }

        static void Step(bool done, string failure)
        {
            if (done)
                Engine.RunFrames(1);
            else
                Console.WriteLine(failure);
        }

        static bool Number(string text, out float value)
        {
            return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) && value >= 0;
        }

        public static string Screen()
        {
            var open = new List<string>();
            for (int i = 0; i < UnityEngine.SceneManagement.SceneManager.sceneCount; i++)
            {
                var scene = UnityEngine.SceneManagement.SceneManager.GetSceneAt(i);
                var roots = scene.GetRootGameObjects();
                if (scene.isLoaded && (roots.Length == 0 || roots.Any(r => r.activeSelf)))
                {
                    open.Add(scene.name);
                }
            }
            var texts = UnityEngine.Object.FindObjectsOfType<Text>().Select(t => t.text).Where(t => !string.IsNullOrEmpty(t));
            var buttons = UnityEngine.Object.FindObjectsOfType<Button>().Select(b => b.interactable ? b.name : b.name + " (disabled)")
                .Concat(UnityEngine.Object.FindObjectsOfType<Toggle>().Select(t => t.name + (t.isOn ? " (on)" : " (off)")));
            var s = "open: " + string.Join(", ", open) + "\ntexts: " + string.Join(" | ", texts) + "\nbuttons: " + string.Join(", ", buttons) + "\n";

            var gameplay = Gameplay.Instance;
            var level = gameplay != null ? gameplay.Level : null;
            var sub = level != null ? level.CurrentSubLevel : null;
            var layer = sub != null ? sub.CurrentLayer : null;
            if (layer != null)
            {
                var profile = Singleton<Profile>.Instance;
                s += $"level {profile.Level}, tower {Math.Min(level.SubLevelIndex + 1, level.SubLevelCount)} of {level.SubLevelCount}, " +
                    $"layer {Math.Min(sub.LayerIndex + 1, sub.LayerCount)} of {sub.LayerCount}, fill {Mathf.RoundToInt(layer.Donut.Angle)}, " +
                    $"obstacle over beam: {(layer.ObstacleHit ? "yes" : "no")}, score {profile.Score}, coins {profile.CoinAmount}\n";
            }
            return s;
        }
    }
}
