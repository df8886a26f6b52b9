/*
 * Runs a leaping sword attack. Until the first swing fires, the body is pushed forward at the
 * shared leap speed; after that, an overlap attack fires every tick inside a time window, and the
 * list of targets already hit is cleared twice, so each target can be hit up to three times.
 * Timing runs on its own stopwatch rather than state age, so a hit pause, which starts on any
 * authority hit, slows the whole sequence to 5 percent and freezes the body before velocity and
 * animation are restored. The first hit fully recharges the secondary skill. The swing index is
 * sent over the network.
 */
using EntityStates;
using MonsterHunter.Modules;
using R2API.Networking.Interfaces;
using RoR2;
using RoR2.Audio;
using RoR2.Skills;
using UnityEngine;
using UnityEngine.Networking;
using static MonsterHunter.Modules.MonsterHunterAssets;

namespace MonsterHunter.SkillStates.MonsterHunter.HunterArts
{
    public class Moonbreaker : BaseMonsterHunterSkillState
    {

        /// <summary>
        /// Multiplied by damageStat to set the attack's damage on entering the state.
        /// </summary>
        public static float damageCoefficient = 3.5f;

        public static float attackRecoil = 5f;

        public static float hitHopVelocity = 6f;

        public static float earlyExitTime = 0.5f;

        /// <summary>
        /// These timing constants are fractions of duration. Example: with duration 1.5, the attack
        /// fires from 0.201 to 0.6255 seconds of stopwatch time and re-arms at 0.375 and 0.525.
        /// </summary>
        private const float attackStartTime = 0.134f;
        private const float attackRefreshTime1 = 0.25f;
        private const float attackRefreshTime2 = 0.35f;
        private const float attackEndTime = 0.417f;

        /// <summary>
        /// Written by SetStep and sent as a single byte in OnSerialize, so values above 255 don't
        /// survive the trip.
        /// </summary>
        public int swingIndex;

        private bool inCombo;

        private float earlyExitDuration;

        public float baseDuration = 1.5f;

        private float duration;

        private bool hasFired;

        private float hitPauseTimer;

        protected OverlapAttack attack;

        private bool inHitPause;

        private bool hasHopped;

        private float stopwatch;

        private bool cancelling;

        private Animator animator;

        private BaseState.HitStopCachedState hitStopCachedState;

        /// <summary>
        /// The velocity saved at the start of a hit pause, reapplied when the pause ends.
        /// </summary>
        private Vector3 storedVelocity;

        private GameObject swingEffectInstance;

        private bool storedJump;


