/*
 * State with no enter, per-frame or exit work. While it is current, GameStateManager.Update does
 * nothing.
 */
using UnityEngine;
using DG.Tweening;

namespace Brasanix
{
    internal class NextLayerState : GameState
    {
        public override void Enter()
        {

        }

        public override void Execute()
        {

        }

        public override void Exit()
        {

        }
    }
}
