/*
 * The experimental switch-axe hunter. CreateCharacter binds the tuning values its states read
 * from the config file, then builds its body from the Commando body with a weapon slot holding the
 * switch-axes and two skill sets: the axe set fills the visible slots, and the hidden sword set is
 * what SwaxeSwapComponent swaps in.
 */
using BepInEx.Configuration;
using EntityStates;
using MonsterHunter.Content.Components;
using MonsterHunter.Content.Weapons;
using MonsterHunter.Content.Weapons.Swaxe;
using MonsterHunter.Modules;
using MonsterHunter.SkillStates.MonsterHunter;
using MonsterHunter.SkillStates.SwaxeHunterStates.Swaxe;
using RoR2;
using RoR2.Skills;
using System;
using UnityEngine;

namespace MonsterHunter.Content.Survivors
{
    /// <summary>
    /// Builds the switch-axe body and holds the config entries its states read; CreateCharacter is
    /// the only entry point, and nothing here is bound until it runs.
    /// </summary>
    internal class SwaxeHunter
    {
        /// <summary>
        /// Every token comes from this prefix: CreateSkill("AXE_COMBO", ...) yields
        /// ROB_SWAXEHUNTER_BODY_AXE_COMBO_NAME and ROB_SWAXEHUNTER_BODY_AXE_COMBO_DESCRIPTION.
        /// </summary>
        internal const string prefix = "ROB_SWAXEHUNTER_BODY_";

        /// <summary>
        /// Length in seconds of an attack state, and the fractions of it where the hit window
        /// starts and ends and where it may be left early.
        /// </summary>
        internal class AttackTiming
        {
            /// <summary>
            /// Worked from the M4 Axe Dash defaults (1.2, 0.2, 0.6, 0.8): hits open at 0.24 s,
            /// close at 0.72 s, and the state may be left from 0.96 s.
            /// </summary>
            public ConfigEntry<float> baseDuration;
            public ConfigEntry<float> startTime;
            public ConfigEntry<float> endTime;
            public ConfigEntry<float> earlyExitTime;
        }

        /// <summary>
        /// These statics stay null until BindConfig runs, so any state that reads them before
        /// CreateCharacter has been called would fail on a null entry.
        /// </summary>
        internal static AttackTiming m2s_tosword1, m2s_tosword2, m3a_fade, m4a_Dash, m4s_Dash, m4s_discharge;
        internal static ConfigEntry<float> m2s_uppercut_lungeVelocityY, m2s_uppercut_force;
        internal static ConfigEntry<float> m3a_fade_velocityZ, m3_fade_gather_forward, m3_fade_gather_percent, m3_fade_gather_time, m3_fade_gather_y, m3_fade_gather_final;
        internal static ConfigEntry<float> m4a_dash_delay, m4a_dash_velocity, m4a_dash_interval, m4a_dash_force, m4a_dash_forceY;
        internal static ConfigEntry<float> m4s_dash_delay, m4s_dash_velocity, m4s_discharge_latchoffset, m4s_discharge_damage, m4s_discharge_interval;
        internal static ConfigEntry<float> m4s_end_time, m4s_end_vel_z, m4s_end_vel_y;

