/*
 * Makes a glow shell just around a donut and flashes it once. Init builds a full ring 0.05 wider
 * and 0.1 taller, and lowers it by 0.05 so it reaches 0.05 past the donut's top and bottom. Glow
 * fades the shell in, then out, then hides it and runs the callback.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Brasanix
{
    public class GlowGfx : MonoBehaviour
    {
        [SerializeField] private MeshFilter glowFilter;
        [SerializeField] private MeshRenderer glowRenderer;


        public void Init(float innerRadius, float outerRadius, float height)
        {
            glowFilter.sharedMesh = Geometry.ArcCylinder(0, 360, innerRadius, outerRadius + 0.05f, height + 0.1f);

            glowFilter.transform.localPosition = new Vector3(0, -0.05f, 0);
        }


        public void Glow(Action onAnimated)
        {
            glowRenderer.gameObject.SetActive(true);
            // Starts from white with alpha 0. Because the material is shared, every renderer using
            // it fades too.
            glowRenderer.sharedMaterial.color = new Color(1, 1, 1, 0);

            // Fades to 0.6 alpha in 0.1 s, then back to 0 over 0.6 s. Only after the second fade
            // is the shell hidden and the callback run.
            glowRenderer.sharedMaterial.DOFade(0.6f, 0.1f).onComplete = () =>
            {
                glowRenderer.sharedMaterial.DOFade(0, 0.6f).onComplete = () =>
                {
                    glowRenderer.gameObject.SetActive(false);
                    onAnimated?.Invoke();
                };
            };
        }
    }
}
