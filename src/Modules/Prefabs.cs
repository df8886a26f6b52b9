/*
 * Builds character prefabs from BodyInfo and registers them: CreateBodyPrefab clones the source
 * body, names it and applies the tokens, colour, portrait, crosshair and stats, and sets the main
 * state of its Body machine; RegisterNewSurvivor makes the SurvivorDef that offers a body in
 * character select. Both add what they make to the content pack lists.
 */
using EntityStates;
using R2API;
using RoR2;
using System;
using UnityEngine;

namespace MonsterHunter.Modules
{
    internal static class Prefabs
    {
        /// <summary>
        /// sourceBody must name a prefab under Prefabs/CharacterBodies in Resources. Every change
        /// below goes to the clone, not to the game's body. Each call adds one more entry to
        /// ContentPacks.bodyPrefabs, so it must run before the content pack is loaded.
        /// </summary>
        internal static GameObject CreateBodyPrefab(BodyInfo bodyInfo, Type mainState)
        {
            GameObject prefab = PrefabAPI.InstantiateClone(Resources.Load<GameObject>("Prefabs/CharacterBodies/" + bodyInfo.sourceBody), bodyInfo.bodyName);

            CharacterBody body = prefab.GetComponent<CharacterBody>();
            // In Unity, Component.name is the GameObject's name, so this names the clone itself;
            // RegisterNewSurvivor later derives cachedName from it.
            body.name = bodyInfo.bodyName;
            body.baseNameToken = bodyInfo.bodyNameToken;
            body.subtitleNameToken = bodyInfo.subtitleNameToken;
            body.portraitIcon = bodyInfo.characterPortrait;
            body.bodyColor = bodyInfo.bodyColor;
            body._defaultCrosshairPrefab = bodyInfo.crosshair;

            // Regen, damage, acceleration and jump count get only base values here, so their
            // per-level growth stays whatever the source body had.
            body.baseMaxHealth = bodyInfo.maxHealth;
            body.levelMaxHealth = bodyInfo.healthGrowth;
            body.baseRegen = bodyInfo.healthRegen;
            body.baseMaxShield = bodyInfo.shield;
            body.levelMaxShield = bodyInfo.shieldGrowth;
            body.baseMoveSpeed = bodyInfo.moveSpeed;
            body.levelMoveSpeed = bodyInfo.moveSpeedGrowth;
            body.baseAcceleration = bodyInfo.acceleration;
            body.baseJumpPower = bodyInfo.jumpPower;
            body.levelJumpPower = bodyInfo.jumpPowerGrowth;
            body.baseJumpCount = bodyInfo.jumpCount;
            body.baseDamage = bodyInfo.damage;
            body.baseAttackSpeed = bodyInfo.attackSpeed;
            body.levelAttackSpeed = bodyInfo.attackSpeedGrowth;
            body.baseArmor = bodyInfo.armor;
            body.levelArmor = bodyInfo.armorGrowth;
            body.baseCrit = bodyInfo.crit;
            body.levelCrit = bodyInfo.critGrowth;

            // Only a machine with the custom name Body is changed; if the clone has none, no main
            // state is set and no error is raised.
            EntityStateMachine bodyMachine = EntityStateMachine.FindByCustomName(prefab, "Body");
            if (bodyMachine) bodyMachine.mainStateType = new SerializableEntityStateType(mainState);

            ContentPacks.bodyPrefabs.Add(prefab);
            return prefab;
        }

        internal static SurvivorDef RegisterNewSurvivor(GameObject bodyPrefab, string namePrefix, UnlockableDef unlockableDef, float sortPosition)
        {
            SurvivorDef survivorDef = ScriptableObject.CreateInstance<SurvivorDef>();
            // Replace strips every occurrence, not just a suffix: "HunterBody" gives "Hunter", but
            // "BodyguardBody" would give "guard".
            survivorDef.cachedName = bodyPrefab.name.Replace("Body", "");
            survivorDef.bodyPrefab = bodyPrefab;
            // The body's own model doubles as the character-select display, and a prefab without a
            // ModelLocator throws here.
            survivorDef.displayPrefab = bodyPrefab.GetComponent<ModelLocator>().modelTransform.gameObject;
            survivorDef.primaryColor = bodyPrefab.GetComponent<CharacterBody>().bodyColor;
            // These four keys must match those registered in LanguageTokens for the same prefix.
            survivorDef.displayNameToken = namePrefix + "NAME";
            survivorDef.descriptionToken = namePrefix + "DESCRIPTION";
            survivorDef.outroFlavorToken = namePrefix + "OUTRO_FLAVOR";
            survivorDef.mainEndingEscapeFailureFlavorToken = namePrefix + "OUTRO_FAILURE";
            survivorDef.desiredSortPosition = sortPosition;
            survivorDef.unlockableDef = unlockableDef;

            ContentPacks.survivorDefs.Add(survivorDef);
            return survivorDef;
        }
    }
}
