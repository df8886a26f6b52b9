/*
 * A dash attack that waits for a configured delay before lunging, then hits repeatedly. Each time
 * the repeat interval passes without a hit pause, it clears the attack's list of already-hit
 * targets, replays the slash animation and whirlwind effect, and allows another hit pause. Only
 * the first hit of each repeat causes a pause. On exit the character always switches weapon form.
 */
using System;
using UnityEngine;
using RoR2;
using MonsterHunter.Content.Survivors;
using MonsterHunter.Content.Components;
using MonsterHunter.Modules;

namespace MonsterHunter.SkillStates.SwaxeHunterStates.Swaxe {
    public class SwaxeAxeSpecial : LungeMelee {

		/// <summary>
		/// Counts real time from entry, including the delay, and is never reset.
		/// </summary>
		float delayStopwatch = 0f;

		protected virtual float lungeDelay => SwaxeHunter.m4a_dash_delay.Value;
		public override float baseDuration => SwaxeHunter.m4a_Dash.baseDuration.Value;
		public override float attackStartTime => SwaxeHunter.m4a_Dash.startTime.Value;
		public override float attackEndTime => SwaxeHunter.m4a_Dash.endTime.Value;
		public override float earlyExitTime => SwaxeHunter.m4a_Dash.earlyExitTime.Value;

		public override string hitboxGroupName => "Sword";

		RoR2.HurtBox hitTarget;
		Vector3 hitOffset;
		public float baseRepeatInterval => SwaxeHunter.m4a_dash_interval.Value;
		float repeatInterval;
		float repeatStopwatch;

		public override void OnEnter() {
            base.OnEnter();

			// The repeat interval scales with attack speed: a 0.2 s interval at attack speed 2
			// becomes 0.1 s.
			repeatInterval = this.baseRepeatInterval / attackSpeedStat;
			lungeMaxVelocity = SwaxeHunter.m4a_dash_velocity.Value;
			this.attack.forceVector = base.characterDirection.forward * SwaxeHunter.m4a_dash_force.Value + Vector3.up * SwaxeHunter.m4a_dash_forceY.Value;
			this.attack.physForceFlags = RoR2.PhysForceFlags.OrientToForce | RoR2.PhysForceFlags.Upsmash | PhysForceFlags.PullToForce;
			this.attack.pushAwayForce = 0f;
			base.PlayAnimation("FullBody, Override", "Combo1", "Action.playbackRate", 2f);

		}

		public override void FixedUpdate()
        {
			delayStopwatch += Time.deltaTime;
			// During the delay the base timers are zeroed on every tick, so the lunge, the attack
			// window and the exit all start only after the delay.
			if (delayStopwatch < lungeDelay)
            {
				fixedAge = 0;
				lungeStopwatch = 0;
				stopwatch = 0;
            }
			base.FixedUpdate();
        }

        public override void FireAttackEnter() {
            base.FireAttackEnter();
			this.PlayRepeatAnimation();
		}

        public override void FireAttackUpdate() {
			base.FireAttackUpdate();
			if (!inHitPause) {
				// This only advances inside the attack window, and it stays frozen while a hit
				// pause is running.
				repeatStopwatch += Time.deltaTime;
				if (repeatStopwatch > repeatInterval)
				{
					repeatStopwatch = 0;
					// Clearing the ignore list lets targets that were already struck be hit again
					// in the next repeat.
					this.attack.ResetIgnoredHealthComponents();
					this.PlayRepeatAnimation();
					this.hitstopAvailable = true;
				}
			}
		}

		private void PlayRepeatAnimation()
        {
			base.PlayAnimation("FullBody, Override", "DashSlashEnd", "Action.playbackRate", repeatInterval);

			EffectData effectData = new EffectData
			{
				scale = 10f,
				origin = base.GetModelChildLocator().FindChild("Swing1Muzzle").position
			};
			// The effect is not sent over the network, so each machine that runs this state spawns
			// its own copy at the Swing1Muzzle child.
			EffectManager.SpawnEffect(MonsterHunterAssets.whirlwindEffect, effectData, false);
		}

		protected override void OnHitAuthority()
        {
            base.OnHitAuthority();
			// Blocks any further pause until the next repeat sets hitstopAvailable back to true.
			this.hitstopAvailable = false;
        }

        public override void OnExit() {
            base.OnExit();
			// OnExit runs on every exit, so the form swap happens whether the dash finishes or is
			// interrupted.
			base.GetComponent<SwaxeSwapComponent>().Swap(true);
		}
	}
}
