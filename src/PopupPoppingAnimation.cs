/*
 * Scales this component's own transform from zero to full size on entry and back to zero on exit
 * with DOTween, overshooting with back easing. It reports to SceneManager from each tween's
 * completion callback.
 */
using UnityEngine;
using DG.Tweening;

namespace Brasanix
{
    class PopupPoppingAnimation : PopupAnimation
    {
        float duration = 0.3f;
        override public void AnimateIn()
        {
            // Setting the scale first makes every entrance start from zero, whatever scale the
            // transform had before.
            transform.localScale = Vector3.zero;

            transform.DOScale(1, duration).SetEase(Ease.OutBack)
                .OnComplete(()=> Singleton<SceneManager>.Instance.OnSceneAnimatedIn(popup));
        }

        override public void AnimateOut()
        {
            transform.localScale = Vector3.one;

            transform.DOScale(0, duration).SetEase(Ease.InBack)
                .OnComplete(() => Singleton<SceneManager>.Instance.OnSceneAnimatedOut(popup));
        }
    }
}
