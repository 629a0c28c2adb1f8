/*
 * Plays level 1 through Run commands and checks filling a layer, collecting bonus-layer coins,
 * finishing a tower, winning, losing to an obstacle and restarting. Assertions read the Screen
 * text, printed sound lines, Profile values and scene objects.
 */
using Brasanix;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class PlayTests : GameTest
    {
        /// <summary>
        /// Splitting on the coin sound line gives one more piece than there are coins: two lines
        /// give three pieces, so 2.
        /// </summary>
        static int Coins(string printed) => printed.Split("[sound] coin\n").Length - 1;

        static string CoinText => Named<Text>("Coins").text;

        [Fact]
        public void HoldingFillsTheLayerScoresPerTenDegreesAndDropsTheNextLayer()
        {
            Start();
            Run("hold 0.5");
            float angle = Level.CurrentSubLevel.CurrentLayer.Donut.Angle;
            Assert.InRange(angle, 100, 300);
            // Each 10 degrees of fill scores a point, so 250 degrees shows "score 25,". The comma
            // stops 25 from matching 250.
            Assert.Contains($"score {(int)(angle / 10)},", Screen);
            // The beam mesh runs from -1 to 1 along z: the beam reaches from the gun to the ring's inner radius.
            var gun = Gameplay.Instance.Gun.transform;
            var ray = gun.Find("Ray");
            Assert.Equal(0, ray.localPosition.z - ray.localScale.z, 4);
            Assert.Equal(-gun.localPosition.z - Level.CurrentSubLevel.CurrentLayer.InnerRadius, ray.localPosition.z + ray.localScale.z, 4);
            var mesh = Level.CurrentSubLevel.CurrentLayer.Donut.GetComponent<UnityEngine.MeshFilter>().sharedMesh;
            var printed = Run("hold 0.6", "release", "wait 1");
            // A destroyed UnityEngine.Object compares equal to null while the reference is still
            // held, which is what this check relies on.
            Assert.True(mesh == null, "the fill's earlier mesh is destroyed");
            Assert.Contains("[sound] layer_complete", printed);
            // A full 360-degree layer scores 36, and the fill starts again at 0 on layer 2.
            Assert.Contains("layer 2 of 3, fill 0, obstacle over beam: no, score 36,", Screen);
        }

        [Fact]
        public void FillingTheTopLayerCollectsItsCoinsAsTheFillPassesThem()
        {
            Start();
            FillLayer();
            FillLayer();
            Assert.True(Level.CurrentSubLevel.CurrentLayer.IsBonus);
            int coins = Coins(Run("hold 0.5"));
            // Half a second of holding on the bonus layer picks up some coins but not all. The
            // rest arrive as the fill completes, and the Coins label follows Profile.CoinAmount.
            Assert.InRange(coins, 1, Singleton<Config>.Instance.BonusCoinNumber - 1);
            Assert.Equal(coins, Profile.CoinAmount);
            Assert.Equal(coins.ToString(), CoinText);
            coins += Coins(Run("hold 0.6", "release"));
            Assert.Equal(Singleton<Config>.Instance.BonusCoinNumber, coins);
            Assert.Equal(coins, Profile.CoinAmount);
            Assert.Equal(coins.ToString(), CoinText);
        }

        [Fact]
        public void FinishingATowerBuildsTheNextAndAdvancesTheProgressDot()
        {
            Start();
            var row = Gameplay.Instance.LevelProgressUI.transform.Find("Row");
            // Child 2 of the row holds the second tower's dot, inactive until the first tower is
            // done.
            var secondDot = row.GetChild(2).Find("Dot").gameObject;
            var oldTower = Level.CurrentSubLevel;
            var background = UnityEngine.Object.FindObjectOfType<GradientBackground>().transform.Find("GradientBackgroundObject").GetComponent<UnityEngine.MeshFilter>();
            var mesh = background.sharedMesh;
            Assert.False(secondDot.activeSelf);
            FinishTower();
            Assert.True(mesh == null && background.sharedMesh != null, "the background's faded-from meshes are destroyed");
            Assert.False(oldTower.gameObject.activeSelf);
            Assert.NotSame(oldTower, Level.CurrentSubLevel);
            Assert.Contains("level 1, tower 2 of 2, layer 1 of 3, fill 0,", Screen);
            Assert.True(secondDot.activeSelf);
        }

        [Fact]
        public void WinningRaisesAndSavesTheLevelAndOpensCompleteWithOneOffer()
        {
            Start();
            WinLevel1();
            Assert.Equal(2, Profile.Level);
            Assert.Equal(1, Singleton<Statistics>.Instance.PlayCount);
            Assert.Contains("level_1_complete", Firebase.Analytics.FirebaseAnalytics.Events);
            Assert.DoesNotContain("level_2_complete", Firebase.Analytics.FirebaseAnalytics.Events);
            // 216 is two towers of three layers at 36 points each, and also the best score on a
            // fresh profile.
            Assert.Contains("LEVEL 2 | 216 | BEST: 216\nbuttons: Restart, Next, NoAds\n", Screen);
        }

        [Fact]
        public void HoldingWithAnObstacleOverTheBeamLosesAndOffersReviveASecondLater()
        {
            Start();
            FillLayer();
            WaitForObstacle();
            Assert.Contains("obstacle over beam: yes, score 36,", Screen);
            // The hit prints its vibration and sound at once, but Revive opens only between 0.8
            // and 1.0 s later. The score resets while the best keeps 36.
            var printed = Run("hold 0.1", "release", "wait 0.8");
            Assert.Contains("[vibrate]", printed);
            Assert.Contains("[sound] broken", printed);
            Assert.False(IsOpen("Revive"));
            Run("wait 0.2");
            Assert.True(IsOpen("Revive"));
            Assert.Equal(0, Profile.Score);
            Assert.Equal(36, Profile.HighScore);
        }

        [Fact]
        public void RestartRebuildsTheGameplaySceneAtTheLevelStart()
        {
            Start();
            FillLayer();
            Run("hold 0.3", "release");
            var old = Gameplay.Instance;
            Run("press Restart", "wait 1");
            // Assert.False on the old Gameplay uses UnityEngine.Object's bool conversion, which is
            // false once the object is destroyed.
            Assert.False(old);
            Assert.NotSame(old, Gameplay.Instance);
            Assert.Contains("level 1, tower 1 of 2, layer 1 of 3, fill 0,", Screen);
        }
    }
}
