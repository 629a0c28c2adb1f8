/*
 * Extension method that lets a SceneID be written as scene.GetName(), forwarding to SceneNames.
 */
using System.Collections.Generic;

namespace Brasanix
{
    public static class ExtentionHelpers
    {
        public static string GetName(this SceneID scene)
        {
            return SceneNames.GetSceneName(scene);
        }

        public static bool IsNullOrEmpty<T>(this List<T> list)
        {
            return list == null || list.Count == 0;
        }

        public static T GetRandomElement<T>(this List<T> list)
        {
            return list[UnityEngine.Random.Range(0, list.Count)];
        }
    }
}
