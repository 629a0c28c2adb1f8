/*
 * Runs one tower. Init stores the tower's pattern data, sizes the glow to the tower's full height
 * and builds the first layer. Each finished layer calls NextLayer, which either builds the next
 * layer on top or, after the last, vanishes every layer top-down, drops the tower unless it is the
 * level's last, and hands off to Level.NextSubLevel. CreateLayer also moves the gun and camera up
 * and resumes play once the new layer has dropped into place.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace Brasanix
{
    public class SubLevel : MonoBehaviour
    {
        public Layer CurrentLayer { get; private set; }

        public int LayerCount { get { return this.Data.layers.Length; } }
        public int LayerIndex { get; private set; }

        public SubLevelData Data { get; private set; }

        /// <summary>
        /// Valid only while LayerIndex is below LayerCount, which NextLayer checks right after
        /// incrementing.
        /// </summary>
        public PatternData CurrentLayerData { get { return Data.layers[LayerIndex]; } }

        [SerializeField] private GlowGfx glowGfx;

        private List<Layer> layers;
        /// <summary>
        /// Y position of the slot the next layer goes into; each CreateLayer call advances it by
        /// one LayerHeight.
        /// </summary>
        private float currentLayerPosition;

        public void Init(SubLevelData data)
        {
            Data = data;

            layers = new List<Layer>(data.layers.Length);

            LayerIndex = 0;
            currentLayerPosition = 0;

            float outerRadius = Singleton<Config>.Instance.OuterRadius;
            // The glow spans from half the outer radius to the outer radius, over the height of
            // all the layers.
            float innerRadius = outerRadius / 2;
            float height = LayerCount * Singleton<Config>.Instance.LayerHeight;

            glowGfx.Init(innerRadius, outerRadius, height);

            CreateLayer();
        }

        private void CreateLayer()
        {
            Singleton<Analytics>.Instance.LogEvent($"layer_{Singleton<Profile>.Instance.Level}_{Gameplay.Instance.Level.SubLevelIndex}_{LayerIndex}_start");

            float layerHeight = Singleton<Config>.Instance.LayerHeight;

            CurrentLayer = Singleton<AssetManager>.Instance.NewLayer();
            // Only the top layer of a tower is a bonus layer, and this is set before Layer.Init
            // reads it.
            CurrentLayer.IsBonus = LayerIndex == LayerCount - 1;
            CurrentLayer.transform.SetParent(this.transform, false);

            // The layer starts 5 units above its slot and drops in over 0.3 seconds, and play
            // resumes only when it lands.
            CurrentLayer.transform.localPosition = new Vector3(0, currentLayerPosition + 5, 0);
            CurrentLayer.transform.DOLocalMoveY(currentLayerPosition, 0.3f).OnComplete(() => 
            {
                Gameplay.Instance.Resume();
            });

            CurrentLayer.Init();
            layers.Add(CurrentLayer);

            Gameplay.Instance.ReleaseTouch();

            Gameplay.Instance.Gun.SetColor(CurrentLayer.Donut.Color);

            var camera = Gameplay.Instance.Camera;

            // Gun Motion
            var gun = Gameplay.Instance.Gun;
            gun.gameObject.SetActive(true);
            // For example, with LayerHeight 1 the third layer sits at y 2, the gun moves to 2.5
            // and the camera to 7.
            gun.transform.DOLocalMoveY(currentLayerPosition + Singleton<Config>.Instance.LayerHeight / 2, 0.5f);

            // Camera Motion
            var originalPosition = Gameplay.Instance.OriginalCameraPosition;
            var camPos = new Vector3(originalPosition.x, currentLayerPosition + 5, originalPosition.z);
            camera.transform.DOLocalMove(camPos, 0.5f);

            currentLayerPosition += layerHeight;
        }

        private void Finish()
        {
            // Only the level's last tower plays the win effect and sound before Level.NextSubLevel
            // runs.
            if (Gameplay.Instance.Level.SubLevelIndex >= Gameplay.Instance.Level.SubLevelCount - 1)
            {
                Gameplay.Instance.winEffect.SetActive(true);
                Singleton<SoundManager>.Instance.PlaySFX("level_complete", 1f);
            }

            Gameplay.Instance.Level.NextSubLevel();
        }

        public void Vanish()
        {
            // Deactivates the tower rather than destroying it.
            gameObject.SetActive(false);
        }

        public bool IsLast { get { return Gameplay.Instance.Level.SubLevelIndex == Gameplay.Instance.Level.SubLevelCount - 1; } }

        public void NextLayer()
        {
            // The completion event uses LayerIndex from before the increment.
            Singleton<Analytics>.Instance.LogEvent($"layer_{Singleton<Profile>.Instance.Level}_{Gameplay.Instance.Level.SubLevelIndex}_{Gameplay.Instance.Level.CurrentSubLevel.LayerIndex}_complete");

            LayerIndex++;

            if (LayerIndex >= LayerCount)
            {
                Gameplay.Instance.Gun.HideLaser();

                var sequence = DOTween.Sequence();
                // Layers are taken in reverse order of creation, so the top one vanishes first and
                // each follows 0.2 seconds later. Each callback captures its own layer because the
                // variable is declared inside the loop.
                for (int i = 0; i < layers.Count; i++)
                {
                    var layer = layers[layers.Count - i - 1];
                    sequence.Append(DOVirtual.DelayedCall(0.2f, () =>
                    {
                        layer.Vanish();
                        layer.PlayGroundEffect();
                    }));
                }

                // After a further 0.6 seconds the level's last tower finishes in place. Any other
                // tower first drops 20 units over 1 second with the fall effect, then finishes.
                sequence.Append(DOVirtual.DelayedCall(0.6f, () =>
                {
                    if (IsLast)
                    {
                        Finish();
                    }
                    else
                    {
                        Gameplay.Instance.PlayFallFx();
                        transform.DOLocalMoveY(transform.localPosition.y - 20, 1).OnComplete(() =>
                        {
                            Gameplay.Instance.StopFallFx();
                            Finish();
                        });
                    }
                }));

                sequence.Play();
            }
            else
            {
                CreateLayer();
            }
        }
    }
}
