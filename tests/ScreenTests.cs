/*
 * Drives the game's screens end to end: Revive after a loss, Complete and its offers after a win,
 * and the Shop, Rate and Exit popups. It also covers restoring saved data on a new Start, remote
 * config and the tuning panel. Lose brings play to Revive, presses and waits go through Run, and
 * Events is FirebaseAnalytics.Events through the static using.
 */
using System.IO;
using System.Linq;
using Brasanix;
using UnityEngine;
using Xunit;
using static Firebase.Analytics.FirebaseAnalytics;

namespace Tests
{
    public class ScreenTests : GameTest
    {
        // Part-fills the first layer of level 1, then fires into an obstacle; Revive is open after.
        void Lose()
        {
            // Holding 0.3 s first leaves some fill, so Continue can be shown to keep it.
            Run("hold 0.3", "release");
            WaitForObstacle();
            Run("hold 0.1", "release", "wait 1.1");
        }

        [Fact]
        public void ReviveContinuesAfterAWatchedAdElseSkipAndCountdownReload()
        {
            Start();
            Lose();
            var play = Gameplay.Instance;
            var layer = Level.CurrentSubLevel.CurrentLayer;
            float fill = layer.Donut.Angle;
            Assert.True(IsOpen("Revive") && fill > 0);
            Run("press Continue", "wait 1");
            Assert.False(IsOpen("Revive"));
            Assert.Contains("level_1_continue", Events);
            // Continue resumes the same layer with its fill unchanged. After waiting until no
            // obstacle is over the beam, a hold adds to that fill.
            Assert.Same(layer, Level.CurrentSubLevel.CurrentLayer);
            Assert.Equal(fill, layer.Donut.Angle);
            WaitForObstacle(false);
            Run("hold 0.1", "release");
            Assert.True(layer.Donut.Angle > fill);

            Lose();
            // Skip rebuilds gameplay as a new Gameplay, with the layer's fill back to 0.
            Run("press Skip", "wait 2");
            Assert.NotSame(play, Gameplay.Instance);
            Assert.False(IsOpen("Revive"));
            Assert.Contains("layer 1 of 3, fill 0", Screen);

            play = Gameplay.Instance;
            Lose();
            // With no press, Revive still shows 4.5 s after Lose returns, and 2 s later it has
            // closed and gameplay has been rebuilt.
            Run("wait 4.5");
            Assert.True(IsOpen("Revive"));
            Run("wait 2");
            Assert.False(IsOpen("Revive"));
            Assert.NotSame(play, Gameplay.Instance);
        }

        [Fact]
        public void CompleteOffersNoAdsUnpaidAndNextShowsAnInterstitialAndLoadsLevel2()
        {
            Start();
            WinLevel1();
            // With fewer coins than a gun costs, Complete offers NoAds but neither Unlock nor
            // WatchReward. Pressing NoAds only asks the store, so VIP stays false and the offer
            // remains.
            Assert.True(Profile.CoinAmount < Singleton<Config>.Instance.GunPrice);
            Assert.Contains("NoAds", Screen);
            Assert.DoesNotContain("Unlock", Screen);
            Assert.DoesNotContain("WatchReward", Screen);
            Assert.Contains("[store] purchase", Run("press NoAds", "wait 1"));
            Assert.False(Profile.VIP);
            Assert.Contains("NoAds", Screen);

            Assert.Contains("[ads] interstitial shown", Run("wait 60", "press Next", "wait 2"));
            Assert.False(IsOpen("Complete"));
            Assert.Contains("level 2, tower 1 of 2", Screen);
            Assert.Equal(2, Level.SubLevelCount);
        }

        [Fact]
        public void CompleteRewardsAWatchedVideoForAVipPlayer()
        {
            Start();
            // A VIP player is offered no NoAds, and a watched reward video adds AdReward coins.
            Profile.VIP = true;
            WinLevel1();
            int coins = Profile.CoinAmount;
            Assert.DoesNotContain("NoAds", Screen);
            Run("press WatchReward", "wait 1");
            Assert.Equal(coins + Singleton<Config>.Instance.AdReward, Profile.CoinAmount);
        }

