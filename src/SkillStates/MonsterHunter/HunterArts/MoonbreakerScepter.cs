/*
 * Runs a lunging special attack that spins the sword through repeated sweeps. OnEnter builds one
 * OverlapAttack with a single crit roll and scales the move's duration by attack speed.
 * FixedUpdate then times everything off stopwatch: it pushes the body forward until the first
 * swing, calls FireAttack on every tick inside the hit window, and at five fixed fractions of the
 * duration clears the attack's hit list so the same targets can be struck again. A hit, seen only
 * on the authority, starts a short hit pause that slows stopwatch and freezes motion until
 * FixedUpdate restores the cached state, and OnExit restores it too if the state ends mid-pause.
 */
using System;
using System.Linq;
using UnityEngine;
using RoR2;
using EntityStates;
using static MonsterHunter.Modules.MonsterHunterAssets;
using MonsterHunter.Modules;
using static MonsterHunter.Content.Survivors.MonsterHunter;
using EntityStates.AI.Walker;
using RoR2.UI;
using RoR2.Skills;
using RoR2.Projectile;
using MonsterHunter.Content;
using UnityEngine.AddressableAssets;
using R2API.Networking.Interfaces;
using UnityEngine.Networking;
using TMPro;
using MonsterHunter.Content.Components;
using MonsterHunter.SkillStates.MonsterHunter.Skill;
using EntityStates.Commando.CommandoWeapon;

namespace MonsterHunter.SkillStates.MonsterHunter.HunterArts
{
    public class MoonbreakerScepter : BaseMonsterHunterSkillState
    {
        // attack 1
        public static float damageCoefficient = 3.5f;
        public static float attackRecoil = 5f;
        public static float hitHopVelocity = 6f;
        public float baseDuration = 1.5f;

        // attack 2
        private const float attackStartTime = 0.134f;
        /// <summary>
        /// These are fractions of duration at which the attack's ignored list is cleared, so
        /// targets already hit can take another hit. At attack speed 1, duration is 1.5s and the
        /// five refreshes fall at 0.33, 0.375, 0.42, 0.465 and 0.51 seconds. All of them land
        /// inside the 0.201s to 0.6255s hit window set by attackStartTime and attackEndTime.
        /// </summary>
        private const float attackRefreshTime1 = 0.22f;
        private const float attackRefreshTime2 = 0.25f;
        private const float attackRefreshTime3 = 0.28f;
        private const float attackRefreshTime4 = 0.31f;
        private const float attackRefreshTime5 = 0.34f;
        private const float attackEndTime = 0.417f;
        public static float earlyExitTime = 0.5f;

        //variable
        public int swingIndex;

        private bool inCombo;
        private float earlyExitDuration;
        private float duration;
        private bool hasFired;
        /// <summary>
        /// Counts down in FixedUpdate, and the hit pause ends on the first tick it is at or below
        /// zero while inHitPause is set.
        /// </summary>
        private float hitPauseTimer;
        protected OverlapAttack attack;
        private bool inHitPause;
        /// <summary>
        /// Set by the first authority hit. It guards the one-time secondary recharge and, together
        /// with refresh2, lowers the interrupt priority to Skill.
        /// </summary>
        private bool hasHopped;
        private float stopwatch;
        private bool cancelling = false;

        private Animator animator;
        private HitStopCachedState hitStopCachedState;
        /// <summary>
        /// Velocity captured when a hit pause starts and put back when it ends, because the pause
        /// zeroes the motor's velocity every tick.
        /// </summary>
        private Vector3 storedVelocity;
        private GameObject swingEffectInstance;
        private bool storedJump = false;

        private bool refresh1;
        private bool refresh2;
        private bool refresh3;
        private bool refresh4;
        private bool refresh5;

