/*
 * Keeps every weapon in one growing array whose positions serve as weapon indices, with lookup by
 * index or by part of a name token; WeaponSkillDef ties a SkillDef to one of these weapons.
 */
using RoR2;
using RoR2.Skills;
using System;
using System.Linq;
using UnityEngine;

namespace MonsterHunter.Content.Greatswords
{
    public static class WeaponCatalog
    {
        public static WeaponDef[] weaponDefs = new WeaponDef[0];

        public static void AddWeapon(WeaponDef weaponDef, bool addItem = true)
        {
            // Each add copies the array into one a slot longer, and the new weapon's index is the
            // old length, so the third weapon added gets 2; the cast to ushort wraps any index
            // above 65535.
            Array.Resize<WeaponDef>(ref weaponDefs, weaponDefs.Length + 1);

            var index = weaponDefs.Length - 1;

            weaponDef.index = (ushort)index;
            weaponDefs[index] = weaponDef;
            weaponDef.index = (ushort)index;

            Debug.Log("Added " + weaponDef.nameToken + " to Weapon catalog with index: " + weaponDef.index);
        }

        public static WeaponDef GetWeaponDef(string weaponNameToken)
        {
            for (int i = 0; i < weaponDefs.Length; i++)
            {
                // Substring match where the first hit in index order wins: "IRON" matches the
                // tokens of both iron weapons and returns whichever was added first.
                if (weaponDefs[i] && weaponDefs[i].nameToken.Contains(weaponNameToken)) return weaponDefs[i];
            }
            return null;
        }

        public static WeaponDef GetWeaponDef(int index)
        {
            // An out-of-range index throws IndexOutOfRangeException.
            return weaponDefs[index];
        }
    }

    public class WeaponSkillDef : SkillDef
    {
        public WeaponDef weaponDef;
    }
}
