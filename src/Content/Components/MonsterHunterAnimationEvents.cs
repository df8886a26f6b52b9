/*
 * Holds public callbacks that play a sound, spawn the game's landing impact at this object's
 * position and set a target length for weapon trails. FixedUpdate eases the actual trail length
 * toward that target and applies it, with a tracer material, to every TrailRenderer found under
 * the object.
 */
using UnityEngine;
using RoR2;
using UnityEngine.AddressableAssets;

namespace MonsterHunter.Content.Components
{
    public class MonsterHunterAnimationEvents : MonoBehaviour
    {
        private float trailLength = 0f;
        private float desiredTrailLength = 0f;

        private TrailRenderer[] trails;

        private ChildLocator childLocator;

        private void Awake()
        {
            // Trails are gathered once here, so renderers added later are not updated.
            trails = GetComponentsInChildren<TrailRenderer>();
            childLocator = GetComponent<ChildLocator>();
        }

        private void FixedUpdate()
        {
            if (trails != null && trails.Length > 0)
            {
                Material material = Addressables.LoadAssetAsync<Material>("RoR2/Base/Common/VFX/matTracerBright.mat").WaitForCompletion();
                // Closes 4 × fixedDeltaTime of the remaining gap each tick, so trails grow and
                // shrink smoothly instead of jumping between 0 and 3.
                trailLength = Mathf.Lerp(trailLength, desiredTrailLength, 4f * Time.fixedDeltaTime);
                foreach (TrailRenderer trail in trails)
                {
                    trail.material = material;
                    // TrailRenderer.time is how many seconds each trail point lives, so a length
                    // near 0 leaves almost no visible trail.
                    trail.time = trailLength;
                }
            }
        }

        public void PlaySound(string soundString)
        {
            Util.PlaySound(soundString, gameObject);
        }

        public void StartTrails()
        {
            desiredTrailLength = 3f;
        }
        public void EndTrails()
        {
            desiredTrailLength = 0f;
        }

        public void StartGunSpin()
        {

        }
        public void StopGunSpin()
        {

        }

        public void CreateLandingEffect()
        {
            EffectManager.SpawnEffect(Addressables.LoadAssetAsync<GameObject>("RoR2/Base/Common/VFX/CharacterLandImpact.prefab").WaitForCompletion(), new EffectData
            {
                origin = transform.position,
                rotation = Quaternion.identity,
                scale = 1f,
            }, false);
        }

        public void CreateJetEffect()
        {

        }
    }
}
