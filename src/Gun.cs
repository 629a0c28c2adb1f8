/*
 * Drives the player's gun: its skin, colour, beam, sounds and explosion effect. Init must run
 * before SetColor, Fire and Release so the skin's optional GunDecoration is found; each call then
 * passes through to it when present. Fire sizes and shows the beam toward the current layer's
 * inner radius and plays the firing sounds once per press, and Release hides the beam and resets
 * that flag. HideLaser stops the laser particles, and SetColor turns them back on.
 */
using DG.Tweening;
using UnityEngine;

namespace Brasanix
{
    public class Gun : MonoBehaviour
    {
        [SerializeField] private Transform core;
        [SerializeField] private MeshRenderer gunRenderer;
        [SerializeField] private MeshRenderer rayRenderer;
        [SerializeField] private ParticleSystem laser;
        [SerializeField] private GameObject squareProjectile;
        [SerializeField] private GameObject explodeObject;
        [SerializeField] private ParticleSystemRenderer explodeEffect;
        [SerializeField] private ParticleSystemRenderer smokeEffect;

        GunDecoration decoration;

        float distance;
        ParticleSystem.MinMaxCurve laserEmissionRate;

        void Awake()
        {
            // Keeps the configured emission rate so SetColor can restore it after HideLaser has
            // set it to 0.
            laserEmissionRate = laser.emission.rateOverTime;
            // The gun's distance along z from its parent's origin, used by Fire to size the beam.
            distance = Mathf.Abs(transform.localPosition.z);
        }
        public void Init()
        {
            // Loads the skin prefab named in the profile from Resources and places it under core,
            // keeping its local pose.
            var prefab = Resources.Load<GameObject>(Singleton<Profile>.Instance.GunSkinName);
            var obj = Instantiate(prefab);
            obj.transform.SetParent(core, false);

            decoration = obj.GetComponent<GunDecoration>();

            explodeObject.SetActive(false);
        }

        public void SetColor(Color color)
        {
            gunRenderer.material.color = color;
            rayRenderer.material.color = color;
            var main = laser.main;
            main.startColor = color;

            explodeEffect.sharedMaterial.color = color;
            smokeEffect.sharedMaterial.color = color;

            if (decoration != null)
            {
                decoration.SetColor(color);
            }

            // Restores the laser emission saved in Awake.
            var emission = laser.emission;
            emission.rateOverTime = laserEmissionRate;
        }

        public void HideLaser()
        {
            var emission = laser.emission;
            emission.rateOverTime = 0;
        }

        public void UpdateRay()
        {

        }

        /// <summary>
        /// Set on the first Fire of a press and cleared by Release, so the sounds play once per
        /// press even though the beam is updated on each call.
        /// </summary>
        bool startFire;
        public void Fire()
        {
            if(!startFire)
            {
                startFire = true;
                Singleton<SoundManager>.Instance.PlaySFX("hit");
                Singleton<SoundManager>.Instance.Fire();
            }

            squareProjectile.SetActive(true);
            float innerRadius = Gameplay.Instance.Level.CurrentSubLevel.CurrentLayer.InnerRadius;
            float height = Singleton<Config>.Instance.LayerHeight + 0.02f;
            // The beam goes from the gun to the inner radius; the beam mesh is twice as long as its
            // scale, so the scale and the offset are each half that distance.
            float halfLength = (distance - innerRadius) / 2;

            // With distance 3 and inner radius 1, halfLength is 1: z scale 1 and z offset 1.
            // Height is handled the same way, with y scale height / 2 and y offset height / 4.
            rayRenderer.transform.localScale = new Vector3(0.5f, height / 2, halfLength);
            rayRenderer.transform.localPosition = new Vector3(0, height / 4, halfLength);
            rayRenderer.gameObject.SetActive(true);

            if(decoration != null)
            {
                decoration.Fire();
            }
        }

        public void Release()
        {
            startFire = false;
            Singleton<SoundManager>.Instance.ReleaseFire();

            squareProjectile.SetActive(false);
            rayRenderer.gameObject.SetActive(false);

            if (decoration != null)
            {
                decoration.Release();
            }
        }

        public void Explode()
        {
            Singleton<SoundManager>.Instance.PlaySFX("broken");

            explodeObject.SetActive(true);

            // The explosion stays visible for one second, then is hidden.
            DOVirtual.DelayedCall(1, () =>
            {
                explodeObject.SetActive(false);
            });
        }
    }
}
