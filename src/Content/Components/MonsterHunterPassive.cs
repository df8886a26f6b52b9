/*
 * Reports which weapon is chosen in a skill slot, which the controller reads when it first equips
 * a weapon.
 */
using MonsterHunter.Content.Greatswords;
using UnityEngine;

namespace MonsterHunter.Content.Components
{
    public class MonsterHunterPassive : MonoBehaviour
    {
        public RoR2.GenericSkill weaponSkillSlot;

        /// <summary>
        /// Gives the slot's weaponDef when its skill is a WeaponSkillDef, and returns false with
        /// null when the slot is unset, holds another skill type or has no weapon.
        /// </summary>
        public bool TryGetWeaponFromSkillSlot(out WeaponDef weapon)
        {
            if (weaponSkillSlot)
            {
                weapon = (weaponSkillSlot.skillDef as WeaponSkillDef)?.weaponDef;
                return weapon != null;
            }
            else
            {
                weapon = null; return false;
            }
        }
    }
}
