/*
 * Holds the hunter in place while a tackle charges, then passes the charge level to the Tackle
 * state. Entry multiplies motor mass by 100, adds the armor buff on the server, and starts the
 * charge animation, sounds, chest effect and zoom. Exit reverses the mass and the buff and removes
 * the effect. Each FixedUpdate zeroes motion, stops sprinting, refreshes the jump lockout and
 * keeps combat active; at full charge it plays a sound and a fading overlay once. The authority
 * starts the Tackle when the third skill input is released after a quarter second, or
 * automatically half a second after full charge.
 */
using BepInEx.Configuration;
using EntityStates;
using MonsterHunter.Modules;
using RoR2;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Networking;

namespace MonsterHunter.SkillStates.MonsterHunter.Skill
{
    public class ChargeTackle : BaseMonsterHunterSkillState
    {
        /// <summary>
        /// Seconds to full charge. The animation is stretched to this value plus the 0.5 s before
        /// automatic release.
        /// </summary>
        public float baseDuration = 3;
        private float duration;

        private float stopwatch = 0;

        /// <summary>
        /// Set once at full charge, so the sound and overlay play a single time.
        /// </summary>
        private bool charged = false;
        private GameObject chargeEffectInstance;

        protected override bool normalizeModel => true;

        public override void OnEnter()
        {
            base.OnEnter();
            duration = baseDuration;

            // OnExit multiplies by 0.01 to undo this. For example, 100 becomes 10000 and then 100
            // again.
            characterMotor.mass *= 100;

            PlaySound("sfx_mh_tackle_charge");
            PlaySound("sfx_mh_tackle_charge_foley");

            // The buff is added only on the server, matching the server-only removal in OnExit.
            if (NetworkServer.active) characterBody.AddBuff(RoR2Content.Buffs.ArmorBoost);
            base.PlayAnimation("FullBody, Override", "ChargeTackle", "Action.playbackRate", duration + 0.5f, 0);

            chargeEffectInstance = Object.Instantiate(MonsterHunterAssets.swordChargeEffect, FindModelChild("Chest"));
            chargeEffectInstance.transform.localPosition = Vector3.zero;
            chargeEffectInstance.transform.localRotation = Quaternion.identity;

            monsterHunter.SetZoom(3, duration);
        }

        public override void OnExit()
        {
            base.OnExit();

            characterMotor.mass *= 0.01f;
            if (NetworkServer.active) characterBody.RemoveBuff(RoR2Content.Buffs.ArmorBoost);
            if (chargeEffectInstance) Destroy(chargeEffectInstance);
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            stopwatch += Time.fixedDeltaTime;

            // Refreshed every tick, so MainState's ProcessJump refuses jumps while charging.
            monsterHunter.jumpLockoutStopwatch = 0.1f;

            // Resetting the out-of-combat timer keeps the body counted as in combat.
            characterBody.outOfCombatStopwatch = 0;

            characterBody.isSprinting = false;
            StartAimMode(0.1f);

            // Cancels all movement every tick, so the hunter stays rooted.
            characterMotor.moveDirection *= 0;
            characterMotor.velocity *= 0;

            if (stopwatch >= duration && !charged)
            {
                charged = true;
                PlaySound("sfx_mh_tackle_charge_max");

                if (modelLocator && modelLocator.modelTransform)
                {
                    TemporaryOverlayInstance temporaryOverlayInstance = TemporaryOverlayManager.AddOverlay(modelLocator.modelTransform.gameObject);
                    temporaryOverlayInstance.duration = 1;
                    temporaryOverlayInstance.destroyComponentOnEnd = true;
                    temporaryOverlayInstance.originalMaterial = Addressables.LoadAssetAsync<Material>("RoR2/DLC2/Chef/matYesChefOverlay.mat").WaitForCompletion();
                    temporaryOverlayInstance.inspectorCharacterModel = modelLocator.modelTransform.GetComponent<CharacterModel>();
                    temporaryOverlayInstance.alphaCurve = AnimationCurve.EaseInOut(0f, 1f, 1f, 0f);
                    temporaryOverlayInstance.animateShaderAlpha = true;
                }
            }

            if (charged)
            {
                // After full charge, this zoom call repeats every tick.
                monsterHunter.SetZoom(-1f, 0.1f);
            }

            if (isAuthority)
            {
                // Releases before 0.25 s are ignored. The charge maps stopwatch from the range 0
                // to duration onto 0 to 1; for example, a release at 1.5 s of 3 gives 0.5.
                if(inputBank && !inputBank.skill3.down && stopwatch >= 0.25f)
                {
                    outer.SetNextState(new Tackle
                    {
                        charge = Mathf.Clamp01(Util.Remap(stopwatch, 0, duration, 0f, 1f))
                    });
                }
                else if(stopwatch >= duration + 0.5f)
                {
                    // When the input is held past full charge plus 0.5 s, the tackle fires anyway,
                    // with the charge clamped to 1.
                    outer.SetNextState(new Tackle
                    {
                        charge = Mathf.Clamp01(Util.Remap(stopwatch, 0, duration, 0, 1f))
                    });
                }
            }
        }

        public override InterruptPriority GetMinimumInterruptPriority()
        {
            // Only interrupts of Pain priority or higher can cut the charge short.
            return InterruptPriority.Pain;
        }
    }
}
