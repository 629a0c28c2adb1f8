/*
 * Wraps the IronSource SDK to show interstitial and rewarded video ads, and logs each ad step
 * through Analytics. Init subscribes to the SDK events, starts the SDK, schedules the first
 * interstitial load and sets the capping baselines. ShowInterstitial runs its request through VIP,
 * state, time and play-count gates, then shows the ad at once or loads it with a pending show that
 * OnInterstitialAdReady completes. ShowRewardedVideo keeps one pending callback and can fall back
 * to an interstitial when Config allows it; the interstitialAsRewardedVideo flag sends later
 * interstitial callbacks down the rewarded path.
 */
using UnityEngine;
using System;
using System.Collections;

namespace Brasanix
{
    class Ads : Singleton<Ads>
    {
        /// <summary>
        /// Seconds Init waits before the first interstitial load; zero or less loads at once.
        /// </summary>
        float interstitialLoadDelayTime = 3f;
        /// <summary>
        /// Failures allowed per LoadInterstitial cycle: with 3, RetryInterstitial reloads after the
        /// first and second failures and gives up on the third.
        /// </summary>
        int maxInterstitialAttempts = 3;

        public bool InterstitialAllowed { get; set; }

        int nInterstitialAttempts;

        /// <summary>
        /// Becomes true after the first regular interstitial is shown, and switches
        /// ShowInterstitial from FirstInterstitialCappingTime to InterstitialCappingTime.
        /// </summary>
        bool interstitialShown;

        /// <summary>
        /// Set when a show was asked for before the ad had loaded, so that OnInterstitialAdReady
        /// shows it; together with requestingInterstitial it keeps InterstitialValid false.
        /// </summary>
        bool showingInterstitial;
        bool requestingInterstitial;
        /// <summary>
        /// True while an interstitial stands in for a rewarded video, so the close, fail and click
        /// handlers take the rewarded path.
        /// </summary>
        bool interstitialAsRewardedVideo;

        float lastInterstitialShowTime;
        float lastRewardedVideoShowTime;
        
        /// <summary>
        /// Play count at the last regular interstitial, compared with Statistics.Instance.PlayCount
        /// in ShowInterstitial.
        /// </summary>
        int nPlaysUntilLastInterstitial;
        
        /// <summary>
        /// The one pending rewarded caller; while it is non-null, new rewarded requests are
        /// answered with Closed at once.
        /// </summary>
        Action<RewardedVideoState> rewardedVideoCallback;
        /// <summary>
        /// Reset to Closed on each show and raised to Watched by the ended, rewarded or
        /// substitute-close events; it is passed to the callback on close.
        /// </summary>
        RewardedVideoState rewardedVideoState;

        string rewardedVideoTriggerPlace;
        
        public void Init(string appKey)
        {
            //Add RewardedVideo Events
            IronSourceEvents.onRewardedVideoAdShowFailedEvent += OnRewardedVideoAdShowFailed;
            // Handlers are attached before IronSource.Agent.init, so events the SDK raises once
            // started reach them.
            IronSourceEvents.onRewardedVideoAdOpenedEvent += OnRewardedVideoAdOpened;
            IronSourceEvents.onRewardedVideoAdClosedEvent += OnRewardedVideoAdClosed;
            IronSourceEvents.onRewardedVideoAdStartedEvent += OnRewardedVideoAdStarted;
            IronSourceEvents.onRewardedVideoAdEndedEvent += OnRewardedVideoAdEnded;
            IronSourceEvents.onRewardedVideoAdRewardedEvent += OnRewardedVideoAdRewarded;
            IronSourceEvents.onRewardedVideoAdClickedEvent += OnRewardedVideoAdClicked;
            IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += OnRewardedVideoAvailabilityChanged;

            //Add Interstitial Events
            IronSourceEvents.onInterstitialAdReadyEvent += OnInterstitialAdReady;
            IronSourceEvents.onInterstitialAdLoadFailedEvent += OnInterstitialAdLoadFailed;
            IronSourceEvents.onInterstitialAdOpenedEvent += OnInterstitialAdOpened;
            IronSourceEvents.onInterstitialAdClosedEvent += OnInterstitialAdClosed;
            IronSourceEvents.onInterstitialAdShowSucceededEvent += OnInterstitialAdShowSucceeded;
            IronSourceEvents.onInterstitialAdShowFailedEvent += OnInterstitialAdShowFailed;
            IronSourceEvents.onInterstitialAdClickedEvent += OnInterstitialAdClicked;

            IronSource.Agent.setUserId(IronSource.Agent.getAdvertiserId());
            IronSource.Agent.init(appKey);

            // The delayed load runs as a coroutine on this component.
            if (interstitialLoadDelayTime > 0)
                StartCoroutine(LoadInterstitialWithDelay(interstitialLoadDelayTime));
            else
                LoadInterstitial();

            // Set before any ad has loaded; RewardedVideoReady and InterstitialValid read it.
            Initialized = true;

            IronSource.Agent.validateIntegration();

            // Both baselines start at Init, so the first interstitial waits for
            // FirstInterstitialCappingTime or GamesForInterstitial plays.
            nPlaysUntilLastInterstitial = Statistics.Instance.PlayCount;
            lastInterstitialShowTime = Time.realtimeSinceStartup;
        }

