/*
 * Greatsword weapon for BaseWeapon's Init: it registers under TITAN_GREATSWORD tokens, loads its
 * model from the bundle, shares the charge-slash skill and carries two enchantment strings.
 */
using MonsterHunter.Content.Survivors;
using MonsterHunter.Modules;
using RoR2;
using RoR2.Skills;
using UnityEngine;

namespace MonsterHunter.Content.Weapons.Greatsword
{
    public class TitanSword : BaseWeapon<TitanSword>
    {
        public override string nameToken => "TITAN_GREATSWORD";

        public override string name => "Titan Sword";

        public override string desc => "Stone Titan greatsword.";

        public override string iconName => "texGreatswordIcon";

        public override GameObject modelPrefab => MonsterHunterAssets.mainAssetBundle.LoadAsset<GameObject>("mdlTitanSword");

        /// <summary>
        /// Same shared skill as the other greatswords, read at CreateWeapon time, so it must
        /// already be assigned when Init runs.
        /// </summary>
        public override SkillDef skillDef => Survivors.MonsterHunter.chargeSlashSkillDef;

        public override float power => 1f;

        public override float attackSpeed => 1f;

        public override float chargeSpeed => 1f;

#nullable enable
        public override AnimatorOverrideController? animatorOverride => null;

        /// <summary>
        /// Both strings are passed to the WeaponDef as they stand, in a new array on each read.
        /// </summary>
        public override string[] enchantments => new string[] { "ROCKSTEADY", "RAVENOUS" };
    }
}
