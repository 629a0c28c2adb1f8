using UnityEngine;

namespace Brasanix
{
    /// <summary>
    /// A bonus coin on the top layer, collected once when the fill passes it.
    /// </summary>
    public class Coin : MonoBehaviour
    {
        public float angle;

        bool collected;

        public void OnHit()
        {
            if (collected)
                return;
            collected = true;
            Singleton<Profile>.Instance.Coin++;
            Singleton<SoundManager>.Instance.PlaySFX("coin");
            gameObject.SetActive(false);
        }
    }
}
