// Stand-in for UnityEngine.SceneManagement: scenes made by the builders the host registers with Engine.RegisterScene.
namespace UnityEngine
{
    public class AsyncOperation
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Additive
    }

    public struct Scene
    {
        readonly SceneData data;

        internal Scene(SceneData data)
        {
            this.data = data;
        }

        public string name { get { return data?.name; } }
        public bool isLoaded { get { return data != null && Engine.scenes.Contains(data); } }

        public GameObject[] GetRootGameObjects()
        {
            if (data == null)
                throw new System.ArgumentException("The scene is invalid.");
            return Engine.Roots(data);
        }
    }

    public static class SceneManager
    {
        public static int sceneCount { get { return Engine.scenes.Count; } }

        public static Scene GetSceneAt(int index)
        {
            return new Scene(Engine.scenes[index]);
        }

        public static Scene GetSceneByName(string name)
        {
            return new Scene(Engine.scenes.Find(s => s.name == name));
        }

        // Runs the scene's builder at once; objects made meanwhile belong to the new scene.
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Engine.LoadScene(sceneName);
        }

        // The scene's objects are destroyed before this returns.
        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            Engine.UnloadScene(Engine.scenes.Find(s => s.name == sceneName));
            return new AsyncOperation();
        }
    }
}