        [Fact]
        public void ShopFromTheUnlockOfferUnlocksSelectsRewardsAndCloses()
        {
            Start();
            var price = Singleton<Config>.Instance.GunPrice;
            // Starting with the gun price in coins lets the player pay after the win, so Complete
            // offers Unlock instead of NoAds.
            Profile.CoinAmount = price;
            WinLevel1();
            Assert.DoesNotContain("NoAds", Screen);
            Run("press Unlock", "wait 1");
            Assert.True(IsOpen("Shop") && !IsOpen("Complete"));
            Assert.Equal(new[] { "Selected1" }, Object.FindObjectsOfType<UnityEngine.UI.Image>().Select(i => i.name).Where(n => n.StartsWith("Selected")));

            int coins = Profile.CoinAmount;
            Run("press UnlockRandom", "wait 2");
            // UnlockRandom charges the price once and equips an owned skin other than gun_amber.
            // The gun's Core shows that skin as its first child, named as Unity names an
            // instantiated copy.
            var skin = Profile.GunSkinName;
            Assert.Equal(coins - price, Profile.CoinAmount);
            Assert.NotEqual("gun_amber", skin);
            Assert.True(Profile.GunSkinOwned(skin));
            Assert.False(IsOpen("Shop"));
            Assert.Equal(skin + "(Clone)", Gameplay.Instance.Gun.transform.Find("Core").GetChild(0).name);

            Singleton<Brasanix.SceneManager>.Instance.OpenScene(SceneID.Shop, null, SceneOpenType.Additive);
            // Select1 equips gun_amber and closes the shop. On the next visit a watched ad adds
            // AdReward, and back also closes the shop.
            Run("wait 1", "press Select1", "wait 1");
            Assert.Equal("gun_amber", Profile.GunSkinName);
            Assert.False(IsOpen("Shop"));

            Singleton<Brasanix.SceneManager>.Instance.OpenScene(SceneID.Shop, null, SceneOpenType.Additive);
            coins = Profile.CoinAmount;
            Run("wait 1", "press WatchAd", "wait 1");
            Assert.Equal(coins + Singleton<Config>.Instance.AdReward, Profile.CoinAmount);
            Run("back", "wait 2");
            Assert.False(IsOpen("Shop"));
        }

        [Fact]
        public void RatePopupOpensOnceAndOnlyHighRatingsOpenTheStore()
        {
            Start();
            Singleton<Statistics>.Instance.PlayCount = 4;
            WinLevel1();
            // With PlayCount set to 4 before the win, Rate opens together with Complete.
            Assert.True(IsOpen("Rate") && IsOpen("Complete"));
            Run("press Star3");
            var stars = Enumerable.Range(1, 5).Select(i => Named<UnityEngine.UI.Image>("Star" + i).color).ToArray();
            // Star3 leaves stars 1 to 3 coloured and grays 4 and 5.
            Assert.Equal(new[] { false, false, false, true, true }, stars.Select(c => c.Equals(Color.gray)));
            Run("press Star4", "press Rate");
            Assert.Contains("Thanks", Screen);
            // Rating 4 thanks the player, logs rate_4 and opens one URL; the popup closes 1.5 s
            // later.
            Assert.Contains("rate_4", Events);
            Assert.Single(Engine.OpenedUrls);
            Run("wait 1.5");
            Assert.False(IsOpen("Rate"));

            Profile.Level = 1;
            Run("press Next", "wait 2");
            WinLevel1();
            // The next win of level 1 shows Complete without Rate. A rating of 3 given later logs
            // rate_3 but opens no second URL.
            Assert.True(IsOpen("Complete") && !IsOpen("Rate"));

            Singleton<Brasanix.SceneManager>.Instance.OpenScene(SceneID.Rate, null, SceneOpenType.Popup);
            Run("wait 1", "press Star3", "press Rate", "wait 1.5");
            Assert.Contains("rate_3", Events);
            Assert.Single(Engine.OpenedUrls);
            Assert.False(IsOpen("Rate"));
        }

