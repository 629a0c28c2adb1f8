/*
 * Gameplay scene hook: its scene callbacks do nothing, and Restart reloads the Gameplay scene
 * through the scene manager.
 */
using UnityEngine;
using DG.Tweening;

namespace Brasanix
{
    public class GameplayScene : Scene
    {
        public override void Init(object data)
        {
        }


        void OnDisable()
        {
        }


        void Update()
        {
        }

        public override void OnBackButtonPressed()
        {
        }

        public void Restart()
        {
            Singleton<SceneManager>.Instance.ReloadScene(SceneID.Gameplay);
        }
    }
}
