/*
 * Holds the base, body and top layer prefabs and returns a new clone of one on each call, and
 * exposes serialized scale and rotation steps. Color has no setter and returns the default colour
 * unless a subclass overrides it.
 */
using UnityEngine;

namespace Brasanix
{
    public class Tower : MonoBehaviour
    {
        [SerializeField] private TowerLayer baseModel;
        [SerializeField] private TowerLayer bodyModel;
        [SerializeField] private TowerLayer topModel;
        [SerializeField] private float scaleStep;
        [SerializeField] private float rotationStep;

        public TowerLayer NewBaseLayer()
        {
            return Instantiate(baseModel);
        }

        public TowerLayer NewBodyLayer()
        {
            return Instantiate(bodyModel);
        }

        public TowerLayer NewTopLayer()
        {
            return Instantiate(topModel);
        }

        public float ScaleStep { get { return scaleStep; } }
        public float RotationStep { get { return rotationStep; } }
        public virtual Color Color { get; }
    }
}
