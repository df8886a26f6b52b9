/*
 * A charged greatsword slash. OnEnter builds one OverlapAttack whose damage, type, effect and
 * sound depend on charge, isBoosted and any health above the level-scaled base maximum. Each fixed
 * tick pushes the body forward and advances a stopwatch. From 95% of the duration the authority
 * fires the attack, and a hit starts a hit-pause that freezes motion until a countdown ends. At
 * full duration the authority moves to SlashEnd. charge and isBoosted are read in OnEnter, so they
 * must be set before entry.
 */
using EntityStates;
using HG;
using MonsterHunter.Content.Components;
using MonsterHunter.Modules;
using RoR2;
using System;
using UnityEngine;

namespace MonsterHunter.SkillStates.MonsterHunter.Greatsword
{
    public class SlashStartup : BaseMonsterHunterSkillState
    {
        public float baseDuration = 0.4f;

        public static float damageCoefficient = 7f;

        /// <summary>
        /// Drives the (1 + charge) damage multiplier, the stun and effect upgrades at 1 or more,
        /// hit-pause length, camera zoom and the ground slam at 3 or more.
        /// </summary>
        public int charge;

        public bool isBoosted;

        private float duration;

        private float hitPauseTimer;

        private OverlapAttack attack;

        private bool inHitPause;

        private float stopwatch;

        private Animator animator;

        private BaseState.HitStopCachedState hitStopCachedState;

        private Vector3 storedVelocity;

        /// <summary>
        /// Counts the hit-pauses started in this state; each new pause length is divided by it, so
        /// a second pause is half as long.
        /// </summary>
        private int hitCount;

        protected override bool normalizeModel => true;

        public override void OnEnter()
        {
            base.OnEnter();
            duration = baseDuration;
            animator = GetModelAnimator();
            PlayCrossfade("FullBody, Override", "Slash", "Action.playbackRate", duration, 0.1f);
            HitBoxGroup hitBoxGroup = null;
            Transform modelTransform = GetModelTransform();
            string hitboxString = "Sword";
            if (modelTransform)
            {
                hitBoxGroup = Array.Find(modelTransform.GetComponents<HitBoxGroup>(), (HitBoxGroup element) => element.groupName == hitboxString);
            }
            // Boosting raises charge before anything reads it, so a boosted charge of 2 behaves as
            // charge 3 in every later check.
            if (isBoosted)
                charge++;
            attack = new OverlapAttack();
            attack.damageType = DamageTypeCombo.Generic;
            attack.damageType.damageSource = DamageSource.Secondary;
            attack.attacker = base.gameObject;
            attack.inflictor = base.gameObject;
            attack.teamIndex = GetTeam();
            // Example: coefficient 7, damageStat 12, charge 2 and attack speed 1 give 7 × 12 × 3 ×
            // 1 = 252, before the health multiplier below.
            attack.damage = damageCoefficient * damageStat * (1 + charge) * attackSpeedStat;
            attack.procCoefficient = 1f;
            attack.hitEffectPrefab = MonsterHunterAssets.slashImpactEffect;
            attack.forceVector = -Vector3.up * 6000f;
            attack.pushAwayForce = 500f;
            attack.hitBoxGroup = hitBoxGroup;
            attack.isCrit = RollCrit();
            attack.impactSound = MonsterHunterAssets.swordImpactSoundEvent.index;
            if (attack.isCrit)
                attack.hitEffectPrefab = MonsterHunterAssets.critImpactEffect;
            // Any charge replaces the crit or normal impact effect and adds a stun; boosting then
            // swaps effect and sound again and adds bonus damage against low-health targets.
            if (charge >= 1)
            {
                PlaySound("sfx_mh_charge_release", true);
                attack.hitEffectPrefab = MonsterHunterAssets.finisherImpactEffect;
                attack.damageType = DamageTypeCombo.GenericSecondary | DamageType.Stun1s;
                if (isBoosted)
                {
                    attack.hitEffectPrefab = MonsterHunterAssets.tcsImpactEffect;
                    attack.damageType = DamageTypeCombo.GenericSecondary | DamageType.Stun1s | DamageType.BonusToLowHealth;
                    attack.impactSound = MonsterHunterAssets.tcsImpactSoundEvent.index;
                }
            }
            // The combos above replace the whole damageType, so the damage source is set again
            // after them.
            attack.damageType.damageSource = DamageSource.Secondary;
            // Base maximum health scaled by level only. The surplus of full combined health over
            // it becomes a multiplier: base 200 and combined 300 give 1 + 100/200 = 1.5, and no
            // surplus leaves 1.
            float baseHealth = base.characterBody.baseMaxHealth + base.characterBody.levelMaxHealth * (base.characterBody.level - 1f);
            float bonusHealth = base.healthComponent.fullCombinedHealth - baseHealth;
            float healthMultiplier = 1f;
            if (baseHealth > 0f && bonusHealth > 0f)
            {
                healthMultiplier += bonusHealth / baseHealth;
            }
            attack.damage *= healthMultiplier;
            if (monsterHunter && monsterHunter.swordTrail)
                monsterHunter.swordTrail.Emit = true;
        }

