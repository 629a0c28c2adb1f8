/*
 * Serializable shop entries, each pairing an id with a sprite name, and a component holding the
 * gun skin list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Brasanix
{
    [Serializable]
    class ShopItemData
    {
        public string id = default;

        public string image = default;
    }

    [Serializable]
    class GunSkin : ShopItemData
    {

    }

    class ShopData : MonoBehaviour
    {
        public List<GunSkin> gunSkins = default;
    }
}
