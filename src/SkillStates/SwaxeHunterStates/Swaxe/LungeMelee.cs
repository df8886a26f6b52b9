/*
 * A lunging melee state for the switch-axe character. On entry it scales the duration by attack
 * speed, finds the named hitbox group and builds a single OverlapAttack with crit rolled once.
 * FixedUpdate advances a stopwatch and fires that attack on every tick while the stopwatch is
 * inside the start-to-end fraction of the duration. A hit on the authority starts a hit pause,
 * which stops movement and nearly freezes the timers. Subclasses change its timing and damage
 * through the virtual properties, and its behaviour through the FireAttackEnter, OnHitAuthority
 * and SetNextStateAuthority hooks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using RoR2;
using R2API;
using EntityStates;
using MonsterHunter.Modules;

namespace MonsterHunter.SkillStates.SwaxeHunterStates.Swaxe {
    public class LungeMelee : BasicLunge {

		/// <summary>
		/// baseDuration is in seconds and the times below are fractions of the scaled duration. At
		/// attack speed 1 the attack window runs from 0.408 s to 0.6 s.
		/// </summary>
		public virtual float baseDuration => 1.2f;
		public virtual float attackStartTime => 0.34f;
		public virtual float attackEndTime => 0.5f;
		public virtual float earlyExitTime => 0.75f;
		public virtual float damageCoefficient => 3.4f;
		public virtual float attackRecoil => 3f;
		public virtual float hitHopVelocity => 6f;
		public virtual float hitpauseDuration => 0.25f;
		public virtual string hitboxGroupName => "Sword";

		protected float earlyExitDuration;

		protected float hitPauseTimer;
		protected bool inHitPause;
		protected bool hitstopAvailable = true;
		/// <summary>
		/// A single list is reused for every Fire call and cleared before each one.
		/// </summary>
		protected List<HurtBox> hitResults = new List<HurtBox>(); 

		protected OverlapAttack attack;
		protected float stopwatch;
		protected Animator animator;

		protected bool hasFired;

		public override void OnEnter() {
			base.OnEnter();
			// Faster attacks shorten the whole state: at attack speed 2, 1.2 / 2 = 0.6 s.
			this.duration = this.baseDuration / this.attackSpeedStat;
			this.earlyExitDuration = this.duration * this.earlyExitTime;
			this.animator = this.GetModelAnimator();

			Transform modelTransform = this.GetModelTransform();

			HitBoxGroup hitBoxGroup = null;
			if (modelTransform) {
				hitBoxGroup = Array.Find<HitBoxGroup>(modelTransform.GetComponents<HitBoxGroup>(), (HitBoxGroup element) => element.groupName == this.hitboxGroupName);
			}

			this.attack = new OverlapAttack
			{
				damageType = DamageTypeCombo.GenericPrimary,
				attacker = base.gameObject,
				inflictor = base.gameObject,
				teamIndex = base.GetTeam(),
				damage = this.damageCoefficient * this.damageStat,
				procCoefficient = 1f,
				hitEffectPrefab = MonsterHunterAssets.slashImpactEffect,
				forceVector = Vector3.zero,
				pushAwayForce = 750f,
				hitBoxGroup = hitBoxGroup,
				isCrit = base.RollCrit(),
				impactSound = MonsterHunterAssets.swordImpactSoundEvent.index
			};

			// Crit is rolled once, so every hit in this swing shares the same crit result and the
			// same impact effect.
			if (attack.isCrit)
				attack.hitEffectPrefab = MonsterHunterAssets.critImpactEffect;

			Util.PlaySound("sfx_mh_swordfoley", base.gameObject);
		}

		protected virtual void OnHitAuthority()
        {
			if (!this.inHitPause && this.hitstopAvailable)
            {
				// The pause shrinks with attack speed (0.25 / 2 = 0.125 s), and it only starts
				// when no pause is running, so repeated hits do not extend it.
				this.hitPauseTimer = hitpauseDuration / this.attackSpeedStat;
				this.inHitPause = true;
			}
		}

		public virtual void FireAttackUpdate()
        {
			if (base.isAuthority)
            {
				Vector3 aimDirection = base.GetAimRay().direction;
				// Upward aim is kept as it is, while downward aim is halved (y = -0.6 becomes
				// -0.3), so the melee pivot tilts less steeply toward the ground.
				aimDirection.y = Mathf.Max(aimDirection.y, aimDirection.y * 0.5f);
				base.FindModelChild("MeleePivot").rotation = Util.QuaternionSafeLookRotation(aimDirection);
			}

			// hasFired makes FireAttackEnter run once per state, on the first tick inside the
			// attack window.
			if (!hasFired)
            {
				hasFired = true;

				FireAttackEnter();
            }

			if (base.isAuthority)
			{
				hitResults.Clear();
				// The attack skips health components it has already struck, so Fire returns true
				// only when this call hits a new target.
				if (attack.Fire(hitResults)) 
                {
					OnHitAuthority();
				}
			}
		}
		public virtual void FireAttackEnter()
        {
			Util.PlaySound("sfx_mh_swing", base.gameObject);
		}

        /// <summary>
        /// During a hit pause the lunge is skipped and velocity is held at zero, which freezes the
        /// character in place.
        /// </summary>
        public override void Move() {
			if (!inHitPause) {
				base.Move();
            }
            else
            {
				if (base.characterMotor) base.characterMotor.velocity = Vector3.zero;
			}
        }

        public override void FixedUpdate() {
            base.FixedUpdate();
			if (this.animator) this.animator.SetBool("inCombat", true);
			this.hitPauseTimer -= Time.deltaTime;


			if (this.hitPauseTimer <= 0f && this.inHitPause) {				
				this.inHitPause = false;
			}

			if (!this.inHitPause) {
				this.stopwatch += Time.deltaTime;
			} else {
                //pause movement
                base.fixedAge -= Time.deltaTime;
				// Rewinding fixedAge and the lunge timer by the tick length cancels their progress
				// during the pause.
				this.lungeStopwatch -= Time.deltaTime;
				// While paused the stopwatch runs at 5% speed: a 0.125 s pause moves it forward by
				// only about 0.006 s.
				this.stopwatch += 0.05f * Time.deltaTime;
			}

			// Both ends of the window are inclusive, and the attack fires on every tick inside it.
			if (this.stopwatch >= this.duration * this.attackStartTime && this.stopwatch <= this.duration * attackEndTime)
            {
				FireAttackUpdate();
            }

			// Only the authority leaves the state, and only once the stopwatch reaches the full
			// duration.
			if (base.isAuthority) { 
				if (this.stopwatch >= this.duration)
                {
					SetNextStateAuthority();
				}
			}
		}
		/// <summary>
		/// By default the state returns to the main state; subclasses can override this to chain
		/// into another state.
		/// </summary>
		protected virtual void SetNextStateAuthority(){
			this.outer.SetNextStateToMain();
        }
	}
}
