/*
 * Keeps a target height for the camera in Target, starting from its local y in Awake. Chase sets
 * the target, ChaseDown can only lower it, and Set moves the transform to a height at once and
 * makes that height the target.
 */
using DG.Tweening;
using UnityEngine;

namespace Brasanix
{
    public class CameraController : MonoBehaviour
    {
        public float Target { get; private set; }


        private void Awake()
        {
            Target = transform.localPosition.y;
        }

        public void Chase(float y)
        {
            Target = y;
        }

        /// <summary>
        /// Only ever lowers the target: with Target 5, ChaseDown(3) sets 3, while ChaseDown(7)
        /// leaves 5.
        /// </summary>
        public void ChaseDown(float y)
        {
            if (Target > y)
            {
                Chase(y);
            }
        }

        /// <summary>
        /// Only y changes; x and z keep their current local values. Chasing the new y leaves no gap
        /// between position and Target, so Update's difference is zero.
        /// </summary>
        public void Set(float y)
        {
            Vector3 tempPosition = transform.localPosition;
            tempPosition.y = y;
            transform.localPosition = tempPosition;

            Chase(tempPosition.y);
        }

        private void Update()
        {
            float diff = transform.localPosition.y - Target;
            if (diff == 0)
            {
                return;
            }
        }
    }
}