        /// <summary>
        /// Resets the retry counter for a new cycle; showImediately leaves a pending show that
        /// OnInterstitialAdReady performs.
        /// </summary>
        void LoadInterstitial(bool showImediately = false)
        {
            showingInterstitial = showImediately;
            nInterstitialAttempts = 0;
            requestingInterstitial = true;
            IronSource.Agent.loadInterstitial();
        }

        IEnumerator LoadInterstitialWithDelay(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);
            LoadInterstitial();
        }

        public bool Initialized { get; private set; }
        public bool RewardedVideoReady { get { return Initialized && IronSource.Agent.isRewardedVideoAvailable(); } }
        /// <summary>
        /// False while a load is in flight or a show is pending, which keeps ShowInterstitial and
        /// the rewarded fallback from starting a second request.
        /// </summary>
        public bool InterstitialValid { get { return Initialized && !showingInterstitial && !requestingInterstitial; } }

        /// <summary>
        /// Clears the pending-show flag before the InterstitialAllowed check, so a refused show
        /// does not leave InterstitialValid stuck at false; any exception from the SDK is
        /// swallowed.
        /// </summary>
        void ShowReadyInterstitial()
        {
            showingInterstitial = false;
            if(!InterstitialAllowed)
                return;

            try
            {
                IronSource.Agent.showInterstitial();                
            }
            catch
            { }
        }

        public void ShowInterstitial()
        {
            if (Profile.Instance.VIP)
                return;

            if (!InterstitialValid)
                return;

            Config settings = Config.Instance;
            // Interstitials are held back for InterstitialRewardedVideoCappingTime seconds after a
            // watched rewarded video.
            if (Time.realtimeSinceStartup - lastRewardedVideoShowTime < settings.InterstitialRewardedVideoCappingTime)
                return;

            // The time caps apply only while fewer than GamesForInterstitial games have passed.
            // With 10: after 4 plays and 40 s, with interstitialShown true and a 60 s cap, it
            // returns; after 12 plays it goes on whatever the time.
            if (Statistics.Instance.PlayCount - nPlaysUntilLastInterstitial < settings.GamesForInterstitial)
            { 
                if(!interstitialShown)
                {
                    if (Time.realtimeSinceStartup - lastInterstitialShowTime < settings.FirstInterstitialCappingTime)
                        return;
                }
                else if (Time.realtimeSinceStartup - lastInterstitialShowTime < settings.InterstitialCappingTime)
                    return;
            }

            // Logged once every gate has passed, before it is known whether an ad is loaded.
            Analytics.Instance.LogEvent("ad_fs_requested");

            if (IronSource.Agent.isInterstitialReady())
            {
                showingInterstitial = false;
                ShowReadyInterstitial();
            }
            else
                LoadInterstitial(true);
        }
        
