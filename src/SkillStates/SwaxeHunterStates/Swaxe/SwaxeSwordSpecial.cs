/*
 * Runs a forward lunge attack that first holds for a configured delay, then drives the hunter
 * forward with the Lunge hitbox and checks each overlap hit for a heavy target to cling to. The
 * overlap callback installed in OnEnter records the nearest hit body with mass 250 or more, along
 * with an offset from that body's transform. On a later FixedUpdate outside hit pause, that record
 * sends the machine to the latched discharge state, carrying both values. If the lunge ends
 * without such a hit, the plain discharge state follows instead.
 */
using KinematicCharacterController;
using MonsterHunter.Content.Survivors;
using MonsterHunter.SkillStates.MonsterHunter.Greatsword;
using RoR2;
using System.Collections.Generic;
using UnityEngine;

namespace MonsterHunter.SkillStates.SwaxeHunterStates.Swaxe
{
    public class SwaxeSwordSpecial : LungeMelee
    {
        /// <summary>
        /// Seconds the lunge is held in place at the start; FixedUpdate keeps resetting the base
        /// timers until delayStopwatch passes this value.
        /// </summary>
        protected virtual float lungeDelay => SwaxeHunter.m4s_dash_delay.Value;
        public override float baseDuration => SwaxeHunter.m4s_Dash.baseDuration.Value;
        public override float attackStartTime => SwaxeHunter.m4s_Dash.startTime.Value;
        public override float attackEndTime => SwaxeHunter.m4s_Dash.endTime.Value;
        public override float earlyExitTime => SwaxeHunter.m4s_Dash.earlyExitTime.Value;
        public override string hitboxGroupName => "Lunge";

        /// <summary>
        /// Only ever grows, so the hold happens once per entry into the state.
        /// </summary>
        private float delayStopwatch = 0;

        /// <summary>
        /// Set by overlapCallback; once it is non-null, FixedUpdate switches to the latched state.
        /// </summary>
        private HurtBox hitTarget = null;
        private Vector3 hitOffset = Vector3.zero;

        public override void OnEnter()
        {
            lungeMaxVelocity = SwaxeHunter.m4s_dash_velocity.Value;
            base.OnEnter();
            PlayAnimation("FullBody, Override", "Combo1", "Action.playbackRate", 1, 0);

            // Every overlap result of the lunge's attack now passes through overlapCallback, which
            // picks the latch target.
            this.attack.modifyOutgoingOverlapInfoCallback = overlapCallback;
        }

        /// <summary>
        /// Picks the nearest hit, by squared distance from the body's core, among hits on bodies
        /// heavy enough. Example: a hit 3 m away on mass 300 and a hit 1 m away on mass 100 gives
        /// the 3 m one, because the lighter body is skipped.
        /// </summary>
        private void overlapCallback(List<OverlapAttack.OverlapInfo> hitList)
        {
            //Find out where to latch
            float closest = Mathf.Infinity;
            OverlapAttack.OverlapInfo closestHit = new OverlapAttack.OverlapInfo();
            for (int i = 0; i < hitList.Count; i++)
            {
                // Only bodies with a rigidbody mass of 250 or more can be latched onto.
                if (hitList[i].hurtBox.healthComponent.body.rigidbody.mass < 250) continue;
                //We want the closest one
                float distance = (hitList[i].hitPosition - characterBody.corePosition).sqrMagnitude;
                if (distance < closest)
                {
                    closest = distance;
                    closestHit = hitList[i];
                }
            }

            // A value that is still infinite means no heavy body was hit, so nothing is recorded
            // and the dash ends normally.
            if (closest == Mathf.Infinity) return;

            hitTarget = closestHit.hurtBox;
            // The offset is kept relative to the hurtbox transform so it can be re-added as the
            // target moves. It is pulled back along the hunter's facing by the configured latch
            // offset, so the hunter sits short of the hit point.
            hitOffset = closestHit.hitPosition
                - closestHit.hurtBox.transform.position
                - characterDirection.forward * SwaxeHunter.m4s_discharge_latchoffset.Value;
        }

        public override void FixedUpdate()
        {
            //Temp delay
            delayStopwatch += Time.deltaTime;
            // During the hold, zeroing fixedAge and the lunge and attack stopwatches stops the
            // base state from advancing. The lunge and the attack window therefore start only
            // after the delay.
            if (delayStopwatch < lungeDelay)
            {
                fixedAge = 0;
                lungeStopwatch = 0;
                stopwatch = 0;
            }


            base.FixedUpdate();
            // Waiting until hit pause ends lets the hit-stop play out before the hunter latches
            // on.
            if (!inHitPause && hitTarget)
            {
                var state = new SwaxeSwordSpecialDischargeLatched();
                state.targetHurtBox = hitTarget;
                state.offset = hitOffset;
                outer.SetNextState(state);
            }
        }

        protected override void SetNextStateAuthority()
        {
            // Without a latch, the next state is the unlatched discharge.
            outer.SetNextState(new SwaxeSwordSpecialDischarge());
        }

        public override void FireAttackEnter()
        {
            base.FireAttackEnter();
            PlayAnimation("FullBody, Override", "Stinger", "Action.playbackRate", duration, 0);

        }

        public override void OnExit()
        {
            // Clears the full-body override so no lunge pose lingers after leaving.
            PlayAnimation("FullBody, Override", "BufferEmpty");
            base.OnExit();
        }
    }
}
