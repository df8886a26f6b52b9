/*
 * Runs one swing of a two-step sword combo as an entity state. The stepped skill def hands in the
 * step through SetStep, which folds any step above 1 back to 0 and so chooses the animation and
 * muzzle. FixedUpdate measures a stopwatch against fractions of the swing duration, which is
 * scaled by attack speed. Before the attack window it damps movement; inside the window
 * FireAttackUpdate lunges once and then fires the overlap attack every tick; at the end it hands
 * off through SetNextStateAuthority. A hit starts a hit pause that freezes velocity and animation
 * and slows the stopwatch to 5% until the cached state is restored. Subclasses reshape the swing
 * through the virtual timing, damage and lunge properties and the two authority hooks.
 */
using System;
using System.Linq;
using R2API;
using RoR2;
using RoR2.Skills;
using EntityStates;
using UnityEngine;
using UnityEngine.Networking;
using KinematicCharacterController;
using Object = UnityEngine.Object;
using MonsterHunter.Modules;

namespace MonsterHunter.SkillStates.MonsterHunter.Greatsword
{
    public class Combo : BaseMonsterHunterSkillState, SteppedSkillDef.IStepSetter
    {
        /// <summary>
        /// Which swing is playing. It picks the Combo1 or Combo2 animation and the muzzle, and it
        /// is sent over the network as one byte.
        /// </summary>
        public int swingIndex;
        protected bool inCombo;
        /// <summary>
        /// Point in seconds where the early-exit hook runs and the state becomes interruptible by
        /// anything: duration times earlyExitTime.
        /// </summary>
        protected float earlyExitDuration;
        protected float duration;
        protected bool hasFired;
        /// <summary>
        /// Counts down every tick; a running hit pause ends on the first tick where it is at or
        /// below zero.
        /// </summary>
        protected float hitPauseTimer;
        protected OverlapAttack attack;
        protected bool inHitPause;
        /// <summary>
        /// Set on the first landed hit and kept for the rest of the state; it lowers the interrupt
        /// priority from PrioritySkill to Skill.
        /// </summary>
        protected bool hasHopped;
        /// <summary>
        /// Attack timeline in seconds. Unlike fixedAge it crawls at 5% speed during a hit pause, so
        /// the attack window, the trail and the state's end all stretch by the pause.
        /// </summary>
        protected float stopwatch;
        protected bool cancelling;
        protected Animator animator;
        protected BaseState.HitStopCachedState hitStopCachedState;
        /// <summary>
        /// Velocity captured when a hit pause begins, or on a jump during one. It is reapplied when
        /// the pause ends if it is non-zero.
        /// </summary>
        protected Vector3 storedVelocity;
        protected GameObject swingEffectInstance;
        protected bool storedJump;
        /// <summary>
        /// Remembers a sprint press made while sprint is suppressed, so it can take effect once the
        /// attack start time passes.
        /// </summary>
        protected bool sprintBuffer;
        protected bool hasCalledEarlyExit;

        /// <summary>
        /// Swing length in seconds at attack speed 1; the timing properties below are fractions of
        /// the scaled duration.
        /// </summary>
        public virtual float baseDuration
        {
            get
            {
                return 1.2f;
            }
        }

        /// <summary>
        /// With the default 1.2 s duration the hitbox is live from 0.408 s to 0.6 s of stopwatch
        /// time.
        /// </summary>
        public virtual float attackStartTime
        {
            get
            {
                return 0.34f;
            }
        }

        public virtual float attackEndTime
        {
            get
            {
                return 0.5f;
            }
        }

        /// <summary>
        /// 0.75 of a 1.2 s swing puts the early exit at 0.9 s.
        /// </summary>
        public virtual float earlyExitTime
        {
            get
            {
                return 0.75f;
            }
        }

        public virtual float damageCoefficient
        {
            get
            {
                return 3.4f;
            }
        }

        public virtual float attackRecoil
        {
            get
            {
                return 3f;
            }
        }

        public virtual float hitHopVelocity
        {
            get
            {
                return 6f;
            }
        }

        public virtual float hitpauseDuration
        {
            get
            {
                return 0.25f;
            }
        }

        public virtual float lungeVelocityInput
        {
            get
            {
                return 16f;
            }
        }

        public virtual float lungeVelocityForward
        {
            get
            {
                return 6f;
            }
        }

        public virtual float lungeVelocityY
        {
            get
            {
                return 8f;
            }
        }