        public override void OnEnter()
        {
            base.OnEnter();
            // Attack speed shortens the whole move: at attack speed 2, duration is 0.75s, and
            // every window below shrinks with it because each is a fraction of duration.
            duration = baseDuration / attackSpeedStat;

            // The early-exit fraction is read from Moonbreaker's static field, and
            // GetMinimumInterruptPriority drops to Any once stopwatch passes this value.
            earlyExitDuration = duration * Moonbreaker.earlyExitTime;
            hasFired = false;
            cancelling = false;

            animator = GetModelAnimator();

            // Aim mode covers the whole move plus half a second, and FixedUpdate also renews a
            // 0.5s aim mode every tick.
            StartAimMode(0.5f + duration, false);
            characterBody.outOfCombatStopwatch = 0f;

            // Snaps facing to the current move vector, which is the direction FixedUpdate then
            // lunges along before the first swing.
            characterDirection.forward = characterDirection.moveVector;

            HitBoxGroup hitBoxGroup = null;
            Transform modelTransform = GetModelTransform();
            if (modelTransform)
            {
                // Finds the hitbox group named Sword. With no model transform or no such group,
                // hitBoxGroup stays null.
                hitBoxGroup = Array.Find<HitBoxGroup>(modelTransform.GetComponents<HitBoxGroup>(), (HitBoxGroup element) => element.groupName == "Sword");
            }
            
            PlayCrossfade("FullBody, Override", "Moonbreaker", "Action.playbackRate", duration, 0.1f);

            attack = new OverlapAttack();
            attack.damageType = DamageTypeCombo.GenericSpecial;
            attack.attacker = base.gameObject;
            attack.inflictor = base.gameObject;
            attack.teamIndex = GetTeam();
            // Per-hit damage is Moonbreaker's coefficient times damageStat. It is fixed here, so
            // stat changes during the move do not alter it.
            attack.damage = Moonbreaker.damageCoefficient * damageStat;
            attack.procCoefficient = 1f;
            attack.hitEffectPrefab = MonsterHunterAssets.slashImpactEffect;
            attack.forceVector = Vector3.zero;
            attack.pushAwayForce = 750f;
            attack.hitBoxGroup = hitBoxGroup;
            // Crit is rolled once, so every sweep of this use is either all crits or none, and the
            // impact effect is chosen to match.
            attack.isCrit = RollCrit();
            attack.impactSound = swordImpactSoundEvent.index;

            if (attack.isCrit)
                attack.hitEffectPrefab = MonsterHunterAssets.critImpactEffect;
            
            PlaySound("sfx_mh_dash");
            PlaySound("sfx_mh_foley_03");
        }

        public override void OnExit()
        {
            base.OnExit();
            
            // Stops the trail even when the state ends inside the emit window in which HandleTrail
            // keeps it on.
            if(monsterHunter && monsterHunter.swordTrail) monsterHunter.swordTrail.Emit = false;
            
            // Leaving mid-pause has to restore the cached hit-stop state, or the animator would
            // keep the 0.05 playback rate set during the pause.
            if(inHitPause)
            {
                ConsumeHitStopCachedState(hitStopCachedState, base.characterMotor, animator);
                inHitPause = false;
            }
        }

        protected virtual void HandleTrail()
        {
            if(monsterHunter && monsterHunter.swordTrail)
            {
                // The trail shows between 10% and 45% of duration, which at attack speed 1 is
                // 0.15s to 0.675s of stopwatch.
                monsterHunter.swordTrail.Emit = stopwatch >= 0.1f * duration && stopwatch <= 0.45f * duration;
            }
        }

