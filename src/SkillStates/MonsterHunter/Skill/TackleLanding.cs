/*
 * Plays the heavy landing entered from Tackle. On entry the body stops, landing effects, sounds
 * and an overlay fire, and aiming is turned off. Each frame, Update blends the aim layers back in,
 * while FixedUpdate keeps movement and jumping locked. The authority returns to the main state at
 * full duration, or after half of it if the player is pushing a move input. Interrupt priority
 * drops to Any after 35 percent of the duration.
 */
using EntityStates;
using KinematicCharacterController;
using MonsterHunter.Modules;
using R2API.Networking.Interfaces;
using RoR2;
using RoR2.Audio;
using RoR2.Skills;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Networking;
using static MonsterHunter.Modules.MonsterHunterAssets;

namespace MonsterHunter.SkillStates.MonsterHunter.Skill
{
    public class TackleLanding : BaseMonsterHunterSkillState
    {
        public float baseDuration = 2f;
        private float duration;

        private float earlyExitTime = 0.35f;

        private Animator modelAnimator;

        protected override bool normalizeModel => true;

        protected override bool turningAllowed => false;

        // Called upon entering this state
        public override void OnEnter()
        {
            base.OnEnter();
            // Example: at attack speed 1 the landing lasts 2 seconds, and at attack speed 2 it
            // lasts 1 second.
            this.duration = baseDuration / this.attackSpeedStat;
            // A negative aim timer drops the body out of aim mode for the landing.
            base.characterBody.aimTimer = -1f;
            // Velocity is zeroed so the tackle's momentum ends on impact.
            base.characterMotor.velocity *= 0.0f;
            this.modelAnimator = base.GetModelAnimator();
            this.PlayAnimation("FullBody, Override", "TackleLanding", "Action.playbackRate", this.duration, 0f);
            EffectManager.SpawnEffect(groundPunchHeavyEffectPrefab, new EffectData
            {
                origin = characterBody.footPosition + characterDirection.forward * 0.75f,
                scale = 1
            }, transmit: false);
            EffectManager.SpawnEffect(Addressables.LoadAssetAsync<GameObject>("RoR2/DLC2/Scorchling/VFXScorchlingBreachExplosion.prefab").WaitForCompletion(), new EffectData
            {
                origin = characterBody.footPosition,
                scale = 3,
            }, transmit: false);
            PlaySound("sfx_mh_impact_ground", loop: true);
            PlaySound("sfx_mh_impact_blast", loop: true);
            if (modelLocator && modelLocator.modelTransform)
            {
                TemporaryOverlayInstance temporaryOverlay = TemporaryOverlayManager.AddOverlay(modelLocator.modelTransform.gameObject);
                temporaryOverlay.duration = 1f;
                temporaryOverlay.destroyComponentOnEnd = true;
                temporaryOverlay.originalMaterial = Addressables.LoadAssetAsync<Material>("RoR2/DLC2/Chef/matYesChefOverlay.mat").WaitForCompletion();
                temporaryOverlay.inspectorCharacterModel = modelLocator.modelTransform.GetComponent<CharacterModel>();
                temporaryOverlay.alphaCurve = AnimationCurve.EaseInOut(0f, 5f, 1f, 0f);
                temporaryOverlay.animateShaderAlpha = true;
            }
        }

        public override void OnExit()
        {
            base.OnExit();
            // The aim weights are forced back to 1 here, because an early exit leaves the Update
            // ramp partway.
            if (this.modelAnimator)
            {
                this.modelAnimator.SetFloat(AnimationParameters.aimWeight, 1f);
                this.modelAnimator.SetLayerWeight(this.modelAnimator.GetLayerIndex("AimPitch"), 1f);
                this.modelAnimator.SetLayerWeight(this.modelAnimator.GetLayerIndex("AimYaw"), 1f);
            }
            // The player goes straight into a sprint if they are moving when the landing ends.
            if (inputBank.moveVector.magnitude > 0.1f)
                base.characterBody.isSprinting = true;
        }

        public override void Update()
        {
            base.Update();
            if (this.modelAnimator)
            {
                // The weight stays 0 for the first 0.5 seconds and then ramps to 1 at duration.
                // Example: with duration 2, an age of 1.25 gives (1.25 − 0.5) / 1.5 = 0.5.
                float aimWeight = Mathf.Clamp01(Util.Remap(base.age, 0.5f, duration, 0f, 1f));
                this.modelAnimator.SetFloat(AnimationParameters.aimWeight, aimWeight);
                this.modelAnimator.SetLayerWeight(this.modelAnimator.GetLayerIndex("AimPitch"), aimWeight);
                this.modelAnimator.SetLayerWeight(this.modelAnimator.GetLayerIndex("AimYaw"), aimWeight);
            }
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            this.monsterHunter.jumpLockoutStopwatch = 0.1f;
            // Movement input is zeroed every tick so the body stays rooted for the whole landing.
            characterMotor.moveDirection *= 0f;
            base.characterBody.outOfCombatStopwatch = 0f;
            if (isAuthority)
            {
                // This early exit is authority-only: from half the duration on, any move input
                // above 0.1 ends the landing with a short crossfade.
                if (base.fixedAge >= 0.5f * this.duration && base.inputBank.moveVector.magnitude > 0.1f)
                {

                    base.PlayCrossfade("FullBody, Override", "BufferEmpty", 0.2f);
                    this.outer.SetNextStateToMain(); return;
                }
            }
            if (isAuthority && base.fixedAge >= this.duration)
            {
                this.outer.SetNextStateToMain();
                return;
            }
        }
        public override InterruptPriority GetMinimumInterruptPriority()
        {
            // Example: with duration 2, the priority is PrioritySkill for the first 0.7 seconds
            // and Any afterwards.
            if (base.fixedAge >= this.duration * earlyExitTime)
                return InterruptPriority.Any;
            return InterruptPriority.PrioritySkill;
        }
    }
}
