/*
 * A combo slash whose damage coefficient is whatever inDamage its creator sets, not a fixed value.
 */
using RoR2;
using UnityEngine;

namespace MonsterHunter.SkillStates.SwaxeHunterStates.Swaxe {
    public class SwaxeSwordCounterSlashRetaliate : global::MonsterHunter.SkillStates.MonsterHunter.Greatsword.Combo {
		public float inDamage;

		public override float damageCoefficient {
			get {
				return this.inDamage;
			}
		}
	}
}