        protected virtual void OnHitAuthority()
        {
            // Only the first confirmed hit of this use refunds the secondary skill's whole
            // cooldown fraction.
            if(!hasHopped)
            {
                hasHopped = true;
                base.skillLocator.secondary.RechargeFraction(1f, true);
            }

            // Hits that land while a pause is already running do not restart or extend it.
            if(!inHitPause)
            {
                // A zero velocity is not stored, so a hit landed while standing still leaves the
                // earlier stored value to be restored.
                if(base.characterMotor.velocity != Vector3.zero) storedVelocity = base.characterMotor.velocity;
                hitStopCachedState = CreateHitStopCachedState(base.characterMotor, animator, "Action.playbackRate");
                // At attack speed 1 the pause timer is 0.1s, and at attack speed 2 it is 0.05s.
                hitPauseTimer = 0.100f / attackSpeedStat;
                inHitPause = true;
                if(swingEffectInstance)
                {
                    ScaleParticleSystemDuration component = swingEffectInstance.GetComponent<ScaleParticleSystemDuration>();

                    // The swing particles get a long duration during the pause so they hold on
                    // screen, and FixedUpdate sets it back to initialDuration when the pause ends.
                    if (component)
                        component.newDuration = 20f;
                }
            }
        }
        /// <summary>
        /// Called every tick while stopwatch is inside the attack window, so the overlap check runs
        /// repeatedly and picks up targets whose hit record a refresh has cleared.
        /// </summary>
        public void FireAttack()
        {
            if(base.isAuthority)
            {
                Vector3 aimVector = base.GetAimRay().direction;

                // Halves downward pitch and leaves upward pitch alone: an aim y of -0.8 becomes
                // -0.4, while 0.6 stays 0.6.
                aimVector.y = Mathf.Max(aimVector.y, aimVector.y * 0.50f);

                Transform meleePivotTransform = base.FindModelChild("MeleePivot");

                // Aligning MeleePivot with the adjusted aim points the hitbox before Fire runs
                // further down.
                meleePivotTransform.rotation = Util.QuaternionSafeLookRotation(aimVector);
            }

            // The entry effects of the first swing run once. Setting hasFired also ends the
            // forward lunge that FixedUpdate applies before it.
            if (!hasFired)
            {
                hasFired = true;

                PlaySound("sfx_mh_swing");

                if (base.characterMotor)
                {
                    // Breaks ground contact, cuts speed by a quarter and adds 6 upward, so the
                    // spin starts with a small hop.
                    base.characterMotor.Motor.ForceUnground(0.1f);
                    base.characterMotor.velocity *= 0.75f;
                    base.characterMotor.velocity.y += 6f;
                }

                if(isAuthority)
                {
                    base.AddRecoil(-1f * Moonbreaker.attackRecoil, -2f * Moonbreaker.attackRecoil, -0.5f * Moonbreaker.attackRecoil, 0.5f * Moonbreaker.attackRecoil);
                }

                GameObject swingEffectPrefab = MonsterHunterAssets.swingEffect;
                if (attack.isCrit) swingEffectPrefab = MonsterHunterAssets.critSwingEffect;
                swingEffectPrefab = MonsterHunterAssets.whirlwindEffect;

                string muzzleString = "Swing3Muzzle";

                Transform swingTransform = base.FindModelChild(muzzleString);

                if(swingTransform)
                {
                    // The swing effect is parented under Swing3Muzzle and kept in
                    // swingEffectInstance, which the hit pause later retimes.
                    swingEffectInstance = UnityEngine.Object.Instantiate<GameObject>(swingEffectPrefab, swingTransform);
                    ScaleParticleSystemDuration component = swingEffectInstance.GetComponent<ScaleParticleSystemDuration>();

                    if (component) component.newDuration = component.initialDuration;
                }
            }

            if(base.isAuthority)
            {
                // Fire reports whether it struck anything new this call, and only then does the
                // authority enter the hit pause.
                if(attack.Fire())
                {
                    OnHitAuthority();
                }
            }
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            StartAimMode(0.5f, false);

            if(animator) animator.SetBool("inCombat", true);

            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so this counts down at
            // the physics rate.
            hitPauseTimer -= Time.deltaTime;
            
            HandleTrail();

            if(!hasFired)
            {
                // Before the first swing, velocity is overwritten every tick with a forward lunge
                // at leapSpeed plus 6 upward, and player steering is zeroed.
                base.characterMotor.Motor.ForceUnground(0.1f);
                base.characterMotor.velocity = characterDirection.forward * monsterHunter.leapSpeed + Vector3.up * 6f;
                base.characterMotor.moveDirection *= 0f;
            }
            
            if (base.characterMotor.velocity.y < 0f && !hasFired) base.characterMotor.velocity.y *= 0.95f;

            // Ending the pause restores the animator and motor from the cache, then puts the
            // stored velocity back with the body off the ground.
            if(hitPauseTimer <= 0f && inHitPause)
            {
                ConsumeHitStopCachedState(hitStopCachedState, base.characterMotor, animator);
                inHitPause = false;

                if(storedVelocity != Vector3.zero)
                {
                    base.characterMotor.Motor.ForceUnground(0.1f);
                    base.characterMotor.velocity = storedVelocity;
                }
                
                if(swingEffectInstance)
                {
                    ScaleParticleSystemDuration component = swingEffectInstance.GetComponent<ScaleParticleSystemDuration>();

                    if (component) component.newDuration = component.initialDuration;
                }
            }

            if (!inHitPause)
            {
                // stopwatch drives all timing below. It runs at full rate normally and at 5%
                // during a pause, which also delays the refreshes and the end of the state.
                this.stopwatch += Time.deltaTime;
            }
            else
            {
                // For example, a 0.1s pause advances stopwatch by only 0.005s.
                this.stopwatch += 0.05f * Time.deltaTime;
                if (base.characterMotor) base.characterMotor.velocity = Vector3.zero;
                if (animator) animator.SetFloat("Action.playbackRate", 0.05f);
            }
            
            // Each refresh flag lets its block run once. Clearing the ignored health components
            // lets targets already struck be hit again, and a fresh swing effect and sound mark
            // the sweep.
            if(!refresh1 && stopwatch >= duration * attackRefreshTime1)
            {
                refresh1 = true;
                attack.ResetIgnoredHealthComponents();

                GameObject swingEffectPrefab = MonsterHunterAssets.swingEffect;
                if (attack.isCrit) swingEffectPrefab = MonsterHunterAssets.critSwingEffect;

                string muzzleString = "Swing3Muzzle";

                Transform swingTransform = base.FindModelChild(muzzleString);

                if(swingTransform) UnityEngine.Object.Instantiate<GameObject>(swingEffectPrefab, swingTransform);

                PlaySound("sfx_mh_swing");
            }
            if(!refresh2 && stopwatch >= duration * attackRefreshTime2)
            {
                refresh2 = true;
                attack.ResetIgnoredHealthComponents();

                GameObject swingEffectPrefab = MonsterHunterAssets.swingEffect;
                if (attack.isCrit) swingEffectPrefab = MonsterHunterAssets.critSwingEffect;

                string muzzleString = "Swing3Muzzle";

                Transform swingTransform = base.FindModelChild(muzzleString);

                if(swingTransform) UnityEngine.Object.Instantiate<GameObject>(swingEffectPrefab, swingTransform);

                PlaySound("sfx_mh_swing");
            }
            if(!refresh3 && stopwatch >= duration * attackRefreshTime3)
            {
                refresh3 = true;
                attack.ResetIgnoredHealthComponents();

                GameObject swingEffectPrefab = MonsterHunterAssets.swingEffect;
                if (attack.isCrit) swingEffectPrefab = MonsterHunterAssets.critSwingEffect;

                string muzzleString = "Swing3Muzzle";

                Transform swingTransform = base.FindModelChild(muzzleString);

                if(swingTransform) UnityEngine.Object.Instantiate<GameObject>(swingEffectPrefab, swingTransform);

                PlaySound("sfx_mh_swing");
            }
            if(!refresh4 && stopwatch >= duration * attackRefreshTime4)
            {
                refresh4 = true;
                attack.ResetIgnoredHealthComponents();

                GameObject swingEffectPrefab = MonsterHunterAssets.swingEffect;
                if (attack.isCrit) swingEffectPrefab = MonsterHunterAssets.critSwingEffect;

                string muzzleString = "Swing3Muzzle";

                Transform swingTransform = base.FindModelChild(muzzleString);

                if(swingTransform) UnityEngine.Object.Instantiate<GameObject>(swingEffectPrefab, swingTransform);

                PlaySound("sfx_mh_swing");
            }
            if(!refresh5 && stopwatch >= duration * attackRefreshTime5)
            {
                refresh5 = true;
                attack.ResetIgnoredHealthComponents();

                GameObject swingEffectPrefab = MonsterHunterAssets.swingEffect;
                if (attack.isCrit) swingEffectPrefab = MonsterHunterAssets.critSwingEffect;

                string muzzleString = "Swing3Muzzle";

                Transform swingTransform = base.FindModelChild(muzzleString);

                if(swingTransform) UnityEngine.Object.Instantiate<GameObject>(swingEffectPrefab, swingTransform);

                PlaySound("sfx_mh_swing");
            }
            
            // At attack speed 1, FireAttack runs on every tick from 0.201s to 0.6255s of
            // stopwatch.
            if (stopwatch >= duration * attackStartTime && stopwatch <= duration * attackEndTime)
            {
                FireAttack();
            }            
            
            // Only the authority ends the move, once stopwatch reaches the full duration.
            if (base.isAuthority)
            {
                if (stopwatch >= duration)
                {
                    outer.SetNextStateToMain();
                }
            }
        }

