/*
 * Checks that a fresh start opens the Gameplay, GlobalUI and Home scenes, shows level 1 at its
 * first tower and layer, and sends the three start events to both analytics services.
 */
using Xunit;

namespace Tests
{
    public class StartTests : GameTest
    {
        [Fact]
        public void FirstSceneOpensPlayAndLogsTheStartOnceServicesAreReady()
        {
            Start();
            Assert.True(IsOpen("Gameplay") && IsOpen("GlobalUI") && IsOpen("Home"));
            Assert.Contains("level 1, tower 1 of 2, layer 1 of 3, fill 0, obstacle over beam: no, score 0", Screen);
            foreach (var e in new[] { "level_1_start", "tower_1_0_start", "layer_1_0_0_start" })
            {
                Assert.Contains(e, Firebase.Analytics.FirebaseAnalytics.Events);
                Assert.Contains(e, Facebook.Unity.FB.Events);
            }
        }
    }
}
