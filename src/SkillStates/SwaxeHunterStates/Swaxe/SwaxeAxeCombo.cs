/*
 * Reuses the greatsword Combo with a 1.5 s base duration, a damage coefficient of 5 and an early
 * exit at 60%.
 */
using UnityEngine;
using RoR2;

namespace MonsterHunter.SkillStates.SwaxeHunterStates.Swaxe {
    public class SwaxeAxeCombo : global::MonsterHunter.SkillStates.MonsterHunter.Greatsword.Combo {
		public override float baseDuration => 1.5f;
		public override float damageCoefficient => 5f;
		public override float earlyExitTime => 0.6f;
    }
}
