/*
 * Registers the mod with BepInEx, and in Awake runs all setup in a fixed order: config and
 * logging, assets, camera parameters, entity states, projectiles, language tokens, enchantments,
 * weapons, network message types, then the characters, then the content packs. The experimental
 * switch-axe character is only built when its config flag is on. A later hook re-runs part catalog
 * setup once the item catalog is available, and each HUD gets the mod's part and tooltip elements.
 * A static helper turns a missile item count into a damage multiplier.
 */
using BepInEx;
using MonsterHunter.Content.Survivors;
using R2API;
using R2API.Networking;
using R2API.Networking.Interfaces;
using R2API.Utils;
using RoR2;
using RoR2.ConVar;
using RoR2.ContentManagement;
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace MonsterHunter
{
    /// <summary>
    /// Soft dependencies load first when present but are not required; the two static properties
    /// below report at runtime whether each one actually loaded.
    /// </summary>
    [BepInDependency("com.rune580.riskofoptions", BepInDependency.DependencyFlags.SoftDependency)]
    [BepInDependency("com.DestroyedClone.AncientScepter", BepInDependency.DependencyFlags.SoftDependency)]
    [NetworkCompatibility(CompatibilityLevel.EveryoneMustHaveMod, VersionStrictness.EveryoneNeedSameModVersion)]


    [BepInPlugin(MODUID, MODNAME, MODVERSION)]
    public class MainPlugin : BaseUnityPlugin
    {
        public const string MODUID = "com.modauthor.MonsterHunter";
        public const string MODNAME = "MonsterHunter";
        public const string MODVERSION = "1.0.0";

        /// <summary>
        /// Assigned at the start of Awake, so it is null until the plugin has woken.
        /// </summary>
        public static MainPlugin instance;

        /// <summary>
        /// Evaluated on every read by looking the GUID up in the loaded-plugin table, so it
        /// reflects whichever plugins have loaded by then.
        /// </summary>
        public static bool scepterInstalled => BepInEx.Bootstrap.Chainloader.PluginInfos.ContainsKey("com.DestroyedClone.AncientScepter");
        public static bool rooInstalled => BepInEx.Bootstrap.Chainloader.PluginInfos.ContainsKey("com.rune580.riskofoptions");

        private void Awake()
        {
            instance = this;

            Modules.Files.PluginInfo = Info;

            // The config file must be handed over and read before anything below, since character
            // creation checks enableExperimentalFeatures.
            Modules.Config.myConfig = this.Config;
            Log.Init(Logger);
            Modules.Config.ReadConfig();

            Modules.MonsterHunterAssets.PopulateAssets();

            Modules.CameraParams.InitializeParams(); //good practice to initialize your cameras early
            Modules.States.RegisterStates(); //register states for networking
            Modules.Projectiles.Init(); //add and register custom projectiles

            new Modules.LanguageTokens(); //register all our tokens in the language file so they are pulled in RoR2.Language

            InitEnchantments();
            InitWeapons();

            // Each message type has to be registered before it can be sent or received, and every
            // player runs the same mod version because of the compatibility attribute.
            NetworkingAPI.RegisterMessageType<Content.Components.SyncMonsterPartPickup>();
            NetworkingAPI.RegisterMessageType<Content.Components.SyncItemPickupNotification>();
            NetworkingAPI.RegisterMessageType<Content.Components.SyncGritProc>();

            new Content.Survivors.MonsterHunter().CreateCharacter();
            // The second character is built only when the experimental flag read from config is
            // true.
            if (Modules.Config.enableExperimentalFeatures.Value) new SwaxeHunter().CreateCharacter();

            Hook();

            new Modules.ContentPacks().Initialize(); //initialize this after we set up everything else. all the content should be added to their lists by now.

            // The item catalog is not ready during Awake, so part catalog setup runs a second time
            // once it reports itself available.
            ItemCatalog.availability.onAvailable += Availability_onAvailable;

            ContentManager.onContentPacksAssigned += LateSetup; //use this if you need to do things after all other mods are finished loading
        }

        private void InitEnchantments()
        {
            // Greatsword
            // Offensive Enchantments
            new Content.Enchantments.Greatsword.Focus1().Init();
            new Content.Enchantments.Greatsword.Focus2().Init();
            new Content.Enchantments.Greatsword.Focus3().Init();
            // Defensive Enchantments
            new Content.Enchantments.Greatsword.Fortify().Init();
            new Content.Enchantments.Greatsword.Agile().Init();
            // Greatsword
            // Blood Surge Enchantments
            new Content.Enchantments.Greatsword.Ravenous().Init();
            // Elemental Surge Enchantments
            new Content.Enchantments.Greatsword.FireAspect().Init();
            new Content.Enchantments.Greatsword.RockSteady().Init();
            new Content.Enchantments.Greatsword.TarMastery().Init();
            new Content.Enchantments.Greatsword.MagmaSurge().Init();
            new Content.Enchantments.Greatsword.StormSurge().Init();
            // Utility Enchantments
            new Content.Enchantments.Greatsword.Awaken().Init();
            // Searcher Enchantments
            new Content.Enchantments.Greatsword.Looting().Init();
            new Content.Enchantments.Greatsword.DivineBlessing().Init();
        }

        private void InitWeapons()
        {
            // Greatswords
            new Content.Weapons.Greatsword.IronGreatsword().Init();
            new Content.Weapons.Greatsword.TitanSword().Init();
            new Content.Weapons.Greatsword.MagmaWormGreatsword().Init();

            // Swaxes
            new Content.Weapons.Swaxe.IronSwaxe().Init();
            new Content.Weapons.Swaxe.FireSwaxe().Init();
        }

        private void Availability_onAvailable()
        {
            Modules.PartCatalog.InitializationSoGoodWeDoItASecondTime();
        }

        private void LateSetup(HG.ReadOnlyArray<ReadOnlyContentPack> obj)
        {
            
        }

        private void Hook()
        {
            On.RoR2.UI.HUD.Awake += HUD_Awake;
        }

        /// <summary>
        /// Gives each HUD the part notification cards, a panel per monster part and the charged
        /// slash tooltip on the secondary skill's icon.
        /// </summary>
        private void HUD_Awake(On.RoR2.UI.HUD.orig_Awake orig, RoR2.UI.HUD self)
        {
            orig(self);
            self.gameObject.AddComponent<Content.Components.UI.MonsterPartNotificationHandler>();
            foreach (var part in Modules.PartCatalog._partInstances.Values) Instantiate(part.hudElementPrefab, self.mainContainer.transform);
            self.skillIcons[1].gameObject.AddComponent<Content.Components.UI.ChargeSlashTooltipModifier>().hud = self;
        }

        /// <summary>
        /// Returns 1 when the body or its inventory is missing, or when it holds at most one
        /// missile item. Each further item adds 0.5: for example, 3 items gives 1 + 2 × 0.5 = 2.
        /// </summary>
        public static float GetICBMDamageMult(CharacterBody body)
        {
            float damageMult = 1;

            if (body && body.inventory)
            {
                // for each missile past the first, stack damage mult
                int mCount = body.inventory.GetItemCountEffective(DLC1Content.Items.MoreMissile);
                int factor = mCount - 1;
                if (factor > 0) damageMult += factor * 0.5f;
            }
            return damageMult;
        }
    }
}