        /// <summary>
        /// When true, the duration and the early-exit point ignore attack speed, but the hit-pause
        /// length is still divided by it.
        /// </summary>
        public virtual bool ignoreAttackSpeed
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Name of the HitBoxGroup on the model that the overlap attack uses; if no group matches,
        /// the attack gets a null group.
        /// </summary>
        public virtual string hitBoxGroupName
        {
            get
            {
                return "Sword";
            }
        }

        public override void OnEnter()
        {
            base.OnEnter();

            // Without the AGILE enchantment the swing starts by stopping sprint, and FixedUpdate
            // keeps it off until the attack begins.
            if(!HasEnchantment("AGILE")) base.characterBody.isSprinting = false;

            // Example: attack speed 1.5 gives 1.2 / 1.5 = 0.8 s, with the early exit at 0.6 s.
            duration = ignoreAttackSpeed ? baseDuration : baseDuration / this.attackSpeedStat;
            this.earlyExitDuration = this.duration * this.earlyExitTime;
            this.hasFired = false;
            this.cancelling = false;
            this.animator = base.GetModelAnimator();

            // Aim mode lasts half a second past the swing, so the character keeps facing the aim
            // through recovery.
            base.StartAimMode(0.5f + this.duration, false);
            base.characterBody.outOfCombatStopwatch = 0f;

            // Lets a jump made during a hit pause survive the pause; OnExit removes the handler.
            base.characterBody.OnJump += CharacterBody_OnJump;

            HitBoxGroup hitBoxGroup = null;
            Transform modelTransform = base.GetModelTransform();
            if (modelTransform)
            {
                hitBoxGroup = Array.Find<HitBoxGroup>(modelTransform.GetComponents<HitBoxGroup>(), (HitBoxGroup element) => element.groupName == this.hitBoxGroupName);
            }

            PlayEnterAnimation();

            this.attack = new OverlapAttack();
            this.attack.damageType = DamageTypeCombo.GenericPrimary;
            this.attack.attacker = base.gameObject;
            this.attack.inflictor = base.gameObject;
            this.attack.teamIndex = base.GetTeam();
            // Damage is fixed at entry from damageStat. Crit is rolled once, so every target of
            // this swing shares the same crit result and impact effect.
            this.attack.damage = this.damageCoefficient * this.damageStat;
            this.attack.procCoefficient = 1f;
            this.attack.hitEffectPrefab = MonsterHunterAssets.slashImpactEffect;
            this.attack.forceVector = Vector3.zero;
            this.attack.pushAwayForce = 750f;
            this.attack.hitBoxGroup = hitBoxGroup;
            this.attack.isCrit = base.RollCrit();
            this.attack.impactSound = MonsterHunterAssets.swordImpactSoundEvent.index;

            // The |= keeps the primary damage type and adds ignite on top.
            if(HasEnchantment("FIREASPECT")) attack.damageType |= DamageType.IgniteOnHit;

            if(attack.isCrit) attack.hitEffectPrefab = MonsterHunterAssets.critImpactEffect;

            PlaySound("sfx_mh_swordfoley");
        }

        protected virtual void PlayEnterAnimation()
        {
            var anim = "Combo" + (1 + swingIndex);

            // The crossfade takes 10% of the duration, so it shortens along with the swing at
            // higher attack speed.
            PlayCrossfade("FullBody, Override", anim, "Action.playbackRate", duration, 0.1f * duration);
        }

        /// <summary>
        /// During a hit pause the velocity the jump just set is stored, so the end of the pause
        /// relaunches with the jump instead of the pre-hit velocity.
        /// </summary>
        private void CharacterBody_OnJump()
        {
            if (inHitPause)
            {
                storedVelocity = characterMotor.velocity;
                storedJump = true;
            }
        }

        public override void OnExit()
        {
            base.OnExit();

            if (base.characterBody) base.characterBody.OnJump -= CharacterBody_OnJump;

            if(monsterHunter && monsterHunter.swordTrail) monsterHunter.swordTrail.Emit = false;

            // Leaving mid-pause restores the cached motor and animator state, so the 0.05 playback
            // rate set during the pause isn't left on the animator.
            if (inHitPause)
            {
                base.ConsumeHitStopCachedState(this.hitStopCachedState, base.characterMotor, this.animator);
                inHitPause = false;
            }
        }

