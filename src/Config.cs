/*
 * Holds the game's tunable settings. The ad and gameplay properties begin with built-in values;
 * Init registers Remote Config defaults, fetches, and on success copies the remote values over the
 * properties. When the fetch ends in either success or failure, it applies the music default,
 * announces ConfigsLoaded and starts Ads with IronSourceId, so ads begin only after the config is
 * settled. The plain public fields below are fixed gameplay values that Remote Config does not
 * touch.
 */
using System.Collections.Generic;
using Firebase.RemoteConfig;

namespace Brasanix
{
    class Config : Singleton<Config>
    {
        public float InterstitialCappingTime { get; private set; } = 60;
        public float FirstInterstitialCappingTime { get; private set; } = 30;
        public float InterstitialRewardedVideoCappingTime { get; private set; } = 60;
        public bool InterstitialAsRewadedVideo { get; private set; } = true;
        public int GamesForInterstitial { get; private set; } = 10;
        public int GamesForRating { get; private set; } = 5;
        public int ContinueCountDownTime { get; private set; } = 5;
        public string IronSourceId { get; private set; } = "IRONSOURCE_APP_KEY";
        public bool DefaultMusic;
        public int BonusCoinNumber { get; private set; } = 12;

        public int MaxTowersInLevel { get; private set; } = 4;

        public bool Initialized { get; private set; }
        /// <summary>
        /// The defaults give GetValue a value for any key the server leaves out.
        /// </summary>
        public void Init()
        {            
            var dict = new Dictionary<string, object>();
            dict.Add("ironsource_id_android_donut", "IRONSOURCE_APP_KEY");
            dict.Add("interstitial_capping_time", 60f);
            dict.Add("interstitial_reward_capping_time", 30f);
            dict.Add("first_interstitial_capping_time", 60f);
            dict.Add("interstitial_as_rewarded_video", true);
            dict.Add("games_for_interstitial", 10);
            dict.Add("games_for_rating", 5);
            dict.Add("continue_count_down_time", 5);
            dict.Add("default_music", false);
            dict.Add("bonus_coin_number", 15);
            dict.Add("max_towers_in_level", 4);
            FirebaseRemoteConfig.SetDefaults(dict);

            // The continuation runs on the caller's synchronization context, so its Unity calls
            // run on the thread Init was called from.
            FirebaseRemoteConfig.FetchAsync().ContinueWith(task =>
            {
                if (task.IsCompleted && !task.IsFaulted && !task.IsCanceled)
                {
                    // Fetched values must be activated before GetValue returns them.
                    FirebaseRemoteConfig.ActivateFetched();

                    IronSourceId = FirebaseRemoteConfig.GetValue("ironsource_id_android_donut").StringValue;

                    InterstitialCappingTime = (float)(FirebaseRemoteConfig.GetValue("interstitial_capping_time").DoubleValue);

                    InterstitialRewardedVideoCappingTime = (float)FirebaseRemoteConfig.GetValue("interstitial_reward_capping_time").DoubleValue;

                    FirstInterstitialCappingTime = (float)FirebaseRemoteConfig.GetValue("first_interstitial_capping_time").DoubleValue;

                    InterstitialAsRewadedVideo = FirebaseRemoteConfig.GetValue("interstitial_as_rewarded_video").BooleanValue;

                    // Integer settings come as long values and are narrowed to int.
                    GamesForInterstitial = (int)FirebaseRemoteConfig.GetValue("games_for_interstitial").LongValue;

                    GamesForRating = (int)FirebaseRemoteConfig.GetValue("games_for_rating").LongValue;

                    ContinueCountDownTime = (int)FirebaseRemoteConfig.GetValue("continue_count_down_time").LongValue;

                    DefaultMusic = FirebaseRemoteConfig.GetValue("default_music").BooleanValue;

                    BonusCoinNumber = (int)FirebaseRemoteConfig.GetValue("bonus_coin_number").LongValue;

                    MaxTowersInLevel = (int)FirebaseRemoteConfig.GetValue("max_towers_in_level").LongValue;

                    Initialized = true;
                }
                else if (task.IsFaulted || task.IsCanceled)
                {
                    // On failure the property initializers stay in force, not the registered
                    // Remote Config defaults, and the setup below still runs.
                    Initialized = true;
                }

                if (Initialized)
                {
                    // Preference takes DefaultMusic only when the user has never set music.
                    Preference.Instance.SetMusicToDefault();
                    EventManager.Instance.Annouce(EventType.ConfigsLoaded, null);
                    Ads.Instance.Init(IronSourceId);
                }
            }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
        }

        

        public float FillSpeed = 360; //degree/second

        public float ObstacleSpeed = 1f; // rad/second

        public float InnerRadius = 1f;

        public float OuterRadius = 2f;

        public float ObstacleThickness = 0.2f;

        public float LayerHeight = 0.8f;

        /// <summary>
        /// Gap between obstacles, in radians.
        /// </summary>
        public float ObstacleGap = 0.1f; // rad

        //Gun

        public int GunPrice = 700;

        public int AdReward = 300;
        
        public float GunAcceleration = 2000; //degree/second^2

        public float GunDeacceleration = 1000; //degree/second^2

        public float GunMaxRotationSpeed = 900; //degree/second
    }
}
