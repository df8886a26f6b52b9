/*
 * Builds the skill slots of a character prefab and the skill definitions that fill them.
 * CreateSkillFamilies, or its bitmask form CreateSkillFamilies2, adds one GenericSkill per slot,
 * each owning a new empty SkillFamily, and stores it on the prefab's SkillLocator. The Add*Skills
 * helpers then append SkillDef variants to those families, and AddUnlockablesToFamily can attach
 * unlockables to existing variants by position, so families must exist before skills are added.
 * SkillDefs are made by copying a SkillDefInfo's fields. Created families, and the SkillDefs made
 * by CreateSkillDef and CreateSteppedSkillDef, are collected in the two static lists.
 */
using EntityStates;
using MonsterHunter.Content.Greatswords;
using MonsterHunter.Modules;
using RoR2;
using RoR2.Skills;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MonsterHunter.Modules
{
    static internal class Skills
    {

        /// <summary>
        /// Every SkillFamily made by CreateGenericSkillWithSkillFamily is appended here, and
        /// nothing in this class removes entries, so families whose GenericSkill was later
        /// destroyed stay listed.
        /// </summary>
        internal static List<SkillFamily> skillFamilies= new List<SkillFamily>();
        /// <summary>
        /// SkillDefs appended in creation order by CreateSkillDef&lt;T&gt; and
        /// CreateSteppedSkillDef.
        /// </summary>
        internal static List<SkillDef> skillDefs = new List<SkillDef>();


        #region skilldefs

        #region create skilldef
        public static void CreateSkillFamilies(GameObject targetPrefab)
        {
            // Replaces any existing slots and builds all four standard slots, in primary,
            // secondary, utility, special order.
            CreateSkillFamilies(targetPrefab, true, SkillSlot.Primary, SkillSlot.Secondary, SkillSlot.Utility, SkillSlot.Special);
        }

        public static void CreateSkillFamilies(GameObject targetPrefab, bool destroyExisting = true, params SkillSlot[] slots)
        {
            if (destroyExisting)
            {
                // Removal happens before any new component is added, so the fresh slots are not
                // destroyed along with the old ones.
                KillSkillFamilies(targetPrefab);
            }
            // If the prefab has no SkillLocator this is null and the first matched slot throws
            // NullReferenceException.
            SkillLocator skillLocator = targetPrefab.GetComponent<SkillLocator>();

            // Slots are handled in array order; naming the same slot twice adds two GenericSkill
            // components, and the locator keeps only the second.
            for (int i = 0; i < slots.Length; i++)
            {
                switch (slots[i])
                {
                    case SkillSlot.Primary:
                        skillLocator.primary = CreateGenericSkillWithSkillFamily(targetPrefab, "Primary");
                        break;
                    case SkillSlot.Secondary:
                        skillLocator.secondary = CreateGenericSkillWithSkillFamily(targetPrefab, "Secondary");
                        break;
                    case SkillSlot.Utility:
                        skillLocator.utility = CreateGenericSkillWithSkillFamily(targetPrefab, "Utility");
                        break;
                    case SkillSlot.Special:
                        skillLocator.special = CreateGenericSkillWithSkillFamily(targetPrefab, "Special");
                        break;
                    // Other SkillSlot values, such as None, are skipped and create nothing.
                    default: break;
                }
            }
        }

        public static void KillSkillFamilies(GameObject targetPrefab)
        {
            // Covers components on child objects as well as the root; DestroyImmediate removes
            // them at once, so slots added right afterwards never sit beside the old ones.
            foreach (GenericSkill g in targetPrefab.GetComponentsInChildren<GenericSkill>())
            {
                UnityEngine.Object.DestroyImmediate(g);
            }
        }

        /// <param name="families">bitflags of skill families to create, I hope you like binary</param>
        public static void CreateSkillFamilies2(GameObject targetPrefab, int families = 15, bool destroyExisting = true)
        {
            // Bit 1 is primary, 2 secondary, 4 utility, 8 special, and the default 15 sets all
            // four; for example families = 5 (binary 0101) passes only the 1 and 4 tests, so just
            // primary and utility are created.
            if (destroyExisting) KillSkillFamilies(targetPrefab);
            SkillLocator skillLocator = targetPrefab.GetComponent<SkillLocator>();

            if ((families & 1) != 0) skillLocator.primary = CreateGenericSkillWithSkillFamily(targetPrefab, "Primary");
            if ((families & 2) != 0) skillLocator.secondary = CreateGenericSkillWithSkillFamily(targetPrefab, "Secondary");
            if ((families & 4) != 0) skillLocator.utility = CreateGenericSkillWithSkillFamily(targetPrefab, "Utility");
            if ((families & 8) != 0) skillLocator.special = CreateGenericSkillWithSkillFamily(targetPrefab, "Special");
        }

        public static GenericSkill CreateGenericSkillWithSkillFamily(GameObject targetPrefab, string familyName, bool hidden = false)
        {
            // The component goes on the root object, where KillSkillFamilies on the same prefab
            // will find it.
            GenericSkill newFamily = targetPrefab.AddComponent<GenericSkill>();
            newFamily.skillName = familyName;
            newFamily.hideInCharacterSelect = hidden;

            SkillFamily newFamilyVariants = ScriptableObject.CreateInstance<SkillFamily>();
            // For a prefab named "X" and family "Primary" the asset name becomes "XPrimaryFamily".
            newFamilyVariants.name = targetPrefab.name + familyName + "Family";
            // Starts empty so AddSkillToFamily can grow it one variant at a time.
            newFamilyVariants.variants = new SkillFamily.Variant[0];
            newFamily._skillFamily = newFamilyVariants;

            skillFamilies.Add(newFamilyVariants);
            return newFamily;
        }
        #endregion

        #region skill assignation

        public static void AddSkillToFamily(SkillFamily skillFamily, SkillDef skillDef, UnlockableDef unlockableDef = null)
        {
            // The array grows by one and the new variant is written to the last index, so variants
            // keep the order in which skills were added.
            Array.Resize<SkillFamily.Variant>(ref skillFamily.variants, skillFamily.variants.Length + 1);

            // skillDef must not be null, since its name token is read to build the viewable node.
            skillFamily.variants[skillFamily.variants.Length - 1] = new SkillFamily.Variant
            {
                skillDef = skillDef,
                unlockableDef = unlockableDef,
                viewableNode = new ViewablesCatalog.Node(skillDef.skillNameToken, false, null)
            };
        }

        /// <summary>
        /// Each def is added with no unlockable; AddUnlockablesToFamily can attach them afterwards
        /// by position.
        /// </summary>
        public static void AddSkillsToFamily(SkillFamily skillFamily, params SkillDef[] skillDefs)
        {
            foreach (SkillDef sd in skillDefs)
            {
                AddSkillToFamily(skillFamily, sd);
            }
        }

        public static void AddPrimarySkills(GameObject targetPrefab, params SkillDef[] skillDefs)
        {
            // Requires that the primary slot was created first, or primary is null and this
            // throws; the same holds for the other three slot helpers.
            AddSkillsToFamily(targetPrefab.GetComponent<SkillLocator>().primary.skillFamily, skillDefs);
        }

        public static void AddSecondarySkills(GameObject targetPrefab, params SkillDef[] skillDefs)
        {
            AddSkillsToFamily(targetPrefab.GetComponent<SkillLocator>().secondary.skillFamily, skillDefs);
        }

        public static void AddUtilitySkills(GameObject targetPrefab, params SkillDef[] skillDefs)
        {
            AddSkillsToFamily(targetPrefab.GetComponent<SkillLocator>().utility.skillFamily, skillDefs);
        }

        public static void AddSpecialSkills(GameObject targetPrefab, params SkillDef[] skillDefs)
        {
            AddSkillsToFamily(targetPrefab.GetComponent<SkillLocator>().special.skillFamily, skillDefs);
        }

        /// <summary>
        /// Takes the family itself, since a passive family is not one of the four SkillLocator slot
        /// fields set above.
        /// </summary>
        public static void AddPassiveSkills(SkillFamily passiveSkillFamily, params SkillDef[] skillDefs)
        {
            AddSkillsToFamily(passiveSkillFamily, skillDefs);
        }

        //this is stupid
        public static void AddUnlockablesToFamily(SkillFamily skillFamily, params UnlockableDef[] unlockableDefs)
        {
            // Unlockable i goes to variant i; more unlockables than variants throws
            // IndexOutOfRangeException, fewer leaves the later variants unchanged.
            for (int i = 0; i < unlockableDefs.Length; i++)
            {
                // Variant is a struct, so it is copied out, changed and written back; changing
                // only the copy would leave the array as it was.
                SkillFamily.Variant variant = skillFamily.variants[i];
                variant.unlockableDef = unlockableDefs[i];
                skillFamily.variants[i] = variant;
            }
        }
        #endregion

        #region make skills
        public static SkillDef CreateSkillDef(SkillDefInfo skillDefInfo)
        {
            return CreateSkillDef<SkillDef>(skillDefInfo);
        }

        /// <summary>
        /// Works for any SkillDef subclass: the instance is filled from the info and then appended
        /// to skillDefs.
        /// </summary>
        public static T CreateSkillDef<T>(SkillDefInfo skillDefInfo) where T : SkillDef
        {
            T skillDef = ScriptableObject.CreateInstance<T>();
            populateSKillDef(skillDefInfo, skillDef);

            skillDefs.Add(skillDef);

            return skillDef;
        }

        public static WeaponSkillDef CreateWeaponSkillDef(WeaponDef weapon)
        {
            WeaponSkillDef skillDef = ScriptableObject.CreateInstance<WeaponSkillDef>();

            // The weapon's name becomes the skill name, and its name and description tokens and
            // icon are reused; the remaining fields come from whatever the SkillDefInfo
            // constructor sets.
            SkillDefInfo skillDefInfo = new SkillDefInfo(weapon.name, weapon.nameToken, weapon.descriptionToken, weapon.icon);

            populateSKillDef(skillDefInfo, skillDef);
            // Links the skill back to its weapon through the WeaponSkillDef field.
            skillDef.weaponDef = weapon;

            return skillDef;
        }

        public static SteppedSkillDef CreateSteppedSkillDef(SkillDefInfo skillDefInfo, int stepCount = 2)
        {
            SteppedSkillDef skillDef = ScriptableObject.CreateInstance<SteppedSkillDef>();
            populateSKillDef(skillDefInfo, skillDef);

            // Both step timers are fixed at 0.75 seconds whatever the info holds.
            skillDef.stepCount = stepCount;
            skillDef.stepGraceDuration = 0.75f;
            skillDef.stepResetTimer = 0.75f;

            skillDefs.Add(skillDef);

            return skillDef;
        }

        /// <summary>
        /// Copies each field one to one; name is set too so the ScriptableObject's own name matches
        /// skillName. keywordTokens is assigned by reference, so the def shares the info's array.
        /// </summary>
        static void populateSKillDef(SkillDefInfo skillDefInfo, SkillDef skillDef)
        {
            skillDef.skillName = skillDefInfo.skillName;
            skillDef.name = skillDefInfo.skillName;
            skillDef.skillNameToken = skillDefInfo.skillNameToken;
            skillDef.skillDescriptionToken = skillDefInfo.skillDescriptionToken;
            skillDef.icon = skillDefInfo.icon;

            skillDef.activationState = skillDefInfo.activationState;
            skillDef.activationStateMachineName = skillDefInfo.activationStateMachineName;
            skillDef.baseMaxStock = skillDefInfo.baseMaxStock;
            skillDef.baseRechargeInterval = skillDefInfo.baseRechargeInterval;
            skillDef.beginSkillCooldownOnSkillEnd = skillDefInfo.beginSkillCooldownOnSkillEnd;
            skillDef.canceledFromSprinting = skillDefInfo.canceledFromSprinting;
            skillDef.forceSprintDuringState = skillDefInfo.forceSprintDuringState;
            skillDef.fullRestockOnAssign = skillDefInfo.fullRestockOnAssign;
            skillDef.interruptPriority = skillDefInfo.interruptPriority;
            skillDef.resetCooldownTimerOnUse = skillDefInfo.resetCooldownTimerOnUse;
            skillDef.isCombatSkill = skillDefInfo.isCombatSkill;
            skillDef.mustKeyPress = skillDefInfo.mustKeyPress;
            skillDef.cancelSprintingOnActivation = skillDefInfo.cancelSprintingOnActivation;
            skillDef.rechargeStock = skillDefInfo.rechargeStock;
            skillDef.requiredStock = skillDefInfo.requiredStock;
            skillDef.stockToConsume = skillDefInfo.stockToConsume;
            skillDef.keywordTokens = skillDefInfo.keywordTokens;
        }

        internal static SkillDef CreatePrimarySkillDef(SerializableEntityStateType state, string stateMachine, string skillNameToken, string skillDescriptionToken, Sprite skillIcon, bool agile)
        {
            // The name token doubles as the internal skill name.
            SkillDefInfo skillDefInfo = new SkillDefInfo(skillNameToken, skillNameToken, skillDescriptionToken, skillIcon, state, stateMachine, agile);
            return CreateSkillDef(skillDefInfo);
        }

        internal static SteppedSkillDef CreatePrimarySteppedSkillDef(SerializableEntityStateType state, string stateMachine, string skillNameToken, string skillDescriptionToken, Sprite skillIcon, bool agile)
        {
            SkillDefInfo skillDefInfo = new SkillDefInfo(skillNameToken, skillNameToken, skillDescriptionToken, skillIcon, state, stateMachine, agile);
            return CreateSteppedSkillDef(skillDefInfo);
        }
        #endregion
        #endregion
    }
}