        /// <summary>
        /// The checks run in order. Past the early-exit point anything may interrupt, and after the
        /// second refresh with at least one hit landed, skills may interrupt. Otherwise only Pain
        /// priority or higher can.
        /// </summary>
        public override InterruptPriority GetMinimumInterruptPriority()
        {
            if (cancelling) return InterruptPriority.Any;
            else if(stopwatch >= earlyExitDuration) return InterruptPriority.Any;
            else if (refresh2 && hasHopped) return InterruptPriority.Skill;

            else return InterruptPriority.Pain;
        }
        
        /// <summary>
        /// Values above 1 reset the stepped skill to step 0 and mark the state as in a combo, while
        /// values 0 and 1 are kept as given.
        /// </summary>
        public void SetStep(int i)
        {
            swingIndex = i;

            if(swingIndex > 1)
            {
                (base.activatorSkillSlot.skillInstanceData as SteppedSkillDef.InstanceData).step = 0;
                swingIndex = 0;

                inCombo = true;
            }
        }
        public override void OnSerialize(NetworkWriter writer)
        {
            base.OnSerialize(writer);
            writer.Write((byte)swingIndex);
        }

        /// <summary>
        /// Reads the byte written by OnSerialize, so swingIndex matches the sender.
        /// </summary>
        public override void OnDeserialize(NetworkReader reader)
        {
            base.OnDeserialize(reader);
            swingIndex = reader.ReadByte();
        }
    }
}
