/*
 * Active-play state. It blocks interstitial ads from Enter until Exit and calls
 * Gameplay.UpdatePlay on every GameStateManager.Update.
 */
using UnityEngine;
using DG.Tweening;

namespace Brasanix
{
    internal class PlayState : GameState
    {
        public override void Enter()
        {
            Singleton<Ads>.Instance.InterstitialAllowed = false;
        }

        public override void Execute()
        {
            Gameplay.Instance.UpdatePlay();
        }

        public override void Exit()
        {
            Singleton<Ads>.Instance.InterstitialAllowed = true;
        }
    }
}
