/*
 * Performs a charged leap. On entry the authority launches the body along its aim with extra lift
 * and forward speed, and an overlap attack is built whose damage scales with charge, attack speed
 * and health above base. Once the leap duration passes, FireAttack plays the slash and pushes the
 * body down, then fires the attack on every tick from 0.15 s later, with a hit pause that shrinks
 * with each further hit. When the authority lands after that point, the ground impact runs and the
 * state moves to SlashEnd. OnExit forces one last FireAttack and undoes the air-control and
 * fall-damage changes.
 */
using System;
using System.Linq;
using R2API;
using RoR2;
using RoR2.Networking;
using RoR2.Skills;
using EntityStates;
using UnityEngine;
using UnityEngine.Networking;
using KinematicCharacterController;
using Object = UnityEngine.Object;
using EntityStates.Croco;
using MonsterHunter.Modules;

namespace MonsterHunter.SkillStates.MonsterHunter.Greatsword
{
    public class LeapSlash : BaseMonsterHunterSkillState
    {
        /// <summary>
        /// Number of hit pauses started; each new pause is divided by it, so repeated hits freeze
        /// for less time.
        /// </summary>
        private int hitCount = 0;

        /// <summary>
        /// Set by the caller. It adds one charge level and switches the animations, impact effect,
        /// sound, hit pause and damage type to their boosted forms.
        /// </summary>
        public bool isBoosted;
        /// <summary>
        /// Charge level set by the caller. It multiplies damage by (1 + charge), lengthens the hit
        /// pause, pulls the camera zoom and unlocks the stun and the heavier landing.
        /// </summary>
        public int charge;

        public static float damageCoefficient = 7f;
        public static float leapDuration = 0.6f;
        /// <summary>
        /// Downward speed added once, when the slash starts.
        /// </summary>
        public static float dropVelocity = 18f;

        private float duration;
        private bool hasFired;
        private bool hasLanded;

        private float hitPauseTimer;
        private OverlapAttack attack;
        private bool inHitPause;
        private float stopwatch;

        private Animator animator;
        private BaseState.HitStopCachedState hitStopCachedState;
        private Vector3 storedVelocity;

        /// <summary>
        /// The motor's air control before entry, put back in OnExit.
        /// </summary>
        float previousAirControl;
        /// <summary>
        /// Limits the grit proc to the first landed hit.
        /// </summary>
        bool hasHit;

