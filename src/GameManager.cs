/*
 * On Awake, caps the frame rate at 60 and checks Firebase dependencies asynchronously. When they
 * are available, it starts Config, which later starts Ads, sets up analytics collection and the
 * user id, and then sets FirebaseOK, which Analytics polls to empty its queued events. Facebook
 * and IAP start right away without waiting for Firebase.
 */
using UnityEngine;
using Firebase.Analytics;
using Facebook.Unity;

namespace Brasanix
{
    class GameManager : Singleton<GameManager>
    {
        public static bool FirebaseOK { get; private set; }
        void Init()
        {
            Application.targetFrameRate = 60;

            // The continuation runs on the current synchronization context, so the calls to Config
            // and Firebase stay on the Unity thread.
            Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
            {
                if (task.Result == Firebase.DependencyStatus.Available)
                {
                    Config.Instance.Init();

                    Firebase.Analytics.FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);

                    Firebase.Analytics.FirebaseAnalytics.SetUserProperty(
                        Firebase.Analytics.FirebaseAnalytics.UserPropertySignUpMethod,
                        "Google");

                    Firebase.Analytics.FirebaseAnalytics.SetUserId(UnityEngine.SystemInfo.deviceUniqueIdentifier);

                    // Set last; if dependencies are not available it stays false, Config and Ads
                    // are never started, and Firebase events keep queuing.
                    FirebaseOK = true;
                }                
            }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
            //Facebook Initialize
            FB.Init();
            IAP.Instance.Init();
        }

        void Awake()
        {
            Init();
        }
    }
}
