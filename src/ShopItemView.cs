/*
 * Shows one shop entry and runs its buy and select actions. Set stores the item and redraws it.
 * Refresh loads the sprite, dims unowned items and shows either the select button or the selected
 * icon. Buy plays an animation, then charges the configured price, collects the item and redraws
 * it. Subclasses decide ownership, the active state, and what selecting or collecting does.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Brasanix
{
    class ShopItemView : MonoBehaviour
    {
        [SerializeField]
        private Image image = default;
        [SerializeField]
        private GameObject selectButton = default;
        [SerializeField]
        private Image selectedIcon = default;

        private ShopItemData data;

        public void Set(ShopItemData data)
        {
            this.data = data;
            Refresh();
        }

        /// <summary>
        /// The base defaults treat every item as owned and active, so a plain view always shows the
        /// selected icon.
        /// </summary>
        virtual protected bool Owned(string itemId)
        {
            return true;
        }

        virtual protected bool Active(string itemId)
        {
            return true;
        }

        virtual protected void SetActive(string itemId)
        {

        }

        virtual protected void Collect(string itemId)
        {

        }

        protected void Refresh()
        {
            selectButton.SetActive(true);
            selectedIcon.gameObject.SetActive(false);

            // A null item hides the whole view, and the early return keeps the sprite and id
            // lookups from using it.
            gameObject.SetActive(data != null);
            if (!gameObject.activeSelf) { return; }

            // Sprites are loaded by name from Resources, so an image of "gun_a" loads
            // "Sprites/gun_a".
            image.sprite = Resources.Load<Sprite>("Sprites/" + data.image);
            if (Owned(data.id))
            {
                image.color = Color.white;
                bool isActive = Active(data.id);

                selectButton.SetActive(!isActive);
                selectedIcon.gameObject.SetActive(isActive);
            }
            else
            {
                image.color = new Color(0, 0, 0, .5f);
            }
        }

        public void Select()
        {
            // Unowned items cannot be selected. Setting the item active is skipped when it already
            // is, but gameplay is still reloaded and the shop closed.
            if (data == null || !Owned(data.id)) { return; }

            if (!Active(data.id))
            {
                SetActive(data.id);
            }
            Singleton<SceneManager>.Instance.ReloadScene(SceneID.Gameplay, null);
            Singleton<SceneManager>.Instance.CloseScene(SceneID.Shop);
        }

        public void Highlight(float wait, float duration)
        {
            DOVirtual.DelayedCall(wait, () =>
            {
                selectButton.SetActive(false);
                selectedIcon.gameObject.SetActive(true);

                DOVirtual.DelayedCall(duration, () =>
                {
                    selectButton.SetActive(true);
                    selectedIcon.gameObject.SetActive(false);
                });
            });
        }

        public void Buy()
        {
            // Coins are checked here but only deducted once the animation completes.
            if (Singleton<Profile>.Instance.CoinAmount < Singleton<Config>.Instance.GunPrice) { return; }

            selectButton.SetActive(false);
            selectedIcon.gameObject.SetActive(true);

            selectedIcon.DOFade(0, 1);
            selectedIcon.transform.DOScale(1.5f, 1).OnComplete(() =>
            {
                // Resetting colour and scale undoes the fade and grow, so the icon looks normal
                // for later Refresh or Highlight calls.
                selectedIcon.color = Color.white;
                selectedIcon.transform.localScale = Vector3.one;

                Singleton<Profile>.Instance.CoinAmount = Singleton<Profile>.Instance.CoinAmount - Singleton<Config>.Instance.GunPrice;
                Collect(data.id);
                Refresh();
            });
        }
    }
}
