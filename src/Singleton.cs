using UnityEngine;

namespace Brasanix
{
    /// <summary>
    /// Gives the live instance of T: the one already made, else one found in the loaded scenes,
    /// else a new one on its own GameObject that is kept across scene loads. A destroyed instance
    /// is replaced on the next access.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                }
                if (instance == null)
                {
                    // Made inactive so the instance is known before its own Awake runs.
                    var go = new GameObject(typeof(T).Name);
                    go.SetActive(false);
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<T>();
                    go.SetActive(true);
                }
                return instance;
            }
        }
    }
}
