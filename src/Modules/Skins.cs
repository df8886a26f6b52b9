/*
 * Builds SkinDef assets for the character model in two ways: NewSkinDef fills a SkinDef and its
 * SkinDefParams directly, while CreateSkinDef hands a SkinDefInfo to R2API's LoadoutAPI. Both set
 * only renderer infos and leave every mesh, object, minion and projectile replacement list empty.
 * The overloads without an unlockable pass null for it.
 */
using R2API;
using RoR2;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MonsterHunter.Modules
{
    public static class Skins
    {
        public static SkinDef NewSkinDef(GameObject rootObject, string skinName, Sprite skinIcon, CharacterModel.RendererInfo[] rendererInfos)
        {
            return NewSkinDef(rootObject, skinName, skinIcon, rendererInfos, null);
        }
        public static SkinDef NewSkinDef(GameObject rootObject, string skinName, Sprite skinIcon, CharacterModel.RendererInfo[] rendererInfos, UnlockableDef unlockableDef)
        {
            SkinDef newSkinDef = ScriptableObject.CreateInstance<SkinDef>();
            // The skin name is used as the name token as it stands.
            newSkinDef.nameToken = skinName;
            newSkinDef.icon = skinIcon;
            newSkinDef.rootObject = rootObject;
            newSkinDef.unlockableDef = unlockableDef;

            // A new array is filled so later changes to the caller's array do not reach the skin;
            // a null rendererInfos throws here.
            CharacterModel.RendererInfo[] newRendererInfos = new CharacterModel.RendererInfo[rendererInfos.Length];
            rendererInfos.CopyTo(newRendererInfos, 0);

            SkinDefParams skinDefParams = ScriptableObject.CreateInstance<SkinDefParams>();
            skinDefParams.rendererInfos = newRendererInfos;
            // Empty arrays rather than null, so nothing besides the renderers is swapped.
            skinDefParams.minionSkinReplacements = new SkinDefParams.MinionSkinReplacement[0];
            skinDefParams.projectileGhostReplacements = new SkinDefParams.ProjectileGhostReplacement[0];
            skinDefParams.meshReplacements = new SkinDefParams.MeshReplacement[0];
            skinDefParams.gameObjectActivations = new SkinDefParams.GameObjectActivation[0];

            newSkinDef.skinDefParams = skinDefParams;

            return newSkinDef;
        }

        public static SkinDef CreateSkinDef(string skinName, Sprite skinIcon, CharacterModel.RendererInfo[] rendererInfos, SkinnedMeshRenderer mainRenderer, GameObject root)
        {
            return CreateSkinDef(skinName, skinIcon, rendererInfos, mainRenderer, root, null);
        }

        public static SkinDef CreateSkinDef(string skinName, Sprite skinIcon, CharacterModel.RendererInfo[] rendererInfos, SkinnedMeshRenderer mainRenderer, GameObject root, UnlockableDef unlockableDef)
        {
            // Unlike NewSkinDef, rendererInfos is passed as given, not copied, and the skin name
            // serves as both Name and NameToken.
            LoadoutAPI.SkinDefInfo skinDefInfo = new LoadoutAPI.SkinDefInfo
            {
                BaseSkins = Array.Empty<SkinDef>(),
                GameObjectActivations = new SkinDef.GameObjectActivation[0],
                Icon = skinIcon,
                MeshReplacements = new SkinDef.MeshReplacement[0],
                MinionSkinReplacements = new SkinDef.MinionSkinReplacement[0],
                Name = skinName,
                NameToken = skinName,
                ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[0],
                RendererInfos = rendererInfos,
                RootObject = root,
                UnlockableDef = unlockableDef,
            };
            SkinDef newSkin = LoadoutAPI.CreateNewSkinDef(skinDefInfo);

            return newSkin;
        }
    }
}
