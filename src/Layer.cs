/*
 * Builds and runs one ring of the tower. Init sizes the donut and then either lays out bonus coins
 * around it or stacks obstacle rings outside it from the current layer's pattern. Rotate spins the
 * obstacles and, while the player is touching, checks for hits, collects coins and advances the
 * donut fill. When the fill completes, Finish breaks the obstacles, pauses play and calls Next,
 * either at once or after the donut glow.
 */
using UnityEngine;
using DG.Tweening;

namespace Brasanix
{
    internal class Transition
    {
        public float begin;
        public float end;
        public float duration;
    }

    public class Layer : MonoBehaviour
    {
        [SerializeField] private Donut          donut;
        [SerializeField] private ParticleSystem sparkle;
        [SerializeField] private ParticleSystem smoke;
        [SerializeField] private SpriteRenderer groundSR;
        
        private GameObject      obstacleRoot;
        /// <summary>
        /// Only non-bonus layers set obstacleGroups and only bonus layers set coins, so the null
        /// checks on obstacleGroups below tell the two kinds apart.
        /// </summary>
        private ObstacleGroup[] obstacleGroups;

        private Coin[] coins;

        public bool IsBonus { get; set; }

        public Donut Donut { get { return donut; } }

        public float InnerRadius { get; private set; }