        void ShowMessage(string msg)
        {
            // Shows an Android toast through JNI, so it needs the Android player.
            AndroidJavaObject actClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = actClass.GetStatic<AndroidJavaObject>("currentActivity");
            //get the toast class  
            AndroidJavaObject toastClass = new AndroidJavaClass("android.widget.Toast");
            // A toast is made on the activity's UI thread, not on Unity's.
            currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
                toastClass.CallStatic<AndroidJavaObject>("makeText", currentActivity, msg, toastClass.GetStatic<int>("LENGTH_SHORT")).Call("show")));
        }

        void ShowRewardedVideoFailMessage()
        {
            ShowMessage("Video ads are not available. Please try again later");
        }
        
        /// <summary>
        /// The place is stored and the click is logged before any check, so even refused requests
        /// are counted.
        /// </summary>
        public void ShowRewardedVideo(string place, Action<RewardedVideoState> callback)
        {
            rewardedVideoTriggerPlace = place;
            Analytics.Instance.LogEvent("ad_rw_clicked", "place", place);

            // A second request while one is pending is answered Closed, and the first keeps its
            // callback.
            if (rewardedVideoCallback != null)
            {
                callback(RewardedVideoState.Closed);
                return;
            }

            if (!RewardedVideoReady)
            {
                // The fallback needs the config flag, no interstitial request in flight, and a
                // loaded interstitial; otherwise the caller gets NotReady and a toast.
                if (!Config.Instance.InterstitialAsRewadedVideo || !InterstitialValid || !IronSource.Agent.isInterstitialReady())
                {
                    Analytics.Instance.LogEvent("ad_rw_not_available");
                    
                    callback(RewardedVideoState.NotReady);

                    ShowRewardedVideoFailMessage();

                    return;
                }
            }

            rewardedVideoState = RewardedVideoState.Closed;
            rewardedVideoCallback = callback;

            // The loading overlay stays up until the opened, closed or failed handler hides it.
            SceneManager.Instance.ShowLoading(true, 0.7f, null);

            // A real rewarded video is preferred; the interstitial is used only when none is
            // available.
            if (IronSource.Agent.isRewardedVideoAvailable())
            {
                IronSource.Agent.showRewardedVideo();                
            }
            else if (Config.Instance.InterstitialAsRewadedVideo)
            {
                interstitialAsRewardedVideo = true;
                IronSource.Agent.showInterstitial();
            }
        }

        void OnApplicationPause(bool isPaused)
        {
            if (isPaused)
                IronSource.Agent.onApplicationPause(true);
            else
                IronSource.Agent.onApplicationPause(false);
        }
        #region RewardedVideoEvents

        /// <summary>
        /// Shared by a failed rewarded show and a failed substitute interstitial; it reports Failed
        /// once and clears the callback so new requests are accepted.
        /// </summary>
        void OnRewardedVideoFailed()
        {
            ShowRewardedVideoFailMessage();
            SceneManager.Instance.HideLoading();

            if (rewardedVideoCallback != null)
            {
                rewardedVideoCallback(RewardedVideoState.Failed);
                rewardedVideoCallback = null;
            }
        }

        void OnRewardedVideoAdShowFailed(IronSourceError error)
        {
            Analytics.Instance.LogEvent("ad_rw_show_failed");
            OnRewardedVideoFailed();
        }

        void OnRewardedVideoAdOpened()
        {
            Analytics.Instance.LogEvent("ad_rw_shown", "place", rewardedVideoTriggerPlace);

            SceneManager.Instance.HideLoading();
        }
        
        void OnRewardedVideoAdClosed()
        {
            SceneManager.Instance.HideLoading();
            // Reports the accumulated state; a close with no ended or rewarded event reports
            // Closed.
            rewardedVideoCallback(rewardedVideoState);
            rewardedVideoCallback = null;
            
            // Only a watched video moves the rewarded capping time that ShowInterstitial checks.
            if (rewardedVideoState == RewardedVideoState.Watched)
            {
                lastRewardedVideoShowTime = Time.realtimeSinceStartup;
                if (interstitialAsRewardedVideo)
                    Analytics.Instance.LogEvent("fs_as_rw_watched", "place", rewardedVideoTriggerPlace);
                else
                    Analytics.Instance.LogEvent("ad_rw_watched", "place", rewardedVideoTriggerPlace);
            }
        }

        void OnRewardedVideoAdStarted()
        {
        }
        
        void OnRewardedVideoAdEnded()
        {
            rewardedVideoState = RewardedVideoState.Watched;
        }

        void OnRewardedVideoAdRewarded(IronSourcePlacement placement)
        {
            rewardedVideoState = RewardedVideoState.Watched;
        }

        void OnRewardedVideoAdClicked(IronSourcePlacement placement)
        {
        }

        void OnRewardedVideoAvailabilityChanged(bool available)
        {
        }
        #endregion

        #region Interstitial Events

        /// <summary>
        /// The load is done; a show pending from ShowInterstitial(LoadInterstitial(true)) happens
        /// here.
        /// </summary>
        void OnInterstitialAdReady()
        {
            requestingInterstitial = false;

            if (showingInterstitial)
                ShowReadyInterstitial();
        }

        void OnInterstitialAdLoadFailed(IronSourceError error)
        {
            RetryInterstitial();
        }

        void OnInterstitialAdOpened()
        {            
        }

        /// <summary>
        /// Closing a substitute interstitial counts as watched. The flag is cleared only after
        /// OnRewardedVideoAdClosed, so that it logs fs_as_rw_watched.
        /// </summary>
        void OnInterstitialAdClosed()
        {            
            if (interstitialAsRewardedVideo)
            {
                lastRewardedVideoShowTime = Time.realtimeSinceStartup;
                rewardedVideoState = RewardedVideoState.Watched;
                OnRewardedVideoAdClosed();           // if interstitial was for Rewarded Video then call Rewarded Video callback method

                interstitialAsRewardedVideo = false;
            }

            // A new interstitial is preloaded after every close.
            LoadInterstitial();
        }

        /// <summary>
        /// Only regular interstitials move the play-count and time baselines; substitutes are only
        /// logged.
        /// </summary>
        void OnInterstitialAdShowSucceeded()
        {
            if (interstitialAsRewardedVideo)
                Analytics.Instance.LogEvent("fs_as_rw_shown", "place", rewardedVideoTriggerPlace);
            else
            {
                nPlaysUntilLastInterstitial = Statistics.Instance.PlayCount;
                Analytics.Instance.LogEvent("ad_fs_shown");
                lastInterstitialShowTime = Time.realtimeSinceStartup;
                if (!interstitialShown)
                    interstitialShown = true;
            }
        }

        void OnInterstitialAdShowFailed(IronSourceError error)
        {
            RetryInterstitial();
        }

        /// <summary>
        /// Load and show failures both come here. A substitute fails at once with no retry; a
        /// regular ad reloads until maxInterstitialAttempts.
        /// </summary>
        void RetryInterstitial()
        {
            if (interstitialAsRewardedVideo)
            {
                OnRewardedVideoFailed();
                interstitialAsRewardedVideo = false;
                Analytics.Instance.LogEvent("fs_as_rw_failed");

            }
            else
            {
                ++nInterstitialAttempts;
                if (nInterstitialAttempts < maxInterstitialAttempts)
                    IronSource.Agent.loadInterstitial();
                else
                {
                    // showingInterstitial tells a failed requested show apart from a failed
                    // background preload.
                    if (showingInterstitial)
                        Analytics.Instance.LogEvent("ad_fs_show_failed");
                    else
                        Analytics.Instance.LogEvent("ad_fs_load_failed");
                    // Clearing both flags lets InterstitialValid become true again for later
                    // requests.
                    requestingInterstitial = false;
                    showingInterstitial = false;
                }
            }
        }

        /// <summary>
        /// Clicks on substitute interstitials are not counted.
        /// </summary>
        void OnInterstitialAdClicked()
        {
            if (!interstitialAsRewardedVideo)
                Analytics.Instance.LogEvent("ad_fs_clicked");
        }
        #endregion
    }
}
