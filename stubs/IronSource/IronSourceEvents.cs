// Stand-in for the IronSource SDK: the ad events the game listens to.
using System;

public class IronSourceError
{
}

public class IronSourcePlacement
{
}

public static class IronSourceEvents
{
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;
    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action onRewardedVideoAdStartedEvent;
    public static event Action onRewardedVideoAdEndedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action onInterstitialAdReadyEvent;
    public static event Action<IronSourceError> onInterstitialAdLoadFailedEvent;
    public static event Action onInterstitialAdOpenedEvent;
    public static event Action onInterstitialAdClosedEvent;
    public static event Action onInterstitialAdShowSucceededEvent;
    public static event Action<IronSourceError> onInterstitialAdShowFailedEvent;
#pragma warning disable CS0067 // nobody clicks the ads of the test network
    public static event Action<IronSourcePlacement> onRewardedVideoAdClickedEvent;
    public static event Action onInterstitialAdClickedEvent;
#pragma warning restore CS0067

    // Handlers of destroyed Unity objects (a world left behind by Engine.Reset) are skipped.
    static void Raise<T>(T handlers, Action<T> call) where T : Delegate
    {
        if (handlers == null)
            return;
        foreach (T h in handlers.GetInvocationList())
            if (!(h.Target is UnityEngine.Object o) || o != null)
                call(h);
    }

    internal static void RewardedVideoShowFailed(IronSourceError e) { Raise(onRewardedVideoAdShowFailedEvent, h => h(e)); }
    internal static void RewardedVideoAvailabilityChanged(bool available) { Raise(onRewardedVideoAvailabilityChangedEvent, h => h(available)); }
    internal static void InterstitialReady() { Raise(onInterstitialAdReadyEvent, h => h()); }
    internal static void InterstitialLoadFailed(IronSourceError e) { Raise(onInterstitialAdLoadFailedEvent, h => h(e)); }
    internal static void InterstitialShowFailed(IronSourceError e) { Raise(onInterstitialAdShowFailedEvent, h => h(e)); }

    /// <summary>
    /// Opened through Closed are raised back to back in one call, with the reward before Closed; on
    /// a real network they come while the video plays, and the rewarded event may even arrive after
    /// Closed.
    /// </summary>
    internal static void RewardedVideoWatched(IronSourcePlacement placement)
    {
        Raise(onRewardedVideoAdOpenedEvent, h => h());
        Raise(onRewardedVideoAdStartedEvent, h => h());
        Raise(onRewardedVideoAdEndedEvent, h => h());
        Raise(onRewardedVideoAdRewardedEvent, h => h(placement));
        Raise(onRewardedVideoAdClosedEvent, h => h());
    }

    internal static void InterstitialShown()
    {
        Raise(onInterstitialAdOpenedEvent, h => h());
        Raise(onInterstitialAdShowSucceededEvent, h => h());
        Raise(onInterstitialAdClosedEvent, h => h());
    }
}
