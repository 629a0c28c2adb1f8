/*
 * Tests the ad, purchase and analytics services through the game host. Each test starts a fresh
 * game and drives it with timed host commands. It switches ad availability through
 * IronSource.Agent flags. It then checks the printed output, the screen text and the event lists
 * kept by FirebaseAnalytics and FB.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brasanix;
using Facebook.Unity;
using Firebase.Analytics;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests
{
    public class ServicesTests : GameTest
    {
        static Ads Ads => Singleton<Ads>.Instance;

        /// <summary>
        /// Counts printed lines that contain the text, not occurrences. Printed holds everything
        /// since Start, so the counts add up over a whole test.
        /// </summary>
        int Count(string text) => Printed.Split('\n').Count(l => l.Contains(text));

        /// <summary>
        /// Matches whole event names only. An event logged with parameters, such as
        /// "fs_as_rw_watched place=shop", is not counted under its bare name.
        /// </summary>
        int Logged(string name) => FirebaseAnalytics.Events.Count(e => e == name);

        [Fact]
        public void InterstitialWaitsForCappingPlaysAndPauseAndNeverShowsToVip()
        {
            Start();
            Run("wait 39");
            Gameplay.Instance.Pause();
            var statistics = Singleton<Statistics>.Instance;
            int games = Singleton<Config>.Instance.GamesForInterstitial;
            // Each request gets 0.1 seconds of game time so that its outcome is printed and logged
            // before the next assertion.
            Action show = () =>
            {
                Ads.ShowInterstitial();
                Run("wait 0.1");
            };
            // This leaves PlayCount one play short of GamesForInterstitial, so not even a request
            // is logged.
            statistics.PlayCount += games - 1;
            show();
            Assert.Equal(0, Logged("ad_fs_requested"));
            statistics.PlayCount++;
            // The play threshold is now met, so only VIP status blocks the request.
            Profile.VIP = true;
            show();
            Assert.Equal(0, Logged("ad_fs_requested"));
            Profile.VIP = false;
            // While gameplay runs, the request is made and logged but the ad is held back until
            // the game pauses.
            Gameplay.Instance.Play();
            show();
            Assert.Equal(1, Logged("ad_fs_requested"));
            Assert.Equal(0, Count("[ads] interstitial shown"));
            Gameplay.Instance.Pause();
            show();
            Assert.Equal(1, Count("[ads] interstitial shown"));
            Assert.Equal(1, Logged("ad_fs_shown"));

            // A rewarded video just before an interstitial blocks it, even with enough new plays.
            // After 30 more seconds, the interstitial shows again.
            Ads.ShowRewardedVideo("shop", state => { });
            statistics.PlayCount += games;
            Run("wait 0.1");
            show();
            Assert.Equal(1, Count("[ads] interstitial shown"));
            Run("wait 30");
            show();
            Assert.Equal(2, Count("[ads] interstitial shown"));
        }

        [Fact]
        public void FailedInterstitialLoadIsTriedThreeTimesThenLoggedAndALoadThatLandsInPlayIsShownLater()
        {
            Start();
            int failures = 0;
            Action<IronSourceError> failed = e => failures++;
            IronSourceEvents.onInterstitialAdLoadFailedEvent += failed;
            try
            {
                // With no interstitials available, the load is tried three times within 4 seconds
                // and the failure is logged once. Two more seconds bring no fourth try.
                IronSource.Agent.InterstitialsAvailable = false;
                Run("wait 4");
                Assert.Equal(3, failures);
                Assert.Equal(1, Logged("ad_fs_load_failed"));
                Run("wait 2");
                Assert.Equal(3, failures);

                IronSource.Agent.InterstitialsAvailable = true;
                // The loads now succeed. An ad loaded while play is running is held and only shown
                // after Pause.
                Singleton<Statistics>.Instance.PlayCount += Singleton<Config>.Instance.GamesForInterstitial;
                Run("wait 30");
                Gameplay.Instance.Play();
                Ads.ShowInterstitial();
                Run("wait 0.1");
                Assert.Equal(0, Count("[ads] interstitial shown"));
                Gameplay.Instance.Pause();
                Ads.ShowInterstitial();
                Run("wait 0.1");
                Assert.Equal(1, Count("[ads] interstitial shown"));
            }
            finally
            {
                IronSourceEvents.onInterstitialAdLoadFailedEvent -= failed;
            }
        }

        [Fact]
        public void RewardedVideoAnswersNotReadyFallsBackToInterstitialAndClosesASecondRequest()
        {
            Start();
            var states = new List<RewardedVideoState>();
            // With neither ad type available, the caller gets NotReady at once and the player is
            // shown an Android toast.
            IronSource.Agent.RewardedVideosAvailable = false;
            IronSource.Agent.InterstitialsAvailable = false;
            Ads.ShowRewardedVideo("shop", states.Add);
            Assert.Equal(new[] { RewardedVideoState.NotReady }, states);
            Assert.Equal(1, Logged("ad_rw_not_available"));
            Assert.Contains(Printed.Split('\n'), l => l.StartsWith("[android]") && l.Contains("\"Video ads are not available. Please try again later\""));
            var lines = Printed.Split('\n').ToList();
            // The runOnUiThread line must be printed and come before the makeText line.
            Assert.InRange(lines.FindIndex(l => l.Contains(".runOnUiThread(")), 0, lines.FindIndex(l => l.Contains(".makeText(")) - 1);

            IronSource.Agent.InterstitialsAvailable = true;
            // The 3-second wait lets an interstitial load. The rewarded request then falls back to
            // it, and the caller gets Watched with the place logged.
            Run("wait 3");
            Ads.ShowRewardedVideo("shop", states.Add);
            Run("wait 0.1");
            Assert.Equal(1, Count("[ads] interstitial shown"));
            Assert.Equal(RewardedVideoState.Watched, states.Last());
            Assert.Contains("fs_as_rw_watched place=shop", FirebaseAnalytics.Events);

            IronSource.Agent.RewardedVideosAvailable = true;
            // A second request while the first is pending gets Closed at once. The first still
            // finishes as Watched, and only one watch is printed.
            Ads.ShowRewardedVideo("shop", states.Add);
            Ads.ShowRewardedVideo("revive", states.Add);
            Assert.Equal(RewardedVideoState.Closed, states.Last());
            Run("wait 0.1");
            Assert.Equal(new[] { RewardedVideoState.NotReady, RewardedVideoState.Watched, RewardedVideoState.Closed, RewardedVideoState.Watched }, states);
            Assert.Equal(1, Count("[ads] rewarded video watched"));
        }

        [Fact]
        public void NoAdsPurchasePaidByTheStoreMakesTheProfileVipAndHidesTheOffer()
        {
            Start();
            WinLevel1();
            Assert.Contains("NoAds", Screen);
            // An empty PurchaseEventArgs is enough here to grant VIP status and remove the NoAds
            // offer.
            Singleton<IAP>.Instance.ProcessPurchase(new PurchaseEventArgs());
            Run("wait 0.1");
            Assert.True(Profile.VIP);
            Assert.DoesNotContain("NoAds", Screen);
        }

        [Fact]
        public void EventsLoggedBeforeServicesAreReadyAreSentInOrderOnceTheyAre()
        {
            Start();
            // Clearing both readiness flags makes LogEvent hold events instead of sending them.
            SetStatic(typeof(GameManager), "FirebaseOK", false);
            SetStatic(typeof(FB), "IsInitialized", false);
            FirebaseAnalytics.Events.Clear();
            FB.Events.Clear();
            var analytics = Singleton<Analytics>.Instance;
            analytics.LogEvent("first");
            analytics.LogEvent("second", "place", "shop");
            analytics.LogEvent("third");
            Run("wait 0.1");
            Assert.Empty(FirebaseAnalytics.Events);
            Assert.Empty(FB.Events);

            // Once both services are ready, queued events go out in order within 0.02 seconds. FB
            // events get "sum=1" before their parameters.
            FB.Init();
            SetStatic(typeof(GameManager), "FirebaseOK", true);
            Run("wait 0.02");
            Assert.Equal(new[] { "first", "second place=shop", "third" }, FirebaseAnalytics.Events);
            Assert.Equal(new[] { "first sum=1", "second sum=1 place=shop", "third sum=1" }, FB.Events);
        }
    }
}
