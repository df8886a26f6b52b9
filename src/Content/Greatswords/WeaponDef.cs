/*
 * One weapon as the catalog holds it: display tokens and icon, the skill it grants, its stats,
 * model and animator override, and the enchantment names it carries. WeaponCatalog sets index.
 */
using RoR2.Skills;
using UnityEngine;

namespace MonsterHunter.Content.Greatswords
{
    public class WeaponDef : ScriptableObject
    {
        public string nameToken;
        public string descriptionToken;
        public Sprite icon;
        public SkillDef skillDef;
        public float power;
        public float attackSpeed;
        public float chargeSpeed;
        public GameObject modelPrefab;
        public AnimatorOverrideController animatorOverride;
        public string[] enchantments = new string[0];
        public ushort index;

        public static WeaponDef CreateWeaponDefFromInfo(WeaponDefInfo weaponDefInfo)
        {
            WeaponDef weaponDef = CreateInstance<WeaponDef>();
            weaponDef.nameToken = weaponDefInfo.nameToken;
            weaponDef.descriptionToken = weaponDefInfo.descriptionToken;
            weaponDef.icon = weaponDefInfo.icon;
            weaponDef.skillDef = weaponDefInfo.skillDef;
            weaponDef.power = weaponDefInfo.power;
            weaponDef.attackSpeed = weaponDefInfo.attackSpeed;
            weaponDef.chargeSpeed = weaponDefInfo.chargeSpeed;
            weaponDef.modelPrefab = weaponDefInfo.modelPrefab;
            return weaponDef;
        }
    }
}
