using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnitySceneManager = UnityEngine.SceneManagement.SceneManager;

namespace Brasanix
{
    /// <summary>
    /// Opens and closes the game's scenes and popups on top of the first scene, routes the back
    /// key to the top popup or else the last opened scene, and covers changes with its splash and
    /// loading shields. Closed scenes that stay alive are kept loaded but inactive.
    /// </summary>
    class SceneManager : Singleton<SceneManager>
    {
        [SerializeField]
        private SceneShield splash;

        [SerializeField]
        private SceneShield loading;

        public static bool Initialized { get; private set; }

        Dictionary<SceneID, SceneBase> loaded = new Dictionary<SceneID, SceneBase>();
        List<SceneBase> opened = new List<SceneBase>();
        List<SceneBase> popups = new List<SceneBase>();
        HashSet<SceneBase> animatedIn = new HashSet<SceneBase>();
        bool backBlocked;

        void Awake()
        {
            Initialized = true;
        }

        void Start()
        {
            splash.Show(1);
            OpenScene(SceneID.Gameplay, null, SceneOpenType.Additive);
        }

        public void OpenScene(SceneID id, object data, SceneOpenType type)
        {
            if (opened.Exists(s => s.id == id))
                return;

            if (loaded.TryGetValue(id, out var scene) && scene != null)
            {
                SetRootsActive(id, true);
            }
            else
            {
                UnitySceneManager.LoadScene(id.GetName(), LoadSceneMode.Additive);
                foreach (var root in UnitySceneManager.GetSceneByName(id.GetName()).GetRootGameObjects())
                {
                    if (scene == null)
                        scene = root.GetComponent<SceneBase>();
                }
                loaded[id] = scene;
            }

            scene.id = id;
            opened.Add(scene);
            if (type == SceneOpenType.Popup)
                popups.Add(scene);

            scene.Init(data);
            scene.AnimateIn();
        }

        public void CloseScene(SceneID id)
        {
            var scene = opened.Find(s => s.id == id);
            if (scene == null)
                return;

            opened.Remove(scene);
            popups.Remove(scene);
            animatedIn.Remove(scene);
            scene.AnimateOut();
        }

        public void ClosePopup()
        {
            if (popups.Count > 0)
                CloseScene(popups[popups.Count - 1].id);
        }

        public void ReloadScene(SceneID id, object data = null)
        {
            if (loaded.TryGetValue(id, out var scene))
            {
                opened.Remove(scene);
                popups.Remove(scene);
                animatedIn.Remove(scene);
                loaded.Remove(id);
                UnitySceneManager.UnloadSceneAsync(id.GetName());
            }
            OpenScene(id, data, SceneOpenType.Additive);
        }

        public void OnSceneAnimatedIn(SceneBase scene)
        {
            animatedIn.Add(scene);
        }

        /// <summary>
        /// A scene opened again while it was animating out stays as it is.
        /// </summary>
        public void OnSceneAnimatedOut(SceneBase scene)
        {
            if (opened.Contains(scene) || !loaded.ContainsValue(scene))
                return;

            if (scene.AliveAfterClose)
            {
                SetRootsActive(scene.id, false);
            }
            else
            {
                loaded.Remove(scene.id);
                UnitySceneManager.UnloadSceneAsync(scene.id.GetName());
            }
        }

        /// <summary>
        /// While a loading shown with blockBack is up, the back key does nothing.
        /// </summary>
        public void ShowLoading(bool blockBack, float opacity, Action onComplete)
        {
            backBlocked = blockBack;
            loading.Show(opacity, onComplete);
        }

        public void HideLoading()
        {
            backBlocked = false;
            loading.Hide();
        }

        public void HideSplash()
        {
            splash.Hide();
        }

        void SetRootsActive(SceneID id, bool active)
        {
            foreach (var root in UnitySceneManager.GetSceneByName(id.GetName()).GetRootGameObjects())
                root.SetActive(active);
        }

        /// <summary>
        /// The back key goes to the top popup, else to the last opened scene, once it has
        /// finished animating in.
        /// </summary>
        void Update()
        {
            if (backBlocked || !Input.GetKeyDown(KeyCode.Escape))
                return;

            var top = popups.Count > 0 ? popups[popups.Count - 1] : opened.Count > 0 ? opened[opened.Count - 1] : null;
            if (top != null && animatedIn.Contains(top))
                top.OnBackButtonPressed();
        }
    }
}
