/*
 * Opens the axe combo with an uppercut. On entry it calls the swap component with false and sets
 * the combo attack to knock targets upward with a configured force. The enter animation plays a
 * first swing, and once 20% of the duration has passed, FixedUpdate crossfades once into the
 * uppercut.
 */
using MonsterHunter.Content.Components;
using RoR2;
using MonsterHunter.SkillStates.MonsterHunter.Greatsword;
using UnityEngine;
using MonsterHunter.Content.Survivors;

namespace MonsterHunter.SkillStates.SwaxeHunterStates.Swaxe
{
    public class SwaxeSwordSwapToAxe : Combo
    {
        public override float lungeVelocityInput => 2f;
        public override float lungeVelocityForward => 2f;
        public override float lungeVelocityY => SwaxeHunter.m2s_uppercut_lungeVelocityY.Value;

        private float animation2Time => 0.2f;
        private bool hasPlayedAnimation2 = false;

        public override void OnEnter()
        {
            base.OnEnter();
            GetComponent<SwaxeSwapComponent>()?.Swap(false);

            attack.forceVector = Vector3.up * SwaxeHunter.m2s_uppercut_force.Value;
            // The Upward and Global flags, combined with the world-up force vector, lift hit
            // targets straight up.
            attack.physForceFlags = PhysForceFlags.Upward | PhysForceFlags.Global;
        }

        protected override void PlayEnterAnimation()
        {
            PlayCrossfade("FullBody, Override", "Combo1", "Action.playbackRate", duration, 0.1f * duration);
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            // animation2Time is a fraction of the duration: with a duration of 0.5 s, the uppercut
            // begins after 0.1 s. The flag keeps it from restarting on every tick.
            if(!hasPlayedAnimation2 && fixedAge > duration * animation2Time)
            {
                hasPlayedAnimation2 = true;
                PlayCrossfade("FullBody, Override", "Uppercut", "Action.playbackRate", duration, 0.1f * duration);
            }
        }
    }
}