        /// <summary>
        /// IsBonus must be set before Init, because it decides here between coins and obstacles.
        /// </summary>
        public void Init()
        {
            float outerRadius = Singleton<Config>.Instance.OuterRadius;
            InnerRadius = Singleton<Config>.Instance.InnerRadius;

            groundSR.transform.position = transform.position;

            float height = Singleton<Config>.Instance.LayerHeight;

            Donut.Init(InnerRadius, outerRadius, height);

            if (IsBonus)
            {
                var coinNumber = Singleton<Config>.Instance.BonusCoinNumber;

                coins = new Coin[coinNumber];

                for (int i = 0; i < coinNumber; i++)
                {
                    Coin coin = Singleton<AssetManager>.Instance.NewCoinObject();
                    coin.transform.SetParent(this.transform);

                    // Coins are spaced evenly starting at -90 degrees, so 8 coins sit at -90, -45,
                    // 0, 45 and so on. They lie on a circle 0.2 beyond the middle of the donut's
                    // width.
                    float angle = 360 / (float)coinNumber * i - 90;
                    float r     = (InnerRadius + outerRadius) / 2 + 0.2f;

                    coin.transform.localPosition = new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad) * r, 0.5f, Mathf.Sin(angle * Mathf.Deg2Rad) * r);
                    // The 90-degree shift gives coin i the angle i times the spacing, the same
                    // spacing that Rotate divides Donut.Angle by.
                    coin.angle = angle + 90;

                    coins[i]        = coin;
                }
            }
            else
            {
                // Obstacle rings start at the donut's outer edge. Each ring is ObstacleThickness
                // wide and the next begins ObstacleGap further out, so outer radius 3, thickness
                // 0.5 and gap 0.2 give rings 3 to 3.5 and 3.7 to 4.2.
                var obstacleInnerRadius = outerRadius;

                obstacleRoot = new GameObject("obstacles");
                obstacleRoot.transform.SetParent(this.transform, false);

                // The pattern is read through Gameplay.Instance.Level.CurrentSubLevel, so that
                // sublevel and its LayerIndex must already point at this layer.
                var currentLayer = Gameplay.Instance.Level.CurrentSubLevel.CurrentLayerData;

                obstacleGroups = new ObstacleGroup[currentLayer.obstacleLayers.Length];

                for (int i = 0; i < obstacleGroups.Length; i++)
                {
                    var pattern = currentLayer.obstacleLayers[i];

                    obstacleGroups[i] = Singleton<AssetManager>.Instance.NewObstacleGroup();
                    obstacleGroups[i].transform.SetParent(obstacleRoot.transform, false);

                    // The random start angle is set before the group's Init, which applies it to
                    // the transform. The integer Range yields 0 to 359.
                    if (!currentLayer.fixedRotation)
                        obstacleGroups[i].angle = Random.Range(0, 360);

                    outerRadius = obstacleInnerRadius + Singleton<Config>.Instance.ObstacleThickness;

                    obstacleGroups[i].Init(pattern, obstacleInnerRadius, outerRadius, height);

                    obstacleInnerRadius = outerRadius + Singleton<Config>.Instance.ObstacleGap;
                }
            }
        }

        public void ShowParticle()
        {
            sparkle.gameObject.SetActive(true);
            sparkle.Stop();
            sparkle.Play();

            smoke.gameObject.SetActive(true);
            smoke.Stop();
            smoke.Play();

            Donut.Glow(null);
        }

        public void Vanish()
        {
            ShowParticle();
        }

        /// <summary>
        /// Highest coin index collected so far. The value -1 means none has been taken, so coin 0
        /// can be collected first.
        /// </summary>
        private int coinIndex = -1;

        public bool ObstacleHit
        {
            get
            {
                // Bonus layers have no obstacle groups and therefore never report a hit.
                if (obstacleGroups == null) return false;

                foreach (var group in obstacleGroups)
                    foreach (var obstacle in group.obstacles)
                    {
                        if (obstacle.Hit)
                            return true;
                    }

                return false;
            }
        }

        public void RotateObstacles()
        {
            if (obstacleGroups == null) return;

            foreach (var group in obstacleGroups)
                group.UpdateRotate();
        }

        public bool Finished { get { return Donut.Finished; } }

        /// <summary>
        /// Obstacles rotate on every call, but hits, coins and filling are checked only while
        /// Gameplay reports a touch. A hit calls Lose before any fill is applied.
        /// </summary>
        public void Rotate()
        {
            RotateObstacles();

            if (!Gameplay.Instance.Touched)
                return;

            if (ObstacleHit)
            {
                Gameplay.Instance.Lose();
                return;
            }

            if (IsBonus)
            {
                // The donut angle plus 10 degrees is divided by the coin spacing. With 8 coins
                // spaced 45 degrees apart, an angle of 35 gives floor(45 / 45) = 1. Because the
                // index must exceed coinIndex, each coin fires OnHit at most once and only in
                // increasing order.
                int index = Mathf.FloorToInt((Donut.Angle + 10) / (360 / (float)Singleton<Config>.Instance.BonusCoinNumber));

                if (index > coinIndex && index < coins.Length)
                {
                    coinIndex = index;
                    coins[coinIndex].OnHit();
                }
            }
            // The layer finishes on the call where UpdateFill returns true.
            if (donut.UpdateFill())
                Finish();
        }

        private void Next()
        {
            Gameplay.Instance.Level.CurrentSubLevel.NextLayer();
        }

        public bool IsLast
        {
            get
            {
                var currentSubLevel = Gameplay.Instance.Level.CurrentSubLevel;
                return currentSubLevel.LayerIndex == currentSubLevel.LayerCount - 1;
            }
        }

        /// <summary>
        /// The obstacle_broken sound plays only when the layer has obstacle rings, and every
        /// obstacle then switches to its break effect.
        /// </summary>
        private void Finish()
        {
            if (obstacleGroups != null)
            {
                if (obstacleGroups.Length > 0)
                {
                    Singleton<SoundManager>.Instance.PlaySFX("obstacle_broken", 1f);
                }

                for (int i = 0; i < obstacleGroups.Length; i++)
                {
                    for (int j = 0; j < obstacleGroups[i].obstacles.Count; j++)
                    {
                        obstacleGroups[i].obstacles[j].Destroy();
                    }
                }
            }

            Gameplay.Instance.Gun.Release();
            Gameplay.Instance.Pause();
            PlayGroundEffect();

            // On the sublevel's last layer Next runs at once. Otherwise it runs from the callback
            // passed to Donut.Glow, after the sparkle and smoke start.
            if (IsLast)
            {
                Singleton<SoundManager>.Instance.PlaySFX("tower_complete", 0.5f);
                Next();
            }
            else
            {
                Singleton<SoundManager>.Instance.PlaySFX("layer_complete", 0.3f);
                ShowParticle();

                Donut.Glow(() =>
                {
                    Next();
                });
            }
        }

        /// <summary>
        /// Scale and colour are reset first so the effect replays from full size and full opacity
        /// on every call. It then grows to 4 times its size and fades out over 0.7 seconds.
        /// </summary>
        public void PlayGroundEffect()
        {
            groundSR.transform.localScale = Vector3.one;
            groundSR.color                = Color.white;

            groundSR.transform.DOScale(4, 0.7f);
            groundSR.DOFade(0, 0.7f);
        }
    }
}
