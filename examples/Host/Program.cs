/*
 * Does the mod loader's and the game's part for the plug-in: creates MainPlugin, runs its Awake,
 * runs the startup-phase methods, loads the content packs, fills the item and body catalogs,
 * fires item catalog availability, then prints what got registered.
 */
using System;
using System.Linq;
using System.Reflection;
using RoR2;
using RoR2.ContentManagement;
using UnityEngine;

namespace MonsterHunter.Host
{
    public static class Program
    {
        public static ContentPack[] Start()
        {
            MainPlugin plugin = new GameObject("MonsterHunter").AddComponent<MainPlugin>();
            plugin.Info.Location = typeof(MainPlugin).Assembly.Location;
            typeof(MainPlugin).GetMethod("Awake", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(plugin, null);

            foreach (MethodInfo method in typeof(MainPlugin).Assembly.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
            {
                if (method.GetCustomAttribute<InitDuringStartupPhaseAttribute>() != null) method.Invoke(null, null);
            }

            ContentManager.LoadContentPacks();
            ItemCatalog.SetItemDefs(ContentManager.allContentPacks.SelectMany(p => p.itemDefs.ToArray()).ToArray());
            BodyCatalog.bodyNames = ContentManager.allContentPacks.SelectMany(p => p.bodyPrefabs.ToArray()).Select(b => b.name).ToArray();
            ItemCatalog.availability.MakeAvailable();
            return ContentManager.allContentPacks;
        }

        public static void Main()
        {
            foreach (ContentPack pack in Start())
            {
                Console.WriteLine(pack.identifier + ": " + string.Join(", ", pack.survivorDefs.ToArray().Select(s => s.cachedName)));
                Console.WriteLine("  bodies " + pack.bodyPrefabs.Length + ", skills " + pack.skillDefs.Length + ", skill families " + pack.skillFamilies.Length
                    + ", states " + pack.entityStateTypes.Length + ", buffs " + pack.buffDefs.Length + ", items " + pack.itemDefs.Length
                    + ", effects " + pack.effectDefs.Length + ", projectiles " + pack.projectilePrefabs.Length);
            }
            Console.WriteLine("monster parts " + Modules.PartCatalog.registeredPartCount);
        }
    }
}
