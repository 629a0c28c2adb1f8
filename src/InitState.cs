/*
 * Startup state. Within Enter it opens the global UI and home scenes additively, initializes
 * gameplay, hides the splash and loading screens, logs the level start and starts play. It does no
 * per-frame or exit work.
 */
using UnityEngine;
using DG.Tweening;

namespace Brasanix
{
    internal class InitState : GameState
    {
        public override void Enter()
        {
            Singleton<SceneManager>.Instance.OpenScene(SceneID.GlobalUI, null, SceneOpenType.Additive);
            Singleton<SceneManager>.Instance.OpenScene(SceneID.Home, null, SceneOpenType.Additive);

            Gameplay.Instance.Init();
            Singleton<SceneManager>.Instance.HideSplash();
            Singleton<SceneManager>.Instance.HideLoading();

            Singleton<Analytics>.Instance.LogEvent($"level_{Singleton<Profile>.Instance.Level}_start");

            Gameplay.Instance.Play();
        }

        public override void Execute()
        {

        }

        public override void Exit()
        {

        }
    }
}
