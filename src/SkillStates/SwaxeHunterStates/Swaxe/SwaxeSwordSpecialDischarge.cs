/*
 * Performs a stationary grinding attack that strikes again and again within one attack window. It
 * takes its timing, damage and Discharge hitbox from config, zeroes all three lunge velocities and
 * keeps its duration independent of attack speed. On each FireAttackUpdate it counts up time, and
 * once per repeat interval it clears the attack's list of already-hit health components so the
 * same enemies can be struck again. Each repeat also replays the animation and a whirlwind effect
 * at the muzzle. The state then hands over to the exit blast.
 */
using MonsterHunter.Content.Survivors;
using MonsterHunter.Modules;
using MonsterHunter.SkillStates.MonsterHunter.Greatsword;
using RoR2;
using UnityEngine;

namespace MonsterHunter.SkillStates.SwaxeHunterStates.Swaxe
{
    public class SwaxeSwordSpecialDischarge : Combo
    {
        public override float damageCoefficient => SwaxeHunter.m4s_discharge_damage.Value;
        public override float baseDuration => SwaxeHunter.m4s_discharge.baseDuration.Value;
        public override float attackStartTime => SwaxeHunter.m4s_discharge.startTime.Value;
        public override float attackEndTime => SwaxeHunter.m4s_discharge.endTime.Value;
        public override float earlyExitTime => SwaxeHunter.m4s_discharge.earlyExitTime.Value;
        public override string hitBoxGroupName => "Discharge";
        public override bool ignoreAttackSpeed => true;
        public override float lungeVelocityInput => 0;
        public override float lungeVelocityForward => 0;
        public override float lungeVelocityY => 0;

        /// <summary>
        /// Seconds between re-hits, before attack speed is applied.
        /// </summary>
        public float baseRepeatInterval => SwaxeHunter.m4s_discharge_interval.Value;
        private float repeatInterval;
        private float repeatStopwatch;

        public override void OnEnter()
        {
            base.OnEnter();
            // The re-hit rate still scales with attack speed, even though the duration does not:
            // an interval of 0.2 s at attack speed 2 gives 0.1 s.
            repeatInterval = baseRepeatInterval / attackSpeedStat;
        }

        public override void FireAttackUpdate()
        {
            base.FireAttackUpdate();

            repeatStopwatch += Time.deltaTime;
            
            // The stopwatch restarts at 0 rather than subtracting the interval, so any time past
            // the interval is dropped.
            if (repeatStopwatch > repeatInterval)
            {
                repeatStopwatch = 0;
                // Clearing the ignore list allows targets that were already hit to be hit again on
                // the next overlap.
                attack.ResetIgnoredHealthComponents();
                PlayCrossfade("FullBody, Override", "SwaxeDischarge", "Action.playbackRate", duration, 0.1f * duration);

                EffectData effectData = new EffectData
                {
                    scale = 1f,
                    origin = GetModelChildLocator().FindChild("Swing1Muzzle").position,
                };
                EffectManager.SpawnEffect(MonsterHunterAssets.whirlwindEffect, effectData, false);
            }
        }

        protected override void SetNextStateAuthority()
        {
            // The latched subclass inherits this, so both the latched and the unlatched discharge
            // end in the exit blast.
            outer.SetNextState(new SwaxeSwordSpecialDischargeExit());
        }

        protected override void PlayEnterAnimation()
        {
            PlayCrossfade("FullBody, Override", "SwaxeDischarge", "Action.playbackRate", duration, 0.1f * duration);
        }
    }
}
