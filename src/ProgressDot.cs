/*
 * A progress marker whose inner image is hidden by Init and shown by Show to mark a reached stage.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brasanix
{
    class ProgressDot : MonoBehaviour
    {
        [SerializeField]
        private Image dot = default;

        public void Init()
        {
            dot.gameObject.SetActive(false);
        }

        public void Show()
        {
            dot.gameObject.SetActive(true);
        }
    }
}
