/*
 * Adds particle emission to the glow effect. After the base glow tween starts, Fire sets every
 * particle system to emit 20 per second and Release sets emission back to 0.
 */
using UnityEngine;

namespace Brasanix
{
    internal class GunFx : GunGlowFx
    {
        [SerializeField] private ParticleSystem[] particles;

        public override void Fire()
        {
            base.Fire();

            foreach (var particle in particles)
            {
                // The emission module is a struct handle, and setting rateOverTime through this
                // copy still changes the particle system.
                var emissionModule = particle.emission;
                emissionModule.rateOverTime = 20;
            }
        }

        public override void Release()
        {
            base.Release();

            foreach (var particle in particles)
            {
                var emissionModule = particle.emission;
                emissionModule.rateOverTime = 0;
            }
        }
    }
}
