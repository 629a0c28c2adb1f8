using UnityEngine;

namespace Brasanix
{
    /// <summary>
    /// The break effect of one obstacle: as many particles as the obstacle's arc is wide, played
    /// when Obstacle.Destroy shows it.
    /// </summary>
    public class ObstacleEffect : MonoBehaviour
    {
        [SerializeField] private ParticleSystem particles;

        public void Init(float portion)
        {
            var emission = particles.emission;
            emission.rateOverTime = portion;
        }

        void OnEnable()
        {
            particles.Play();
        }
    }
}
