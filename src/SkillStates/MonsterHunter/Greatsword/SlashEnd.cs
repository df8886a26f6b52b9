/*
 * Plays the landing recovery after the leap slash. The body is stopped and held in place while aim
 * blending fades back in. The authority returns to the main state when the duration, scaled by
 * attack speed, runs out, or as soon as the player moves once half of it has passed.
 */
using RoR2;
using UnityEngine;
using EntityStates;
using MonsterHunter.Modules;
using RoR2.Projectile;
using RoR2.Skills;
using KinematicCharacterController;

namespace MonsterHunter.SkillStates.MonsterHunter.Greatsword
{
    public class SlashEnd : BaseMonsterHunterSkillState
    {
        public float baseDuration = 2f;
        private float duration;
        private float earlyExitTime = 0.35f;
        private Animator modelAnimator;

        protected override bool normalizeModel => true;
        protected override bool turningAllowed => false;

        public override void OnEnter()
        {
            base.OnEnter();
            // Example: attack speed 1.25 gives 2 / 1.25 = 1.6 s.
            duration = baseDuration / attackSpeedStat;
            // A negative aim timer ends aim mode at once.
            characterBody.aimTimer = -1f;
            characterMotor.velocity *= 0f;
            modelAnimator = GetModelAnimator();

            PlayAnimation("FullBody, Override", "SlashEnd", "Action.playbackRate", duration, 0f);

            EffectManager.SpawnEffect(MonsterHunterAssets.groundPunchHeavyEffectPrefab, new EffectData { origin = characterBody.footPosition + characterDirection.forward * 3f, scale = 1f }, false);

            PlaySound("sfx_mh_impact_ground");
        }

        public override void OnExit()
        {
            base.OnExit();

            if (modelAnimator)
            {
                // Leaving before the fade finishes would keep aim partly blended, so the weights
                // are set to full here.
                modelAnimator.SetFloat(AnimationParameters.aimWeight, 1f);
                modelAnimator.SetLayerWeight(modelAnimator.GetLayerIndex("AimPitch"), 1f);
                modelAnimator.SetLayerWeight(modelAnimator.GetLayerIndex("AimYaw"), 1f);
            }

            // A player who is moving leaves the recovery already sprinting.
            if (base.inputBank.moveVector.magnitude > 0.1f) base.characterBody.isSprinting = true;
        }

        public override void Update()
        {
            base.Update();

            if (modelAnimator)
            {
                // Aim weight rises from 0 at age 0.5 s to 1 at the end: with a 2 s duration, age
                // 1.25 gives 0.75 / 1.5 = 0.5.
                float aimWeight = Mathf.Clamp01(Util.Remap(age, 0.5f, duration, 0f, 1f));
                modelAnimator.SetFloat(AnimationParameters.aimWeight, aimWeight);
                modelAnimator.SetLayerWeight(modelAnimator.GetLayerIndex("AimPitch"), aimWeight);
                modelAnimator.SetLayerWeight(modelAnimator.GetLayerIndex("AimYaw"), aimWeight);
            }
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            monsterHunter.jumpLockoutStopwatch = 0.1f;
            characterMotor.moveDirection *= 0f;
            base.characterBody.outOfCombatStopwatch = 0f;

            if (isAuthority)
            {
                // After half the duration any movement input cancels the recovery with a short
                // crossfade; the return keeps the full-duration check below from also running on
                // that tick.
                if (fixedAge >= 0.5f * duration && inputBank.moveVector.magnitude > 0.1f)
                {
                    PlayCrossfade("FullBody, Override", "BufferEmpty", 0.2f);

                    outer.SetNextStateToMain();
                    return;
                }
            }

            if (isAuthority && fixedAge >= duration)
            {
                outer.SetNextStateToMain();
            }
        }

        public override InterruptPriority GetMinimumInterruptPriority()
        {
            // Anything can interrupt after 35% of the duration, which is 0.7 s at attack speed 1;
            // before that, only PrioritySkill or higher can.
            if(fixedAge >= duration * earlyExitTime) return InterruptPriority.Any;

            return InterruptPriority.PrioritySkill;
        }
    }
}
