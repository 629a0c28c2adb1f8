/*
 * Tweens the glow material's colour. Fire brightens it to white over 1 second, Release returns to
 * the colour last given to SetColor over 0.5 seconds, and SetColor stores and applies a new colour
 * over 0.3 seconds.
 */
using DG.Tweening;
using UnityEngine;

namespace Brasanix
{
    internal class GunGlowFx : GunDecoration
    {
        [SerializeField] private MeshRenderer renderer;

        private Material glowPart;
        private Color    color;

        private Tweener tween;

        private void Awake()
        {
            glowPart = renderer.materials[0];
        }

        public override void Fire()
        {
            // Any running tween is killed first so that only one tween drives the material at a
            // time, and OnComplete clears the reference.
            if (tween != null) tween.Kill();

            tween = glowPart.DOColor(Color.white, 1f).OnComplete(() => tween = null);
        }

        public override void Release()
        {
            if (tween != null) tween.Kill();

            tween = glowPart.DOColor(color, 0.5f).OnComplete(() => tween = null);
        }

        public override void SetColor(Color color)
        {
            if (tween != null) tween.Kill();

            this.color = color;
            tween      = glowPart.DOColor(color, 0.3f).OnComplete(() => tween = null);
        }
    }
}