        public override void OnEnter()
        {
            base.OnEnter();

            duration = leapDuration;
            hasFired = false;
            hasLanded = false;

            animator = base.GetModelAnimator();

            previousAirControl = base.characterMotor.airControl;
            base.characterMotor.airControl = BaseLeap.airControl;

            Vector3 direction = GetAimRay().direction;
            if (base.isAuthority)
            {
                base.characterBody.isSprinting = true;
                // The aim's vertical part is raised to at least 1.5 times BaseLeap.minimumY, so a
                // flat or downward aim still leaps upward.
                direction.y = Mathf.Max(direction.y, 1.5f * BaseLeap.minimumY);
                Vector3 aimLaunch = direction.normalized * (0.9f * BaseLeap.aimVelocity) * moveSpeedStat;
                Vector3 upwardLaunch = Vector3.up * 1.2f;
                upwardLaunch *= BaseLeap.upwardVelocity;
                // The launch sums three parts: normalized aim scaled by move speed, a fixed upward
                // push, and a push along the aim's horizontal direction.
                Vector3 forwardLaunch = new Vector3(direction.x, 0f, direction.z).normalized * ( 1.75f *BaseLeap.forwardVelocity);

                this.characterMotor.Motor.ForceUnground(0.1f);
                this.characterMotor.velocity = aimLaunch + upwardLaunch + forwardLaunch;

                EffectManager.SpawnEffect(LegacyResourcesAPI.Load<GameObject>("Prefabs/Effects/BoostJumpEffect"), new EffectData
                {
                    origin = base.characterBody.footPosition,
                    rotation = Util.QuaternionSafeLookRotation(base.characterMotor.velocity)
                }, true);
            }
            base.characterDirection.moveVector = direction;
            // Fall damage is off for the whole leap and turned back on in OnExit.
            base.characterBody.bodyFlags |= CharacterBody.BodyFlags.IgnoreFallDamage;
            HitBoxGroup hitBoxGroup = null;
            Transform modelTransform = base.GetModelTransform();
            string hitboxString = "Sword";
            if (modelTransform)
            {
                hitBoxGroup = Array.Find<HitBoxGroup>(modelTransform.GetComponents<HitBoxGroup>(), (HitBoxGroup element) => element.groupName == hitboxString);
            }

            if (isBoosted) PlayAnimation("FullBody, Override", "ChargeAirBoosted", "Action.playbackRate", this.duration, 0f);
            else PlayAnimation("FullBody, Override", "ChargeAir", "Action.playbackRate", duration, 0f);

            // Boosting counts as one more charge level, so charge 1 boosted acts as charge 2 for
            // damage, hit pause and zoom.
            if (isBoosted) charge++;

            this.attack = new OverlapAttack();
            this.attack.damageType = DamageTypeCombo.GenericSecondary;
            this.attack.damageType.damageSource = DamageSource.Secondary;
            this.attack.attacker = base.gameObject;
            this.attack.inflictor = base.gameObject;
            this.attack.teamIndex = base.GetTeam();
            // Example: charge 2, damageStat 12 and attack speed 1 give 7 × 12 × 3 × 1 = 252 before
            // the health bonus. Attack speed multiplies damage here instead of shortening the
            // leap.
            this.attack.damage = damageCoefficient * this.damageStat * (1 + charge) * this.attackSpeedStat;
            this.attack.procCoefficient = 1f;
            this.attack.hitEffectPrefab = MonsterHunterAssets.slashImpactEffect;
            this.attack.forceVector = -Vector3.up * 6000f;
            this.attack.pushAwayForce = 500f;
            this.attack.hitBoxGroup = hitBoxGroup;
            this.attack.isCrit = base.RollCrit();
            this.attack.impactSound = MonsterHunterAssets.swordImpactSoundEvent.index;

            if (attack.isCrit) attack.hitEffectPrefab = MonsterHunterAssets.critImpactEffect;

            attack.damageType.damageSource = DamageSource.Secondary;
            // Any charge adds a 1 s stun and the finisher effect; boosted also adds super bleed on
            // crit with its own effect and sound. These assignments replace the damage type set
            // above.
            if (charge>=1)
            {
                PlaySound("sfx_mh_charge_release");
                attack.hitEffectPrefab = MonsterHunterAssets.finisherImpactEffect;
                attack.damageType = DamageTypeCombo.GenericSecondary | DamageType.Stun1s;
                if (isBoosted)
                {
                    attack.hitEffectPrefab = MonsterHunterAssets.tcsImpactEffect;
                    attack.damageType = DamageTypeCombo.GenericSecondary | DamageType.Stun1s | DamageType.SuperBleedOnCrit;
                    attack.impactSound = MonsterHunterAssets.tcsImpactSoundEvent.index;
                }

            }

            // Health the body has from its base stats at its level; anything in fullCombinedHealth
            // above it counts as bonus.
            float baseHealth = base.characterBody.baseMaxHealth + base.characterBody.levelMaxHealth * (base.characterBody.level - 1f);
            var trueHealth = base.healthComponent.fullCombinedHealth - baseHealth;
            float powerCoeff = 1f;

            // Bonus health adds its ratio to base: base 200 and full 300 give 1 + 100 / 200 = 1.5,
            // which turns 252 into 378. No bonus, or a zero base, leaves the multiplier at 1.
            if (baseHealth > 0f && trueHealth > 0f)
            {
                powerCoeff += trueHealth / baseHealth;
            }

            attack.damage *= powerCoeff;

            PlaySound("sfx_mh_dash");

            if (monsterHunter && monsterHunter.swordTrail) monsterHunter.swordTrail.Emit = true;
        }

        public override void OnExit()
        {
            // Pushing the stopwatch past the 0.15 s gate makes FireAttack start the slash if it
            // hasn't started, and check for hits once more before the state ends.
            this.stopwatch = 99f;
            FireAttack();
            base.OnExit();

            if (monsterHunter && monsterHunter.swordTrail) monsterHunter.swordTrail.Emit = false;

            base.characterBody.bodyFlags &= ~CharacterBody.BodyFlags.IgnoreFallDamage;
            base.characterMotor.airControl = previousAirControl;
        }

