/*
 * Hands everything the mod made to the game as one content pack. Initialize offers this provider
 * when the game collects providers; loading fills the pack from the module lists, which must be
 * complete by then.
 */
using RoR2;
using RoR2.ContentManagement;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace MonsterHunter.Modules
{
    /// <summary>
    /// The static lists are shared by every instance and are filled by the other modules while the
    /// mod sets up. Nothing reads them until the game loads this provider's static content.
    /// </summary>
    internal class ContentPacks : IContentPackProvider
    {
        /// <summary>
        /// This pack stays empty until LoadStaticContentAsync fills it, and
        /// GenerateContentPackAsync only copies it out, so the two must run in that order.
        /// </summary>
        internal ContentPack contentPack = new ContentPack();
        public string identifier => MainPlugin.MODUID;

        internal static List<GameObject> bodyPrefabs = new List<GameObject>();
        internal static List<SurvivorDef> survivorDefs = new List<SurvivorDef>();
        internal static List<EntityStateConfiguration> entityStateConfigurations = new List<EntityStateConfiguration>();
        internal static List<UnlockableDef> unlockableDefs = new List<UnlockableDef>();

        public void Initialize()
        {
            // Each call adds another subscription, so calling Initialize twice would offer this
            // provider twice.
            ContentManager.collectContentPackProviders += addContentPackProvider => addContentPackProvider(this);
        }

        public IEnumerator LoadStaticContentAsync(LoadStaticContentAsyncArgs args)
        {
            contentPack.identifier = identifier;
            // ToArray takes a snapshot, so anything added to these lists after this step never
            // reaches the pack.
            contentPack.bodyPrefabs.Add(bodyPrefabs.ToArray());
            contentPack.survivorDefs.Add(survivorDefs.ToArray());
            contentPack.skillDefs.Add(Skills.skillDefs.ToArray());
            contentPack.skillFamilies.Add(Skills.skillFamilies.ToArray());
            contentPack.entityStateTypes.Add(States.entityStates.ToArray());
            contentPack.entityStateConfigurations.Add(entityStateConfigurations.ToArray());
            contentPack.buffDefs.Add(Buffs.buffDefs.ToArray());
            // The mod's own items and the generated part items go in as one array, so an item
            // present in both lists would be added twice.
            contentPack.itemDefs.Add(MonsterHunterAssets.itemDefs.Concat(PartCatalog._partItemDefs).ToArray());
            contentPack.effectDefs.Add(MonsterHunterAssets.effectDefs.ToArray());
            contentPack.networkSoundEventDefs.Add(MonsterHunterAssets.networkSoundEventDefs.ToArray());
            contentPack.unlockableDefs.Add(unlockableDefs.ToArray());
            // All the work above runs synchronously, so progress jumps straight to complete and
            // the coroutine ends without waiting a frame.
            args.ReportProgress(1f);
            yield break;
        }

        public IEnumerator GenerateContentPackAsync(GetContentPackAsyncArgs args)
        {
            ContentPack.Copy(contentPack, args.output);
            args.ReportProgress(1f);
            yield break;
        }

        public IEnumerator FinalizeAsync(FinalizeAsyncArgs args)
        {
            args.ReportProgress(1f);
            yield break;
        }
    }
}
