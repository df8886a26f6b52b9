/*
 * Plain switch-axe weapon for BaseWeapon's Init, with unit stats, no skill and no enchantments.
 */
using MonsterHunter.Modules;
using RoR2;
using RoR2.Skills;
using UnityEngine;

namespace MonsterHunter.Content.Weapons.Swaxe
{
    public class IronSwaxe : BaseWeapon<IronSwaxe>
    {
        /// <summary>
        /// Registered tokens become "ROB_MONSTERHUNTER_WEAPON_IRON_SWAXE_NAME" and
        /// "ROB_MONSTERHUNTER_WEAPON_IRON_SWAXE_DESC".
        /// </summary>
        public override string nameToken => "IRON_SWAXE";

        public override string name => "Swaxe";

        public override string desc => "";

        public override string iconName => "texGreatswordIcon";

        public override GameObject modelPrefab => MonsterHunterAssets.mainAssetBundle.LoadAsset<GameObject>("Swaxe_Temp");

#nullable enable
        /// <summary>
        /// No skill is attached, so the WeaponDef is built with a null skill.
        /// </summary>
        public override SkillDef? skillDef => null;

        public override float power => 1f;

        public override float attackSpeed => 1f;

        public override float chargeSpeed => 1f;

        public override AnimatorOverrideController? animatorOverride => null;

        /// <summary>
        /// An empty array, not null, so the WeaponDef gets no enchantments.
        /// </summary>
        public override string[] enchantments => new string[] {};
    }
}
