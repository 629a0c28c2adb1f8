/*
 * Maps SceneID values to scene names by using the enum's integer value as an index into a fixed
 * array.
 */
using UnityEngine;

namespace Brasanix
{
    public static class SceneNames
    {
        public const string INVALID_SCENE = "InvalidScene";

        public readonly static string[] ScenesNameArray = new string[]
        {
            "GameManager",
            "Gameplay",
            "Home",
            "Shop",
            "Rate",
            "Revive",
            "Exit",
            "Complete",
            "GlobalUI",
        };

        public static string GetSceneName(SceneID scene)
        {
            int value = (int)scene;
            // Index 0 and out-of-range values map to INVALID_SCENE: a SceneID cast to 2 gives
            // "Home", while one cast to 9, the array length, gives INVALID_SCENE.
            if (value <= 0 || value >= ScenesNameArray.Length)
                return INVALID_SCENE;
            return ScenesNameArray[value];
        }
    }
}
