/*
 * Spins one ring of obstacles around the vertical axis through a looping list of periods from its
 * pattern. Each period holds its speed for its duration and then eases toward the next period's
 * speed over its transition time. Init creates and places the obstacles. UpdateRotate advances the
 * timers and the angle once per call, scaled by the configured speed and the current layer's
 * speedScale.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Brasanix
{
    public class ObstacleGroup : MonoBehaviour
    {
        /// <summary>
        /// The start angle must be set before Init, which applies it; UpdateRotate then adds to it.
        /// </summary>
        public float angle { get; set; }

        private ObstacleLayers pattern;

        private int     currentPeriod;
        private float   currentDuration;
        private float   currentTransitionTime;
        private bool    isTransition;
        private float   t;

        private float    innerRadius, outerRadius;

        public List<Obstacle> obstacles;

        public void Init(ObstacleLayers pattern, float innerRadius, float outerRadius, float height)
        {
            this.pattern = pattern;

            int count = pattern.obstacles.Length;

            this.obstacles = new List<Obstacle>(count);

            for (int i = 0; i < count; i++)
            {
                var obstacle = Singleton<AssetManager>.Instance.NewObstacle();

                obstacle.Init(pattern.obstacles[i].size, pattern.obstacles[i].position, innerRadius, outerRadius, height);

                obstacle.transform.SetParent(this.transform, false);
                obstacle.transform.localPosition = Vector3.zero;
                obstacles.Add(obstacle);
            }

            this.transform.localEulerAngles = new Vector3(0, angle, 0);
        }

        /// <summary>
        /// Time accumulates in currentDuration while holding and in currentTransitionTime while
        /// easing. During the transition currentDuration stays at or past its limit, which keeps
        /// the group transitioning until the transition time is used up.
        /// </summary>
        public void UpdateRotate()
        {
            if (isTransition)
            {
                currentTransitionTime += Time.smoothDeltaTime;
            }
            else
            {
                currentDuration += Time.smoothDeltaTime;
            }

            if (currentDuration >= pattern.periods[currentPeriod].duration)
            {
                isTransition = true;

                // A transition of 0 completes on the frame it starts, so the period switches with
                // no easing and the division below is never reached.
                if (currentTransitionTime >= pattern.periods[currentPeriod].transition)
                {
                    isTransition = false;
                    currentTransitionTime = 0;
                    currentDuration = 0;
                    currentPeriod++;
                    if (currentPeriod >= pattern.periods.Length)
                    {
                        currentPeriod = 0;
                    }
                }
            }

            if (isTransition)
            {
                // Smoothstep of t blends from this period's speed to the next period's, wrapping
                // to period 0 after the last. For example, speeds 1 and -1 at t = 0.5 give 0.
                t = currentTransitionTime / pattern.periods[currentPeriod].transition;
                angle += Singleton<Config>.Instance.ObstacleSpeed * Mathf.Lerp(pattern.periods[currentPeriod].speed, pattern.periods[currentPeriod >= pattern.periods.Length - 1 ? 0 : currentPeriod + 1].speed, t * t * (3 - 2 * t)) * Gameplay.Instance.Level.CurrentSubLevel.CurrentLayerData.speedScale * Time.smoothDeltaTime;
            }
            else
            {
                angle += Singleton<Config>.Instance.ObstacleSpeed * pattern.periods[currentPeriod].speed * Gameplay.Instance.Level.CurrentSubLevel.CurrentLayerData.speedScale * Time.smoothDeltaTime;
            }

            // Keeps the angle between -360 and 360.
            if (angle > 360)
                angle -= 360;

            if (angle < -360)
                angle += 360;

            transform.localEulerAngles = new Vector3(0, angle, 0);
        }
    }
}
