/*
 * Greatsword weapon for BaseWeapon's Init: it registers under MAGMAWORM_GREATSWORD tokens, loads
 * its model from the bundle, shares the charge-slash skill and carries four enchantment strings.
 */
using MonsterHunter.Content.Survivors;
using MonsterHunter.Modules;
using RoR2;
using RoR2.Skills;
using UnityEngine;

namespace MonsterHunter.Content.Weapons.Greatsword
{
    public class MagmaWormGreatsword : BaseWeapon<MagmaWormGreatsword>
    {
        public override string nameToken => "MAGMAWORM_GREATSWORD";

        public override string name => "Magma Worm Sword";

        public override string desc => "Magma Worm greatsword.";

        public override string iconName => "texGreatswordIcon";

        public override GameObject modelPrefab => MonsterHunterAssets.mainAssetBundle.LoadAsset<GameObject>("mdlMagmaSword");

        /// <summary>
        /// Taken from the survivor's static field at the moment CreateWeapon reads it, so that
        /// field has to be assigned before this weapon's Init.
        /// </summary>
        public override SkillDef skillDef => Survivors.MonsterHunter.chargeSlashSkillDef;

        public override float power => 1f;

        public override float attackSpeed => 1f;

        public override float chargeSpeed => 1f;

#nullable enable
        public override AnimatorOverrideController? animatorOverride => null;

        /// <summary>
        /// The four strings are passed to the WeaponDef as they stand, in this order, in a new
        /// array on each read.
        /// </summary>
        public override string[] enchantments => new string[] { "FOCUS3", "FIREASPECT", "MAGMASURGE", "AGILE" };
    }
}
