/*
 * Base for popup transitions: it reports the linked popup's entrance or exit as done immediately,
 * and subclasses override both calls to report only after their motion ends.
 */
using UnityEngine;

namespace Brasanix
{
    class PopupAnimation : MonoBehaviour
    {
        [SerializeField]
        protected Popup popup;

        virtual public void AnimateIn()
        {
            Singleton<SceneManager>.Instance.OnSceneAnimatedIn(popup);
        }

        virtual public void AnimateOut()
        {
            Singleton<SceneManager>.Instance.OnSceneAnimatedOut(popup);
        }
    }
}
