/*
 * Exposes the gun skin catalogue held by a ShopData component. When none is assigned in the
 * inspector, it loads the ShopData prefab from Resources. Lookups search the list by id, and
 * Profile relies on them to resolve and repair the equipped skin.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace Brasanix
{
    class ShopManager : Singleton<ShopManager>
    {
        [SerializeField]
        private ShopData data;

        private void Awake()
        {
            if (data == null)
            {
                // Instantiates the prefab and parents it under this object without keeping world
                // position, so the catalogue is destroyed along with the manager.
                data = Instantiate(Resources.Load("ShopData") as GameObject).GetComponent<ShopData>();
                data.transform.SetParent(transform, false);
            }
        }

        public List<GunSkin> GunSkins
        {
            get { return data.gunSkins; }
        }

        /// <summary>
        /// Linear search by exact id; an unmatched id returns the first skin instead, and the
        /// result is null only when the catalogue is empty.
        /// </summary>
        public GunSkin GetGunSkin(string id)
        {
            foreach (GunSkin item in data.gunSkins)
            {
                if (item.id.Equals(id))
                {
                    return item;
                }
            }

            if (data.gunSkins.Count > 0)
                return data.gunSkins[0];

            return null;
        }

        public bool HasGunSkin(string itemId)
        {
            return data.gunSkins.Exists(item => item.id.Equals(itemId));
        }

        public bool IsFullUnlock()
        {
            for (int i = 0; i < GunSkins.Count; i++)
            {
                if (!Singleton<Profile>.Instance.GunSkinOwned(GunSkins[i].id))
                    return false;
            }
            return true;
        }
    }
}
