/*
 * Holds two AudioSources on its own object, both made in Awake, which must run before any other
 * method: one plays effects loaded by name from Resources/Sounds as overlapping one-shots, and the
 * other loops the fire clip until ReleaseFire stops it.
 */
using UnityEngine;

namespace Brasanix
{
    /// <summary>
    /// Plays the sound effects from Resources/Sounds and the looping beam sound, while sound
    /// effects are on.
    /// </summary>
    class SoundManager : Singleton<SoundManager>
    {
        AudioSource sfxSource;
        AudioSource fireSource;

        void Awake()
        {
            sfxSource = gameObject.AddComponent<AudioSource>();
            fireSource = gameObject.AddComponent<AudioSource>();
            fireSource.loop = true;
            fireSource.clip = Resources.Load<AudioClip>("Sounds/fire");
        }

        public void PlaySFX(string name, float volume = 1)
        {
            if (!Singleton<Preference>.Instance.SfxOn)
                return;
            sfxSource.PlayOneShot(Resources.Load<AudioClip>("Sounds/" + name), volume);
        }

        public void Fire()
        {
            // The isPlaying check lets Fire be called every frame without restarting the loop from
            // its start.
            if (Singleton<Preference>.Instance.SfxOn && !fireSource.isPlaying)
                fireSource.Play();
        }

        public void ReleaseFire()
        {
            fireSource.Stop();
        }
    }
}