        [Fact]
        public void ExitPopupOpensOnBackAtHomeClosesOnBackAndQuitsOnExit()
        {
            Start();
            Assert.True(IsOpen("Home"));
            Run("back", "wait 1");
            Assert.True(IsOpen("Exit"));
            Run("press Back", "wait 1");
            Assert.False(IsOpen("Exit"));
            Assert.False(Engine.QuitRequested);
            // Exit's Back button closes it without quitting, while its Exit button requests quit
            // and prints [quit].
            Assert.Contains("[quit]", Run("back", "wait 1", "press Exit"));
            Assert.True(Engine.QuitRequested);
        }

        [Fact]
        public void ANewStartRestoresProfilePreferencesAndStatistics()
        {
            Start();
            Singleton<Preference>.Instance.SfxOn = false;
            Singleton<Preference>.Instance.VibrationOn = false;
            Profile.CoinAmount = 50;
            Profile.AddGunSkin("gun_teal");
            Profile.GunSkinName = "gun_teal";
            WinLevel1();
            var saved = (Profile.Level, Profile.CoinAmount, Profile.HighScore);
            Assert.True(saved.Level == 2 && saved.HighScore > 0);
            // The skin choice still survives the restart, although the save file text has no
            // gunSkin.
            Assert.DoesNotContain("gunSkin", File.ReadAllText(Path.Combine(dataDir, "save.dat")));

            Start(freshData: false);
            Assert.Equal(saved, (Profile.Level, Profile.CoinAmount, Profile.HighScore));
            Assert.True(Profile.GunSkinOwned("gun_teal") && Profile.GunSkinName == "gun_teal");
            Assert.False(Singleton<Preference>.Instance.SfxOn || Singleton<Preference>.Instance.VibrationOn);
            Assert.Equal(1, Singleton<Statistics>.Instance.PlayCount);
        }

        [Fact]
        public void RemoteConfigReplacesTheDefaultsAfterTheFetch()
        {
            Start();
            // The second Start keeps the data and applies the fetched value. Revive then counts
            // down from 9 and is still open after 6 s.
            Start(freshData: false, remoteConfig: "{\"continue_count_down_time\": 9}");
            Assert.Equal(9, Singleton<Config>.Instance.ContinueCountDownTime);
            Lose();
            Assert.Equal("9", Named<UnityEngine.UI.Text>("CountDown").text);
            Run("wait 6");
            Assert.True(IsOpen("Revive"));
        }

        [Fact]
        public void TuningSliderSetsTheObstacleSpeedAndSaveKeepsIt()
        {
            Start(tuning: true);
            Run("press Tuning");
            Assert.Contains("Save", Screen);
            var group = Object.FindObjectOfType<ObstacleGroup>();
            float Turn()
            {
                float a = group.angle;
                Engine.RunFrames(1);
                // Degrees turned in one frame, with +720 and % 360 keeping it positive: 350 to 2
                // gives (2 - 350 + 720) % 360 = 12.
                return (group.angle - a + 720) % 360;
            }
            float before = Turn();
            Run("slide RotationSpeed 90");
            Assert.Equal(90, Singleton<Config>.Instance.ObstacleSpeed);
            // The slider writes Config.ObstacleSpeed directly and the group turns more than twice
            // as far per frame. Save keeps 90 across a tuning restart.
            Assert.True(Turn() > 2 * before);
            Run("press Save");
            Start(tuning: true, freshData: false);
            Assert.Equal(90, Singleton<Config>.Instance.ObstacleSpeed);
        }
    }
}