        internal void CreateCharacter()
        {
            // Binding comes first so every entry exists before any skill or state type is wired to
            // the body.
            BindConfig();

            // Same stats and source body as the greatsword hunter; only name, tokens and colour
            // differ, and no portrait is loaded.
            GameObject bodyPrefab = Prefabs.CreateBodyPrefab(new BodyInfo
            {
                sourceBody = "CommandoBody",
                bodyName = "RobSwaxeHunterBody",
                bodyNameToken = prefix + "NAME",
                subtitleNameToken = prefix + "SUBTITLE",
                bodyColor = new Color(1f, 0.55f, 0.15f),
                maxHealth = 160f,
                healthGrowth = 48f,
                healthRegen = 2.5f,
                armor = 20f,
            }, typeof(MainState));

            // Unlike the greatsword hunter, no death state is set and no MonsterHunterTracker is
            // added; the counter reporter and swap component are added instead.
            bodyPrefab.AddComponent<MonsterHunterController>();
            MonsterHunterPassive passive = bodyPrefab.AddComponent<MonsterHunterPassive>();
            bodyPrefab.AddComponent<MomentumController>();
            bodyPrefab.AddComponent<SwaxeCounterReporter>();
            SwaxeSwapComponent swap = bodyPrefab.AddComponent<SwaxeSwapComponent>();

            // The four visible slots that AxeSet captures below are read from the SkillLocator
            // only after this call.
            Skills.CreateSkillFamilies(bodyPrefab);
            passive.weaponSkillSlot = Skills.CreateGenericSkillWithSkillFamily(bodyPrefab, "Weapon");
            // Iron is added before Fire, so the weapon family lists them in that order.
            Skills.AddSkillToFamily(passive.weaponSkillSlot.skillFamily, Skills.CreateWeaponSkillDef(BaseWeapon<IronSwaxe>.instance.weaponDef));
            Skills.AddSkillToFamily(passive.weaponSkillSlot.skillFamily, Skills.CreateWeaponSkillDef(BaseWeapon<FireSwaxe>.instance.weaponDef));
            SkillLocator skillLocator = bodyPrefab.GetComponent<SkillLocator>();
            // AxeSet holds the same GenericSkill objects the Add*Skills calls below fill, so
            // swapping back restores the axe skills.
            swap.AxeSet = new SwaxeSwapComponent.GenericSkillSet { primary = skillLocator.primary, secondary = skillLocator.secondary, utility = skillLocator.utility, special = skillLocator.special };
            // Each sword slot gets a family of its own; the trailing true is passed on every one,
            // and their skills are added straight to those families further down.
            swap.SwordSet = new SwaxeSwapComponent.GenericSkillSet
            {
                primary = Skills.CreateGenericSkillWithSkillFamily(bodyPrefab, "SwordPrimary", true),
                secondary = Skills.CreateGenericSkillWithSkillFamily(bodyPrefab, "SwordSecondary", true),
                utility = Skills.CreateGenericSkillWithSkillFamily(bodyPrefab, "SwordUtility", true),
                special = Skills.CreateGenericSkillWithSkillFamily(bodyPrefab, "SwordSpecial", true),
            };

            // The axe set goes through the Add*Skills helpers while the sword set is filled with
            // AddSkillToFamily, since the sword slots are not the locator's slots.
            Skills.AddPrimarySkills(bodyPrefab, CreateSkill("AXE_COMBO", typeof(SwaxeAxeCombo)));
            Skills.AddSecondarySkills(bodyPrefab, CreateSkill("AXE_TOSWORD", typeof(SwaxeAxeSwapToSword)));
            Skills.AddUtilitySkills(bodyPrefab, CreateSkill("AXE_FADESLASH", typeof(SwaxeAxeFadeSlash)));
            Skills.AddSpecialSkills(bodyPrefab, CreateSkill("AXE_SPECIAL", typeof(SwaxeAxeSpecial)));
            Skills.AddSkillToFamily(swap.SwordSet.primary.skillFamily, CreateSkill("SWORD_COMBO", typeof(SwaxeSwordCombo)));
            Skills.AddSkillToFamily(swap.SwordSet.secondary.skillFamily, CreateSkill("SWORD_TOAXE", typeof(SwaxeSwordSwapToAxe)));
            Skills.AddSkillToFamily(swap.SwordSet.utility.skillFamily, CreateSkill("SWORD_COUNTER", typeof(SwaxeSwordCounterSlash)));
            Skills.AddSkillToFamily(swap.SwordSet.special.skillFamily, CreateSkill("SWORD_SPECIAL", typeof(SwaxeSwordSpecial)));

            Prefabs.RegisterNewSurvivor(bodyPrefab, prefix, null, 101f);
        }

        /// <summary>
        /// The name token is passed twice, as in the greatsword hunter's skill infos; every skill
        /// here runs on the "Weapon" machine with the final flag false.
        /// </summary>
        private static SkillDef CreateSkill(string name, Type state)
        {
            return Skills.CreateSkillDef(new SkillDefInfo(prefix + name + "_NAME", prefix + name + "_NAME", prefix + name + "_DESCRIPTION", null, new SerializableEntityStateType(state), "Weapon", false));
        }

