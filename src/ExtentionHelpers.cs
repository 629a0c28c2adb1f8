/*
 * Extension method that lets a SceneID be written as scene.GetName(), forwarding to SceneNames.
 */
namespace Brasanix
{
    public static class ExtentionHelpers
    {
        public static string GetName(this SceneID scene)
        {
            return SceneNames.GetSceneName(scene);
        }
    }
}
