/*
 * Bridges to an Android Java plugin for vibration. On Awake it fetches Unity's current activity
 * and creates a plugin instance with it; Vibrate then forwards a duration in milliseconds unless
 * the player turned vibration off in Preference.
 */
using UnityEngine;

namespace Brasanix
{
    public class Utils : Singleton<Utils>
    {
        private AndroidJavaObject activityContext;
        private AndroidJavaObject plugin;

        private void Awake()
        {
            // The using blocks dispose only the class handles; the activity and plugin objects are
            // kept for later calls.
            using (AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                activityContext = unity.GetStatic<AndroidJavaObject>("currentActivity");
            }
            using (AndroidJavaClass pluginClass = new AndroidJavaClass("com.zenvezo.utilslibrary.Utils"))
            {
                plugin = pluginClass.CallStatic<AndroidJavaObject>("createInstance", activityContext);
            }
        }

        public void Vibrate(int miliseconds)
        {
            if (!Singleton<Preference>.Instance.VibrationOn)
                return;
            plugin.Call("Vibrate", miliseconds);
        }
    }
}
