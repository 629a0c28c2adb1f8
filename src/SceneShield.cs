/*
 * Fades a full-screen image between transparent and a given opacity to cover scene changes. Show
 * activates the object before fading in, and Hide deactivates it once the fade-out ends. Only one
 * fade runs at a time.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Brasanix
{
    class SceneShield : MonoBehaviour
    {
        [SerializeField]
        private Image image = default;

        Tweener tween;

        private void Awake()
        {
            image.color = new Color(0, 0, 0, 0);
        }

        private void StopTween()
        {
            if (tween != null)
            {
                // Kill(false) stops the old fade without completing it, so an interrupted Hide
                // never runs its deactivate callback.
                tween.Kill(false);
            }
        }

        public void Hide()
        {
            StopTween();
            tween = image.DOFade(0, .5f);
            tween.onComplete = () => { gameObject.SetActive(false); };
        }

        public void Show(float opacity = .7f, System.Action onComplete = null)
        {
            StopTween();
            gameObject.SetActive(true);
            tween = image.DOFade(opacity, .5f).OnComplete(() => { onComplete?.Invoke(); });
        }
    }
}