        /// <summary>
        /// Each flag makes its refresh run only once.
        /// </summary>
        private bool refresh1;
        private bool refresh2;
        public override void OnEnter()
        {
            base.OnEnter();
            // Example: attack speed 1.5 gives a duration of 1 and an early exit at 0.5 of
            // stopwatch time.
            duration = baseDuration / attackSpeedStat;
            earlyExitDuration = duration * earlyExitTime;
            hasFired = false;
            cancelling = false;
            animator = GetModelAnimator();
            StartAimMode(0.5f + duration);
            base.characterBody.outOfCombatStopwatch = 0f;
            // The body turns to face its move input before the leap, because the leap pushes along
            // characterDirection.forward.
            base.characterDirection.forward = base.characterDirection.moveVector;
            HitBoxGroup hitBoxGroup = null;
            Transform modelTransform = GetModelTransform();
            if (modelTransform)
            {
                // The model's hitbox group named Sword is used; it stays null if there is no model
                // or no such group.
                hitBoxGroup = System.Array.Find(modelTransform.GetComponents<HitBoxGroup>(), (HitBoxGroup element) => element.groupName == "Sword");
            }

            PlayCrossfade("FullBody, Override", "Moonbreaker", "Action.playbackRate", duration, 0.1f);

            attack = new OverlapAttack();
            attack.damageType = DamageTypeCombo.GenericSpecial;
            attack.attacker = base.gameObject;
            attack.inflictor = base.gameObject;
            attack.teamIndex = GetTeam();
            attack.damage = damageCoefficient * damageStat;
            attack.procCoefficient = 1f;
            attack.hitEffectPrefab = slashImpactEffect;
            attack.forceVector = Vector3.zero;
            attack.pushAwayForce = 750f;
            attack.hitBoxGroup = hitBoxGroup;
            attack.isCrit = RollCrit();
            attack.impactSound = swordImpactSoundEvent.index;
            // A crit swaps in the crit impact effect; the crit roll is made once per state, so
            // every hit shares it.
            if (attack.isCrit)
                attack.hitEffectPrefab = critImpactEffect;
            PlaySound("sfx_mh_dash", loop: true);
            PlaySound("sfx_mh_foley_03", loop: true);
        }
        public override void OnExit()
        {
            base.OnExit();
            if (monsterHunter && monsterHunter.swordTrail)
                monsterHunter.swordTrail.Emit = false;
            if (inHitPause)
            {
                // Leaving mid-pause would otherwise leave the motor and animator frozen, so the
                // cached state is restored here.
                ConsumeHitStopCachedState(hitStopCachedState, base.characterMotor, animator);
                inHitPause = false;
            }
        }
        protected virtual void HandleTrail()
        {
            if (monsterHunter && monsterHunter.swordTrail)
            {
                // The trail emits only while the stopwatch is between 10 and 45 percent of
                // duration.
                monsterHunter.swordTrail.Emit = (stopwatch >= 0.1f * duration && stopwatch <= 0.45f * duration);
            }
        }
        protected virtual void OnHitAuthority()
        {
            // hasHopped makes the secondary recharge happen once per state, on the first hit.
            if (!hasHopped)
            {
                hasHopped = true;
                base.skillLocator.secondary.RechargeFraction(1f);
            }
            // A hit during an active pause doesn't restart it. Velocity is saved only when it is
            // nonzero, so a stationary moment doesn't overwrite an earlier saved value with zero.
            if (!inHitPause)
            {
                if (base.characterMotor.velocity != Vector3.zero)
                    storedVelocity = base.characterMotor.velocity;
                hitStopCachedState = CreateHitStopCachedState(base.characterMotor, animator, "Action.playbackRate");
                // Example: attack speed 2 gives a 0.05 second pause.
                hitPauseTimer = 0.1f / attackSpeedStat;
                inHitPause = true;
                if (swingEffectInstance)
                {
                    ScaleParticleSystemDuration component = swingEffectInstance.GetComponent<ScaleParticleSystemDuration>();
                    if (component)
                        component.newDuration = 20f;
                }
            }
        }
        public void FireAttack()
        {
            if (isAuthority)
            {
                Vector3 aimVector = GetAimRay().direction;
                // Downward aim is halved and upward aim is kept: a y of −0.6 becomes −0.3, while
                // 0.4 stays 0.4.
                aimVector.y = Mathf.Max(aimVector.y, aimVector.y * 0.5f);
                FindModelChild("MeleePivot").rotation = Util.QuaternionSafeLookRotation(aimVector);
            }
            // FireAttack is called on every tick of the window, but the swing setup below runs
            // only on the first call.
            if (!hasFired)
            {
                hasFired = true;
                PlaySound("sfx_mh_swing", loop: true);
                if (base.characterMotor)
                {
                    // The swing gives a small hop: velocity falls to three quarters and 6 is added
                    // upward.
                    base.characterMotor.Motor.ForceUnground();
                    base.characterMotor.velocity *= 0.75f;
                    base.characterMotor.velocity.y += 6f;
                }
                if (base.isAuthority)
                {
                    AddRecoil(-1f * attackRecoil, -2f * attackRecoil, -0.5f * attackRecoil, 0.5f * attackRecoil);
                }
                GameObject effectPrefab = swingEffect;
                if (attack.isCrit)
                    effectPrefab = critSwingEffect;
                effectPrefab = whirlwindEffect;
                string muzzleString = "Swing3Muzzle";
                Transform modelTransform = FindModelChild(muzzleString);
                if (modelTransform)
                {
                    swingEffectInstance = Object.Instantiate(effectPrefab, modelTransform);
                    ScaleParticleSystemDuration component = swingEffectInstance.GetComponent<ScaleParticleSystemDuration>();
                    if (component)
                        component.newDuration = component.initialDuration;
                }
            }
            if (base.isAuthority)
            {
                // Only the authority fires; the attack's ignore list keeps a target from being hit
                // again until a refresh clears it.
                bool didHit = attack.Fire();
                if (didHit)
                {
                    OnHitAuthority();
                }
            }
        }
        public override void FixedUpdate()
        {
            base.FixedUpdate();
            StartAimMode(0.5f);
            if (animator)
                animator.SetBool("inCombat", value: true);
            // The pause timer counts down every tick, so it goes negative outside a pause; the
            // inHitPause check guards its use.
            hitPauseTimer -= Time.deltaTime;
            HandleTrail();
            // Until the first swing, velocity is reset each tick to forward leap speed plus 6
            // upward, and move input is cancelled.
            if (!hasFired)
            {
                base.characterMotor.Motor.ForceUnground();
                base.characterMotor.velocity = base.characterDirection.forward * monsterHunter.leapSpeed + Vector3.up * 6f;
                base.characterMotor.moveDirection *= 0f;
            }
            if (base.characterMotor.velocity.y < 0f && !hasFired)
                base.characterMotor.velocity.y *= 0.95f;
            if (hitPauseTimer <= 0f && inHitPause)
            {
                ConsumeHitStopCachedState(hitStopCachedState, base.characterMotor, animator);
                inHitPause = false;
                if (storedVelocity != Vector3.zero)
                {
                    base.characterMotor.Motor.ForceUnground();
                    base.characterMotor.velocity = storedVelocity;
                }
                if (swingEffectInstance)
                {
                    ScaleParticleSystemDuration component = swingEffectInstance.GetComponent<ScaleParticleSystemDuration>();
                    if (component)
                        component.newDuration = component.initialDuration;
                }
            }
            // During a pause the stopwatch runs at 5 percent speed, so every timing threshold
            // below is pushed back by the pause.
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
                    animator.SetFloat("Action.playbackRate", 0.05f);
            }

