/*
 * Keeps the sound, music and vibration toggles in PlayerPrefs as 1 or 0; Awake loads them and each
 * setter writes at once. Music falls back to Config.DefaultMusic until the user sets it, and
 * Config calls SetMusicToDefault again after the remote fetch, so a fetched default can still
 * change it.
 */
using UnityEngine;

namespace Brasanix
{
    class Preference : Singleton<Preference>
    {
        // Device
        const string OPTION_SFX = "OPTION_SFX";
        const string OPTION_MUSIC = "OPTION_MUSIC";
        const string OPTION_VIBRATION = "OPTION_VIBRATION";

        bool sfxOn = true;
        bool musicOn = true;
        bool vibrationOn = true;
        
        void Awake()
        {
            // A missing key reads as 1, so sound starts on.
            sfxOn = PlayerPrefs.GetInt(OPTION_SFX, 1) > 0;
            SetMusicToDefault();
            vibrationOn = PlayerPrefs.GetInt(OPTION_VIBRATION, 1) > 0;            
        }

        public bool SfxOn
        {
            get { return sfxOn; }
            set
            {
                sfxOn = value;
                PlayerPrefs.SetInt(OPTION_SFX, sfxOn ? 1 : 0);                
            }
        }

        public bool MusicOn
        {
            get { return musicOn; }
            set
            {
                musicOn = value;
                PlayerPrefs.SetInt(OPTION_MUSIC, musicOn ? 1 : 0);                
            }
        }

        /// <summary>
        /// HasKey tells "never set" apart from "off"; nothing is written here, so a default taken
        /// from Config is not saved and can change after the remote fetch.
        /// </summary>
        public void SetMusicToDefault()
        {
            if (!PlayerPrefs.HasKey(OPTION_MUSIC))
                musicOn = Config.Instance.DefaultMusic;
            else
                musicOn = PlayerPrefs.GetInt(OPTION_MUSIC) > 0;
        }

        public bool VibrationOn
        {
            get { return vibrationOn; }
            set
            {
                vibrationOn = value;
                PlayerPrefs.SetInt(OPTION_VIBRATION, vibrationOn ? 1 : 0);
            }
        }
    }
}
