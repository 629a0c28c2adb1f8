/*
 * Holds the player's profile in one serializable record. The record is loaded on Awake from an
 * encrypted JSON file under Unity's persistent data path, then repaired so the level is at least 1
 * and a gun skin id is set. Properties return defaults while the record is missing, write into it
 * otherwise, and announce changes through EventManager. Writes do not go to disk at once: they set
 * a dirty flag, and Update saves once on the next frame, so several changes in one frame cost one
 * write. ShopManager supplies the skin catalogue, so it must be reachable when loading runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

using Random = UnityEngine.Random;

namespace Brasanix
{
    class Profile : Singleton<Profile>
    {
        /// <summary>
        /// Serialized whole with JsonUtility, so only these public fields are persisted; VIP and
        /// the resolved GunSkin object are not part of it.
        /// </summary>
        [Serializable]
        class UserData
        {
            public int nCoins;
            public int score;
            public int highscore;
            public string gunSkin = string.Empty;
            /// <summary>
            /// Ids of owned skins; the equipped id is added on load when the list is empty.
            /// </summary>
            public List<string> gunSkins = new List<string>(10);
            public string theme = string.Empty;
            public List<string> themes = new List<string>(10);
            public int level = 1;
        }

        /// <summary>
        /// After Awake this is never null, because LoadLocal replaces a failed load with a fresh
        /// record; every accessor still checks it for calls made before loading.
        /// </summary>
        UserData data = null;

        bool vip = false;
        /// <summary>
        /// Kept in memory only and never saved; the event fires only on a real change, so setting
        /// the same value twice announces once.
        /// </summary>
        public bool VIP
        {
            get
            {
                return vip;
            }
            set
            {
                if (vip == value) return;
                vip = value;
                Singleton<EventManager>.Instance.Annouce(EventType.VipChanged);
            }
        }

        void Awake()
        {
            Initialize();
        }

        void Initialize()
        {
            LoadLocal();
        }

        /// <summary>
        /// Get coin amount
        /// </summary>
        public int CoinAmount
        {
            get
            {
                if (data == null) return 0;
                return data.nCoins;
            }

            // Announces and schedules a save; the Coin setter below announces without saving.
            set
            {
                if (data == null) return;
                data.nCoins = value;
                Singleton<EventManager>.Instance.Annouce(EventType.CoinAmountChanged);
                RequestSave();
            }
        }

        /// <summary>
        /// Reads and writes the same field as CoinAmount, but its setter only announces; the new
        /// amount reaches disk once UpdateCoinAmount or another saving setter requests a save.
        /// </summary>
        public int Coin
        {
            get
            {
                if (data == null) return 0;
                return data.nCoins;
            }

            set
            {
                if (data == null) return;
                data.nCoins = value;
                Singleton<EventManager>.Instance.Annouce(EventType.CoinAmountChanged);
            }
        }

        public void UpdateCoinAmount()
        {
            RequestSave();
        }

        public string GunSkinName
        {
            get
            {
                if (data == null) return string.Empty;
                return data.gunSkin;
            }

            // Resolves the GunSkin object before announcing, so GunSkinChanged listeners already
            // read the new skin.
            set
            {
                if (data == null) return;
                data.gunSkin = value;
                UpdateGunSkin();
                Singleton<EventManager>.Instance.Annouce(EventType.GunSkinChanged);
                RequestSave();
            }
        }

        /// <summary>
        /// Ignores duplicates and calls made before loading; a new skin is saved on the next frame.
        /// </summary>
        public void AddGunSkin(string gunSkin)
        {
            if (data == null || GunSkinOwned(gunSkin)) return;
            data.gunSkins.Add(gunSkin);
            RequestSave();
        }

        public bool GunSkinOwned(string gunSkin)
        {
            if (data == null) return false;
            foreach (string item in data.gunSkins)
            {
                if (item.Contains(gunSkin)) return true;
            }
            return false;
        }

        /// <summary>
        /// Reports 1 before loading, the same count as the single skin a fresh profile is seeded
        /// with.
        /// </summary>
        public int GunSkinAmount
        {
            get
            {
                if (data == null)
                    return 1;
                return data.gunSkins.Count;
            }
        }

        public GunSkin GunSkin { get; private set; }

        /// <summary>
        /// Looks up the record's skin id in the shop; ShopManager returns its first skin for an id
        /// it does not know.
        /// </summary>
        void UpdateGunSkin()
        {
            if(data == null)
            {
                GunSkin = Singleton<ShopManager>.Instance.GunSkins.Count > 0 ?             
                          Singleton<ShopManager>.Instance.GunSkins[0] : null;
            }

            GunSkin = Singleton<ShopManager>.Instance.GetGunSkin(data.gunSkin);
        }

        public string ThemeName
        {
            get
            {
                if (data == null) return string.Empty;
                return data.theme;
            }

            set
            {
                if (data == null) return;
                data.theme = value;
                Singleton<EventManager>.Instance.Annouce(EventType.ThemeChanged);
                RequestSave();
            }
        }

        public int Level
        {
            get
            {
                if (data == null)
                    return 1;
                return data.level;
            }

            set
            {
                if (data == null) return;
                data.level = value;
                RequestSave();
            }
        }

        /// <summary>
        /// Setting the score schedules no save; it is written with the next save that another
        /// change requests.
        /// </summary>
        public int Score
        {
            get
            {
                if (data == null) return 0;
                return data.score;
            }

            set
            {
                if (data == null) return;
                data.score = value;
            }
        }

        public int HighScore
        {
            get
            {
                if (data == null) return 0;
                return data.highscore;
            }
        }

        /// <summary>
        /// Copies score into high score and saves only when score is strictly greater: score 120
        /// over 100 sets 120 and returns true, while a tie at 100 returns false and changes
        /// nothing.
        /// </summary>
        public bool UpdateHighscore()
        {
            if (data == null) return false;

            bool fMoreHigh = data.score > data.highscore;
            if(fMoreHigh)
            {
                data.highscore = data.score;
                RequestSave();
            }

            return fMoreHigh;
        }

        const string PASSPHASE = "PASSPHRASE_PLACEHOLDER";
        const string SAVE_FILE = "/save.dat";

        /// <summary>
        /// Any failure to read, decrypt or parse is swallowed, including a missing file on first
        /// run, which leaves data null so a default record is built below.
        /// </summary>
        void LoadLocal()
        {
            try
            {
                var reader = new StreamReader(Application.persistentDataPath + SAVE_FILE);
                var dataString = reader.ReadToEnd();
                reader.Close();

                var decryptData = Security.Decrypt(dataString, PASSPHASE);

                data = JsonUtility.FromJson<UserData>(decryptData);
            }
            catch { }

            if (data == null)
                data = new UserData();

            // Clamps a stored level of 0 or below to 1, the same default Level reports.
            if(data.level < 1)
            {
                data.level = 1;
            }
            
            // Falls back to the shop's first skin id when the stored id is empty or not in the
            // catalogue; with an empty catalogue the id is left as it was.
            if(string.IsNullOrEmpty(data.gunSkin) || !Singleton<ShopManager>.Instance.HasGunSkin(data.gunSkin))
            {
                if(Singleton<ShopManager>.Instance.GunSkins.Count > 0)
                {
                    data.gunSkin = Singleton<ShopManager>.Instance.GunSkins[0].id;
                }
            }

            if(data.gunSkins == null)
            {
                data.gunSkins = new List<string>(10);
            }

            // Seeds ownership with the equipped skin, so a new profile owns its starting skin.
            if(data.gunSkins.Count == 0)
            {
                data.gunSkins.Add(data.gunSkin);
            }

            // Must run last so the resolved GunSkin matches the repaired id.
            UpdateGunSkin();
        }

        /// <summary>
        /// Request save data
        /// </summary>
        void RequestSave()
        {
            modifed = true;
        }

        bool modifed = false;
        /// <summary>
        /// The flag is cleared before saving, so a write that fails inside SaveLocal is not retried
        /// until another change requests one.
        /// </summary>
        void Update()
        {
            if(modifed)
            {
                modifed = false;
                SaveLocal();
            }
        }
        
        /// <summary>
        /// Save data to local
        /// </summary>
        void SaveLocal()
        {
            // The JSON is encrypted with the same passphrase LoadLocal decrypts with, and the file
            // is overwritten whole; errors are ignored.
            try
            {
                var dataString = JsonUtility.ToJson(data);
                var encryptedData = Security.Encrypt(dataString, PASSPHASE);

                var writer = new StreamWriter(Application.persistentDataPath + SAVE_FILE);
                writer.Write(encryptedData);
                writer.Close();
            }
            catch
            {
            }
        }

        void LoadCloud()
        {
            Singleton<EventManager>.Instance.Annouce(EventType.ProfileReloaded);
        }
    }
}
