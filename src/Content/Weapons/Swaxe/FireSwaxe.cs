/*
 * Switch-axe weapon whose values feed BaseWeapon's Init: it registers under tokens built from
 * FIRE_SWAXE, loads its model from the bundle, has no skill and carries one enchantment string.
 */
using MonsterHunter.Modules;
using RoR2;
using RoR2.Skills;
using UnityEngine;

namespace MonsterHunter.Content.Weapons.Swaxe
{
    public class FireSwaxe : BaseWeapon<FireSwaxe>
    {
        public override string nameToken => "FIRE_SWAXE";
        /// <summary>
        /// Becomes both the registered display name and the WeaponDef's name.
        /// </summary>
        public override string name => "fire_swaxe";

        public override string desc => "";

        public override string iconName => "texGreatswordIcon";

        /// <summary>
        /// Loaded from the bundle on each read of the property.
        /// </summary>
        public override GameObject modelPrefab => MonsterHunterAssets.mainAssetBundle.LoadAsset<GameObject>("Swaxe_Fire");

#nullable enable
        public override SkillDef? skillDef => null;

        public override float power => 1f;

        public override float attackSpeed => 1f;

        public override float chargeSpeed => 1f;

        public override AnimatorOverrideController? animatorOverride => null;

        /// <summary>
        /// A new array is built on every read.
        /// </summary>
        public override string[]? enchantments => new string[] { "FIREASPECT" };
    }
}
