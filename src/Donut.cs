/*
 * Grows a coloured ring around a grey inner pillar, one arc at a time, and turns its growth into
 * score. Init must run first: it stores the radii and height that UpdateFill reuses to rebuild the
 * arc mesh each frame. UpdateFill advances the angle by the configured fill speed and adds points
 * to the profile as whole 10-degree steps are crossed. Glow hands a completion callback to the
 * glow effect.
 */
using DG.Tweening;
using System;
using UnityEngine;

namespace Brasanix
{
    public class Donut : MonoBehaviour
    {
        [SerializeField] private MeshFilter meshFilter;
        [SerializeField] private MeshRenderer meshRenderer;
        [SerializeField] private GlowGfx glowGfx;

        GameObject pillar;

        private float innerRadius;
        private float outerRadius;
        private float height;

        /// <summary>
        /// Filled arc in degrees, from 0 up to 360, which is its upper limit.
        /// </summary>
        private float angle;
        public float Angle => angle;

        /// <summary>
        /// Points this donut has already added to the profile, one per 10 degrees filled; kept so
        /// each call adds only the difference.
        /// </summary>
        public int score;

        public Color Color => meshRenderer.material.color;


        public void Init(float innerRadius, float outerRadius, float height)
        {
            this.innerRadius = innerRadius;
            this.outerRadius = outerRadius;
            this.height = height;

            // The colour index is the layer index plus the random ColorIndex, taken from the
            // current colour pattern, so layers of one tower step through that pattern's colours.
            meshRenderer.material.color = Singleton<AssetManager>.Instance.GetColor(Gameplay.Instance.ColorPatternIndex, Gameplay.Instance.Level.CurrentSubLevel.LayerIndex + Gameplay.Instance.ColorIndex);
            glowGfx.Init(innerRadius, outerRadius, height);

            pillar = Singleton<AssetManager>.Instance.NewCylinder(innerRadius, height);
            // Passing false keeps the pillar's local placement, so it sits at the donut's own
            // origin.
            pillar.transform.SetParent(transform, false);
            pillar.GetComponent<MeshRenderer>().material.color = Color.white * 0.6f;
        }

        public bool Finished => angle >= 360;

        /// <summary>
        /// Returns true only on the call that reaches 360; calls after that return false and change
        /// nothing.
        /// </summary>
        public bool UpdateFill()
        {
            if (Finished)
            {
                return false;
            }

            angle += Time.smoothDeltaTime * Singleton<Config>.Instance.FillSpeed;
            bool finished = angle >= 360;
            if(finished)
            {
                angle = 360;
            }

            // A new mesh is built every call, covering the arc from 0 to the current angle; the
            // old one is destroyed.
            Destroy(meshFilter.sharedMesh);
            meshFilter.sharedMesh = Geometry.ArcCylinder(0, angle, innerRadius, outerRadius, height);

            // One point per whole 10 degrees: at angle 37 newScore is 3, and if score was 2 the
            // profile gains 1. Since the angle stops at 360, a donut gives at most 36 points.
            int newScore = (int)(angle / 10);
            if (newScore != score)
            {
                Singleton<Profile>.Instance.Score += newScore - score;
                score = newScore;
                Gameplay.Instance.UpdateScore();
            }

            return finished;
        }

        public void Glow(Action onAnimated)
        {
            glowGfx.Glow(onAnimated);
        }
    }
}