        /// <summary>
        /// Called on the authority on each attack tick that reports a hit. Only a hit outside a
        /// pause starts one, so further hits during a pause don't extend it.
        /// </summary>
        protected virtual void OnHitAuthority()
        {
            if (!hasHopped)
            {
                hasHopped = true;
            }

            if (!inHitPause)
            {
                // A zero velocity is not stored; a hit on a tick when the motor is stopped keeps
                // the earlier stored velocity.
                if (characterMotor.velocity != Vector3.zero) storedVelocity = characterMotor.velocity;
                hitStopCachedState = CreateHitStopCachedState(characterMotor, animator, "Action.playbackRate");
                // Example: 0.25 s at attack speed 2 gives a 0.125 s pause.
                hitPauseTimer = this.hitpauseDuration / this.attackSpeedStat;
                inHitPause = true;

                if (swingEffectInstance)
                {
                    ScaleParticleSystemDuration particleDuration = swingEffectInstance.GetComponent<ScaleParticleSystemDuration>();

                    // Stretching the particle duration to 20 makes the swing effect look frozen
                    // during the pause; the end of the pause restores its initial duration.
                    if (particleDuration) particleDuration.newDuration = 20f;
                }
            }
        }

        /// <summary>
        /// Called on every tick inside the attack window. The first call does the one-time lunge,
        /// recoil and effect; on the authority every call fires the same overlap attack.
        /// </summary>
        public virtual void FireAttackUpdate()
        {
            if (isAuthority)
            {
                Vector3 direction = base.GetAimRay().direction;
                // Upward aim passes unchanged while downward aim is halved: y = -0.6 becomes -0.3,
                // and y = 0.4 stays 0.4.
                direction.y = Mathf.Max(direction.y, direction.y * 0.5f);
                // The swing follows MeleePivot, so turning it points the hitbox along the aim.
                FindModelChild("MeleePivot").rotation = Util.QuaternionSafeLookRotation(direction);
            }

            if (!hasFired)
            {
                hasFired = true;

                FireAttackEnter();
            }

            if (isAuthority)
            {
                // The one OverlapAttack is fired on every tick of the window, and a true result
                // starts the hit-pause logic.
                if (this.attack.Fire())
                {
                    OnHitAuthority();
                }
            }
        }

        public virtual void FireAttackEnter()
        {
            PlaySound("sfx_mh_swing");

            if (characterMotor)
            {
                // A brief unground stops the motor from snapping back to the floor, so the lunge's
                // upward speed takes effect.
                this.characterMotor.Motor.ForceUnground(0.1f);
                // Example with full sideways input: 16 units/s along the input plus 6 along the
                // facing, and then y is overwritten with 8.
                this.characterMotor.velocity = inputBank.moveVector * lungeVelocityInput + characterDirection.forward * lungeVelocityForward;
                this.characterMotor.velocity.y = lungeVelocityY;
            }

            if (base.isAuthority)
            {
                base.AddRecoil(-1f * this.attackRecoil, -2f * this.attackRecoil, -0.5f * this.attackRecoil, 0.5f * this.attackRecoil);
            }
            GameObject effectToSpawn = MonsterHunterAssets.swingEffect;

            if(attack.isCrit) effectToSpawn = MonsterHunterAssets.critSwingEffect;

            string muzzle = null;

            // Step 0 uses Swing1Muzzle; any other step uses Swing2Muzzle.
            if (swingIndex == 0)
            {
                muzzle = "Swing1Muzzle";
            }
            else
            {
                muzzle = "Swing2Muzzle";
            }

            Transform modelTransform = FindModelChild(muzzle);
            if (modelTransform)
            {
                // The instance is parented to the muzzle and kept so the hit pause can rescale its
                // particles. If the muzzle is missing, no effect spawns.
                swingEffectInstance = Object.Instantiate(effectToSpawn, modelTransform);
                ScaleParticleSystemDuration particleDuration = swingEffectInstance.GetComponent<ScaleParticleSystemDuration>();

                if (particleDuration) particleDuration.newDuration = particleDuration.initialDuration;
            }
        }

