/*
 * Base class for tower layer decorations. Activate does nothing here and does not call onComplete.
 */
using UnityEngine;
using DG.Tweening;

namespace Brasanix
{
    public class LayerDecoration : MonoBehaviour
    {
        public virtual void Activate(System.Action onComplete) { }
    }
}
