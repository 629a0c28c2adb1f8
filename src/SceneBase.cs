/*
 * Base for every scene and popup. It holds its SceneID and a flag for whether it stays alive after
 * closing, and offers empty hooks for init data and the back button. By default it tells
 * SceneManager its entrance or exit finished immediately.
 */
using UnityEngine;

namespace Brasanix
{
    public class SceneBase : MonoBehaviour
    {
        /// <summary>
        /// Read through AliveAfterClose; true unless changed in the inspector.
        /// </summary>
        [SerializeField]
        bool aliveAfterClose = true;
        public bool AliveAfterClose { get { return aliveAfterClose; } }

        public SceneID id { get; set; }

        virtual public void Init(object data)
        {
        }

        public virtual void OnBackButtonPressed()
        {
        }

        public virtual void AnimateIn()
        {
            Singleton<SceneManager>.Instance.OnSceneAnimatedIn(this);
        }

        public virtual void AnimateOut()
        {
            Singleton<SceneManager>.Instance.OnSceneAnimatedOut(this);
        }
    }
}
