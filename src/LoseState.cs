/*
 * Failure state. Enter drops touch input, hides the score, vibrates if vibration is on, explodes
 * the gun and, one second later, opens the revive scene additively.
 */
using UnityEngine;
using DG.Tweening;

namespace Brasanix
{
    internal class LoseState : GameState
    {
        public override void Enter()
        {
            Gameplay.Instance.ReleaseTouch();
            Gameplay.Instance.HideScore(true);

            if (Singleton<Preference>.Instance.VibrationOn)
                Handheld.Vibrate();

            Gameplay.Instance.Gun.Explode();

            DOVirtual.DelayedCall(1, () =>
            {
                Singleton<SceneManager>.Instance.OpenScene(SceneID.Revive, null, SceneOpenType.Additive);
            });
        }

        public override void Execute()
        {

        }

        public override void Exit()
        {

        }
    }
}
