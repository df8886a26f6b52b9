/*
 * Launches the tackle dash along the aim direction, with speed and damage both scaled by the
 * charge passed in from TackleStartup. For its first 0.35 seconds the motor is kept ungrounded and
 * driven at a fixed velocity each tick, while the authority fires an overlap attack. The first hit
 * bounces the body up and back, refunds half the utility cooldown and returns to the main state.
 * Once the dash time is over, the body keeps flying on its own velocity until grounded and then
 * moves to TackleLanding. Air control, fall-damage immunity and the shared tackle effect are set
 * on entry and restored in OnExit.
 */
using EntityStates;
using EntityStates.Croco;
using HG;
using KinematicCharacterController;
using MonsterHunter.Modules;
using R2API.Networking.Interfaces;
using RoR2;
using RoR2.Audio;
using RoR2.Skills;
using System;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Networking;
using static MonsterHunter.Modules.MonsterHunterAssets;

namespace MonsterHunter.SkillStates.MonsterHunter.Skill
{
    public class Tackle : BaseMonsterHunterSkillState
    {
        /// <summary>
        /// Charge is in the range 0 to 1 and is set by TackleStartup; it picks speed linearly
        /// between minSpeed and maxSpeed and damage between minDamage and maxDamage.
        /// </summary>
        public float charge;
        public float maxSpeed = 8f;
        public float minSpeed = 3f;
        public float minDamage = 0.5f;
        public float maxDamage = 2f;
        private float duration = 0.35f;
        private float speed;
        private Vector3 slipVector;
        private OverlapAttack attack;
        private float previousAirControl;
        private uint playID;
        public override void OnEnter()
        {
            base.OnEnter();
            // The aim direction is sampled once, so the dash keeps this heading for its whole
            // flight even if the player turns.
            slipVector = GetAimRay().direction;
            // Example: a charge of 0.5 gives speed 3 + 0.5 × 5 = 5.5, which is then multiplied by
            // moveSpeedStat when velocity is set.
            speed = Util.Remap(charge, 0f, 1, minSpeed, maxSpeed);
            base.PlaySound("sfx_mh_tackle", loop: true);
            playID = base.PlaySound("sfx_mh_ignite_loop", loop: true);
            base.PlayAnimation("FullBody, Override", "Tackle", "Action.playbackRate", this.duration, 0f);
            // The motor's air control is saved here and put back in OnExit.
            previousAirControl = characterMotor.airControl;
            characterMotor.airControl = BaseLeap.airControl;
            base.characterBody.bodyFlags |= CharacterBody.BodyFlags.IgnoreFallDamage;
            HitBoxGroup hitBoxGroup = null;
            Transform modelTransform = GetModelTransform();
            string hitboxString = "Body";
            if (modelTransform)
            {
                // The model's hitbox group named Body is used; if the model or the group is
                // missing, hitBoxGroup stays null.
                hitBoxGroup = Array.Find(modelTransform.GetComponents<HitBoxGroup>(), (HitBoxGroup element) => element.groupName == hitboxString);
            }
            attack = new OverlapAttack();
            attack.damageType = DamageTypeCombo.GenericUtility | DamageType.Stun1s;
            attack.damageType.damageSource = DamageSource.Utility;
            attack.attacker = gameObject;
            attack.inflictor = gameObject;
            attack.teamIndex = GetTeam();
            // Example: a charge of 0.5 gives a coefficient of 0.5 + 0.5 × 1.5 = 1.25 times
            // damageStat.
            attack.damage = Util.Remap(charge, 0f, 1, minDamage, maxDamage) * this.damageStat;
            attack.procCoefficient = 1f;
            attack.hitEffectPrefab = Addressables.LoadAssetAsync<GameObject>("RoR2/Base/Common/VFX/OmniExplosionVFX.prefab").WaitForCompletion();
            // The force vector points straight down, while pushAwayForce pushes targets away from
            // the attacker.
            attack.forceVector = Vector3.up * -800f;
            attack.pushAwayForce = 500f;
            attack.hitBoxGroup = hitBoxGroup;
            attack.isCrit = RollCrit();
            attack.impactSound = tackleImpactSoundEvent.index;
            // Ungrounding before velocity is set lets the motor leave the ground instead of
            // snapping back to it.
            base.characterMotor.Motor.ForceUnground(0.1f);
            base.characterMotor.velocity = slipVector * speed * moveSpeedStat;

            monsterHunter.tackleEffect.SetActive(value: true);
            EffectManager.SpawnEffect(Addressables.LoadAssetAsync<GameObject>("RoR2/Base/LunarGolem/MuzzleflashLunarGolemTwinShot.prefab").WaitForCompletion(), new EffectData
            {
                origin = characterBody.corePosition,
                rotation = Util.QuaternionSafeLookRotation(slipVector),
                scale = 3,
            }, transmit: false);
            EffectManager.SpawnEffect(Addressables.LoadAssetAsync<GameObject>("RoR2/Base/Common/VFX/OmniExplosionVFX.prefab").WaitForCompletion(), new EffectData
            {
                origin = characterBody.corePosition,
                rotation = Util.QuaternionSafeLookRotation(slipVector),
                scale = 3,
            }, transmit: false);
            EffectManager.SpawnEffect(tackleEffect, new EffectData
            {
                origin = characterBody.corePosition,
                rotation = Util.QuaternionSafeLookRotation(slipVector)
            }, transmit: false);
            if (modelLocator && modelLocator.modelTransform)
            {
                TemporaryOverlayInstance temporaryOverlay = TemporaryOverlayManager.AddOverlay(modelLocator.modelTransform.gameObject);
                temporaryOverlay.duration = 3;
                temporaryOverlay.destroyComponentOnEnd = true;
                temporaryOverlay.originalMaterial = Addressables.LoadAssetAsync<Material>("RoR2/DLC2/Chef/matYesChefOverlay.mat").WaitForCompletion();
                temporaryOverlay.inspectorCharacterModel = modelLocator.modelTransform.GetComponent<CharacterModel>();
                temporaryOverlay.alphaCurve = AnimationCurve.EaseInOut(0f, 5f, 1f, 0f);
                temporaryOverlay.animateShaderAlpha = true;
            }
        }
        public override void OnExit()
        {
            // This flag is cleared before the base exit so the per-tick setting made in
            // FixedUpdate doesn't outlast the state.
            characterMotor.disableAirControlUntilCollision = false;
            base.OnExit();
            base.characterBody.bodyFlags &= ~CharacterBody.BodyFlags.IgnoreFallDamage;
            characterMotor.airControl = previousAirControl;
            monsterHunter.tackleEffect.SetActive(false);
            AkSoundEngine.StopPlayingID(playID);
        }
        public override void FixedUpdate()
        {
            base.FixedUpdate();
            // Refreshed every tick so jumping stays locked for the whole dash.
            monsterHunter.jumpLockoutStopwatch = 0.1f;
            base.characterBody.outOfCombatStopwatch = 0f;
            base.characterBody.isSprinting = true;
            base.characterDirection.forward = slipVector;
            base.characterDirection.moveVector = slipVector;
            // Air control is disabled until a collision for as long as the body isn't falling
            // faster than 0.5 units per second.
            characterMotor.disableAirControlUntilCollision = characterMotor.velocity.y >= -0.5;
            if (isAuthority)
            {

                // Fire returns true when the attack hits something on this tick; only the
                // authority fires and reacts to it.
                if (attack.Fire(null))
                {
                    PlaySound("sfx_mh_impact_blast", loop: true);
                    if (modelLocator && modelLocator.modelTransform)
                    {
                        TemporaryOverlayInstance temporaryOverlay = TemporaryOverlayManager.AddOverlay(modelLocator.modelTransform.gameObject);
                        temporaryOverlay.duration = 1f;
                        temporaryOverlay.destroyComponentOnEnd = true;
                        temporaryOverlay.originalMaterial = Addressables.LoadAssetAsync<Material>("RoR2/DLC2/Chef/matYesChefOverlay.mat").WaitForCompletion();
                        temporaryOverlay.inspectorCharacterModel = modelLocator.modelTransform.GetComponent<CharacterModel>();
                        temporaryOverlay.alphaCurve = AnimationCurve.EaseInOut(0f, 15f, 1f, 0f);
                        temporaryOverlay.animateShaderAlpha = true;
                    }
                    EffectManager.SpawnEffect(Addressables.LoadAssetAsync<GameObject>("RoR2/DLC2/Scorchling/VFXScorchlingBreachExplosion.prefab").WaitForCompletion(), new EffectData
                    {
                        origin = characterBody.corePosition,
                        scale = 8,
                    }, transmit: true);
                    // A hit sets the shared boost timer to 3 seconds.
                    monsterHunter.boostTimer = 3f;
                    base.characterMotor.Motor.ForceUnground(0.1f);
                    // The dash velocity is replaced with a bounce: 25 upward and 5 back against
                    // the dash heading.
                    base.characterMotor.velocity = Vector3.up * 25 - slipVector * 5f;
                    // Half of the utility slot's cooldown is refunded for connecting.
                    skillLocator.utility.RechargeFraction(0.5f);
                    PlayAnimation("FullBody, Override", "TackleImpact");
                    outer.SetNextStateToMain();
                    return;
                }
            }
            // After the dash time the velocity is no longer forced; the state lasts while airborne
            // and hands over to TackleLanding only once the authority is grounded.
            if (fixedAge >= duration)
            {
                if (isAuthority)
                {
                    if (base.isGrounded)
                    {
                        this.outer.SetNextState(new TackleLanding());
                    }
                }
            }
            else
            {
                // Within the dash time, ungrounding and resetting velocity each tick hold a
                // constant speed against gravity and friction.
                base.characterMotor.Motor.ForceUnground(0.1f);
                base.characterMotor.velocity = slipVector * speed * moveSpeedStat;
            }
        }
        public override InterruptPriority GetMinimumInterruptPriority()
        {
            // Only a Death-priority state can interrupt the tackle, so in practice a hit or a
            // landing ends it.
            return InterruptPriority.Death;
        }
    }
}
