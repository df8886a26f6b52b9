/*
 * The second swing of the axe-to-sword transition, reached through the first swing's early exit.
 * It uses the same small lunge values, timing read from config, and a Slash2 crossfade over the
 * whole duration with a 10% blend.
 */
using System;
using UnityEngine;
using RoR2;
using MonsterHunter.Content.Components;
using MonsterHunter.Content.Survivors;

namespace MonsterHunter.SkillStates.SwaxeHunterStates.Swaxe {
    public class SwaxeAxeSwapToSwordSwing2 : global::MonsterHunter.SkillStates.MonsterHunter.Greatsword.Combo {
		public override float lungeVelocityInput => 2f;
		public override float lungeVelocityForward => 2f;
		public override float lungeVelocityY => 2f;
		public override float baseDuration => SwaxeHunter.m2s_tosword2.baseDuration.Value;
		public override float attackStartTime => SwaxeHunter.m2s_tosword2.startTime.Value;
		public override float attackEndTime => SwaxeHunter.m2s_tosword2.endTime.Value;
		public override float earlyExitTime => SwaxeHunter.m2s_tosword2.earlyExitTime.Value;
		public override void OnEnter() {
            base.OnEnter();
		}

		protected override void PlayEnterAnimation() {
			base.PlayCrossfade("FullBody, Override", "Slash2", "Action.playbackRate", this.duration, 0.1f * this.duration);
		}
	}
}
