// Stand-in for UnityEngine: audio clips and sources; playing prints the clip's name.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    // The clips are silent placeholders of no length, so only a looping source keeps playing.
    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] bool m_Loop;
        bool playing;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool isPlaying { get { return playing && m_Loop && m_Clip != null; } }

        bool Audible { get { return enabled && gameObject != null && gameObject.activeInHierarchy; } }

        public void Play()
        {
            if (m_Clip == null || !Audible)
                return;
            playing = true;
            Console.WriteLine("[sound] " + m_Clip.name);
        }

        public void Stop()
        {
            playing = false;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1)
        {
            if (clip != null && volumeScale > 0 && Audible)
                Console.WriteLine("[sound] " + clip.name);
        }
    }
}
