/*
 * Gun skin that colours only the first material of its renderer.
 */
using UnityEngine;

namespace Brasanix
{
    class Gun1 : GunRotation
    {
        [SerializeField] private MeshRenderer meshRenderer;

        public override void SetColor(Color color)
        {
            meshRenderer.materials[0].color = color;
        }
    }
}
