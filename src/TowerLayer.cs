/*
 * A tower piece whose serialized radius, height and feature height are reported scaled by its
 * local x scale, so radius 2 at scale 1.5 gives 3.
 */
using UnityEngine;
using DG.Tweening;

namespace Brasanix
{
    public class TowerLayer : MonoBehaviour
    {
        [SerializeField] private LayerDecoration decoration;
        [SerializeField] private float radius;
        [SerializeField] private float height;
        [SerializeField] private float featureHeight;

        public float Radius { get { return radius * transform.localScale.x; } }
        public float Height { get { return height * transform.localScale.x; } }
        public float FeatureHeight { get { return featureHeight * transform.localScale.x; } }

        /// <summary>
        /// onComplete is passed only to the decoration. With no decoration set, Show activates the
        /// object without calling onComplete.
        /// </summary>
        public void Show(System.Action onComplete)
        {
            gameObject.SetActive(true);
            if (decoration != null)
                decoration.Activate(onComplete);
        }
    }
}
