/*
 * Slides a target transform between two local positions: from `from` to `to` on entry, and back on
 * exit. Each call sets the start position, clock, direction and end time, then enables the
 * component. Update then advances the clock and eases the position. When it reaches the end, it
 * reports to SceneManager and disables itself.
 */
using UnityEngine;

namespace Brasanix
{
    class PopupFlyingAnimation : PopupAnimation
    {
        [SerializeField]
        float duration = 0.5f;

        [SerializeField]
        Transform target;

        [SerializeField]
        Vector2 from;

        [SerializeField]
        Vector2 to;

        /// <summary>
        /// time runs from 0 up to duration going in and from duration down to 0 going out;
        /// direction is its sign.
        /// </summary>
        float time;
        float direction;
        float targetTime;

        override public void AnimateIn()
        {
            // Without a target or with a zero duration there is nothing to move, so completion is
            // reported at once.
            if (target == null || duration <= 0)
            {
                Singleton<SceneManager>.Instance.OnSceneAnimatedIn(popup);
                return;
            }

            target.localPosition = from;

            time = 0;
            direction = 1;
            targetTime = duration;

            enabled = true;
        }

        override public void AnimateOut()
        {
            if (target == null || duration <= 0)
            {
                Singleton<SceneManager>.Instance.OnSceneAnimatedOut(popup);
                return;
            }

            target.localPosition = to;

            time = duration;
            direction = -1;
            targetTime = 0;

            enabled = true;
        }

        private void Update()
        {
            time += Time.smoothDeltaTime * direction;

            // Multiplying by direction lets one test serve both ways: going in, it trips when time
            // passes duration; going out, it trips when time drops below 0.
            bool timeOut = time * direction > targetTime;
            if(timeOut)
            {
                time = targetTime;
            }

            // Quadratic ease-out: with duration 0.5 and time 0.25, remaining is 0.25, so the target
            // sits three quarters of the way from `from` to `to`; time 0 gives `from` and time
            // equal to duration gives `to`.
            float remaining = 1 - time / duration;
            remaining *= remaining;

            target.localPosition = Vector2.Lerp(to, from, remaining);

            if(timeOut)
            {
                if (direction > 0) Singleton<SceneManager>.Instance.OnSceneAnimatedIn(popup);
                else Singleton<SceneManager>.Instance.OnSceneAnimatedOut(popup);

                enabled = false;
            }
        }
    }
}
