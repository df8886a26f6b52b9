/*
 * Performs the airborne release of a charged greatsword slash: a downward dive whose damage scales
 * with the charge passed in. OnEnter builds one OverlapAttack with damage, stun and effects picked
 * by charge and boost, and swaps in leap air control and fall-damage immunity, which OnExit
 * undoes. FixedUpdate calls FireAttack every tick. The first call after a short delay adds the
 * downward push, and each hit that starts a pause freezes motion for a span set by charge. On the
 * authority, touching ground fires one last time, plays the ground impact once and moves to
 * SlashEnd, unless a hit pause is still running.
 */
using System;
using UnityEngine;
using RoR2;
using EntityStates;
using static MonsterHunter.Modules.MonsterHunterAssets;
using static MonsterHunter.Modules.States;
using MonsterHunter.Modules;
using static MonsterHunter.Content.Survivors.MonsterHunter;
using MonsterHunter.SkillStates.MonsterHunter.Skill;
using static UnityEngine.UI.GridLayoutGroup;
namespace MonsterHunter.SkillStates.MonsterHunter.Greatsword
{
    public class AirSlash : BaseMonsterHunterSkillState
    {
        // attack values
        public static float damageCoefficient = 3.5f;

        /// <summary>
        /// Charge stages carried in from ChargeSlash. OnEnter adds one more when boosted, so every
        /// charge-based value below sees the raised count.
        /// </summary>
        public int charge;
        public bool isBoosted;

        // gravity drop
        public static float leapDuration = 0.6f;        
        /// <summary>
        /// Downward speed added once at the first swing. A boosted dive adds it twice, for 36 in
        /// total.
        /// </summary>
        public static float dropVelocity = 18f;

        // state variables
        private float duration;
        private bool hasFired;
        private bool hasLanded;
        private float hitPauseTimer;
        private OverlapAttack attack;
        private bool inHitPause;
        private float stopwatch;

        // cached states
        private Animator animator;
        private HitStopCachedState hitStopCachedState;
        private Vector3 storedVelocity;
        private float previousAirControl;
        private bool hasHit;
        /// <summary>
        /// Counts started hit pauses, and each new pause length is divided by it, so later pauses
        /// get shorter.
        /// </summary>
        private int hitCount;

        public override void OnEnter()
        {
            base.OnEnter();
            
            duration = leapDuration;
            hasFired = false;
            hasLanded = false;

            animator = base.GetModelAnimator();

            // The previous air control is saved so OnExit can put it back after the leap value has
            // been used for the dive.
            previousAirControl = characterMotor.airControl;
            characterMotor.airControl = EntityStates.Croco.BaseLeap.airControl;
            characterBody.bodyFlags |= CharacterBody.BodyFlags.IgnoreFallDamage;

            HitBoxGroup hitBoxGroup = null;
            Transform modelTransform = GetModelTransform();
            string hitboxString = "Sword";
            if (modelTransform)
            {
                hitBoxGroup = Array.Find<HitBoxGroup>(modelTransform.GetComponents<HitBoxGroup>(), (HitBoxGroup element) => element.groupName == hitboxString);
            }

            if(isBoosted)
                PlayAnimation("FullBody, Override", "AirSlashBoosted", "Action.playbackRate", 0.15f, 0f);
            else
                PlayAnimation("FullBody, Override", "AirSlash", "Action.playbackRate", 0.15f, 0f);
            
            // For example, charge 2 with boost becomes 3, and at attack speed 1 the damage is 3.5
            // × damageStat × 4 = 14 × damageStat, before the health factor below.
            if(isBoosted) charge++;

            attack = new OverlapAttack();
            attack.damageType = DamageTypeCombo.GenericSecondary;
            attack.damageType.damageSource = DamageSource.Secondary;
            attack.attacker = base.gameObject;
            attack.inflictor = base.gameObject;
            attack.teamIndex = GetTeam();
            // Damage grows linearly with charge and with attack speed. At charge 0 and attack
            // speed 1 it is 3.5 × damageStat.
            attack.damage = damageCoefficient * damageStat * (1 + charge) * attackSpeedStat;
            attack.procCoefficient = 1f;
            attack.hitEffectPrefab = MonsterHunterAssets.slashImpactEffect;
            attack.forceVector = -Vector3.up * 6000f;
            attack.pushAwayForce = 500f;
            attack.hitBoxGroup = hitBoxGroup;
            attack.isCrit = RollCrit();
            attack.impactSound = swordImpactSoundEvent.index;;

            if (attack.isCrit)
                attack.hitEffectPrefab = MonsterHunterAssets.critImpactEffect;

            // Any charge adds a one-second stun and the finisher impact. A boosted release, which
            // is always at charge 1 or more after the increment above, also adds bonus damage
            // against low-health targets and its own impact sound.
            if (charge >=1)
            {
                PlaySound("sfx_mh_charge_release");

                attack.hitEffectPrefab = MonsterHunterAssets.finisherImpactEffect;
                attack.damageType = DamageTypeCombo.GenericSecondary | DamageType.Stun1s;

                if (isBoosted)
                {
                    attack.hitEffectPrefab = MonsterHunterAssets.tcsImpactEffect;
                    attack.damageType = DamageTypeCombo.GenericSecondary | DamageType.Stun1s | DamageType.BonusToLowHealth;
                    attack.impactSound = tcsImpactSoundEvent.index;
                }
            }
            
            // Assigning a new DamageTypeCombo above replaces the damage source set earlier, so it
            // is set again here.
            attack.damageType.damageSource = DamageSource.Secondary;

            // This is the expected max health from base and level. The difference to
            // fullCombinedHealth is positive only when combined health exceeds it.
            float maxHealth = characterBody.baseMaxHealth + characterBody.levelMaxHealth * (characterBody.level - 1);
            float permanentHealthLoss = healthComponent.fullCombinedHealth - maxHealth;

            float healthDamageBuffer = 1f;
            if(maxHealth > 0 && permanentHealthLoss > 0)
            {
                // For example, expected 200 and combined 300 give 1 + 100/200 = 1.5. When combined
                // health is at or below the expected value, the factor stays 1.
                healthDamageBuffer += permanentHealthLoss / maxHealth;
            }

            attack.damage *= healthDamageBuffer;

            if(monsterHunter && monsterHunter.swordTrail) monsterHunter.swordTrail.Emit = true;
        }

