/*
 * Caches two values from PlayerPrefs on Awake: whether the rating request has been shown, and the
 * play count. Each setter writes its value straight back. Unity flushes PlayerPrefs to disk on
 * quit or when PlayerPrefs.Save is called.
 */
using UnityEngine;

namespace Brasanix
{
    class Statistics : Singleton<Statistics>
    {
        void Awake()
        {
            // Stored as an int because PlayerPrefs has no bool type; any value above 0 reads as
            // shown.
            ratingRequestShown = PlayerPrefs.GetInt(RATING_REQUEST_SHOWN, 0) > 0;
            playCount = PlayerPrefs.GetInt(PLAY_COUNT, 0);
        }

        const string RATING_REQUEST_SHOWN = "RatingRequestShown";
        private bool ratingRequestShown = false;
        public bool RatingRequestShown
        {
            get { return ratingRequestShown; }
            set
            {
                ratingRequestShown = value;
                PlayerPrefs.SetInt(RATING_REQUEST_SHOWN, ratingRequestShown ? 1 : 0);
            }
        }

        const string PLAY_COUNT = "PlayCount";
        private int playCount = 0;
        public int PlayCount
        {
            get { return playCount; }
            set
            {
                playCount = value;
                PlayerPrefs.SetInt(PLAY_COUNT, playCount);
            }
        }
    }
}