        protected virtual void HandleTrail()
        {
            if (monsterHunter && monsterHunter.swordTrail)
            {
                // The trail shows from 32% to 60% of the duration in stopwatch time, slightly
                // wider than the default hit window.
                monsterHunter.swordTrail.Emit = stopwatch >= 0.32f * duration && stopwatch <= 0.6f * duration;
            }
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            if(animator) animator.SetBool("inCombat", true);

            // Inside FixedUpdate, Time.deltaTime returns the fixed step.
            hitPauseTimer -= Time.deltaTime;

            if(inputBank.rawSprintInput.justPressed) sprintBuffer = true;

            HandleTrail();

            if (!HasEnchantment("AGILE"))
            {
                // Before the attack starts, sprint is held off; after that point a buffered press
                // turns it on once.
                if (stopwatch <= attackStartTime * duration)
                    base.characterBody.isSprinting = false;
                else if (sprintBuffer)
                {
                    base.characterBody.isSprinting = true;
                    sprintBuffer = false;
                }
            }

            // Until the lunge, movement input is cut to 20% and falling speed shrinks by 5% each
            // tick, so the wind-up nearly roots the character.
            if (!hasFired) base.characterMotor.moveDirection *= 0.2f;
            if (base.characterMotor.velocity.y < 0f && !hasFired) base.characterMotor.velocity.y *= 0.95f;

            // At the end of a hit pause the animator and motor are restored, the body is
            // relaunched with the stored velocity, and the swing effect gets its normal duration
            // back.
            if (hitPauseTimer <= 0f && inHitPause)
            {
                base.ConsumeHitStopCachedState(hitStopCachedState, base.characterMotor, animator);
                inHitPause = false;
                if (storedVelocity != Vector3.zero)
                {
                    this.characterMotor.Motor.ForceUnground(0.1f);
                    this.characterMotor.velocity = storedVelocity;
                }
                if (swingEffectInstance)
                {
                    ScaleParticleSystemDuration particleDuration = swingEffectInstance.GetComponent<ScaleParticleSystemDuration>();

                    if (particleDuration) particleDuration.newDuration = particleDuration.initialDuration;
                }

            }

            if (!inHitPause)
            {
                stopwatch += Time.deltaTime;
            }
            else
            {
                // During the pause the stopwatch moves at 5% speed, velocity is pinned to zero and
                // the animation plays at 5%.
                stopwatch += 0.05f * Time.deltaTime;
                if (characterMotor) characterMotor.velocity = Vector3.zero;
                if (animator) animator.SetFloat("Action.playbackRate", 0.05f);
            }

            // The window is inclusive at both ends; at a 1.2 s duration FireAttackUpdate runs on
            // every tick with the stopwatch between 0.408 and 0.6.
            var valid = stopwatch >= duration * attackStartTime && stopwatch <= duration * this.attackEndTime;

            if (valid)
            {
                FireAttackUpdate();
            }

            if (isAuthority)
            {
                // This check uses fixedAge, so the hook fires on real elapsed time even when a hit
                // pause has held the stopwatch back.
                if (fixedAge >= earlyExitDuration && !hasCalledEarlyExit)
                {
                    hasCalledEarlyExit = true;

                    OnEarlyExitAuthority();
                }

                // The end check uses the stopwatch, so each hit pause lengthens the state.
                if (stopwatch >= duration)
                {
                    SetNextStateAuthority();
                }
            }
        }

        /// <summary>
        /// Hook that runs once on the authority at the early-exit time; it is empty here.
        /// </summary>
        protected virtual void OnEarlyExitAuthority()
        {

        }

        protected virtual void SetNextStateAuthority()
        {
            outer.SetNextStateToMain();
        }

        /// <summary>
        /// Returns the lowest priority a new state needs to interrupt this one. That is Any once
        /// cancelling or once the stopwatch passes the early-exit point, Skill after a hit, and
        /// PrioritySkill otherwise.
        /// </summary>
        public override InterruptPriority GetMinimumInterruptPriority()
        {
            if (cancelling) return InterruptPriority.Any;

            if (stopwatch >= earlyExitDuration) return InterruptPriority.Any;

            if (hasHopped) return InterruptPriority.Skill;

            return InterruptPriority.PrioritySkill;
        }

        /// <summary>
        /// Example: step 2 resets the slot's stored step to 0, plays swing 0 and sets inCombo.
        /// </summary>
        public void SetStep(int i)
        {
            swingIndex = i;

            if (swingIndex > 1)
            {
                ((SteppedSkillDef.InstanceData)activatorSkillSlot.skillInstanceData).step = 0;

                swingIndex = 0;
                inCombo = true;
            }
        }

        public override void OnSerialize(NetworkWriter writer)
        {
            base.OnSerialize(writer);
            // Only swingIndex is written, so clients play the same animation and muzzle as the
            // authority.
            writer.Write((byte)this.swingIndex);
        }

        public override void OnDeserialize(NetworkReader reader)
        {
            base.OnDeserialize(reader);
            this.swingIndex = reader.ReadByte();
        }
    }
}
