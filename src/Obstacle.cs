/*
 * One obstacle arc. Init builds an arc mesh whose width is the pattern size scaled by the layer's
 * portionScale with up to 10 percent random jitter, and turns it to the pattern position. Hit
 * compares the current normalized world yaw with that width, and Destroy swaps the mesh for its
 * effect.
 */
using UnityEngine;

namespace Brasanix
{
    public class Obstacle : MonoBehaviour
    {
        [SerializeField] private MeshFilter meshFilter;
        [SerializeField] private ObstacleEffect obstacleEffect;

        private float angle;

        public void Init(float portion, float angle, float innderRadius, float outerRadius, float height)
        {
            // The width is clamped between portion and portion + 50. For example, portion 40,
            // portionScale 1.1 and jitter 0.5 give 44 + 2 = 46.
            this.angle = Mathf.Clamp(portion * Gameplay.Instance.Level.CurrentSubLevel.CurrentLayerData.portionScale + portion * Random.Range(-1, 1f) * 0.1f, portion, portion + 50);
            meshFilter.sharedMesh = Geometry.ArcCylinder(0, this.angle, innderRadius, outerRadius, height);
            // Here angle is the position parameter, not the width field, and the yaw adds half of
            // the unscaled portion.
            transform.localEulerAngles = new Vector3(0, angle + portion / 2, 0);

            obstacleEffect.Init(portion);
        }

        public bool Hit { get { return MathUtils.Clamp360(transform.eulerAngles.y) < angle; } }

        public void Destroy()
        {
            meshFilter.gameObject.SetActive(false);
            obstacleEffect.gameObject.SetActive(true);
        }
    }
}