        /// <summary>
        /// The first call starts the slash with its sound, animation, recoil and downward push.
        /// Hits are checked only on the authority, and only from 0.15 s after the leap duration.
        /// </summary>
        public void FireAttack()
        {
            if (!hasFired)
            {
                hasFired = true;

                PlaySound("sfx_mh_swing");

                if (isBoosted) PlayAnimation("FullBody, Override", "AirSlashBoosted", "Action.playbackRate", 0.25f, 0f);
                else PlayAnimation("FullBody, Override", "AirSlash", "Action.playbackRate", 0.25f, 0f);

                if (base.isAuthority)
                {
                    base.AddRecoil(-3f, -6f, -1.5f, 1.5f);
                    base.characterMotor.velocity += Vector3.up * -dropVelocity;
                }
            }

            if (base.isAuthority && stopwatch >= duration + 0.15f)
            {
                if (this.attack.Fire())
                {
                    if (!inHitPause)
                    {
                        if (base.characterMotor.velocity != Vector3.zero) storedVelocity = base.characterMotor.velocity;
                        this.hitStopCachedState = CreateHitStopCachedState(base.characterMotor, this.animator, "Action.playbackRate");
                        // Example: charge 2 boosted, first hit: (0.04 + 0.14) × 2.25 = 0.405 s;
                        // the second pause is divided by 2, giving about 0.2 s.
                        this.hitPauseTimer = 0.04f + charge * 0.07f;
                        if(isBoosted) hitPauseTimer *= 2.25f;
                        this.inHitPause = true;

                        hitCount++;
                        hitPauseTimer /= hitCount;
                    }

                    if (!hasHit)
                    {
                        hasHit = true;

                        // A charged slash gives the grit handler one chance to proc, on its first
                        // hit only.
                        if (charge > 0f) monsterHunter.gritHandler.TryProcAuthority();
                    }
                }
            }
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            // Aim mode is renewed each tick so the body keeps facing the aim through the leap.
            base.StartAimMode(0.5f, false);

            monsterHunter.jumpLockoutStopwatch = 0.1f;
            base.characterBody.outOfCombatStopwatch = 0f;

            this.hitPauseTimer -= Time.fixedDeltaTime;

            // When the pause ends, the cached state is restored and the body is relaunched with
            // the stored velocity.
            if (this.hitPauseTimer <= 0f && this.inHitPause)
            {
                base.ConsumeHitStopCachedState(this.hitStopCachedState, base.characterMotor, this.animator);
                this.inHitPause = false;
                if (this.storedVelocity != Vector3.zero)
                {
                    this.characterMotor.Motor.ForceUnground(0.1f);
                    this.characterMotor.velocity = this.storedVelocity;
                }
            }

            if (!this.inHitPause)
            {
                this.stopwatch += Time.deltaTime;
            }
            else
            {
                // During a hit pause the slash barely advances, and the body and animation stand
                // still.
                this.stopwatch += 0.05f * Time.deltaTime;
                if (this.characterMotor) this.characterMotor.velocity = Vector3.zero;
                if (this.animator) this.animator.SetFloat("Action.playbackRate", 0.05f);
            }

            // Zoom drops by 2.5 per charge level: 0.25 at charge 0, -4.75 at charge 2.
            monsterHunter.SetZoom(0.25f + charge * -2.5f, 1f);

            // From the leap duration on, FireAttack runs on every tick, so the attack keeps
            // checking while the body falls.
            if (stopwatch >= duration)
            {
                FireAttack();
            }

            // Landing ends the state only after the leap duration; touching the ground earlier
            // keeps the leap going.
            if(stopwatch >= duration && isAuthority && base.characterMotor.isGrounded)
            {
                GroundImpact();

                outer.SetNextState(new SlashEnd());
            }
        }

        private void FireShockwave()
        {
        }

        /// <summary>
        /// Runs once. Charge 3 or more adds the strong impact sound and a slam effect 3 units ahead
        /// of the feet.
        /// </summary>
        private void GroundImpact()
        {
            if (!hasLanded)
            {
                hasLanded = true;

                if (charge >= 3)
                {
                    PlaySound("sfx_mh_impact_ground_strong");
                    EffectManager.SpawnEffect(MonsterHunterAssets.groundSlamImpact, new EffectData { origin = base.characterBody.footPosition + base.characterDirection.forward*3f, scale = 1f }, false);
                }
                FireShockwave();
            }

        }

        public override InterruptPriority GetMinimumInterruptPriority()
        {
            // Only Pain priority or higher can interrupt the leap.
            return InterruptPriority.Pain;
        }
    }
}
