/*
 * Enter does all of the win bookkeeping once, and Execute passes each frame to Gameplay.UpdateWin.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using DG.Tweening;

namespace Brasanix
{
    /// <summary>
    /// Moves the gun back, saves progress and opens the complete scene, with the rating popup once
    /// enough games are played.
    /// </summary>
    internal class WinState : GameState
    {
        public override void Enter()
        {
            var gunTransform = Gameplay.Instance.Gun.transform;
            // Moves the gun 3 units back along its local z axis over 1 second.
            gunTransform.DOLocalMoveZ(gunTransform.localPosition.z - 3, 1);

            Gameplay.Instance.ReleaseTouch();
            Gameplay.Instance.HideScore(true);

            // The profile level advances before the highscore and coin updates run.
            Singleton<Profile>.Instance.Level++;
            Singleton<Profile>.Instance.UpdateHighscore();
            Singleton<Profile>.Instance.UpdateCoinAmount();

            Singleton<Statistics>.Instance.PlayCount++;

            Singleton<SceneManager>.Instance.OpenScene(SceneID.Complete, null, SceneOpenType.Additive);

            // PlayCount is raised before this check, so the game that reaches GamesForRating opens
            // the rate popup. Setting RatingRequestShown means the popup appears only once.
            if (Singleton<Statistics>.Instance.PlayCount >= Singleton<Config>.Instance.GamesForRating && !Singleton<Statistics>.Instance.RatingRequestShown)
            {
                Singleton<Statistics>.Instance.RatingRequestShown = true;
                Singleton<SceneManager>.Instance.OpenScene(SceneID.Rate, null, SceneOpenType.Popup);
            }
        }

        public override void Execute()
        {
            Gameplay.Instance.UpdateWin();
        }

        public override void Exit()
        {
        }
    }
}
