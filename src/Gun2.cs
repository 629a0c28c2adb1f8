/*
 * Gun skin that applies the colour to every renderer in its list.
 */
using UnityEngine;

namespace Brasanix
{
    class Gun2 : GunRotation
    {
        [SerializeField] private MeshRenderer[] renderers;

        public override void SetColor(Color color)
        {
            foreach(var r in renderers)
            {
                r.material.color = color;
            }
        }
    }
}
