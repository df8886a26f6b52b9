/*
 * Collects the entity state types the character uses into entityStates, in a fixed order: shared
 * base states, emotes, the greatsword hunter's states, then the switch-axe states. Two switch-axe
 * special states also get EntityStateConfiguration assets, loaded by name from the main asset
 * bundle and added to ContentPacks.entityStateConfigurations, so that bundle must be loaded before
 * RegisterStates runs. A second call appends every type again.
 */
using EntityStates;
using RoR2;
using System;
using System.Collections.Generic;

namespace MonsterHunter.Modules
{
    public static class States
    {
        /// <summary>
        /// Holds types, not instances, and keeps duplicates as added.
        /// </summary>
        internal static List<Type> entityStates = new List<Type>();

        public static void RegisterStates()
        {
            entityStates.Add(typeof(SkillStates.FuckMyAss));

            //Base states
            entityStates.Add(typeof(SkillStates.BaseStates.BaseMeleeAttack));

            //Emote
            entityStates.Add(typeof(SkillStates.Emote.BaseEmote));
            entityStates.Add(typeof(SkillStates.Emote.Rest));
            entityStates.Add(typeof(SkillStates.Emote.Taunt));
            entityStates.Add(typeof(SkillStates.Emote.Dance));
            entityStates.Add(typeof(SkillStates.Emote.ToggleMusic));

            //monster hunter
            entityStates.Add(typeof(SkillStates.MonsterHunter.BaseMonsterHunterState));
            entityStates.Add(typeof(SkillStates.MonsterHunter.BaseMonsterHunterSkillState));
            entityStates.Add(typeof(SkillStates.MonsterHunter.MainState));

            entityStates.Add(typeof(SkillStates.MonsterHunter.Skill.ChargeTackle));
            entityStates.Add(typeof(SkillStates.MonsterHunter.Skill.ChargeTackleMobile));
            entityStates.Add(typeof(SkillStates.MonsterHunter.Skill.TackleStartup));
            entityStates.Add(typeof(SkillStates.MonsterHunter.Skill.Tackle));
            entityStates.Add(typeof(SkillStates.MonsterHunter.Skill.TackleLanding));

            entityStates.Add(typeof(SkillStates.MonsterHunter.Greatsword.Combo));
            entityStates.Add(typeof(SkillStates.MonsterHunter.Greatsword.ChargeSlash));
            entityStates.Add(typeof(SkillStates.MonsterHunter.Greatsword.AirSlash));
            entityStates.Add(typeof(SkillStates.MonsterHunter.Greatsword.Slash));
            entityStates.Add(typeof(SkillStates.MonsterHunter.Greatsword.SlashStartup));
            entityStates.Add(typeof(SkillStates.MonsterHunter.Greatsword.SlashEnd));
            entityStates.Add(typeof(SkillStates.MonsterHunter.Greatsword.LeapSlash));
            entityStates.Add(typeof(SkillStates.MonsterHunter.Greatsword.Quickstep));

            entityStates.Add(typeof(SkillStates.MonsterHunter.HunterArts.Moonbreaker));

            //swaxe hunter
            entityStates.Add(typeof(SkillStates.SwaxeHunterStates.Swaxe.SwaxeAxeCombo));
            entityStates.Add(typeof(SkillStates.SwaxeHunterStates.Swaxe.SwaxeAxeSwapToSword));
            entityStates.Add(typeof(SkillStates.SwaxeHunterStates.Swaxe.SwaxeAxeSwapToSwordSwing2));
            entityStates.Add(typeof(SkillStates.SwaxeHunterStates.Swaxe.SwaxeAxeFadeSlash));

            entityStates.Add(typeof(SkillStates.SwaxeHunterStates.Swaxe.SwaxeAxeSpecial));
            // LoadAsset returns null when the bundle has no asset of this name and type, and that
            // null is still added to the list.
            EntityStateConfiguration escSwaxeAxeSpecial = MonsterHunterAssets.mainAssetBundle.LoadAsset<EntityStateConfiguration>("escSwaxeAxeSpecial");
            ContentPacks.entityStateConfigurations.Add(escSwaxeAxeSpecial);

            entityStates.Add(typeof(SkillStates.SwaxeHunterStates.Swaxe.SwaxeSwordCombo));
            entityStates.Add(typeof(SkillStates.SwaxeHunterStates.Swaxe.SwaxeSwordSwapToAxe));

            entityStates.Add(typeof(SkillStates.SwaxeHunterStates.Swaxe.SwaxeSwordCounterSlash));
            entityStates.Add(typeof(SkillStates.SwaxeHunterStates.Swaxe.SwaxeSwordCounterSlashRetaliate));

            entityStates.Add(typeof(SkillStates.SwaxeHunterStates.Swaxe.SwaxeSwordSpecial));
            // Same pattern as the axe special: the state type first, then its configuration asset
            // from the same bundle.
            EntityStateConfiguration escSwaxeSwordSpecial = MonsterHunterAssets.mainAssetBundle.LoadAsset<EntityStateConfiguration>("escSwaxeSwordSpecial");
            ContentPacks.entityStateConfigurations.Add(escSwaxeSwordSpecial);

            entityStates.Add(typeof(SkillStates.SwaxeHunterStates.Swaxe.SwaxeSwordSpecialDischarge));
            entityStates.Add(typeof(SkillStates.SwaxeHunterStates.Swaxe.SwaxeSwordSpecialDischargeLatched));
            entityStates.Add(typeof(SkillStates.SwaxeHunterStates.Swaxe.SwaxeSwordSpecialDischargeExit));
        }

        /// <summary>
        /// Appends one type with no duplicate check, for states registered outside RegisterStates.
        /// </summary>
        internal static void AddSkill(Type t)
        {
            entityStates.Add(t);
        }
    }
}
