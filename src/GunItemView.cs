/*
 * Ties the generic shop item to gun skins held in the player profile. An item is owned or active
 * by matching its id, and analytics events are logged on selection and unlock.
 */
namespace Brasanix
{
    class GunItemView : ShopItemView
    {
        override protected bool Owned(string itemId)
        {
            return Singleton<Profile>.Instance.GunSkinOwned(itemId);
        }

        override protected bool Active(string itemId)
        {
            return Singleton<Profile>.Instance.GunSkinName.Equals(itemId);
        }

        override protected void SetActive(string itemId)
        {
            Singleton<Analytics>.Instance.LogEvent(string.Format("gun_select_{0}", itemId));
            Singleton<Profile>.Instance.GunSkinName = itemId;
        }

        /// <summary>
        /// Collecting also equips the skin. Select then finds it already active, skips SetActive
        /// and its select event, and reloads gameplay. The unlock event carries the owned-skin
        /// count after the add.
        /// </summary>
        override protected void Collect(string itemId)
        {
            Singleton<Profile>.Instance.AddGunSkin(itemId);
            Singleton<Profile>.Instance.GunSkinName = itemId;
            Select();

            Singleton<Analytics>.Instance.LogEvent(string.Format("skin_unlock_{0}", Singleton<Profile>.Instance.GunSkinAmount));
        }
    }
}
