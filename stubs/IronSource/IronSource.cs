// Stand-in for the IronSource SDK: a test ad network whose ads are always watched to the end.
using System;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

public class IronSource
{
    public static IronSource Agent { get; } = new IronSource();

    // Test settings: whether the network has ads to give; both reset to true by init.
    public bool InterstitialsAvailable = true;
    public bool RewardedVideosAvailable = true;

    string appKey, userId;
    bool interstitialLoaded;

    // Events reach the game the way a real network's do: later, on the main thread.
    static void Post(Action raise)
    {
        SynchronizationContext.Current.Post(_ => raise(), null);
    }

    public void setUserId(string id)
    {
        userId = id;
    }

    public string getAdvertiserId()
    {
        // The device's advertising id: stable for the device, unlike its hardware id.
        return new Guid(MD5.HashData(Encoding.UTF8.GetBytes(UnityEngine.SystemInfo.deviceUniqueIdentifier))).ToString();
    }

    public void init(string appKey)
    {
        this.appKey = appKey;
        interstitialLoaded = false;
        InterstitialsAvailable = true;
        RewardedVideosAvailable = true;
        Console.WriteLine("[ads] init " + appKey);
        Post(() => IronSourceEvents.RewardedVideoAvailabilityChanged(true));
    }

    public void validateIntegration()
    {
        Console.WriteLine("[ads] integration ok, app " + appKey + ", user " + userId);
    }

    public void loadInterstitial()
    {
        if (InterstitialsAvailable)
            Post(() =>
            {
                interstitialLoaded = true;
                IronSourceEvents.InterstitialReady();
            });
        else
            Post(() => IronSourceEvents.InterstitialLoadFailed(new IronSourceError()));
    }

    public bool isInterstitialReady()
    {
        return interstitialLoaded;
    }

    public void showInterstitial()
    {
        if (!interstitialLoaded)
        {
            Post(() => IronSourceEvents.InterstitialShowFailed(new IronSourceError()));
            return;
        }
        interstitialLoaded = false;
        Console.WriteLine("[ads] interstitial shown");
        Post(IronSourceEvents.InterstitialShown);
    }

    public bool isRewardedVideoAvailable()
    {
        return RewardedVideosAvailable;
    }

    public void showRewardedVideo()
    {
        if (!isRewardedVideoAvailable())
        {
            Post(() => IronSourceEvents.RewardedVideoShowFailed(new IronSourceError()));
            return;
        }
        Console.WriteLine("[ads] rewarded video watched");
        var placement = new IronSourcePlacement();
        Post(() => IronSourceEvents.RewardedVideoWatched(placement));
    }

    public void onApplicationPause(bool paused)
    {
        Console.WriteLine(paused ? "[ads] session paused" : "[ads] session resumed");
    }
}
