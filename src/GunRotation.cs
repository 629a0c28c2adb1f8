/*
 * Spins the spin object around its local z axis. Fire sets the target speed to the configured
 * maximum and Release sets it to 10, and Update eases the speed toward the target each frame with
 * the configured acceleration or deceleration.
 */
using UnityEngine;

namespace Brasanix
{
    internal class GunRotation : GunDecoration
    {
        [SerializeField] private Transform spinObject;

        /// <summary>
        /// The angles are kept in this field from Awake onward and only written to the transform,
        /// so z builds up here without being read back from the transform.
        /// </summary>
        private Vector3 eulerAngles;

        private float targetSpeed;
        private float speed;

        private void Awake()
        {
            if (spinObject != null)
                eulerAngles = spinObject.localEulerAngles;
        }

        public override void Fire()
        {
            targetSpeed = Singleton<Config>.Instance.GunMaxRotationSpeed;
        }

        public override void Release()
        {
            targetSpeed = 10;
        }

        private void Update()
        {
            if (spinObject == null) return;

            // Speeding up is not clamped, so the speed can pass the target by one frame's step
            // before the next branch pulls it back. Slowing down clamps at the target: from 12
            // toward 10 at 300 per second over 0.02 s the speed drops to 6 and is clamped to 10.
            if (speed < targetSpeed)
            {
                speed += Singleton<Config>.Instance.GunAcceleration * Time.smoothDeltaTime;
            }
            else if (speed > targetSpeed)
            {
                speed -= Singleton<Config>.Instance.GunDeacceleration * Time.smoothDeltaTime;

                if (speed < targetSpeed)
                    speed = targetSpeed;
            }

            eulerAngles.z = MathUtils.Clamp360(eulerAngles.z + speed * Time.smoothDeltaTime);
            spinObject.localEulerAngles = eulerAngles;
        }
    }
}
