/*
 * Checks single parts of the game, one test each: scene names, angle wrapping, arc-cylinder
 * meshes, repeated game-state entry, slider setup, popup timing, gun decorations, unsubscribing
 * during an event, and vibration. Each test calls Start first. It then drives the game through
 * singletons and components or through Run commands such as hold, release, back and wait. Finally
 * it checks printed lines, open scenes or component state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brasanix;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class PartsTests : GameTest
    {
        /// <summary>
        /// Instantiates a copy of the prefab loaded from Resources under id and returns component T
        /// from its root, so id must name a prefab that carries T.
        /// </summary>
        static T Skin<T>(string id) where T : Component
        {
            return UnityEngine.Object.Instantiate(Resources.Load<GameObject>(id)).GetComponent<T>();
        }

        static Color ColorOf(Component c, string path)
        {
            return c.transform.Find(path).GetComponent<MeshRenderer>().material.color;
        }

        /// <summary>
        /// Sums the absolute differences of the three axes and accepts under 1e-4, so float
        /// rounding in generated vertices and normals still counts as equal.
        /// </summary>
        static bool Same(Vector3 a, Vector3 b)
        {
            return Math.Abs(a.x - b.x) + Math.Abs(a.y - b.y) + Math.Abs(a.z - b.z) < 1e-4f;
        }

        [Fact]
        public void SceneNamesMapOnlyTheScenesInRange()
        {
            Start();
            // 0 and 9 lie on either side of the mapped ids and give InvalidScene, while 2 and 8
            // map to names.
            Assert.Equal("InvalidScene", SceneNames.GetSceneName((SceneID)0));
            Assert.Equal("InvalidScene", SceneNames.GetSceneName((SceneID)9));
            Assert.Equal("Home", SceneNames.GetSceneName((SceneID)2));
            Assert.Equal("GlobalUI", SceneNames.GetSceneName((SceneID)8));
        }

        [Fact]
        public void Clamp360WrapsAnglesIntoOneTurn()
        {
            Start();
            // Wraps into [0, 360] and keeps 360 itself: -30 gives 330, 370 gives 10, 725 = 2·360 +
            // 5 gives 5, and -725 gives 355.
            Assert.Equal(new[] { 330f, 10f, 360f, 0f, 5f, 355f }, new[] { -30f, 370f, 360f, 0f, 725f, -725f }.Select(MathUtils.Clamp360));
        }

        [Fact]
        public void ArcCylindersHaveTheirCountsAndAFullRingCloses()
        {
            Start();
            var quarter = Geometry.ArcCylinder(0, 90, 1, 2, 0.8f);
            // The counts fit one column every 5 degrees. A 90-degree sweep has 18 segments and 19
            // columns of 8 vertices, 8 more for the caps, and 18·8 + 4 triangles. A full turn has
            // 73 columns and 72·8 + 4 = 580 triangles, so even the ring keeps its caps.
            Assert.Equal(19 * 8 + 8, quarter.vertices.Length);
            Assert.Equal((18 * 8 + 4) * 3, quarter.triangles.Length);
            var ring = Geometry.ArcCylinder(0, 360, 1, 2, 0.8f);
            Assert.Equal(73 * 8 + 8, ring.vertices.Length);
            Assert.Equal(580 * 3, ring.triangles.Length);
            Assert.True(Same(ring.vertices[0], ring.vertices[72]));
            Assert.True(Same(ring.vertices[73 * 4], ring.vertices[73 * 5 - 1]));
            // The quarter sweeps from -z to +x; its end caps face back and forward along the sweep.
            Assert.True(Same(new Vector3(-1, 0, 0), quarter.normals[19 * 8]));
            Assert.True(Same(new Vector3(0, 0, 1), quarter.normals[19 * 8 + 4]));

            var slice = Geometry.ArcCylinder(0, 90, 2, 1);
            // Without the fifth argument each column has 4 vertices, with 10 more besides, and
            // each segment 4 triangles plus 4 in all. In the pie, vertices 1 and 73 meet at the
            // seam.
            Assert.Equal(19 * 4 + 10, slice.vertices.Length);
            Assert.Equal((18 * 4 + 4) * 3, slice.triangles.Length);
            var pie = Geometry.ArcCylinder(0, 360, 2, 1);
            Assert.Equal(73 * 4 + 10, pie.vertices.Length);
            Assert.Equal((72 * 4 + 4) * 3, pie.triangles.Length);
            Assert.True(Same(pie.vertices[1], pie.vertices[73]));
            Assert.All(new[] { quarter, ring, slice, pie }, m => Assert.All(m.triangles, i => Assert.InRange(i, 0, m.vertices.Length - 1)));
        }

        [Fact]
        public void TheSameGameStateTwiceEntersOnce()
        {
            Start();
            string printed = Printing(() =>
            {
                Gameplay.Instance.Lose();
                Gameplay.Instance.Lose();
                Run("wait 1.1");
            });
            // Lose runs twice before any frame passes, yet one vibration and one broken sound are
            // printed, so entering the same state again does nothing. The 1.1 s wait lets Revive
            // open.
            Assert.Single(printed.Split('\n'), l => l == "[vibrate]");
            Assert.Single(printed.Split('\n'), l => l == "[sound] broken");
            Assert.True(IsOpen("Revive"));
        }

        [Fact]
        public void SliderTakesItsRangeBeforeItsValueAndShowsTwoDecimals()
        {
            Start();
            var slider = Skin<UISlider>("UISlider");
            var values = new List<float>();
            // The value comes before the range among the arguments, yet 250.333 comes back
            // unclamped, so 30..360 must be in place when the value is set. The label rounds it to
            // two decimals, "250.33".
            slider.Init("Speed", 250.333f, 30, 360, values.Add);
            Assert.Equal(250.333f, slider.value);
            Assert.Equal(250.333f, values.Last());
            Assert.Equal("250.33", slider.transform.Find("Value").GetComponent<UnityEngine.UI.Text>().text);
        }

        [Fact]
        public void PopupsReportTheirEntranceAndExitOnlyOnceTheMotionEnds()
        {
            Start();
            // Exit, opened by the first back, must still read as open 0.3 s after the back at 0.5
            // s and as closed 0.55 s after it.
            Run("back", "wait 0.3", "back");
            Assert.True(IsOpen("Exit"));
            Run("wait 0.2", "back", "wait 0.3");
            Assert.True(IsOpen("Exit"));
            Run("wait 0.25");
            Assert.False(IsOpen("Exit"));

            Singleton<Brasanix.SceneManager>.Instance.OpenScene(SceneID.Rate, null, SceneOpenType.Popup);
            // Rate stays open through a back 0.15 s after opening. It reads as closed 0.35 s after
            // the back given at 0.35 s, leaving Home open.
            Run("wait 0.15", "back");
            Assert.True(IsOpen("Rate"));
            Run("wait 0.2", "back", "wait 0.15");
            Assert.True(IsOpen("Rate"));
            Run("wait 0.2");
            Assert.False(IsOpen("Rate"));
            Assert.True(IsOpen("Home"));
        }

        [Fact]
        public void GunDecorationsSpinGlowEmitAndRecolour()
        {
            Start();
            var rotor = UnityEngine.Object.FindObjectOfType<GunRotation>().transform.Find("Rotor");
            // Rotor spin in degrees per second: one frame's change times 60. Clamp360 keeps a step
            // across the seam positive, so 355 to 3 gives -352, wrapped to 8, so 480.
            Func<float> turn = () =>
            {
                float before = rotor.localEulerAngles.z;
                Engine.RunFrames(1);
                return MathUtils.Clamp360(rotor.localEulerAngles.z - before) * 60;
            };
            // Idle spin is 10 degrees per second. Holding raises it to 890..950 by half a second,
            // and 1.5 s after release it is back to 10.
            Assert.Equal(10, turn(), 1);
            Run("hold 0.1");
            float early = turn();
            Run("hold 0.4");
            Assert.InRange(early, 100, 600);
            Assert.InRange(turn(), 890, 950);
            Run("release", "wait 1.5");
            Assert.Equal(10, turn(), 1);

            var red = new Color(1, 0, 0);
            var fx = Skin<GunFx>("gun_violet");
            var sparks = fx.transform.Find("Sparks").GetComponent<ParticleSystem>();
            // Colours change over time: red shows on the shell after 0.35 s. Fire turns it white
            // with 20 sparks a second, and Release brings back red and stops emission.
            fx.SetColor(red);
            Run("wait 0.35");
            Assert.Equal(red, ColorOf(fx, "Shell"));
            fx.Fire();
            Run("wait 1.05");
            Assert.Equal(Color.white, ColorOf(fx, "Shell"));
            Assert.Equal(20, sparks.emission.rateOverTime.constant);
            fx.Release();
            Run("wait 0.55");
            Assert.Equal(red, ColorOf(fx, "Shell"));
            Assert.Equal(0, sparks.emission.rateOverTime.constant);

            var gun1 = Skin<Gun1>("gun_cobalt");
            // Gun1 and Gun2 recolour with no wait: the ring of one and all three blades of the
            // other show red right after SetColor.
            gun1.SetColor(red);
            Assert.Equal(red, ColorOf(gun1, "Rotor/Ring"));
            var gun2 = Skin<Gun2>("gun_crimson");
            gun2.SetColor(red);
            Assert.All(new[] { "BladeA", "BladeB", "BladeC" }, blade => Assert.Equal(red, ColorOf(gun2, "Rotor/" + blade)));
        }

        [Fact]
        public void AHandlerMayUnsubscribeWhileItsEventIsAnnounced()
        {
            Start();
            var events = Singleton<Brasanix.EventManager>.Instance;
            int first = 0, second = 0;
            Action<object> once = null;
            once = data =>
            {
                first++;
                // The first handler removes itself during the first announcement. The second still
                // runs both times, so removal mid-announcement neither skips nor repeats the other
                // handlers.
                events.Unsubscribe(Brasanix.EventType.ThemeChanged, once);
            };
            events.Subscribe(Brasanix.EventType.ThemeChanged, once);
            events.Subscribe(Brasanix.EventType.ThemeChanged, data => second++);
            events.Annouce(Brasanix.EventType.ThemeChanged);
            events.Annouce(Brasanix.EventType.ThemeChanged);
            Assert.Equal(1, first);
            Assert.Equal(2, second);
        }

        [Fact]
        public void VibrateAsksTheDeviceOnlyWhileVibrationIsOn()
        {
            Start();
            var utils = Singleton<Utils>.Instance;
            // With vibration on, an [android] line ends in .Vibrate(40). Once VibrationOn is
            // false, nothing mentioning Vibrate is printed.
            Assert.Contains(Printing(() => utils.Vibrate(40)).Split('\n'), l => l.StartsWith("[android]") && l.EndsWith(".Vibrate(40)"));
            Singleton<Preference>.Instance.VibrationOn = false;
            Assert.DoesNotContain("Vibrate", Printing(() => utils.Vibrate(40)));
        }
    }
}