            // Clearing the ignore list lets targets that were already hit take damage again; a new
            // swing effect and sound mark the refresh.
            if (!refresh1 && stopwatch >= duration * attackRefreshTime1)
            {
                refresh1 = true;
                attack.ResetIgnoredHealthComponents();
                GameObject effectPrefab = swingEffect;
                if (attack.isCrit)
                    effectPrefab = critSwingEffect;
                string muzzleString = "Swing3Muzzle";
                Transform modelTransform = FindModelChild(muzzleString);
                if (modelTransform)
                    Object.Instantiate(effectPrefab, modelTransform);
                PlaySound("sfx_mh_swing", loop: true);
            }
            if (!refresh2 && stopwatch >= duration * attackRefreshTime2)
            {
                refresh2 = true;
                attack.ResetIgnoredHealthComponents();
                GameObject effectPrefab = swingEffect;
                if (attack.isCrit)
                    effectPrefab = critSwingEffect;
                string muzzleString = "Swing3Muzzle";
                Transform modelTransform = FindModelChild(muzzleString);
                if (modelTransform)
                    Object.Instantiate(effectPrefab, modelTransform);
                PlaySound("sfx_mh_swing", loop: true);
            }

            // The attack fires on every tick inside the window; ticks outside it skip FireAttack
            // entirely, including the first-swing setup.
            if (stopwatch >= duration * attackStartTime && stopwatch <= duration * attackEndTime)
            {
                FireAttack();
            }
            if (isAuthority)
            {
                // The state ends on stopwatch time rather than fixedAge, so hit pauses make it
                // last longer.
                if (stopwatch >= duration)
                {
                    outer.SetNextStateToMain();
                }
            }
        }
        public override InterruptPriority GetMinimumInterruptPriority()
        {
            if (cancelling)
                return InterruptPriority.Any;
            if (stopwatch >= earlyExitDuration)
                return InterruptPriority.Any;
            // Once the second refresh has passed and a hit has landed, Skill-priority states may
            // cut in before the early exit time.
            if (refresh2 && hasHopped)
                return InterruptPriority.Skill;
            return InterruptPriority.Pain;
        }
        public void SetStep(int i)
        {
            swingIndex = i;
            // An index above 1 wraps the skill slot's step back to 0 and resets the index.
            if (swingIndex > 1)
            {
                ((SteppedSkillDef.InstanceData)base.activatorSkillSlot.skillInstanceData).step = 0;
                swingIndex = 0;
                inCombo = true;
            }
        }
        public override void OnSerialize(NetworkWriter writer)
        {
            base.OnSerialize(writer);
            // The index is sent as a single byte; OnDeserialize reads it back after the base data,
            // in the same order.
            writer.Write((byte)swingIndex);
        }
        public override void OnDeserialize(NetworkReader reader)
        {
            base.OnDeserialize(reader);
            swingIndex = reader.ReadByte();
        }
    }
}
