/*
 * A combo slash that steps backward, with its timing read from SwaxeHunter config entries. On
 * entry it changes the attack to a utility-sourced stun with almost no push-away force. A callback
 * then rewrites each hit's push so targets are pulled toward a point in front of the attacker.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using RoR2;
using MonsterHunter.Content.Survivors;

namespace MonsterHunter.SkillStates.SwaxeHunterStates.Swaxe {
    public class SwaxeAxeFadeSlash : global::MonsterHunter.SkillStates.MonsterHunter.Greatsword.Combo {

		public override float baseDuration => SwaxeHunter.m3a_fade.baseDuration.Value;
		public override float attackStartTime => SwaxeHunter.m3a_fade.startTime.Value;
		public override float attackEndTime => SwaxeHunter.m3a_fade.endTime.Value;
		public override float earlyExitTime => SwaxeHunter.m3a_fade.earlyExitTime.Value;
		/// <summary>
		/// The config value is negated, so a positive setting moves the character backward.
		/// </summary>
		public override float lungeVelocityForward => -SwaxeHunter.m3a_fade_velocityZ.Value;

        public override float lungeVelocityY => 2f;

        public override void OnEnter() {
            base.OnEnter();
			// The callback receives the outgoing hit list; each entry is a struct, so it is
			// copied, changed and written back.
			this.attack.modifyOutgoingOverlapInfoCallback = GatherHitTargets;
			this.attack.physForceFlags = RoR2.PhysForceFlags.OrientToForce | RoR2.PhysForceFlags.Upsmash | PhysForceFlags.PullToForce;
			this.attack.pushAwayForce = 1f;
			// The damage type has to be assigned before damageSource is set, because assigning
			// Stun1s replaces the whole combo and would clear any source set earlier.
			this.attack.damageType = DamageType.Stun1s;
			this.attack.damageType.damageSource = DamageSource.Utility;
		}

		private void GatherHitTargets(List<OverlapAttack.OverlapInfo> hitList)
        {
            for (int i = 0; i < hitList.Count; i++)
            {
				CharacterBody victimBody = hitList[i].hurtBox.healthComponent.body;

				Vector3 dir = this.characterDirection.forward * SwaxeHunter.m3_fade_gather_forward.Value;

				Vector3 start = this.characterBody.footPosition + dir;
				// The gather point is the attacker's feet plus a forward offset. A percent of 1
				// pulls the target fully onto that point, while 0 leaves it at its own offset
				// position.
				Vector3 end = Vector3.Lerp(victimBody.footPosition + dir, start, SwaxeHunter.m3_fade_gather_percent.Value);

				// The horizontal velocity covers the distance in the configured time, y is
				// replaced by a fixed config value, and the result is scaled by the effective-mass
				// constant and the final multiplier.
				Vector3 velocity = Trajectory.CalculateInitialHVelocityFromTime(victimBody.footPosition, end, SwaxeHunter.m3_fade_gather_time.Value);
				velocity.y = SwaxeHunter.m3_fade_gather_y.Value;

				OverlapAttack.OverlapInfo overlapInfo = hitList[i];
				overlapInfo.pushDirection = velocity * (PhysForceInfo.simplifiedMassEffectiveMass[0] * SwaxeHunter.m3_fade_gather_final.Value);
				hitList[i] = overlapInfo;
			}
        }

        protected override void PlayEnterAnimation() {
			base.PlayCrossfade("FullBody, Override", "Combo2", "Action.playbackRate", this.duration, 0.1f * this.duration);
		}
	}
}
