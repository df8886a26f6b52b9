/*
 * Does the mod loader's and the game's part for the plug-in: creates MainPlugin, runs its Awake,
 * runs the startup-phase methods, loads the content packs, fills the item and body catalogs (the
 * plug-in's items and bodies and the game's items and bodies the mod names), makes the first local
 * user with the profile read from profile.xml in the working folder and the achievements it can
 * earn, gives the game's save system, fires item catalog availability, then prints what got
 * registered. "play INPUT..." then plays a run (see Run); any other arguments are console command
 * lines, run in order. At the end the profile is saved.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using RoR2;
using RoR2.ContentManagement;
using UnityEngine;

namespace MonsterHunter.Host
{
    public static class Program
    {
        /// <summary>The game's bodies that the mod names: the bosses its monster parts drop from.</summary>
        public static readonly string[] gameBodyNames = { "MoffeinAncientWispBody", "BeetleQueen2Body", "ImpBossBody", "TitanBody", "VagrantBody" };
        public const string profileFile = "profile.xml";
        static ContentPack[] started;

        public static ContentPack[] Start()
        {
            if (started != null) return started;
            MainPlugin plugin = new GameObject("MonsterHunter").AddComponent<MainPlugin>();
            plugin.Info.Location = typeof(MainPlugin).Assembly.Location;
            typeof(MainPlugin).GetMethod("Awake", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(plugin, null);
            // The bundle's counter hurt box is a blank placeholder here; give it what the mod's code
            // implies it holds: a hurt box of its own health, which its SwaxeCounterHurtBox guards.
            GameObject counter = Modules.MonsterHunterAssets.counterHurtBoxPrefab;
            counter.AddComponent<HurtBox>().healthComponent = counter.AddComponent<HealthComponent>();

            foreach (MethodInfo method in typeof(MainPlugin).Assembly.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
            {
                if (method.GetCustomAttribute<InitDuringStartupPhaseAttribute>() != null) method.Invoke(null, null);
            }

            ContentManager.LoadContentPacks();
            ItemCatalog.SetItemDefs(ContentManager.allContentPacks.SelectMany(p => p.itemDefs.ToArray()).Concat(new[] { RoR2Content.Items.FlatHealth, DLC1Content.Items.MoreMissile }).ToArray());
            GameObject[] bodies = ContentManager.allContentPacks.SelectMany(p => p.bodyPrefabs.ToArray())
                .Concat(gameBodyNames.Select(GameBody)).ToArray();
            BodyCatalog.bodyNames = bodies.Select(b => b.name).ToArray();
            for (int i = 0; i < bodies.Length; i++) bodies[i].GetComponent<CharacterBody>().bodyIndex = (BodyIndex)i;
            UserProfile profile = File.Exists(profileFile) ? XmlUtility.FromXml(XDocument.Load(profileFile)) : new UserProfile();
            profile.canSave = true;
            PlatformSystems.saveSystem = new ProfileFileSaveSystem();
            LocalUserManager.localUsers.Add(new LocalUser { userProfile = profile });
            new RoR2.Achievements.UserAchievementManager(LocalUserManager.GetFirstLocalUser());
            ItemCatalog.availability.MakeAvailable();
            return started = ContentManager.allContentPacks;
        }

        /// <summary>A registered body prefab by name, or the game's body of that name.</summary>
        public static GameObject FindBodyPrefab(string name)
        {
            return Start().SelectMany(p => p.bodyPrefabs.ToArray()).FirstOrDefault(b => b.name == name) ?? GameBody(name);
        }

        static GameObject GameBody(string name) => Resources.Load<GameObject>("Prefabs/CharacterBodies/" + name);

        public static void Main(string[] args)
        {
            foreach (ContentPack pack in Start())
            {
                System.Console.WriteLine(pack.identifier + ": " + string.Join(", ", pack.survivorDefs.ToArray().Select(s => s.cachedName)));
                System.Console.WriteLine("  bodies " + pack.bodyPrefabs.Length + ", skills " + pack.skillDefs.Length + ", skill families " + pack.skillFamilies.Length
                    + ", states " + pack.entityStateTypes.Length + ", buffs " + pack.buffDefs.Length + ", items " + pack.itemDefs.Length
                    + ", effects " + pack.effectDefs.Length + ", projectiles " + pack.projectilePrefabs.Length);
            }
            System.Console.WriteLine("monster parts " + Modules.PartCatalog.registeredPartCount);
            if (args.Length > 0 && args[0] == "play") Run.Play(args.Skip(1).ToArray(), System.Console.Out);
            else foreach (string command in args) RoR2.Console.instance.SubmitCmd(command);
            PlatformSystems.saveSystem.Save(LocalUserManager.GetFirstLocalUser().userProfile, true);
        }

        /// <summary>The game's save system: a profile is saved by copying it inside the hooks on SaveSystem.Copy and writing the copy's XML to profile.xml.</summary>
        class ProfileFileSaveSystem : SaveSystem
        {
            public override void Save(UserProfile profile, bool blocking)
            {
                var copy = new UserProfile();
                Copy(profile, copy);
                XmlUtility.ToXml(copy).Save(profileFile);
            }
        }
    }
}
