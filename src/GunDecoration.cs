/*
 * Hooks that Gun calls on a skin's decoration when it fires, releases or changes colour; here they
 * do nothing.
 */
using UnityEngine;
using DG.Tweening;

namespace Brasanix
{
    class GunDecoration : MonoBehaviour
    {
        public virtual void Fire()
        {

        }

        public virtual void Release()
        {

        }

        public virtual void SetColor(Color color)
        {

        }
    }
}
