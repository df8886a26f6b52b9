/*
 * The sword-form combo, built on the greatsword Combo, with a 1.2 s duration, a damage coefficient
 * of 3, a stronger lunge and a 0.15 s hit pause.
 */
using UnityEngine;
using RoR2;
using MonsterHunter.Content.Components;

namespace MonsterHunter.SkillStates.SwaxeHunterStates.Swaxe {
    public class SwaxeSwordCombo : global::MonsterHunter.SkillStates.MonsterHunter.Greatsword.Combo {

		public override float baseDuration => 1.2f;
		public override float earlyExitTime => 0.6f;
		public override float damageCoefficient => 3f;
		public override float lungeVelocityInput => 8f;
		public override float lungeVelocityForward => 4f;
		public override float lungeVelocityY => 5f;

		public override float hitpauseDuration => 0.15f;
	}
}