        private static void BindConfig()
        {
            // Both sword-swap steps share defaults but sit in separate sections, so each can be
            // tuned alone.
            m2s_tosword1 = BindTiming("M2 To Sword 1", 1f, 0.3f, 0.5f, 0.7f);
            m2s_tosword2 = BindTiming("M2 To Sword 2", 1f, 0.3f, 0.5f, 0.7f);
            m2s_uppercut_lungeVelocityY = Bind("M2 Uppercut", "Lunge Velocity Y", 15f);
            m2s_uppercut_force = Bind("M2 Uppercut", "Force", 2000f);

            m3a_fade = BindTiming("M3 Fade Slash", 1f, 0.3f, 0.5f, 0.7f);
            m3a_fade_velocityZ = Bind("M3 Fade Slash", "Velocity Z", 8f);
            m3_fade_gather_forward = Bind("M3 Fade Slash", "Gather Forward", 3f);
            m3_fade_gather_percent = Bind("M3 Fade Slash", "Gather Percent", 0.5f);
            m3_fade_gather_time = Bind("M3 Fade Slash", "Gather Time", 0.3f);
            m3_fade_gather_y = Bind("M3 Fade Slash", "Gather Y", 5f);
            m3_fade_gather_final = Bind("M3 Fade Slash", "Gather Final", 1f);

            m4a_Dash = BindTiming("M4 Axe Dash", 1.2f, 0.2f, 0.6f, 0.8f);
            m4a_dash_delay = Bind("M4 Axe Dash", "Delay", 0.2f);
            m4a_dash_velocity = Bind("M4 Axe Dash", "Velocity", 30f);
            m4a_dash_interval = Bind("M4 Axe Dash", "Interval", 0.1f);
            m4a_dash_force = Bind("M4 Axe Dash", "Force", 500f);
            m4a_dash_forceY = Bind("M4 Axe Dash", "Force Y", 300f);

            m4s_Dash = BindTiming("M4 Sword Dash", 1f, 0.2f, 0.6f, 0.8f);
            m4s_dash_delay = Bind("M4 Sword Dash", "Delay", 0.2f);
            m4s_dash_velocity = Bind("M4 Sword Dash", "Velocity", 40f);
            // With an early exit fraction of 1 the discharge can only end at its full 2 s; hits
            // run from 0.2 s to 1.8 s.
            m4s_discharge = BindTiming("M4 Sword Discharge", 2f, 0.1f, 0.9f, 1f);
            m4s_discharge_latchoffset = Bind("M4 Sword Discharge", "Latch Offset", 1f);
            m4s_discharge_damage = Bind("M4 Sword Discharge", "Damage", 1f);
            m4s_discharge_interval = Bind("M4 Sword Discharge", "Interval", 0.2f);
            // The ending step has a plain duration rather than an AttackTiming, so it has no hit
            // window or early exit.
            m4s_end_time = Bind("M4 Sword End", "Duration", 0.6f);
            m4s_end_vel_z = Bind("M4 Sword End", "Velocity Z", 10f);
            m4s_end_vel_y = Bind("M4 Sword End", "Velocity Y", 15f);
        }

        private static ConfigEntry<float> Bind(string section, string key, float defaultValue)
        {
            // For ("M3 Fade Slash", "Velocity Z") the entry lands in section "SwaxeHunter - M3
            // Fade Slash" described as "Velocity Z of M3 Fade Slash"; myConfig must already be set
            // or this call throws.
            return Modules.Config.myConfig.Bind("SwaxeHunter - " + section, key, defaultValue, key + " of " + section);
        }

        /// <summary>
        /// Binds four entries under one section with the fixed keys Base Duration, Start Time, End
        /// Time and Early Exit Time.
        /// </summary>
        private static AttackTiming BindTiming(string section, float baseDuration, float startTime, float endTime, float earlyExitTime)
        {
            return new AttackTiming
            {
                baseDuration = Bind(section, "Base Duration", baseDuration),
                startTime = Bind(section, "Start Time", startTime),
                endTime = Bind(section, "End Time", endTime),
                earlyExitTime = Bind(section, "Early Exit Time", earlyExitTime),
            };
        }
    }
}