        public override void OnExit()
        {
            if (base.isAuthority)
                attack.Fire();
            base.OnExit();
            if (monsterHunter && monsterHunter.swordTrail)
                monsterHunter.swordTrail.Emit = false;
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            StartAimMode(2f);
            monsterHunter.jumpLockoutStopwatch = 0.1f;
            base.characterMotor.moveDirection *= 0f;
            base.characterBody.outOfCombatStopwatch = 0f;
            // Input is cleared and velocity is overwritten every tick, so the swing carries the
            // body forward at slashMovementModifier whatever the input.
            base.characterMotor.velocity = base.characterDirection.forward * monsterHunter.slashMovementModifier;
            hitPauseTimer -= Time.fixedDeltaTime;
            // When the countdown ends, the cached animator and motor state is restored. A stored
            // velocity is reapplied after ungrounding, so that it can move the body off the
            // ground.
            if (hitPauseTimer <= 0f && inHitPause)
            {
                ConsumeHitStopCachedState(hitStopCachedState, base.characterMotor, animator);
                inHitPause = false;
                if (storedVelocity != Vector3.zero)
                {
                    base.characterMotor.Motor.ForceUnground();
                    base.characterMotor.velocity = storedVelocity;
                }
            }
            // Outside a pause the stopwatch runs at full rate. During a pause it runs at 5%, with
            // velocity held at zero and the animation at 0.05 speed.
            if (!inHitPause)
            {
                stopwatch += Time.deltaTime;
            }
            else
            {
                stopwatch += 0.05f * Time.deltaTime;
                if (base.characterMotor)
                    base.characterMotor.velocity = Vector3.zero;
                if (animator)
                {
                    animator.SetFloat("Action.playbackRate", 0.05f);
                }
            }
            // Zoom grows with charge: 0 gives 0.5, 2 gives 2.0.
            monsterHunter.SetZoom(0.5f + charge * 0.75f, 1f);
            // From 0.95 × duration (0.38 s with the default 0.4) the authority tries the attack
            // every tick; Fire returns true when it lands a hit.
            if (stopwatch >= 0.95f * duration)
            {
                if (base.isAuthority && attack.Fire())
                {
                    if (!inHitPause)
                    {
                        if (base.characterMotor.velocity != Vector3.zero)
                            storedVelocity = base.characterMotor.velocity;
                        hitStopCachedState = CreateHitStopCachedState(base.characterMotor, animator, "Action.playbackRate");
                        // Example: charge 2 gives 0.04 + 0.14 = 0.18 s, and boosted gives 0.405 s,
                        // before the division by hitCount.
                        hitPauseTimer = 0.04f + charge * 0.07f;
                        if (isBoosted)
                            hitPauseTimer *= 2.25f;
                        inHitPause = true;
                        hitCount++;
                        hitPauseTimer /= hitCount;
                    }
                    if (charge > 0)
                        monsterHunter.gritHandler.TryProcAuthority();
                }
            }
            if (base.isAuthority && stopwatch >= duration)
            {
                // At charge 3 or more, a ground impact is spawned 3 units ahead of the feet;
                // transmit false keeps it on this client.
                if (charge >= 3)
                {
                    PlaySound("sfx_mh_impact_ground_strong", true);
                    EffectManager.SpawnEffect(MonsterHunterAssets.groundSlamImpact, new EffectData
                    {
                        origin = base.characterBody.footPosition + base.characterDirection.forward * 3f,
                        scale = 1f
                    }, transmit: false);
                }
                base.outer.SetNextState(new SlashEnd());
            }
        }

        public override InterruptPriority GetMinimumInterruptPriority()
        {
            return InterruptPriority.PrioritySkill;
        }
    }
}
