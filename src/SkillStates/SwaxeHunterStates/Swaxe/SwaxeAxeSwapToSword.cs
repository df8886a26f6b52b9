/*
 * The first swing of the axe-to-sword transition, with timing read from SwaxeHunter config. It
 * swaps form on entry, plays Combo1 and crossfades into Slash1 at 20% of the duration. On early
 * exit it forces the second swing state at Skill priority.
 */
using System;
using RoR2;
using UnityEngine;
using EntityStates;
using MonsterHunter.Content.Components;
using MonsterHunter.Content.Survivors;

namespace MonsterHunter.SkillStates.SwaxeHunterStates.Swaxe {
    public class SwaxeAxeSwapToSword : global::MonsterHunter.SkillStates.MonsterHunter.Greatsword.Combo {
		public override float lungeVelocityInput => 2f;
		public override float lungeVelocityForward => 2f;
		public override float lungeVelocityY => 2f;
		public override float baseDuration => SwaxeHunter.m2s_tosword1.baseDuration.Value;
		public override float attackStartTime => SwaxeHunter.m2s_tosword1.startTime.Value;
		public override float attackEndTime => SwaxeHunter.m2s_tosword1.endTime.Value;
		public override float earlyExitTime => SwaxeHunter.m2s_tosword1.earlyExitTime.Value;

		bool hasPlayedAnimation2 = false;
		/// <summary>
		/// A fraction of the duration: with a 1 s duration, Slash1 starts after 0.2 s.
		/// </summary>
		float animation2Time => 0.2f;

		public override void OnEnter() {
            base.OnEnter();
			// The null-conditional lets the swing still play on a body that has no swap component.
			base.GetComponent<SwaxeSwapComponent>()?.Swap(true);
		}
		protected override void PlayEnterAnimation() {
			base.PlayCrossfade("FullBody, Override", "Combo1", "Action.playbackRate", this.duration, 0.1f * this.duration);
		}

        public override void FixedUpdate() {
            base.FixedUpdate();
			
			// The flag makes sure the Slash1 crossfade plays only once.
			if (!hasPlayedAnimation2 && base.fixedAge > this.duration * animation2Time)
            {
				hasPlayedAnimation2 = true;
				base.PlayCrossfade("FullBody, Override", "Slash1", "Action.playbackRate", this.duration, 0.1f * this.duration);
            }
        }

        protected override void OnEarlyExitAuthority() {
			// The early exit always chains into the second swing rather than returning to the main
			// state.
			this.outer.SetInterruptState(new SwaxeAxeSwapToSwordSwing2(), InterruptPriority.Skill);
		}
	}
}