        public override void OnExit()
        {            
            base.OnExit();
            
            characterBody.bodyFlags &= ~CharacterBody.BodyFlags.IgnoreFallDamage;
            characterMotor.airControl = previousAirControl;
            
            if(monsterHunter && monsterHunter.swordTrail) monsterHunter.swordTrail.Emit = false;
        }

        public void FireAttack()
        {
            // The first swing waits until stopwatch reaches 0.1, and later calls skip this block.
            if(!hasFired && stopwatch >= 0.1f)
            {
                hasFired = true;

                PlaySound("sfx_mh_swing");

                if(isAuthority)
                {
                    AddRecoil(-3f, -6f, -1.5f, 1.5f);
                    // The downward push is applied on the authority only, adding 18 downward, or
                    // 36 when boosted.
                    characterMotor.velocity += Vector3.up * -dropVelocity;

                    if(isBoosted) characterMotor.velocity += Vector3.up * -dropVelocity;
                }
            }

            // After the delay, every call checks the hitbox again, and Fire returns true only when
            // it struck something new.
            if (isAuthority && stopwatch >= 0.1f)
            {
                if (attack.Fire())
                {
                    // first contact does the hit pause
                    if (!inHitPause)
                    {
                        if (characterMotor.velocity != Vector3.zero) storedVelocity = characterMotor.velocity;
                        hitStopCachedState = CreateHitStopCachedState(base.characterMotor, animator, "Action.playbackRate");
                        // For example, charge 2 unboosted gives 0.04 + 0.14 = 0.18s on the first
                        // pause, and a second pause would get 0.09s. Boosted at charge 3, the
                        // first pause is 0.25 × 2.25 = 0.5625s.
                        hitPauseTimer = 0.04f + charge * 0.07f;
                        if(isBoosted) hitPauseTimer *= 2.25f;
                        inHitPause = true;
                        hitCount++;
                        hitPauseTimer /= hitCount;
                    }

                    // The grit proc is tried only on the first hit of the dive and only for a
                    // charged release.
                    if(!hasHit)
                    {
                        hasHit = true;

                        if (charge > 0f)
                            monsterHunter.gritHandler.TryProcAuthority();
                    }
                }
            }
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            StartAimMode(0.5f, false);

            // Re-armed every tick so the lockout never runs out while diving.
            monsterHunter.jumpLockoutStopwatch = 0.100f;
            characterBody.outOfCombatStopwatch = 0f;

            // Uses the fixed step, which matches FixedUpdate's rate.
            hitPauseTimer -= Time.fixedDeltaTime;

            // hitpause exit condition
            if(hitPauseTimer <= 0f && inHitPause)
            {
                // Ending the pause restores the animator and motor, then puts the stored dive
                // velocity back with the body off the ground so the fall continues.
                ConsumeHitStopCachedState(hitStopCachedState, base.characterMotor, animator);
                inHitPause = false;

                if(storedVelocity != Vector3.zero)
                {
                    base.characterMotor.Motor.ForceUnground(0.1f);
                    base.characterMotor.velocity = storedVelocity;
                }
            }

            if(!inHitPause)
            {
                this.stopwatch += Time.deltaTime;
            }
            else
            {
                // During a pause stopwatch creeps at 5%, velocity is held at zero and the
                // animation is slowed to match.
                this.stopwatch += 0.05f * Time.deltaTime;
                if (base.characterMotor) base.characterMotor.velocity = Vector3.zero;
                if(animator) animator.SetFloat("Action.playbackRate", 0.05f);
            }

            // The camera pulls back with charge: charge 0 gives 0.25, and charge 3 gives -7.25.
            monsterHunter.SetZoom(0.25f + charge * -2.5f, 1f);

            FireAttack();

            if (isAuthority && base.characterMotor.isGrounded)
            {
                // Jumping stopwatch past the 0.1 delay lets the landing call to FireAttack swing
                // and check the hitbox.
                stopwatch = 99f;
                FireAttack();

                // If that final hit started a pause, the exit waits. The body is still grounded on
                // the next ticks, so this branch runs again once the pause ends.
                if(!inHitPause)
                {
                    GroundImpact();
                    outer.SetNextState(new SlashEnd());
                }
            }
        }

        private void FireShockwave()
        {

        }

        private void GroundImpact()
        {
            // hasLanded limits the impact to one per dive.
            if(!hasLanded)
            {
                hasLanded = true;
                // Only charge 3 or more plays the strong impact sound and the ground slam effect,
                // which is placed 3 units ahead of the feet.
                if(charge >= 3)
                {
                    PlaySound("sfx_mh_impact_ground_strong");

                    EffectManager.SpawnEffect(MonsterHunterAssets.groundSlamImpact, new EffectData
                    {
                        origin = characterBody.footPosition + this.characterDirection.forward * 3f,
                        scale = 1f
                    }, false);
                }

                FireShockwave();
            }
        }

        /// <summary>
        /// Only Pain priority or higher can interrupt the dive.
        /// </summary>
        public override InterruptPriority GetMinimumInterruptPriority()
        {
            return InterruptPriority.Pain;
        }
    }
}
