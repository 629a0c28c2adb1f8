/*
 * Scene type for popups that hands its entrance and exit to an optional PopupAnimation component.
 * With none assigned, it reports completion to SceneManager at once, as the base scene does, so
 * scene changes never wait on an animation.
 */
using UnityEngine;

namespace Brasanix
{
    class Popup : SceneBase
    {
        [SerializeField]
        PopupAnimation animation;

        override public void AnimateIn()
        {
            if (animation == null)
            {
                Singleton<SceneManager>.Instance.OnSceneAnimatedIn(this);
                return;
            }
            // The animation reports completion itself when it finishes.
            animation.AnimateIn();
        }

        override public void AnimateOut()
        {
            if (animation == null)
            {
                Singleton<SceneManager>.Instance.OnSceneAnimatedOut(this);
                return;
            }
            animation.AnimateOut();
        }
    }
}
