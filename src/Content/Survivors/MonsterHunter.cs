/*
 * The greatsword hunter. CreateCharacter builds its body from the Commando body with the hunter's
 * components and skills: a stepped combo, the charged slash that spends secondary stock, tackles and
 * the quickstep on utility, Moonbreaker on special, and a weapon slot holding one skill per
 * greatsword. It also makes the looted buff, the model's skins with the unlockables that lock
 * them, and the survivor entry. The part lists and the part drop for the looting enchantment live
 * here too.
 */
using EntityStates;
using MonsterHunter.Content.Achievements;
using MonsterHunter.Content.Components;
using MonsterHunter.Content.Greatswords;
using MonsterHunter.Content.Weapons;
using MonsterHunter.Content.Weapons.Greatsword;
using MonsterHunter.Modules;
using MonsterHunter.SkillStates.MonsterHunter;
using MonsterHunter.SkillStates.MonsterHunter.Greatsword;
using MonsterHunter.SkillStates.MonsterHunter.HunterArts;
using MonsterHunter.SkillStates.MonsterHunter.Skill;
using RoR2;
using RoR2.Skills;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace MonsterHunter.Content.Survivors
{
    internal class MonsterHunter
    {
        internal const string prefix = "ROB_MONSTERHUNTER_BODY_";
        internal const string bodyName = "RobMonsterHunterBody";

        internal static SkillDef chargeSlashSkillDef;
        internal static BuffDef lootedBuff;
        /// <summary>
        /// Part items, added as each part makes its item.
        /// </summary>
        internal static List<ItemDef> logbookBlacklist = new List<ItemDef>();
        /// <summary>
        /// Part items this player has been notified of.
        /// </summary>
        internal static List<ItemDef> discoveredItems = new List<ItemDef>();
        internal static BodyIndex bodyIndex => BodyCatalog.FindBodyIndex(bodyName);

        internal void CreateCharacter()
        {
            GameObject bodyPrefab = Prefabs.CreateBodyPrefab(new BodyInfo
            {
                sourceBody = "CommandoBody",
                bodyName = bodyName,
                bodyNameToken = prefix + "NAME",
                subtitleNameToken = prefix + "SUBTITLE",
                bodyColor = new Color(0.4117647f, 0.8666667f, 1f),
                characterPortrait = MonsterHunterAssets.mainAssetBundle.LoadAsset<Texture>("texMonsterHunterIcon"),
                maxHealth = 160f,
                healthGrowth = 48f,
                healthRegen = 2.5f,
                armor = 20f,
            }, typeof(MainState));

            bodyPrefab.GetComponent<CharacterDeathBehavior>().deathState = new SerializableEntityStateType(typeof(SkillStates.FuckMyAss));
            bodyPrefab.AddComponent<MonsterHunterController>();
            MonsterHunterPassive passive = bodyPrefab.AddComponent<MonsterHunterPassive>();
            bodyPrefab.AddComponent<MomentumController>();
            bodyPrefab.AddComponent<MonsterHunterTracker>();

            lootedBuff = Buffs.AddNewBuff("RobMonsterHunterLootedBuff", null, Color.white, false, false, true);

            Skills.CreateSkillFamilies(bodyPrefab);
            passive.weaponSkillSlot = Skills.CreateGenericSkillWithSkillFamily(bodyPrefab, "Weapon");
            foreach (WeaponDef weapon in new[] { BaseWeapon<IronGreatsword>.instance.weaponDef, BaseWeapon<TitanSword>.instance.weaponDef, BaseWeapon<MagmaWormGreatsword>.instance.weaponDef })
            {
                Skills.AddSkillToFamily(passive.weaponSkillSlot.skillFamily, Skills.CreateWeaponSkillDef(weapon));
            }

            Skills.AddPrimarySkills(bodyPrefab, Skills.CreatePrimarySteppedSkillDef(new SerializableEntityStateType(typeof(Combo)), "Weapon", prefix + "PRIMARY_COMBO_NAME", prefix + "PRIMARY_COMBO_DESCRIPTION", null, true));

            chargeSlashSkillDef = Skills.CreateSkillDef(new SkillDefInfo(prefix + "SECONDARY_CHARGESLASH_NAME", prefix + "SECONDARY_CHARGESLASH_NAME", prefix + "SECONDARY_CHARGESLASH_DESCRIPTION", null,
                new SerializableEntityStateType(typeof(ChargeSlash)), "Weapon", InterruptPriority.Skill, true, 4f)
            {
                baseMaxStock = 3,
                stockToConsume = 0,
            });
            Skills.AddSecondarySkills(bodyPrefab, chargeSlashSkillDef);

            Skills.AddUtilitySkills(bodyPrefab,
                Skills.CreateSkillDef(new SkillDefInfo(prefix + "UTILITY_TACKLE_NAME", prefix + "UTILITY_TACKLE_NAME", prefix + "UTILITY_TACKLE_DESCRIPTION", null,
                    new SerializableEntityStateType(typeof(ChargeTackle)), "Body", InterruptPriority.Skill, true, 6f)),
                Skills.CreateSkillDef(new SkillDefInfo(prefix + "UTILITY_TACKLEMOBILE_NAME", prefix + "UTILITY_TACKLEMOBILE_NAME", prefix + "UTILITY_TACKLEMOBILE_DESCRIPTION", null,
                    new SerializableEntityStateType(typeof(ChargeTackleMobile)), "Body", InterruptPriority.Skill, true, 6f)),
                Skills.CreateSkillDef(new SkillDefInfo(prefix + "UTILITY_QUICKSTEP_NAME", prefix + "UTILITY_QUICKSTEP_NAME", prefix + "UTILITY_QUICKSTEP_DESCRIPTION", null,
                    new SerializableEntityStateType(typeof(Quickstep)), "Body", InterruptPriority.Skill, false, 4f)));

            SteppedSkillDef moonbreaker = Skills.CreateSteppedSkillDef(new SkillDefInfo(prefix + "SPECIAL_MOONBREAKER_NAME", prefix + "SPECIAL_MOONBREAKER_NAME", prefix + "SPECIAL_MOONBREAKER_DESCRIPTION", null,
                new SerializableEntityStateType(typeof(Moonbreaker)), "Weapon", InterruptPriority.Skill, true, 10f));
            Skills.AddSpecialSkills(bodyPrefab, moonbreaker);

            // The model's own renderers serve every skin, as the bundle's skin art is absent; each
            // skin but the default waits for its achievement's unlockable.
            GameObject model = bodyPrefab.GetComponent<ModelLocator>().modelTransform.gameObject;
            CharacterModel.RendererInfo[] rendererInfos = model.GetComponent<CharacterModel>().baseRendererInfos;
            model.GetComponent<ModelSkinController>().skins = new[]
            {
                Skins.NewSkinDef(model, prefix + "DEFAULT_SKIN_NAME", MonsterHunterAssets.mainAssetBundle.LoadAsset<Sprite>("texMonsterHunterIcon"), rendererInfos),
                CreateLockedSkin(model, rendererInfos, "MASTERY", MonsterHunterMasteryAchievement.UNLOCKABLE_IDENTIFIER, MonsterHunterMasteryAchievement.Sprite),
                CreateLockedSkin(model, rendererInfos, "COMPLETION", MonsterHunterCompletionAchievement.UNLOCKABLE_IDENTIFIER, MonsterHunterCompletionAchievement.Sprite),
                CreateLockedSkin(model, rendererInfos, "SUPPORTER", MonsterHunterEarlySupporterAchievement.UNLOCKABLE_IDENTIFIER, MonsterHunterEarlySupporterAchievement.Sprite),
            };

            Prefabs.RegisterNewSurvivor(bodyPrefab, prefix, null, 100f);
        }

        /// <summary>
        /// A skin locked behind the unlockable an achievement rewards: the unlockable is named by
        /// the achievement's reward identifier, shares the skin's name token and the achievement's
        /// icon, and goes into the content pack.
        /// </summary>
        private static SkinDef CreateLockedSkin(GameObject model, CharacterModel.RendererInfo[] rendererInfos, string skinName, string unlockableIdentifier, Sprite icon)
        {
            UnlockableDef unlockableDef = ScriptableObject.CreateInstance<UnlockableDef>();
            unlockableDef.cachedName = unlockableIdentifier;
            unlockableDef.nameToken = prefix + skinName + "_SKIN_NAME";
            unlockableDef.achievementIcon = icon;
            ContentPacks.unlockableDefs.Add(unlockableDef);
            return Skins.NewSkinDef(model, unlockableDef.nameToken, icon, rendererInfos, unlockableDef);
        }

        /// <summary>
        /// On the server, rolls the victim's drop table and leaves the rolled part as a pickup
        /// where the victim stands; bodies without parts drop nothing.
        /// </summary>
        internal static void TryDropPart(CharacterBody victimBody)
        {
            if (!NetworkServer.active || !victimBody) return;

            PartIndex? partIndex = PartCatalog.RollPartIndexFromBody(victimBody.bodyIndex);
            if (partIndex == null) return;

            List<PartCatalog.RegisteredPart> parts = new List<PartCatalog.RegisteredPart>();
            PartCatalog.GetRegisteredParts(parts);

            GameObject pickup = Object.Instantiate(MonsterHunterAssets.mainAssetBundle.LoadAsset<GameObject>("MonsterPartInteraction"), victimBody.corePosition, Quaternion.identity);
            MonsterPartInteraction interaction = pickup.GetComponent<MonsterPartInteraction>();
            interaction.identifier = parts[(int)partIndex.Value].identifier;
            interaction.displayNameToken = PartCatalog.FindItemDefFromPartIndex(partIndex.Value).nameToken;
            NetworkServer.Spawn(pickup);
        }
    }
}
