/*
 * Checks the rules behind play: how LevelGenerator picks, scales and copies patterns, and how an
 * obstacle group moves through its speed periods. It also checks when an obstacle counts as hit,
 * what Profile saves and restores, how back presses travel between scenes, and that turned-off
 * preferences silence output. Some tests put in their own data, such as a remote config string or
 * a pattern list set by reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Brasanix;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class RulesTests : GameTest
    {
        /// <summary>
        /// Writes a non-public instance field by name; GetField gives null for a wrong name, so the
        /// call then throws NullReferenceException.
        /// </summary>
        static void SetField(object target, string name, object value)
        {
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        /// <summary>
        /// One obstacle of the given size per pattern, so the size shows which pattern a floor
        /// received.
        /// </summary>
        static PatternData Pattern(int minLevel, int[] floors, float size, float speedScale = 1)
        {
            return new PatternData { minLevel = minLevel, availableFloors = floors, speedScale = speedScale, obstacleLayers = new[] { new ObstacleLayers { obstacles = new[] { new ObstacleData { size = size } } } } };
        }

        [Fact]
        public void LevelGeneratorBuildsFixedFirstLevelThenCountsScalesAndFiltersCopies()
        {
            Start(remoteConfig: "{\"max_towers_in_level\": 6}");
            var first = LevelGenerator.NewLevel();
            var fixedLevel = Resources.Load<LevelData>("Levels/Level1");
            Assert.Equal(new[] { 3, 3 }, first.subLevels.Select(s => s.layers.Length));
            // Level 1 is not generated: its layers match the Levels/Level1 asset exactly, compared
            // through their JSON.
            Assert.Equal(fixedLevel.subLevels.SelectMany(s => s.layers).Select(JsonUtility.ToJson), first.subLevels.SelectMany(s => s.layers).Select(JsonUtility.ToJson));

            // Tower i gets layerCounts[i] layers: the first two have 3, the next two 4 and the
            // last two 5.
            int[] layerCounts = { 3, 3, 4, 4, 5, 5 };
            var towers = new HashSet<int>();
            var list = Singleton<AssetManager>.Instance.LayerList.layerList;
            for (int level = 2; level <= 60; level++)
            {
                Profile.Level = level;
                for (int draw = 0; draw < 5; draw++)
                {
                    var data = LevelGenerator.NewLevel();
                    // Levels 2 to 4 have exactly as many towers as their number. Later levels vary
                    // between draws, and with max_towers_in_level at 6 every count from 2 to 6
                    // must appear.
                    if (level <= 4)
                        Assert.Equal(level, data.subLevels.Length);
                    else
                        towers.Add(data.subLevels.Length);
                    Assert.Equal(layerCounts.Take(data.subLevels.Length), data.subLevels.Select(s => s.layers.Length));
                    foreach (var tower in data.subLevels)
                        for (int floor = 0; floor < tower.layers.Length; floor++)
                        {
                            var p = tower.layers[floor];
                            // Patterns are judged against level - 1. Past their minLevel, speed
                            // grows 0.02 and portion 0.005 per level, with speed capped at 2.
                            // Level 11 with minLevel 0 gives past 10, speed 1.2 and portion 1.05,
                            // and speed reaches 2 at past 50. The speed's sign may vary, so only
                            // its size is checked.
                            int past = Math.Max(0, level - 1 - p.minLevel);
                            Assert.True(p.minLevel <= level - 1 && (p.maxLevel == 0 || p.maxLevel >= level - 1), $"level {level}: minLevel {p.minLevel} maxLevel {p.maxLevel}");
                            Assert.True(p.availableFloors.Length == 0 || p.availableFloors.Contains(floor), $"floor {floor}");
                            Assert.Equal(Math.Min(1 + 0.02f * past, 2), Math.Abs(p.speedScale), 4);
                            Assert.Equal(1 + 0.005f * past, p.portionScale, 4);
                            // Each placed pattern is a copy, and the originals in the list keep
                            // both scales at 1.
                            Assert.DoesNotContain(p, list);
                        }
                }
            }
            Assert.Equal(new[] { 2, 3, 4, 5, 6 }, towers.OrderBy(n => n));
            Assert.All(list, p => Assert.True(p.speedScale == 1 && p.portionScale == 1));
        }

        [Fact]
        public void LevelGeneratorFillsAFloorThatNothingFitsWithTheFirstPattern()
        {
            Start();
            var layerList = new GameObject("Patterns").AddComponent<LayerList>();
            // The first pattern needs level 100 and the second fits floor 0 only. At level 2,
            // floors 1 and 2 fit nothing and fall back to the first pattern's size 11.
            layerList.layerList = new List<PatternData> { Pattern(100, new int[0], 11, 3), Pattern(0, new[] { 0 }, 22) };
            SetField(Singleton<AssetManager>.Instance, "layerList", layerList);
            Profile.Level = 2;
            var data = LevelGenerator.NewLevel();
            foreach (var tower in data.subLevels)
            {
                Assert.Equal(new float[] { 22, 11, 11 }, tower.layers.Select(p => p.obstacleLayers[0].obstacles[0].size));
                // Floor 0 has past = 2 - 1 - 0 = 1, so speed 1.02. The fallback copies carry speed
                // 1, while the listed pattern keeps its 3.
                Assert.Equal(new[] { 1.02, 1, 1 }, tower.layers.Select(p => Math.Round(Math.Abs(p.speedScale), 4)));
                Assert.DoesNotContain(layerList.layerList[0], tower.layers);
            }
            Assert.Equal(3, layerList.layerList[0].speedScale);
        }

        [Fact]
        public void ObstacleGroupTurnsThroughItsPeriodsBlendingSpeedAndObstacleHitFollowsTheWorld()
        {
            Start();
            var group = Singleton<AssetManager>.Instance.NewObstacleGroup();
            var periods = new[] { new PeriodData { duration = 1, transition = 0.5f, speed = 60 }, new PeriodData { duration = 1, transition = 0.5f, speed = -120 } };
            group.Init(new ObstacleLayers { periods = periods }, 2, 2.2f, 0.8f);
            int calls = 0;
            // Runs UpdateRotate until call updates have been made and returns only the last step
            // in degrees per second, counting 60 updates a second; call 30 is half a second in.
            Func<int, float> stepTo = call =>
            {
                float before = 0;
                for (; calls < call; calls++)
                {
                    before = group.angle;
                    group.UpdateRotate();
                }
                return (group.angle - before) * 60;
            };
            Assert.Equal(60, stepTo(30), 2);
            // Calls 75 and 165 fall inside the 0.5 s transitions, where a halfway blend of 60 and
            // -120 would be -30, inside the -80..20 window. By call 220 the group has cycled back
            // to 60.
            Assert.InRange(stepTo(75), -80, 20);
            Assert.Equal(-120, stepTo(120), 2);
            Assert.InRange(stepTo(165), -80, 20);
            Assert.Equal(60, stepTo(220), 2);
            Assert.Equal(MathUtils.Clamp360(group.angle), group.transform.localEulerAngles.y, 2);

            var holder = new GameObject("Holder");
            var obstacle = Singleton<AssetManager>.Instance.NewObstacle();
            obstacle.Init(30, 0, 2, 2.2f, 0.8f);
            obstacle.transform.SetParent(holder.transform, false);
            // Only the parent turns, yet Hit changes: true at yaw 0 and 350, false at 20 and 180,
            // so Hit follows the world rotation.
            Assert.True(obstacle.Hit);
            holder.transform.localEulerAngles = new Vector3(0, 180, 0);
            Assert.False(obstacle.Hit);
            holder.transform.localEulerAngles = new Vector3(0, 350, 0);
            Assert.True(obstacle.Hit);
            holder.transform.localEulerAngles = new Vector3(0, 20, 0);
            Assert.False(obstacle.Hit);
        }

        [Fact]
        public void ProfileStartsFreshFromAMissingOrDamagedSaveAndSavesOnlyWhenAsked()
        {
            Start();
            string first = Singleton<ShopManager>.Instance.GunSkins[0].id;
            Action assertFresh = () =>
            {
                Assert.Equal(1, Profile.Level);
                Assert.Equal(0, Profile.CoinAmount);
                Assert.Equal(first, Profile.GunSkinName);
                Assert.True(Profile.GunSkinOwned(first));
                Assert.Equal(1, Profile.GunSkinAmount);
            };
            assertFresh();

            Profile.Coin = 5;
            Run("wait 0.1");
            Start(freshData: false);
            // Setting Coin alone is lost on restart. After UpdateCoinAmount the 7 survives, and
            // after AddGunSkin the pending 9 survives too.
            Assert.Equal(0, Profile.CoinAmount);
            Profile.Coin = 7;
            Profile.UpdateCoinAmount();
            Run("wait 0.1");
            Start(freshData: false);
            Assert.Equal(7, Profile.CoinAmount);
            Profile.Coin = 9;
            Profile.AddGunSkin("gun_teal");
            Run("wait 0.1");
            Start(freshData: false);
            Assert.Equal(9, Profile.CoinAmount);
            Assert.True(Profile.GunSkinOwned("gun_teal"));

            Profile.Score = 50;
            // UpdateHighscore is true only for a strictly higher score: 50 first, not 50 again or
            // 40, then 51.
            Assert.True(Profile.UpdateHighscore());
            Profile.Score = 50;
            Assert.False(Profile.UpdateHighscore());
            Profile.Score = 40;
            Assert.False(Profile.UpdateHighscore());
            Assert.Equal(50, Profile.HighScore);
            Profile.Score = 51;
            Assert.True(Profile.UpdateHighscore());
            Assert.Equal(51, Profile.HighScore);

            Profile.GunSkinName = "gun_gone";
            Run("wait 0.1");
            Start(freshData: false);
            Assert.Equal(first, Profile.GunSkinName);

            Profile.Level = 3;
            Run("wait 0.1");
            File.WriteAllText(Path.Combine(dataDir, "save.dat"), "not a save");
            // A save file that does not parse gives a fresh profile, with level 3 gone and the
            // high score back to 0.
            Start(freshData: false);
            assertFresh();
            Assert.Equal(0, Profile.HighScore);
        }

        [Fact]
        public void SceneManagerReactivatesKeptScenesAndSendsBackToTheTopPopup()
        {
            Start();
            var home = UnityEngine.Object.FindObjectOfType<UIHome>();
            // Holding at home starts play and hides Home. Back brings back the same UIHome object
            // rather than a new one.
            Run("hold 0.1", "release", "wait 0.5");
            Assert.False(IsOpen("Home"));
            Run("back");
            Assert.True(IsOpen("Home"));
            Assert.Same(home, UnityEngine.Object.FindObjectOfType<UIHome>());

            Run("back", "wait 0.6");
            Singleton<Brasanix.SceneManager>.Instance.OpenScene(SceneID.Shop, null, SceneOpenType.Additive);
            Run("wait 0.5", "back", "wait 0.6");
            // Back at home opens Exit and Shop opens above it, yet the next back closes Exit while
            // Shop stays open.
            Assert.False(IsOpen("Exit"));
            Assert.True(IsOpen("Shop"));
        }

        [Fact]
        public void PreferencesOffSilenceSoundsAndVibration()
        {
            Start();
            Singleton<Preference>.Instance.SfxOn = false;
            Singleton<Preference>.Instance.VibrationOn = false;
            int from = Printed.Length;
            FillLayer();
            WaitForObstacle();
            Run("hold 0.1", "release", "wait 1.1");
            Assert.True(IsOpen("Revive"));
            Assert.DoesNotContain("[sound]", Printed.Substring(from));
            Assert.DoesNotContain("[vibrate]", Printed.Substring(from));
        }
    }
}
