/*
 * Greatsword weapon for BaseWeapon's Init: it registers as "Buster Sword" under IRON_GREATSWORD
 * tokens, loads its model from the bundle, shares the charge-slash skill and has no enchantments.
 */
using MonsterHunter.Content.Survivors;
using MonsterHunter.Modules;
using RoR2;
using RoR2.Skills;
using UnityEngine;

namespace MonsterHunter.Content.Weapons.Greatsword
{
    public class IronGreatsword : BaseWeapon<IronGreatsword>
    {
        /// <summary>
        /// Registered tokens become "ROB_MONSTERHUNTER_WEAPON_IRON_GREATSWORD_NAME" and its _DESC
        /// counterpart.
        /// </summary>
        public override string nameToken => "IRON_GREATSWORD";

        public override string name => "Buster Sword";

        public override string desc => "A crude iron greatsword that, despite its mass-produced quality, packs quite a punch.";

        public override string iconName => "texGreatswordIcon";

        public override GameObject modelPrefab => MonsterHunterAssets.mainAssetBundle.LoadAsset<GameObject>("mdlBusterSword");


        /// <summary>
        /// Read when CreateWeapon runs, so Survivors.MonsterHunter.chargeSlashSkillDef must be set
        /// before Init, or this weapon is built with null.
        /// </summary>
        public override SkillDef skillDef => Survivors.MonsterHunter.chargeSlashSkillDef;

        public override float power => 1f;

        public override float attackSpeed => 1f;

        public override float chargeSpeed => 1f;

#nullable enable
        public override AnimatorOverrideController? animatorOverride => null;

        /// <summary>
        /// An empty array, so this greatsword has no enchantments.
        /// </summary>
        public override string[] enchantments => new string[] { };
    }
}
