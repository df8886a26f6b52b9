/*
 * Builds every prefab, material and registration record the character needs, in one synchronous
 * pass. PopulateAssets opens two asset bundles from the plugin's folder. It then clones game
 * prefabs fetched through Addressables or resource paths, and rescales, recolors, re-materials and
 * toggles their children. The results go into static fields that the rest of the mod reads. Each
 * finished effect passes through AddNewEffectDef, which appends to effectDefs, and each sound
 * through CreateNetworkSoundEventDef, which appends to networkSoundEventDefs. PopulateAssets must
 * run before any field is read, and later sections reuse materials and effects built by earlier
 * ones. The remaining helpers move bundle material textures onto the HGStandard shader held in
 * hotpoo.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.AddressableAssets;
using R2API;
using RoR2;
using UnityEngine.Networking;
using Rewired.ComponentControls.Effects;
using MonsterHunter.Content.Components;
using MonsterHunter.Content.Components.UI;
using UnityEngine.Events;
using RoR2.Orbs;

using ThreeEyedGames;

namespace MonsterHunter.Modules
{
    /// <summary>
    /// Static holder for the loaded content. Every GameObject and material field stays null until
    /// PopulateAssets assigns it, so code that touches these fields during plugin setup has to run
    /// after that call.
    /// </summary>
    public static class MonsterHunterAssets
    {
        /// <summary>
        /// Opened from disk by PopulateAssets. The crosshair gauge, the icon sprite, the part
        /// interaction prefab, LoadEffect and CreateMaterial all read from it, so it must be loaded
        /// before any of them run.
        /// </summary>
        public static AssetBundle mainAssetBundle = null;
        /// <summary>
        /// Second bundle opened from the same folder; in this class it supplies only the counter
        /// hurt box prefab.
        /// </summary>
        public static AssetBundle thunderkitAssetBundle = null; //secondary
        /// <summary>
        /// Font asset fetched once through Addressables at the start of PopulateAssets, for UI text
        /// elsewhere in the mod.
        /// </summary>
        public static TMPro.TMP_FontAsset hgFont = null; //Bombardier font

        /// <summary>
        /// Template material loaded lazily by the first CreateMaterial call. Each later call clones
        /// it, and it is handed back uncloned when the requested bundle material is absent.
        /// </summary>
        internal static Material commandoMat;

        /// <summary>
        /// Three crosshair prefabs. The first is a plain clone of the game's dot crosshair. The
        /// tackle and discharge variants are built from the dual-wield crosshair with a charge
        /// gauge attached.
        /// </summary>
        internal static GameObject crosshairPrefab;
        internal static GameObject tackleCrosshairPrefab;
        internal static GameObject dischargeCrosshairPrefab;

        internal static List<ItemDef> itemDefs = new List<ItemDef>();

        public static GameObject itemGainedOrb = null;

        /// <summary>
        /// Swing trail prefabs cloned from sword slash effects. Whirlwind and the finishers reuse
        /// the trail materials made for these, so a change to those materials shows up on every
        /// prefab that shares them.
        /// </summary>
        internal static GameObject swingEffect = null, critSwingEffect = null, swingEffectFinisher = null, critSwingEffectFinisher = null, kickSwingEffect = null;
        /// <summary>
        /// Impact prefabs, each cloned from an omni impact prefab and registered as an effect. The
        /// crit prefab also carries a nested copy of the regular slash impact.
        /// </summary>
        internal static GameObject slashImpactEffect = null, critImpactEffect = null, tcsImpactEffect = null, redSlashImpactEffect = null, finisherImpactEffect = null
            , kickImpactEffect = null;
        internal static GameObject whirlwindEffect = null;
        internal static GameObject partBreakEffect = null;
        /// <summary>
        /// Two strengths of ground punch impact cloned from the same slam prefab; the heavy one
        /// keeps larger pieces and stronger shake.
        /// </summary>
        public static GameObject groundPunchEffectPrefab;
        public static GameObject groundPunchHeavyEffectPrefab;
        public static GameObject swordChargeEffect = null;
        public static GameObject groundSlamImpact = null;
        public static GameObject groundSlamImpactLunar = null;
        public static GameObject tackleEffect = null;

        /// <summary>
        /// Tracking indicator, orb, spawn burst and pickup sparkle for monster parts. The orb
        /// refers to the spawn and sparkle effects, so those two are built before it.
        /// </summary>
        public static GameObject trackerPrefab = null;
        public static GameObject monsterPartOrb = null;
        public static GameObject monsterPartSpawnEffect = null;
        public static GameObject monsterPartPickupSparkle = null;

        /// <summary>
        /// Yellow lightning burst, plus two orange overlay materials cloned from flash materials so
        /// their tint does not change the shared originals.
        /// </summary>
        public static GameObject gritExplosionEffect = null;
        public static Material gritOverlay1 = null;
        public static Material gritOverlay2 = null;

        /// <summary>
        /// Filled by CreateNetworkSoundEventDef, which also appends each one to
        /// networkSoundEventDefs.
        /// </summary>
        internal static NetworkSoundEventDef swordImpactSoundEvent = null;
        internal static NetworkSoundEventDef tcsImpactSoundEvent = null;
        internal static NetworkSoundEventDef kickImpactSoundEvent = null;
        internal static NetworkSoundEventDef tackleImpactSoundEvent = null;

        /// <summary>
        /// Bundle prefab that PopulateAssets extends with a SwaxeCounterHurtBox component.
        /// </summary>
        public static GameObject counterHurtBoxPrefab = null;


        /// <summary>
        /// Runs every load step in a fixed order. Bundles come first because later steps read them.
        /// Effects that other effects reference (swing trails, the part spawn and sparkle) are
        /// built before their users. Every Addressables call is followed by WaitForCompletion, so
        /// the method blocks until each asset is in memory and all fields are set when it returns.
        /// </summary>
        internal static void PopulateAssets()
        {
            // The path is the plugin DLL's directory plus assetbundles/robmonsterhunter. If the
            // file is missing, LoadFromFile returns null and the first LoadAsset call on the
            // bundle throws.
            mainAssetBundle = AssetBundle.LoadFromFile(Path.Combine(Path.GetDirectoryName(MainPlugin.instance.Info.Location), "assetbundles", "robmonsterhunter"));

            thunderkitAssetBundle = AssetBundle.LoadFromFile(Path.Combine(Path.GetDirectoryName(MainPlugin.instance.Info.Location), "assetbundles", "robmonsterhunterthunderkit"));

            // The component is added to the asset returned by LoadAsset rather than to a clone, so
            // the in-memory bundle prefab itself now carries it and every instance spawned from it
            // gets the component.
            counterHurtBoxPrefab = thunderkitAssetBundle.LoadAsset<GameObject>("CounterHurtBox");
            counterHurtBoxPrefab.AddComponent<SwaxeCounterHurtBox>();

            // The icon sprite comes from mainAssetBundle, so this call has to follow the bundle
            // load above.
            Config.InitROO(mainAssetBundle.LoadAsset<Sprite>("texMonsterHunterIcon"), " AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAHHHHHHHHHHHHHHHHHHHHHHHHH");


            #region skinDefs
            // WaitForCompletion turns the asynchronous Addressables load into a blocking one; the
            // same pattern is used for every asset below.
            hgFont = Addressables.LoadAssetAsync<TMPro.TMP_FontAsset>("RoR2/Base/Common/Fonts/Bombardier/tmpBombDropshadow.asset").WaitForCompletion();
            #endregion

            #region UI
            // InstantiateClone makes a separate prefab under a new name, so edits never reach the
            // game's own crosshair. The false argument leaves the clone unregistered for
            // networking, which suits a client-side UI object.
            crosshairPrefab = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>("RoR2/Base/UI/SimpleDotCrosshair.prefab").WaitForCompletion(), "RobMonsterHunterCrosshair", false);

            tackleCrosshairPrefab = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>("RoR2/Base/Toolbot/ToolbotDualWieldCrosshair.prefab").WaitForCompletion(), "RobMonsterHunterTackleCrosshair", false);
            // Children 10 and 11 are hidden by position rather than name, so this depends on the
            // dual-wield crosshair keeping its current child order.
            tackleCrosshairPrefab.transform.GetChild(10).gameObject.SetActive(false);
            tackleCrosshairPrefab.transform.GetChild(11).gameObject.SetActive(false);

            // The stock counters and the box frame belong to the original crosshair's dual-weapon
            // display; hiding them leaves only the center mark and the two side pieces.
            tackleCrosshairPrefab.transform.Find("StockCountHolder, Primary").gameObject.SetActive(false);
            tackleCrosshairPrefab.transform.Find("StockCountHolder, Secondary").gameObject.SetActive(false);
            tackleCrosshairPrefab.transform.Find("Box").gameObject.SetActive(false);

            // The center mark moves 75 units below the aim point. It gets a wider sprite and a
            // base scale of 1.25 by 1.5, so it sits under the gauge and brackets instead of on the
            // dot.
            tackleCrosshairPrefab.transform.Find("Center").localPosition = new Vector3(0, -75, 0);
            tackleCrosshairPrefab.transform.Find("Center").GetComponent<UnityEngine.UI.Image>().sprite = Addressables.LoadAssetAsync<Sprite>(RoR2BepInExPack.GameAssetPathsBetter.RoR2_DLC4_Enforcer.texCrosshairEnforcerPrimAlt_png).WaitForCompletion();
            tackleCrosshairPrefab.transform.Find("Center").GetComponent<ObjectScaleCurve>().baseScale = new Vector3(1.25f, 1.5f, 1f);

            // The side pieces are switched on and placed 70 units either side of center. This
            // gives a 140-unit gap between the brackets.
            tackleCrosshairPrefab.transform.Find("Left").gameObject.SetActive(true);
            tackleCrosshairPrefab.transform.Find("Left").localPosition = new Vector3(-70, 0, 0);
            tackleCrosshairPrefab.transform.Find("Left").GetComponent<UnityEngine.UI.Image>().sprite = Addressables.LoadAssetAsync<Sprite>("RoR2/DLC1/Railgunner/texCrosshairRailgunnerBracket.png").WaitForCompletion();
            // RotateAroundAxis is removed so the bracket stays still. DestroyImmediate is used
            // because the prefab is being edited now, and a deferred Destroy would leave the
            // component in place until the end of the frame.
            UnityEngine.Object.DestroyImmediate(tackleCrosshairPrefab.transform.Find("Left").GetComponent<RotateAroundAxis>());
            // localScale and ObjectScaleCurve.baseScale get the same value, 1 by 1.75. This way
            // the bracket has the stretched height both before and while the scale curve animates
            // it.
            tackleCrosshairPrefab.transform.Find("Left").localScale = new Vector3(1, 1.75f, 1);
            tackleCrosshairPrefab.transform.Find("Left").GetComponent<ObjectScaleCurve>().baseScale = new Vector3(1, 1.75f, 1);

            tackleCrosshairPrefab.transform.Find("Right").gameObject.SetActive(true);
            tackleCrosshairPrefab.transform.Find("Right").localPosition = new Vector3(70, 0, 0);
            tackleCrosshairPrefab.transform.Find("Right").GetComponent<UnityEngine.UI.Image>().sprite = Addressables.LoadAssetAsync<Sprite>("RoR2/DLC1/Railgunner/texCrosshairRailgunnerBracket.png").WaitForCompletion();
            UnityEngine.Object.DestroyImmediate(tackleCrosshairPrefab.transform.Find("Right").GetComponent<RotateAroundAxis>());
            // The x scale of -1 mirrors the same bracket sprite used on the left, so one texture
            // serves both sides.
            tackleCrosshairPrefab.transform.Find("Right").localScale = new Vector3(-1, 1.75f, 1);
            tackleCrosshairPrefab.transform.Find("Right").GetComponent<ObjectScaleCurve>().baseScale = new Vector3(-1, 1.75f, 1);

            // Object.Instantiate creates a live copy of the bundle's gauge. Parenting it under the
            // cloned crosshair makes it part of that prefab, so every spawned crosshair carries
            // its own gauge.
            GameObject tackleGauge = UnityEngine.Object.Instantiate(mainAssetBundle.LoadAsset<GameObject>("RobTackleGauge"));
            tackleGauge.transform.parent = tackleCrosshairPrefab.transform;
            // At x = -80 the gauge sits 10 units outside the left bracket at -70, scaled 1.5
            // times. TackleGauge is added here because the bundle object does not carry it.
            tackleGauge.transform.localPosition = new Vector3(-80, 0, 0);
            tackleGauge.transform.localScale = Vector3.one * 1.5f;
            tackleGauge.AddComponent<TackleGauge>();

            // Second clone of the dual-wield crosshair, this time keeping its original center and
            // side pieces. It hides only the stock counters and box, and children 10 and 11 stay
            // visible.
            dischargeCrosshairPrefab = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>("RoR2/Base/Toolbot/ToolbotDualWieldCrosshair.prefab").WaitForCompletion(), "RobMonsterHunterDischargeCrosshair", false);
            dischargeCrosshairPrefab.transform.Find("StockCountHolder, Primary").gameObject.SetActive(false);
            dischargeCrosshairPrefab.transform.Find("StockCountHolder, Secondary").gameObject.SetActive(false);
            dischargeCrosshairPrefab.transform.Find("Box").gameObject.SetActive(false);

            GameObject dischargeGauge = UnityEngine.Object.Instantiate(mainAssetBundle.LoadAsset<GameObject>("RobTackleGauge"));
            dischargeGauge.transform.parent = dischargeCrosshairPrefab.transform;
            // The gauge sits at the crosshair origin, unlike the tackle variant's offset of -80,
            // so it overlaps the aim point.
            dischargeGauge.transform.localPosition = new Vector3(0, 0, 0);
            dischargeGauge.transform.localScale = Vector3.one * 1.5f;
            dischargeGauge.AddComponent<TackleGauge>();
            #endregion

            #region Item gained
            // The clone is registered with a pickup sound event name, so spawning the effect also
            // requests that sound.
            itemGainedOrb = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>("RoR2/Base/Common/VFX/ItemTakenOrbEffect.prefab").WaitForCompletion(), "RobMonsterHunterItemGainedOrb", false);

            AddNewEffectDef(itemGainedOrb, "sfx_mh_itemget");
            #endregion

            #region Grit explosion
            // Lightning strike impact reworked into a smaller yellow burst. The post-process
            // volume and outer ring are switched off and the camera shake is cut down.
            gritExplosionEffect = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>("RoR2/Base/Lightning/LightningStrikeImpact.prefab").WaitForCompletion(), "RobGritExplosionEffect", false);

            gritExplosionEffect.transform.Find("PostProcess").gameObject.SetActive(false);
            // The light range is quartered, so a range of 20 would shrink to 5.
            var light = gritExplosionEffect.GetComponentInChildren<Light>();
            light.color = Color.yellow;
            light.range *= .25f;

            Transform boltSpike = gritExplosionEffect.transform.Find("LightningRibbon");
            var boltMat = Addressables.LoadAssetAsync<Material>("RoR2/DLC2/matHalcyoniteShrineLightningTrail.mat").WaitForCompletion();
            // Only the particle trail material is swapped; the ribbon keeps its original particle
            // material.
            boltSpike.GetComponent<ParticleSystemRenderer>().trailMaterial = boltMat;

            gritExplosionEffect.transform.Find("Flash").localScale *= .5f;
            // MainModule is a struct view onto the particle system, so writing startColor through
            // this local still changes the system. Mode Color means every particle starts plain
            // yellow, not a gradient.
            var flash = gritExplosionEffect.transform.Find("Flash").GetComponent<ParticleSystem>().main;
            flash.startColor = new ParticleSystem.MinMaxGradient() { mode = ParticleSystemGradientMode.Color, color = Color.yellow };

            var shakeEmitter = gritExplosionEffect.GetComponent<ShakeEmitter>();
            // The shake amplitude drops to a tenth, so an amplitude of 2 becomes 0.2.
            shakeEmitter.wave.amplitude *= .1f;
            gritExplosionEffect.transform.Find("Sphere").GetComponent<ParticleSystemRenderer>().material = Addressables.LoadAssetAsync<Material>("RoR2/DLC2/matHalcyoniteShrineSphereLightning.mat").WaitForCompletion();
            gritExplosionEffect.transform.Find("Ring").gameObject.SetActive(false);

            AddNewEffectDef(gritExplosionEffect, "sfx_mh_grit_bomb");

            // Object.Instantiate gives private copies of the flash materials, so setting an orange
            // tint (1, 0.5, 0) does not recolor the game's own flash effects that share the
            // originals.
            gritOverlay1 = UnityEngine.Object.Instantiate(Addressables.LoadAssetAsync<Material>(RoR2BepInExPack.GameAssetPathsBetter.RoR2_Base_Huntress.matHuntressFlashBright_mat).WaitForCompletion());
            gritOverlay1.SetColor("_TintColor", new Color(1, .5f, 0, 1));

            gritOverlay2 = UnityEngine.Object.Instantiate(Addressables.LoadAssetAsync<Material>(RoR2BepInExPack.GameAssetPathsBetter.RoR2_Base_Huntress.matHuntressFlashExpanded_mat).WaitForCompletion());
            gritOverlay2.SetColor("_TintColor", new Color(1, .5f, 0, 1));
            #endregion

            #region Sword VFX
            // The sword trail starts from the mercenary slash and gets a cloned huntress trail
            // material. This leaves the game's own swing untouched.
            swingEffect = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>("RoR2/Base/Merc/MercSwordSlash.prefab").WaitForCompletion(), "RobMonsterHunterSwing", false);

            var swingTrail = UnityEngine.Object.Instantiate<Material>(Addressables.LoadAssetAsync<Material>("RoR2/Base/Huntress/matHuntressSwingTrail.mat").WaitForCompletion());
            // The magma worm ramp remaps the trail's colors. _Boost 2 and _AlphaBoost 3 raise
            // brightness and opacity.
            swingTrail.SetTexture("_RemapTex", Addressables.LoadAssetAsync<Texture>("RoR2/Base/Common/ColorRamps/texRampMagmaWorm.png").WaitForCompletion());
            swingTrail.SetFloat("_Boost", 2f);
            swingTrail.SetFloat("_AlphaBoost", 3f);
            swingEffect.transform.GetChild(0).GetComponent<ParticleSystemRenderer>().material = swingTrail;
            // Child 0 is the trail particle system. Its z scale of 3 against 1.5 on x and y
            // stretches the arc along the swing direction.
            swingEffect.transform.GetChild(0).localScale = new Vector3(1.5f, 1.5f, 3f);


            critSwingEffect = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>("RoR2/Base/Merc/MercSwordSlash.prefab").WaitForCompletion(), "RobMonsterHunterSwingCrit", false);

            var critSwingTrail = UnityEngine.Object.Instantiate<Material>(Addressables.LoadAssetAsync<Material>("RoR2/Base/Huntress/matHuntressSwingTrail.mat").WaitForCompletion());
            // The crit trail differs only in its golem ramp and a boost of 10 instead of 2, so
            // crits read much brighter at the same size.
            critSwingTrail.SetTexture("_RemapTex", Addressables.LoadAssetAsync<Texture>("RoR2/Base/Common/ColorRamps/texRampGolem.png").WaitForCompletion());
            critSwingTrail.SetFloat("_Boost", 10f);
            critSwingTrail.SetFloat("_AlphaBoost", 3f);
            critSwingEffect.transform.GetChild(0).GetComponent<ParticleSystemRenderer>().material = critSwingTrail;
            critSwingEffect.transform.GetChild(0).localScale = new Vector3(1.5f, 1.5f, 3f);


            swingEffectFinisher = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>("RoR2/Base/Merc/MercSwordFinisherSlash.prefab").WaitForCompletion(), "RobDanteBladeSwingFinisher", false);
            // The finisher reuses the swingTrail material instance on child 1. Any later change to
            // swingTrail also shows on the finisher.
            swingEffectFinisher.transform.GetChild(1).GetComponent<ParticleSystemRenderer>().material = swingTrail;

            critSwingEffectFinisher = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>("RoR2/Base/Merc/MercSwordFinisherSlash.prefab").WaitForCompletion(), "RobDanteCritBladeSwingFinisher", false);
            // In the crit finisher, child 0 gets a laser glob material and child 1 the shared crit
            // trail.
            critSwingEffectFinisher.transform.GetChild(0).GetComponent<ParticleSystemRenderer>().material = Addressables.LoadAssetAsync<Material>("RoR2/Base/Titan/matTitanLaserGlob.mat").WaitForCompletion();
            critSwingEffectFinisher.transform.GetChild(1).GetComponent<ParticleSystemRenderer>().material = critSwingTrail;


            kickSwingEffect = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>("RoR2/Base/Merc/MercSwordSlash.prefab").WaitForCompletion(), "RobDanteKickSwing", false);

            // The kick trail clones a separate swing material with a soft ramp and a boost of 4.
            // It keeps the default child scale, so it stays shorter than the sword arcs.
            var kickSwingTrail = UnityEngine.Object.Instantiate<Material>(Addressables.LoadAssetAsync<Material>("RoR2/Base/Brother/matBrotherSwing.mat").WaitForCompletion());
            kickSwingTrail.SetTexture("_RemapTex", Addressables.LoadAssetAsync<Texture>("RoR2/Base/Common/ColorRamps/texRampHuntressSoft2.png").WaitForCompletion());
            kickSwingTrail.SetFloat("_Boost", 4f);
            kickSwingEffect.transform.GetChild(0).GetComponent<ParticleSystemRenderer>().material = kickSwingTrail;
            #endregion
            #region sword charge fx
            // Charge effect built from a laser charge prefab. Its Sparks group is shrunk to 0.35,
            // and two of its children get cloned materials.
            swordChargeEffect = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>("RoR2/DLC2/FalseSon/FalseSonLaserCharge.prefab").WaitForCompletion(), "RobMonsterHunterChargeEffect", false);
            var matOmniHitspark3LunarWispTracerLightMaybeIax = UnityEngine.Object.Instantiate(Addressables.LoadAssetAsync<Material>("RoR2/DLC2/FalseSonBoss/matLunarGazeFireLaser3.mat").WaitForCompletion());
            // The cloned laser material is tinted light blue. _InvFade 3 softens it where it meets
            // geometry.
            matOmniHitspark3LunarWispTracerLightMaybeIax.SetColor("_TintColor", new Color(0.1882353f, 0.57254905f, 1f, 1f));
            matOmniHitspark3LunarWispTracerLightMaybeIax.SetFloat("_InvFade", 3f);

            var sparksMaterial = UnityEngine.Object.Instantiate(Addressables.LoadAssetAsync<Material>("RoR2/Base/LunarWisp/matLunarWispMuzzleBurst.mat").WaitForCompletion());
            // The sparks material swaps its main texture for a soft glow ring. Being a clone, it
            // leaves the wisp effect's original alone.
            sparksMaterial.SetTexture("_MainTex", Addressables.LoadAssetAsync<Texture>("RoR2/Base/Common/VFX/ParticleMasks/texSoftGlowRing.png").WaitForCompletion());

            // Child scales multiply with the Sparks parent: Backdrop at 0.5 under 0.35 renders at
            // 0.175 of the prefab's base size.
            swordChargeEffect.transform.Find("Sparks").localScale = Vector3.one * 0.35f;
            swordChargeEffect.transform.Find("Sparks/Backdrop").localScale = Vector3.one * 0.5f;
            swordChargeEffect.transform.Find("Sparks/Backdrop").GetComponent<ParticleSystemRenderer>().material = sparksMaterial;
            swordChargeEffect.transform.Find("Sparks/Flare (3)").localScale = Vector3.one * 0.5f;
            swordChargeEffect.transform.Find("Sparks/Flare (3)").GetComponent<ParticleSystemRenderer>().material = matOmniHitspark3LunarWispTracerLightMaybeIax;
            #endregion

            #region Slash impacts
            #region Regular hit normal
            slashImpactEffect = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>("RoR2/Base/Common/VFX/OmniImpactVFXSlash.prefab").WaitForCompletion(), "RobMonsterHunterSlashImpactVFX", false);
            //Bump up some particles
            slashImpactEffect.transform.Find("Dash, Bright").localScale = new Vector3(5, 5, 5);
            // Each named piece of the impact is scaled up on its own; Flash, Hard is set to 4
            // twice with the same value.
            slashImpactEffect.transform.Find("Flash, Hard").localScale = new Vector3(4, 4, 4);
            slashImpactEffect.transform.Find("Scaled Hitspark 3, Radial (Random Color)").localScale = new Vector3(3, 3, 3);
            slashImpactEffect.transform.Find("Impact Slash").localScale = new Vector3(4, 4, 4);
            slashImpactEffect.transform.Find("Scaled Hitspark 2 (Random Color)").localScale = new Vector3(2, 2, 2);
            slashImpactEffect.transform.Find("Flash, Hard").localScale = new Vector3(4, 4, 4);
            slashImpactEffect.transform.Find("ScaledSmokeRing, Mesh").localScale = new Vector3(4, 4, 4);

            //Disconnect visual and sound effect, so we don't play sound twice
            slashImpactEffect.GetComponent<OmniEffect>().enabled = false;

            //Player could disable these particles using target scaling, so re-enable them
            slashImpactEffect.transform.Find("Scaled Hitspark 3, Radial (Random Color)").gameObject.SetActive(true);
            // Together with the sibling calls before and after this one, every named piece ends up
            // active regardless of its state in the source prefab.
            slashImpactEffect.transform.Find("Flash, Hard").gameObject.SetActive(true);
            slashImpactEffect.transform.Find("Dash, Bright").gameObject.SetActive(true);
            {
                slashImpactEffect.transform.Find("ScaledSmokeRing, Mesh").gameObject.SetActive(true);
            }
            slashImpactEffect.transform.Find("Impact Slash").gameObject.SetActive(true);
            slashImpactEffect.transform.Find("Scaled Hitspark 2 (Random Color)").gameObject.SetActive(true);

            //Some particle systems are playOnAwake = false, but have bursts that trigger, resulting in empty bursts since the delay has already passed
            //Set them all to playOnAwake = true
            foreach (ParticleSystem particles in slashImpactEffect.GetComponentsInChildren<ParticleSystem>())
            {
                // The Unity null check skips systems whose object has been destroyed before
                // reading their main module.
                if (particles)
                {
                    // Assigning through the MainModule copy writes to the live system, as main is
                    // a struct view rather than a snapshot.
                    var main = particles.main;
                    main.playOnAwake = true;
                }
            }

            //Rebuild VFXAttributes
            var vfxAttributes = slashImpactEffect.GetComponent<RoR2.VFXAttributes>();
            // Priority Always keeps the effect from being culled under load. DoNotPool makes each
            // spawn a new instance, so playOnAwake systems run from the start every time.
            vfxAttributes.vfxPriority = RoR2.VFXAttributes.VFXPriority.Always;
            vfxAttributes.DoNotPool = true;
            //Add effect to content pack
            AddNewEffectDef(slashImpactEffect);
            #endregion
            #region Empowered hit critical
            // The crit impact starts from the same omni slash prefab but swaps in blood materials
            // and longer lifetimes, then nests a copy of the regular impact.
            critImpactEffect = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>("RoR2/Base/Common/VFX/OmniImpactVFXSlash.prefab").WaitForCompletion(), "RobMonsterHunterCritImpactVFX", false);
            //Bump up some particles
            critImpactEffect.transform.Find("Flash, Hard").localScale = new Vector3(4, 4, 4);
            // Dash, Bright gets its larger scale of 7 further below, where its material is also
            // replaced.
            critImpactEffect.transform.Find("Scaled Hitspark 3, Radial (Random Color)").localScale = new Vector3(3, 3, 3);
            critImpactEffect.transform.Find("Scaled Hitspark 2 (Random Color)").localScale = new Vector3(2, 2, 2);
            critImpactEffect.transform.Find("Flash, Hard").localScale = new Vector3(4, 4, 4);

            //Disconnect visual and sound effect, so we don't play sound twice
            critImpactEffect.GetComponent<OmniEffect>().enabled = false;

            critImpactEffect.transform.Find("Dash, Bright").localScale = new Vector3(7, 7, 7);
            // One blood material is shared by Dash, Bright, the smoke ring and the slash arc. All
            // three read as blood spray instead of flash and smoke.
            critImpactEffect.transform.Find("Dash, Bright").GetComponent<ParticleSystemRenderer>().material = Addressables.LoadAssetAsync<Material>("RoR2/Base/Common/VFX/matBloodHumanLarge.mat").WaitForCompletion();
            critImpactEffect.transform.Find("ScaledSmokeRing, Mesh").localScale = new Vector3(8, 8, 8);
            critImpactEffect.transform.Find("ScaledSmokeRing, Mesh").GetComponent<ParticleSystemRenderer>().material = Addressables.LoadAssetAsync<Material>("RoR2/Base/Common/VFX/matBloodHumanLarge.mat").WaitForCompletion();
            critImpactEffect.transform.Find("Impact Slash").localScale = new Vector3(6, 6, 6);
            critImpactEffect.transform.Find("Impact Slash").GetComponent<ParticleSystemRenderer>().material = Addressables.LoadAssetAsync<Material>("RoR2/Base/Common/VFX/matBloodHumanLarge.mat").WaitForCompletion();

            //Player could disable these particles using target scaling, so re-enable them
            {
                critImpactEffect.transform.Find("Scaled Hitspark 3, Radial (Random Color)").gameObject.SetActive(true);
            }
            critImpactEffect.transform.Find("Flash, Hard").gameObject.SetActive(true);
            critImpactEffect.transform.Find("Dash, Bright").gameObject.SetActive(true);
            {
                critImpactEffect.transform.Find("ScaledSmokeRing, Mesh").gameObject.SetActive(true);
            }
            critImpactEffect.transform.Find("Impact Slash").gameObject.SetActive(true);
            critImpactEffect.transform.Find("Scaled Hitspark 2 (Random Color)").gameObject.SetActive(true);

            //Some particle systems are playOnAwake = false, but have bursts that trigger, resulting in empty bursts since the delay has already passed
            //Set them all to playOnAwake = true
            foreach (ParticleSystem particles in critImpactEffect.GetComponentsInChildren<ParticleSystem>())
            {
                if (particles)
                {
                    var main = particles.main;
                    main.playOnAwake = true;
                }
            }

            //Make visuals last longer, so they appear in front and scaling towards command works
            var impactSlashMain = critImpactEffect.transform.Find("Impact Slash").GetComponent<ParticleSystem>().main;
            // Lifetime multipliers scale whatever the source values are: a 0.2 s slash arc would
            // now last 1.2 s, and a 0.2 s soft ring 2 s.
            impactSlashMain.startLifetimeMultiplier *= 6f;
            var softRingMain = critImpactEffect.transform.Find("Dash, Bright").GetComponent<ParticleSystem>().main;
            softRingMain.startLifetimeMultiplier *= 10f;
            var smokeRingMain = critImpactEffect.transform.Find("ScaledSmokeRing, Mesh").GetComponent<ParticleSystem>().main;
            smokeRingMain.startLifetimeMultiplier *= 6f;

            //Rebuild VFXAttributes
            vfxAttributes = critImpactEffect.GetComponent<RoR2.VFXAttributes>();
            vfxAttributes.vfxPriority = RoR2.VFXAttributes.VFXPriority.Always;
            vfxAttributes.DoNotPool = true;
            // A live copy of the fully built regular impact is nested at zero offset, identity
            // rotation and unit scale, so a crit plays the normal slash burst together with the
            // blood layers. Because it is parented into the prefab, it travels with
            // critImpactEffect when that is registered.
            var copyEffect = UnityEngine.Object.Instantiate(slashImpactEffect);
            copyEffect.transform.parent = critImpactEffect.transform;
            copyEffect.transform.localScale = Vector3.one;
            copyEffect.transform.localPosition = Vector3.zero;
            copyEffect.transform.localRotation = Quaternion.identity;
            AddNewEffectDef(critImpactEffect);
            #endregion
            #region Empowered hit TCS
            // The charged-slash impact starts from the mercenary omni slash, which has a
            // directional hitspark child that the common prefab lacks.
            tcsImpactEffect = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>("RoR2/Base/Merc/OmniImpactVFXSlashMerc.prefab").WaitForCompletion(), "RobMonsterHunterTCSImpactVFX", false);
            //Bump up some particles
            tcsImpactEffect.transform.Find("Flash, Hard").localScale = new Vector3(9, 9, 9);
            // The void blaster core material replaces the flash, and the flash scale of 9 makes it
            // the largest piece of this effect.
            tcsImpactEffect.transform.Find("Flash, Hard").GetComponent<ParticleSystemRenderer>().material = Addressables.LoadAssetAsync<Material>("RoR2/DLC1/VoidSurvivor/matVoidSurvivorBlasterCoreCorrupted.mat").WaitForCompletion();
            tcsImpactEffect.transform.Find("Dash, Bright").localScale = new Vector3(7, 7, 7);
            tcsImpactEffect.transform.Find("Dash, Bright").GetComponent<ParticleSystemRenderer>().material = Addressables.LoadAssetAsync<Material>("RoR2/Base/Common/VFX/matBloodHumanLarge.mat").WaitForCompletion();
            tcsImpactEffect.transform.Find("ScaledSmokeRing, Mesh").localScale = new Vector3(8, 8, 8);
            tcsImpactEffect.transform.Find("ScaledSmokeRing, Mesh").GetComponent<ParticleSystemRenderer>().material = Addressables.LoadAssetAsync<Material>("RoR2/Base/Common/VFX/matBloodHumanLarge.mat").WaitForCompletion();
            tcsImpactEffect.transform.Find("Impact Slash").localScale = new Vector3(6, 6, 6);
            tcsImpactEffect.transform.Find("Impact Slash").GetComponent<ParticleSystemRenderer>().material = Addressables.LoadAssetAsync<Material>("RoR2/Base/Common/VFX/matBloodHumanLarge.mat").WaitForCompletion();
            tcsImpactEffect.transform.Find("Scaled Hitspark 4, Directional (Random Color)").localScale = new Vector3(2, 2, 2);
            tcsImpactEffect.transform.Find("Scaled Hitspark 3, Radial (Random Color)").localScale = new Vector3(4, 4, 4);
            // The radial hitspark swaps to a drone scrapper spark material at scale 4, while the
            // other pieces keep the blood material set above.
            tcsImpactEffect.transform.Find("Scaled Hitspark 3, Radial (Random Color)").GetComponent<ParticleSystemRenderer>().material = Addressables.LoadAssetAsync<Material>("RoR2/DLC3/DroneScrapper/matDroneScrapperHitSpark.mat").WaitForCompletion();
            tcsImpactEffect.transform.Find("Scaled Hitspark 2 (Random Color)").localScale = new Vector3(2, 2, 2);

            //Disconnect visual and sound effect, so we don't play sound twice
            tcsImpactEffect.GetComponent<OmniEffect>().enabled = false;

            //Make visuals last longer, so they appear in front and scaling towards command works
            impactSlashMain = tcsImpactEffect.transform.Find("Impact Slash").GetComponent<ParticleSystem>().main;
            // Longer lifetimes than the crit impact (8 against 6 on the slash arc), plus a doubled
            // flash. A 0.2 s flash would last 0.4 s.
            impactSlashMain.startLifetimeMultiplier *= 8f;
            softRingMain = tcsImpactEffect.transform.Find("Dash, Bright").GetComponent<ParticleSystem>().main;
            softRingMain.startLifetimeMultiplier *= 10f;
            smokeRingMain = tcsImpactEffect.transform.Find("ScaledSmokeRing, Mesh").GetComponent<ParticleSystem>().main;
            smokeRingMain.startLifetimeMultiplier *= 8f;
            var flashHardMain = tcsImpactEffect.transform.Find("Flash, Hard").GetComponent<ParticleSystem>().main;
            flashHardMain.startLifetimeMultiplier *= 2f;

            //Player could disable these particles using target scaling, so re-enable them
            tcsImpactEffect.transform.Find("Scaled Hitspark 3, Radial (Random Color)").gameObject.SetActive(true);
            tcsImpactEffect.transform.Find("Flash, Hard").gameObject.SetActive(true);
            tcsImpactEffect.transform.Find("Dash, Bright").gameObject.SetActive(true);
            {
                tcsImpactEffect.transform.Find("ScaledSmokeRing, Mesh").gameObject.SetActive(true);
            }
            tcsImpactEffect.transform.Find("Impact Slash").gameObject.SetActive(true);
            tcsImpactEffect.transform.Find("Scaled Hitspark 2 (Random Color)").gameObject.SetActive(true);
            tcsImpactEffect.transform.Find("Flash, Hard").gameObject.SetActive(true);

            //Some particle systems are playOnAwake = false, but have bursts that trigger, resulting in empty bursts since the delay has already passed
            //Set them all to playOnAwake = true
            foreach (ParticleSystem particles in tcsImpactEffect.GetComponentsInChildren<ParticleSystem>())
            {
                if (particles)
                {
                    var main = particles.main;
                    main.playOnAwake = true;
                }
            }

            //Rebuild VFXAttributes
            vfxAttributes = tcsImpactEffect.GetComponent<RoR2.VFXAttributes>();
            vfxAttributes.vfxPriority = RoR2.VFXAttributes.VFXPriority.Always;
            vfxAttributes.DoNotPool = true;
            // Registered with the charged-slash sound event name, so the sound is requested
            // whenever the effect spawns.
            AddNewEffectDef(tcsImpactEffect, "sfx_mh_chargeslash_impact");
            #endregion
            #region Empowered finisher
            // Finisher impact reuses the charged-slash recipe at smaller sizes: flash 4 instead of
            // 9, arc 4 instead of 6.
            finisherImpactEffect = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>("RoR2/Base/Merc/OmniImpactVFXSlashMerc.prefab").WaitForCompletion(), "RobMonsterHunterFinisherImpactVFX", false);
            //Bump up some particles
            finisherImpactEffect.transform.Find("Flash, Hard").localScale = new Vector3(4, 4, 4);
            finisherImpactEffect.transform.Find("Flash, Hard").GetComponent<ParticleSystemRenderer>().material = Addressables.LoadAssetAsync<Material>("RoR2/DLC1/VoidSurvivor/matVoidSurvivorBlasterCoreCorrupted.mat").WaitForCompletion();
            finisherImpactEffect.transform.Find("Dash, Bright").localScale = new Vector3(5, 5, 5);
            finisherImpactEffect.transform.Find("Dash, Bright").GetComponent<ParticleSystemRenderer>().material = Addressables.LoadAssetAsync<Material>("RoR2/Base/Common/VFX/matBloodHumanLarge.mat").WaitForCompletion();
            finisherImpactEffect.transform.Find("ScaledSmokeRing, Mesh").localScale = new Vector3(5, 5, 5);
            finisherImpactEffect.transform.Find("ScaledSmokeRing, Mesh").GetComponent<ParticleSystemRenderer>().material = Addressables.LoadAssetAsync<Material>("RoR2/Base/Common/VFX/matBloodHumanLarge.mat").WaitForCompletion();
            finisherImpactEffect.transform.Find("Impact Slash").localScale = new Vector3(4, 4, 4);
            finisherImpactEffect.transform.Find("Impact Slash").GetComponent<ParticleSystemRenderer>().material = Addressables.LoadAssetAsync<Material>("RoR2/Base/Common/VFX/matBloodHumanLarge.mat").WaitForCompletion();
            finisherImpactEffect.transform.Find("Scaled Hitspark 4, Directional (Random Color)").localScale = new Vector3(1, 1, 1);
            finisherImpactEffect.transform.Find("Scaled Hitspark 3, Radial (Random Color)").localScale = new Vector3(2, 2, 2);
            finisherImpactEffect.transform.Find("Scaled Hitspark 3, Radial (Random Color)").GetComponent<ParticleSystemRenderer>().material = Addressables.LoadAssetAsync<Material>("RoR2/DLC3/DroneScrapper/matDroneScrapperHitSpark.mat").WaitForCompletion();
            finisherImpactEffect.transform.Find("Scaled Hitspark 2 (Random Color)").localScale = new Vector3(2, 2, 2);

            //Disconnect visual and sound effect, so we don't play sound twice
            finisherImpactEffect.GetComponent<OmniEffect>().enabled = false;

            //Make visuals last longer, so they appear in front and scaling towards command works
            impactSlashMain = finisherImpactEffect.transform.Find("Impact Slash").GetComponent<ParticleSystem>().main;
            // Multipliers of 5, 7, 5 and 1.5 sit between the plain impact and the charged slash,
            // so a 0.2 s arc lasts 1 s here.
            impactSlashMain.startLifetimeMultiplier *= 5f;
            softRingMain = finisherImpactEffect.transform.Find("Dash, Bright").GetComponent<ParticleSystem>().main;
            softRingMain.startLifetimeMultiplier *= 7f;
            smokeRingMain = finisherImpactEffect.transform.Find("ScaledSmokeRing, Mesh").GetComponent<ParticleSystem>().main;
            smokeRingMain.startLifetimeMultiplier *= 5f;
            flashHardMain = finisherImpactEffect.transform.Find("Flash, Hard").GetComponent<ParticleSystem>().main;
            flashHardMain.startLifetimeMultiplier *= 1.5f;

            //Player could disable these particles using target scaling, so re-enable them
            finisherImpactEffect.transform.Find("Scaled Hitspark 3, Radial (Random Color)").gameObject.SetActive(true);
            finisherImpactEffect.transform.Find("Flash, Hard").gameObject.SetActive(true);
            finisherImpactEffect.transform.Find("Dash, Bright").gameObject.SetActive(true);
            {
                finisherImpactEffect.transform.Find("ScaledSmokeRing, Mesh").gameObject.SetActive(true);
            }
            finisherImpactEffect.transform.Find("Impact Slash").gameObject.SetActive(true);
            finisherImpactEffect.transform.Find("Scaled Hitspark 2 (Random Color)").gameObject.SetActive(true);
            finisherImpactEffect.transform.Find("Flash, Hard").gameObject.SetActive(true);

            //Some particle systems are playOnAwake = false, but have bursts that trigger, resulting in empty bursts since the delay has already passed
            //Set them all to playOnAwake = true
            foreach (ParticleSystem particles in finisherImpactEffect.GetComponentsInChildren<ParticleSystem>())
            {
                if (particles)
                {
                    var main = particles.main;
                    main.playOnAwake = true;
                }
            }

            //Rebuild VFXAttributes
            vfxAttributes = finisherImpactEffect.GetComponent<RoR2.VFXAttributes>();
            vfxAttributes.vfxPriority = RoR2.VFXAttributes.VFXPriority.Always;
            vfxAttributes.DoNotPool = true;
            // Shares the charged-slash sound event name with tcsImpactEffect.
            AddNewEffectDef(finisherImpactEffect, "sfx_mh_chargeslash_impact");
            #endregion
            #region Red hit
            //Red VFX
            redSlashImpactEffect = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>("RoR2/Base/Merc/OmniImpactVFXSlashMerc.prefab").WaitForCompletion(), "RobDanteRedSlashImpactVFX", false);

            //Disconnect visual and sound effect, so we don't play sound twice
            redSlashImpactEffect.GetComponent<OmniEffect>().enabled = false;

            //Red HDR
            var hdrRed = UnityEngine.Object.Instantiate<Material>(Addressables.LoadAssetAsync<Material>("RoR2/Base/Merc/matOmniHitspark3Merc.mat").WaitForCompletion());
            // Cloned before tinting, so the pure red tint stays on this effect and the mercenary's
            // own hitsparks keep their color.
            hdrRed.SetColor("_TintColor", Color.red);
            redSlashImpactEffect.transform.GetChild(1).gameObject.GetComponent<ParticleSystemRenderer>().material = hdrRed;


            redSlashImpactEffect.transform.GetChild(2).localScale = Vector3.one * 1.5f;
            redSlashImpactEffect.transform.GetChild(2).gameObject.GetComponent<ParticleSystemRenderer>().material = Addressables.LoadAssetAsync<Material>("RoR2/DLC1/VoidSurvivor/matVoidSurvivorBlasterFireCorrupted.mat").WaitForCompletion();

            var hdrRed5 = UnityEngine.Object.Instantiate<Material>(Addressables.LoadAssetAsync<Material>("RoR2/Base/Merc/matOmniRadialSlash1Merc.mat").WaitForCompletion());
            hdrRed5.SetColor("_TintColor", Color.red);
            redSlashImpactEffect.transform.GetChild(5).gameObject.GetComponent<ParticleSystemRenderer>().material = hdrRed5;

            redSlashImpactEffect.transform.GetChild(4).localScale = Vector3.one * 3f;
            redSlashImpactEffect.transform.GetChild(4).gameObject.GetComponent<ParticleSystemRenderer>().material = Addressables.LoadAssetAsync<Material>("RoR2/Base/Imp/matImpDust.mat").WaitForCompletion();

            // Child 6 and its first child get the two void hitspark materials; child 6 is also
            // stretched to 3 along z further down.
            redSlashImpactEffect.transform.GetChild(6).GetChild(0).gameObject.GetComponent<ParticleSystemRenderer>().material = Addressables.LoadAssetAsync<Material>("RoR2/DLC1/Common/Void/matOmniHitspark1Void.mat").WaitForCompletion();
            redSlashImpactEffect.transform.GetChild(6).gameObject.GetComponent<ParticleSystemRenderer>().material = Addressables.LoadAssetAsync<Material>("RoR2/DLC1/Common/Void/matOmniHitspark2Void.mat").WaitForCompletion();

            // Child scales compound with the root scale of 1.5 set at the end. Children 1 and 2 at
            // 1.5 render at 2.25, and child 4 at 3 renders at 4.5.
            redSlashImpactEffect.transform.GetChild(1).localScale = Vector3.one * 1.5f;

            // Children 1 to 6 are forced active, along with the first child of child 6; child 0 is
            // left as it comes from the source.
            redSlashImpactEffect.transform.GetChild(1).gameObject.SetActive(true);
            redSlashImpactEffect.transform.GetChild(2).gameObject.SetActive(true);
            redSlashImpactEffect.transform.GetChild(3).gameObject.SetActive(true);
            redSlashImpactEffect.transform.GetChild(4).gameObject.SetActive(true);
            redSlashImpactEffect.transform.GetChild(5).gameObject.SetActive(true);
            redSlashImpactEffect.transform.GetChild(6).gameObject.SetActive(true);
            redSlashImpactEffect.transform.GetChild(6).GetChild(0).gameObject.SetActive(true);
            {
                redSlashImpactEffect.transform.GetChild(6).transform.localScale = new Vector3(1, 1, 3);
            }
            redSlashImpactEffect.transform.localScale = Vector3.one * 1.5f;

            AddNewEffectDef(redSlashImpactEffect);

            #endregion
            #region Kick
            // The kick impact comes from the loader's punch impact, recolored red by child index.
            // It depends on the loader prefab's child order in the same way as the red hit.
            kickImpactEffect = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>("RoR2/Base/Loader/OmniImpactVFXLoader.prefab").WaitForCompletion(), "RobMonsterHunterKickImpact", false);

            //Disconnect visual and sound effect, so we don't play sound twice
            kickImpactEffect.GetComponent<OmniEffect>().enabled = false;

            //Red HDR
            var hdrRed1 = UnityEngine.Object.Instantiate<Material>(Addressables.LoadAssetAsync<Material>("RoR2/Base/Huntress/matOmniHitspark1Huntress.mat").WaitForCompletion());
            // Each red material is a clone, so the tint reaches only this effect's children 0, 1
            // and 5, while children 3 and 4 take game materials unchanged.
            hdrRed1.SetColor("_TintColor", Color.red);
            kickImpactEffect.transform.GetChild(0).gameObject.GetComponent<ParticleSystemRenderer>().material = hdrRed1;
            var hdrRed2 = UnityEngine.Object.Instantiate<Material>(Addressables.LoadAssetAsync<Material>("RoR2/Base/Huntress/matOmniHitspark3Huntress.mat").WaitForCompletion());
            hdrRed2.SetColor("_TintColor", Color.red);
            kickImpactEffect.transform.GetChild(1).gameObject.GetComponent<ParticleSystemRenderer>().material = hdrRed2;
            kickImpactEffect.transform.GetChild(3).gameObject.GetComponent<ParticleSystemRenderer>().material = Addressables.LoadAssetAsync<Material>("RoR2/DLC1/Railgunner/matRailgunTracerHead.mat").WaitForCompletion();
            var hdrRed3 = UnityEngine.Object.Instantiate<Material>(Addressables.LoadAssetAsync<Material>("RoR2/Base/Common/VFX/matOmniRing2Generic.mat").WaitForCompletion());
            hdrRed3.SetColor("_TintColor", Color.red);
            kickImpactEffect.transform.GetChild(5).gameObject.GetComponent<ParticleSystemRenderer>().material = hdrRed3;
            kickImpactEffect.transform.GetChild(4).gameObject.GetComponent<ParticleSystemRenderer>().material = Addressables.LoadAssetAsync<Material>("RoR2/Base/Toolbot/matToolbotImpact.mat").WaitForCompletion();

            // Children 0 to 5 are forced active so every recolored piece plays.
            kickImpactEffect.transform.GetChild(0).gameObject.SetActive(true);
            kickImpactEffect.transform.GetChild(1).gameObject.SetActive(true);
            kickImpactEffect.transform.GetChild(2).gameObject.SetActive(true);
            kickImpactEffect.transform.GetChild(3).gameObject.SetActive(true);
            kickImpactEffect.transform.GetChild(4).gameObject.SetActive(true);
            kickImpactEffect.transform.GetChild(5).gameObject.SetActive(true);

            AddNewEffectDef(kickImpactEffect);
            #endregion
            #endregion
            #region Whirlwind
            // The whirlwind reuses the crit trail material instance, so it matches crit swings in
            // color and brightness. Its trail is shrunk to 0.85 on x and y.
            whirlwindEffect = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>("RoR2/Base/Merc/MercSwordSlashWhirlwind.prefab").WaitForCompletion(), "RobMonsterHunterWhirlwindEffect", false);
            whirlwindEffect.transform.GetChild(0).GetComponent<ParticleSystemRenderer>().material = critSwingTrail;
            whirlwindEffect.transform.GetChild(0).localScale = new Vector3(0.85f, 0.85f, 1f);
            #endregion

            #region Networked sound events
            // Each call builds a def keyed by the sound engine's ID for the name and appends it to
            // networkSoundEventDefs. The returned def is what skill code passes when it plays the
            // sound over the network.
            swordImpactSoundEvent = CreateNetworkSoundEventDef("sfx_mh_sword_impact");
            tcsImpactSoundEvent = CreateNetworkSoundEventDef("sfx_mh_tcs_impact");
            kickImpactSoundEvent = CreateNetworkSoundEventDef("sfx_mh_sword_impact");
            tackleImpactSoundEvent = CreateNetworkSoundEventDef("sfx_mh_tackle_impact");
            #endregion

            #region Slam impact visuals
            // The light ground punch scales the beetle guard slam pieces to 0.2 to 0.35, hides
            // both spike sets, and keeps shake at a fifth.
            groundPunchEffectPrefab = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>("RoR2/Base/BeetleGuard/BeetleGuardGroundSlam.prefab").WaitForCompletion(), "RobMonsterHunterGroundPunchImpact", false);
            groundPunchEffectPrefab.transform.Find("ParticleInitial/Debris, 3D").localScale *= 0.35f;
            groundPunchEffectPrefab.transform.Find("ParticleInitial/Debris").localScale *= 0.35f;
            groundPunchEffectPrefab.transform.Find("ParticleInitial/DustRing").localScale *= 0.2f;
            groundPunchEffectPrefab.transform.Find("ParticleInitial/Decal").localScale *= 0.25f;
            groundPunchEffectPrefab.transform.Find("ParticleInitial/Spikes, Large").gameObject.SetActive(false);
            groundPunchEffectPrefab.transform.Find("ParticleInitial/Spikes, Small").gameObject.SetActive(false);
            groundPunchEffectPrefab.transform.Find("ParticleInitial/Flash").transform.localScale *= 0.3f;
            groundPunchEffectPrefab.transform.Find("ParticleInitial/Dust").transform.localScale *= 0.2f;
            // The shader fade is stretched to 10 s. The particle-end destroyer is swapped for a 10
            // s timer, so the object lives exactly as long as the fade instead of vanishing when
            // its particles stop.
            groundPunchEffectPrefab.GetComponentInChildren<AnimateShaderAlpha>().timeMax = 10f;
            groundPunchEffectPrefab.GetComponent<ShakeEmitter>().wave.amplitude *= 0.2f;
            UnityEngine.Object.Destroy(groundPunchEffectPrefab.GetComponent<DestroyOnParticleEnd>());
            groundPunchEffectPrefab.AddComponent<DestroyOnTimer>().duration = 10f;
            AddNewEffectDef(groundPunchEffectPrefab);

            // The heavy variant halves most pieces instead of cutting them to a quarter or a
            // fifth. Its shake is at half, not a fifth; it shares the same 10 s fade and timer.
            groundPunchHeavyEffectPrefab = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>("RoR2/Base/BeetleGuard/BeetleGuardGroundSlam.prefab").WaitForCompletion(), "RobMonsterHunterGroundPunchHeavyImpact", false);
            groundPunchHeavyEffectPrefab.transform.Find("ParticleInitial/Debris, 3D").localScale *= 0.5f;
            groundPunchHeavyEffectPrefab.transform.Find("ParticleInitial/Debris").localScale *= 0.5f;
            groundPunchHeavyEffectPrefab.transform.Find("ParticleInitial/DustRing").localScale *= 0.5f;
            groundPunchHeavyEffectPrefab.transform.Find("ParticleInitial/Decal").localScale *= 0.5f;
            groundPunchHeavyEffectPrefab.transform.Find("ParticleInitial/Spikes, Large").gameObject.SetActive(false);
            groundPunchHeavyEffectPrefab.transform.Find("ParticleInitial/Spikes, Small").gameObject.SetActive(false);
            groundPunchHeavyEffectPrefab.transform.Find("ParticleInitial/Flash").transform.localScale *= 0.3f;
            groundPunchHeavyEffectPrefab.transform.Find("ParticleInitial/Dust").transform.localScale *= 0.5f;
            groundPunchHeavyEffectPrefab.GetComponentInChildren<AnimateShaderAlpha>().timeMax = 10f;
            groundPunchHeavyEffectPrefab.GetComponent<ShakeEmitter>().wave.amplitude *= 0.5f;
            UnityEngine.Object.Destroy(groundPunchHeavyEffectPrefab.GetComponent<DestroyOnParticleEnd>());
            groundPunchHeavyEffectPrefab.AddComponent<DestroyOnTimer>().duration = 10f;
            AddNewEffectDef(groundPunchHeavyEffectPrefab);
            #endregion

            #region Monster part
            #region Monster part pickup
            // Part break reuses the execute impact unchanged apart from its registered sound event
            // name.
            partBreakEffect = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>("RoR2/Base/ExecuteLowHealthElite/OmniImpactExecute.prefab").WaitForCompletion(), "RobMonsterHunterPartBreakEffect", false);
            AddNewEffectDef(partBreakEffect, "sfx_mh_part_break");

            // The tracker is cloned from a resource path rather than Addressables. Its sprites are
            // re-tinted with alpha near 0.18 to 0.29, so the marker stays faint over targets.
            trackerPrefab = PrefabAPI.InstantiateClone(Resources.Load<GameObject>("Prefabs/HuntressTrackingIndicator"), "RobMonsterHunterTrackerPrefab", false);
            trackerPrefab.transform.Find("Core Pip").GetComponent<SpriteRenderer>().sprite = Addressables.LoadAssetAsync<Sprite>("RoR2/Base/UI/texUICircleOutline.png").WaitForCompletion();
            trackerPrefab.transform.Find("Core Pip").GetComponent<SpriteRenderer>().color = new Color(0.4117647f,0.8666667f,1f,0.1764706f);
            trackerPrefab.transform.Find("Core Pip").localScale = new Vector3(0.11f, 0.11f, 0.11f);
            trackerPrefab.transform.Find("Core, Dark").GetComponent<SpriteRenderer>().sprite = Addressables.LoadAssetAsync<Sprite>("RoR2/Base/Captain/texCaptainCrosshairOuter.png").WaitForCompletion();
            trackerPrefab.transform.Find("Core, Dark").GetComponent<SpriteRenderer>().color = new Color(0.31764707f,0.972549f,1f,0.29411766f);
            // Rotating the dark core 90 degrees about z turns the crosshair outer ring a quarter
            // turn.
            trackerPrefab.transform.Find("Core, Dark").localRotation = Quaternion.Euler(new Vector3(0, 0, 90));
            trackerPrefab.transform.Find("Core, Dark").localScale = Vector3.one * 0.12f;

            // Every sprite under Holder gets the same locked-on sprite, local offset of 0.19,
            // 270-degree rotation, scale and faint warm tint. Any spread between them comes only
            // from the transforms above each renderer.
            foreach (SpriteRenderer spriteRenderer in trackerPrefab.transform.Find("Holder").gameObject.GetComponentsInChildren<SpriteRenderer>())
            {
                if (spriteRenderer)
                {
                    spriteRenderer.sprite = Addressables.LoadAssetAsync<Sprite>("RoR2/Base/Engi/texUIEngiMissileLockedOn.png").WaitForCompletion();
                    spriteRenderer.gameObject.transform.localPosition = new Vector3(0.19f, 0, 0);
                    spriteRenderer.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 270));
                    spriteRenderer.gameObject.transform.localScale = new Vector3(0.035f, 0.04f, 1);
                    spriteRenderer.color = new Color(1,0.84313726f,0.5254902f,0.15686275f);
                }
            }

            // Cloned sparkle material tinted orange-red; it becomes the particle material of the
            // pickup flash below.
            var matFireworkSparkleSystemSelf = UnityEngine.Object.Instantiate<Material>(Addressables.LoadAssetAsync<Material>("RoR2/Base/Firework/matFireworkSparkle.mat").WaitForCompletion());
            matFireworkSparkleSystemSelf.SetColor("_TintColor", new Color(1f, 0.18431373f, 0f, 1f));


            monsterPartPickupSparkle = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>("RoR2/Base/Infusion/InfusionOrbFlash.prefab").WaitForCompletion(), "RobMonsterHunterPartFlash", false);
            monsterPartPickupSparkle.transform.Find("Blood").GetComponent<ParticleSystemRenderer>().material = matFireworkSparkleSystemSelf;

            AddNewEffectDef(monsterPartPickupSparkle);
            #endregion
            #region Monster part spawn
            monsterPartSpawnEffect = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>("RoR2/Base/StunChanceOnHit/ImpactStunGrenade.prefab").WaitForCompletion(), "RobMonsterHunterPartSpawnEffect", false);
            // Long-life sparks, flash and glow are switched off, and short sparks shrink to 0.2.
            // This leaves a small spark puff where a part appears.
            monsterPartSpawnEffect.transform.Find("Sparks, Long Life").gameObject.SetActive(false);
            monsterPartSpawnEffect.transform.Find("Sparks, Short Life").transform.localScale = Vector3.one * 0.2f;
            monsterPartSpawnEffect.transform.Find("Flash").gameObject.SetActive(false);
            monsterPartSpawnEffect.transform.Find("SoftGlow").gameObject.SetActive(false);

            AddNewEffectDef(monsterPartSpawnEffect);
            #endregion
            #region Monster part interactable

            // LoadAsset returns the bundle prefab itself, not a clone. The material and scale
            // edits below change that in-memory asset, and any later instance spawned from it
            // shows them.
            var monsterPartInteractionPrefab = mainAssetBundle.LoadAsset<GameObject>("MonsterPartInteraction");

            // The pillar and spark children take game tracer and glow materials, replacing the
            // bundle's own.
            monsterPartInteractionPrefab.transform.Find("Ring/Pillar").GetComponent<ParticleSystemRenderer>().material = Addressables.LoadAssetAsync<Material>("RoR2/Base/Common/VFX/matTracerBright.mat").WaitForCompletion();
            monsterPartInteractionPrefab.transform.Find("Ring/Spark").GetComponent<ParticleSystemRenderer>().material = Addressables.LoadAssetAsync<Material>("RoR2/Base/Common/VFX/matWideGlow.mat").WaitForCompletion();
            var matMoonElevatorSystem1 = UnityEngine.Object.Instantiate<Material>(Addressables.LoadAssetAsync<Material>("RoR2/Base/moon2/matMoonElevatorPillarSubtle.mat").WaitForCompletion());
            matMoonElevatorSystem1.SetTexture("_RemapTex", Addressables.LoadAssetAsync<Texture>("RoR2/Base/Common/ColorRamps/texRampParent.png").WaitForCompletion());
            matMoonElevatorSystem1.SetTexture("_Cloud1Tex", Addressables.LoadAssetAsync<Texture>("RoR2/Base/Common/texCloudCaustic2.png").WaitForCompletion());
            matMoonElevatorSystem1.SetColor("_TintColor", new Color(1, .92156863f, 0.5f, 1));
            matMoonElevatorSystem1.SetFloat("_Boost", 5f);
            matMoonElevatorSystem1.SetFloat("_AlphaBoost", 3f);
            matMoonElevatorSystem1.SetFloat("_AlphaBias", 0.49f);

            monsterPartInteractionPrefab.transform.Find("Ring/SphereBorder").GetComponent<ParticleSystemRenderer>().material = Addressables.LoadAssetAsync<Material>("RoR2/Base/SlowOnHit/matBaubleTimestopSphere.mat").WaitForCompletion();
            // The sphere border at 0.9 and inner ring at 0.85 sit just inside the ring's full
            // size.
            monsterPartInteractionPrefab.transform.Find("Ring/SphereBorder").localScale = Vector3.one * 0.9f;
            monsterPartInteractionPrefab.transform.Find("Ring/Ring (1)").GetComponent<ParticleSystemRenderer>().material = Addressables.LoadAssetAsync<Material>("RoR2/Base/Common/VFX/matGlow1Soft.mat").WaitForCompletion();
            monsterPartInteractionPrefab.transform.Find("Ring/Ring (1)").localScale = Vector3.one * 0.85f;
            #endregion
            #region Monster part orb
            // The orb comes from the infusion orb effect loaded through a resource path. The trail
            // is narrowed to a quarter width and recolored with grandparent materials.
            monsterPartOrb = PrefabAPI.InstantiateClone(Resources.Load<GameObject>("Prefabs/Effects/OrbEffects/InfusionOrbEffect"), "MonsterPartOrbEffect", false);

            var tr = monsterPartOrb.transform.Find("TrailParent").Find("Trail").GetComponent<TrailRenderer>();
            tr.widthMultiplier = 0.25f;
            tr.material = Addressables.LoadAssetAsync<Material>("RoR2/Base/Grandparent/matGrandparentTeleportOutBoom.mat").WaitForCompletion();

            monsterPartOrb.transform.Find("VFX/Core").GetComponent<ParticleSystemRenderer>().material = Addressables.LoadAssetAsync<Material>("RoR2/Base/Loader/matOmniRing2Loader.mat").WaitForCompletion();
            // VFX at 0.8 and Core at 2.5 compound, so the core renders at 2.0 of the source's
            // size.
            monsterPartOrb.transform.Find("VFX").localScale = Vector3.one * 0.8f;
            monsterPartOrb.transform.Find("VFX/Core").localScale = Vector3.one * 2.5f;

            monsterPartOrb.transform.Find("VFX/PulseGlow").GetComponent<ParticleSystemRenderer>().material = Addressables.LoadAssetAsync<Material>("RoR2/Base/Grandparent/matGrandParentSunGlow.mat").WaitForCompletion();

            var orbEffect = monsterPartOrb.GetComponent<OrbEffect>();
            // Start velocities of zero and one on each axis bound the orb's initial velocity.
            orbEffect.startVelocity1 = new Vector3(0f, 0f, 0f);
            orbEffect.startVelocity2 = new Vector3(1f, 1f, 1f);
            // These two effects must already be built, or the orb would reference null spawn and
            // arrival effects.
            orbEffect.startEffect = monsterPartSpawnEffect;
            orbEffect.endEffect = monsterPartPickupSparkle;
            // A fresh UnityEvent drops any listeners serialized on the source orb, so arrival
            // triggers nothing beyond what later code adds.
            orbEffect.onArrival = new UnityEvent();

            AddNewEffectDef(monsterPartOrb);
            #endregion
            #endregion

            #region Cinematic Cleavers
            #region Ground slam hit
            // The slam impact keeps the brother slam layout but hides the spikes, post-process and
            // point light. Its fire layers take fire pillar particles and its debris takes
            // fractured ground.
            groundSlamImpact = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>("RoR2/Base/Brother/BrotherSlamImpact.prefab").WaitForCompletion(), "RobMonsterHunterGroundSlamImpact", false);
            groundSlamImpact.transform.Find("Spikes, Small").gameObject.SetActive(false);
            groundSlamImpact.transform.Find("PP").gameObject.SetActive(false);
            groundSlamImpact.transform.Find("Point light").gameObject.SetActive(false);
            groundSlamImpact.transform.Find("Flash Lines, Fire").GetComponent<ParticleSystemRenderer>().material = Addressables.LoadAssetAsync<Material>("RoR2/Base/Common/VFX/matFirePillarParticle.mat").WaitForCompletion();
            groundSlamImpact.transform.Find("Fire").GetComponent<ParticleSystemRenderer>().material = Addressables.LoadAssetAsync<Material>("RoR2/Base/Common/VFX/matFirePillarParticle.mat").WaitForCompletion();
            groundSlamImpact.transform.Find("Physics").GetComponent<ParticleSystemRenderer>().material = Addressables.LoadAssetAsync<Material>("RoR2/Base/MagmaWorm/matFracturedGround.mat").WaitForCompletion();
            groundSlamImpact.transform.Find("Decal").GetComponent<Decal>().Material = Addressables.LoadAssetAsync<Material>("RoR2/Base/BeetleGroup/matBeetleGuardSlamDecal.mat").WaitForCompletion();
            AddNewEffectDef(groundSlamImpact);
            #endregion
            #region Ground slam lunar
            // A plain clone of the same slam with nothing changed, so it keeps the source's
            // original look.
            groundSlamImpactLunar = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>("RoR2/Base/Brother/BrotherSlamImpact.prefab").WaitForCompletion(), "RobMonsterHunterGroundSlamImpactLunar", false);
            AddNewEffectDef(groundSlamImpactLunar);
            #endregion
            #region Tackle
            // applyScale true lets the scale passed with each spawn resize the effect, on top of
            // the root being halved here.
            tackleEffect = PrefabAPI.InstantiateClone(LegacyResourcesAPI.Load<GameObject>("Prefabs/Effects/BrotherDashEffect"), "RobMonsterHunterTackleEffect", false);
            tackleEffect.GetComponent<EffectComponent>().applyScale = true;
            tackleEffect.transform.localScale = tackleEffect.transform.localScale * .5f;

            // Donut and its distortion shrink to 0.35. The donut takes a speckled dust material,
            // turning the dash ring into a dust cloud.
            tackleEffect.transform.Find("Donut").transform.localScale = Vector3.one * 0.35f;
            tackleEffect.transform.Find("Donut").GetComponent<ParticleSystemRenderer>().material = Addressables.LoadAssetAsync<Material>("RoR2/Base/Common/VFX/matOpaqueDustSpeckledHuge.mat").WaitForCompletion();
            tackleEffect.transform.Find("Donut, Distortion").transform.localScale = Vector3.one * 0.35f;

            AddNewEffectDef(tackleEffect);
            #endregion
            #endregion
        }

        /// <summary>
        /// Extension method that gets or adds VFXAttributes and turns pooling off. The effect
        /// manager then creates a new instance per spawn instead of reusing one.
        /// </summary>
        public static void DontPool(this GameObject gob)
        {
            var vfxAttribues = gob.GetComponent<VFXAttributes>();
            if (vfxAttribues == null) vfxAttribues = gob.AddComponent<VFXAttributes>();
            vfxAttribues.DoNotPool = true;
        }
        /// <summary>
        /// Builds a gore burst from the brother slam prefab. Its fire and wind layers take the
        /// given blood material and the decal takes decalMat; with the default null, the decal gets
        /// no material. Unlike the clones above, registerNetwork is true here. The finished prefab
        /// is scaled by scale and registered with a gore sound name.
        /// </summary>
        private static GameObject CreateBloodExplosionEffect(string effectName, Material bloodMat, float scale = 1f, Material decalMat=null)
        {
            GameObject newEffect = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>("RoR2/Base/Brother/BrotherSlamImpact.prefab").WaitForCompletion(), effectName, true);
            DestroyOnTimer dot = newEffect.GetComponent<DestroyOnTimer>();
            // A 360 s lifetime matches the decal fade set below, so the blood mark stays for six
            // minutes before the object goes.
            if (dot) dot.duration = 360f;

            newEffect.transform.Find("Spikes, Small").gameObject.SetActive(false);
            newEffect.transform.Find("PP").gameObject.SetActive(false);
            newEffect.transform.Find("Point light").gameObject.SetActive(false);

            newEffect.transform.Find("Flash Lines").GetComponent<ParticleSystemRenderer>().material = Addressables.LoadAssetAsync<Material>("RoR2/Base/Common/VFX/matOpaqueDustLargeDirectional.mat").WaitForCompletion();
            // Children 3 and 6 are picked by index; the array below labels them as the initial and
            // trailing wind clouds.
            newEffect.transform.GetChild(3).GetComponent<ParticleSystemRenderer>().material = bloodMat;
            newEffect.transform.Find("Flash Lines, Fire").GetComponent<ParticleSystemRenderer>().material = bloodMat;
            newEffect.transform.GetChild(6).GetComponent<ParticleSystemRenderer>().material = bloodMat;
            newEffect.transform.Find("Fire").GetComponent<ParticleSystemRenderer>().material = bloodMat;
            var fireMain = newEffect.transform.Find("Fire").GetComponent<ParticleSystem>().main;
            fireMain.startLifetimeMultiplier = .7f;
            var flmain = newEffect.transform.Find("Flash Lines, Fire").GetComponent<ParticleSystem>().main;
            flmain.startLifetimeMultiplier = .5f;
            var main = newEffect.transform.GetChild(6).GetComponent<ParticleSystem>().main;
            main.startLifetimeMultiplier = .6f;
            newEffect.transform.Find("Physics").GetComponent<ParticleSystemRenderer>().material = Addressables.LoadAssetAsync<Material>("RoR2/Base/MagmaWorm/matFracturedGround.mat").WaitForCompletion();
            newEffect.transform.Find("Decal").GetComponent<Decal>().Material = decalMat;
            newEffect.transform.Find("Decal").GetComponent<AnimateShaderAlpha>().timeMax = 360f;
            newEffect.transform.Find("Decal").transform.localPosition = Vector3.zero;
            // The decal is centered on the effect and scaled to 8, so the mark spreads well past
            // the burst itself.
            newEffect.transform.Find("Decal").transform.localScale = Vector3.one * 8f;
            newEffect.transform.Find("FoamSplash").gameObject.SetActive(false);
            newEffect.transform.Find("FoamBilllboard").gameObject.SetActive(false);
            newEffect.transform.Find("Dust").gameObject.SetActive(false);
            newEffect.transform.Find("Dust, Directional").gameObject.SetActive(false);

            newEffect.transform.localScale = Vector3.one * scale;

            AddNewEffectDef(newEffect, "sfx_ravager_gore");


            // Added after AddNewEffectDef, but the def holds a reference to the same prefab
            // object, so the registered prefab still gets this component. It lists the four
            // systems that received bloodMat and the effect's own EffectComponent.
            ParticleSystemColorFromEffectData pscfed = newEffect.AddComponent<ParticleSystemColorFromEffectData>();
            pscfed.particleSystems = new ParticleSystem[] { newEffect.transform.Find("Fire").GetComponent<ParticleSystem>(), // big orange area cloud
                newEffect.transform.Find("Flash Lines, Fire").GetComponent<ParticleSystem>(), // lines
                newEffect.transform.GetChild(6).GetComponent<ParticleSystem>() , // post wind cloud
                 newEffect.transform.GetChild(3).GetComponent<ParticleSystem>()  // initial wind cloud
            };
            pscfed.effectComponent = newEffect.GetComponent<EffectComponent>() ;

            return newEffect;
        }

        /// <summary>
        /// Clones the game's text proc popup as a networked prefab and points its language
        /// controller at token, so the shown text comes from the language files. The effect plays
        /// soundName when spawned, which is empty by default.
        /// </summary>
        internal static GameObject CreateTextPopupEffect(string prefabName, string token, string soundName = "")
        {
            GameObject creditPopup = PrefabAPI.InstantiateClone(LegacyResourcesAPI.Load<GameObject>("Prefabs/Effects/BearProc"), prefabName, true);
            creditPopup.GetComponent<EffectComponent>().soundName = soundName;
            // A NetworkIdentity is added only if the source lacks one, because a second identity
            // on the same object is not allowed.
            if (!creditPopup.GetComponent<NetworkIdentity>()) creditPopup.AddComponent<NetworkIdentity>();
            creditPopup.GetComponentInChildren<RoR2.UI.LanguageTextMeshController>().token = token;

            AddNewEffectDef(creditPopup);

            return creditPopup;
        }

        /// <summary>
        /// Creates a def keyed by the sound engine's ID for eventName and appends it to
        /// networkSoundEventDefs. Two calls with the same name give two defs with the same akId.
        /// </summary>
        internal static NetworkSoundEventDef CreateNetworkSoundEventDef(string eventName)
        {
            NetworkSoundEventDef networkSoundEventDef = ScriptableObject.CreateInstance<NetworkSoundEventDef>();
            networkSoundEventDef.akId = AkSoundEngine.GetIDFromString(eventName);
            networkSoundEventDef.eventName = eventName;
            networkSoundEventDefs.Add(networkSoundEventDef);
            return networkSoundEventDef;
        }

        /// <summary>
        /// Static field initializers run when the class is first used, before any method body. This
        /// shader is therefore loaded before ConvertAllRenderersToHopooShader or CreateMaterial
        /// compare against it.
        /// </summary>
        internal static Shader hotpoo = Resources.Load<Shader>("Shaders/Deferred/HGStandard");
        /// <summary>
        /// Moves every child renderer onto hotpoo, skipping line renderers and objects whose name
        /// contains meshVial. Normal and emission maps are read under their standard names before
        /// the shader swap and written back under HGStandard's _NormalTex and _EmTex. Reading
        /// Renderer.material gives each renderer its own material instance.
        /// </summary>
        internal static void ConvertAllRenderersToHopooShader(GameObject objectToConvert, float emPower = 0)
        {
            foreach (Renderer i in objectToConvert.GetComponentsInChildren<Renderer>())
            {
                if (i)
                {
                    // Materials already on hotpoo are left alone, so running the conversion twice
                    // changes nothing the second time.
                    if (i.material && i.material.shader && i.material.shader != hotpoo)
                    {
                        if (!i.GetComponent<LineRenderer>() && ! i.gameObject.name.Contains("meshVial"))
                        {
                            Texture bump = null;
                            if (i.material.HasProperty("_BumpMap"))
                            {
                                bump = i.material.GetTexture("_BumpMap");
                            }
                            Texture emitex = null;
                            if (i.material.HasProperty("_EmissionMap"))
                            {
                                emitex = i.material.GetTexture("_EmissionMap");
                                // emPower is the parameter itself. Once the first emissive
                                // material lifts it from 0 to 1, every later renderer in the loop
                                // also uses 1, while a caller's nonzero value is kept throughout.
                                if (emPower == 0) emPower = 1;
                            }
                            i.material.shader = hotpoo;

                            if (bump != null)
                            {
                                i.material.SetTexture("_NormalTex", bump);
                                i.material.SetFloat("_NormalStrength", 1);
                            }
                            if (emitex != null)
                            {
                                i.material.SetTexture("_EmTex", emitex);
                                i.material.SetFloat("_NormalStrength", 1);
                                i.material.SetFloat("_EmPower", emPower);
                                i.material.SetColor("_EmColor", Color.white);
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds one RendererInfo per MeshRenderer with shadows on and overlays allowed.
        /// SkinnedMeshRenderer does not derive from MeshRenderer, so skinned meshes are left out,
        /// and an object with no mesh renderers gives an empty array.
        /// </summary>
        internal static CharacterModel.RendererInfo[] SetupRendererInfos(GameObject obj)
        {
            MeshRenderer[] meshes = obj.GetComponentsInChildren<MeshRenderer>();
            CharacterModel.RendererInfo[] rendererInfos = new CharacterModel.RendererInfo[meshes.Length];

            for (int i = 0; i < meshes.Length; i++)
            {
                rendererInfos[i] = new CharacterModel.RendererInfo
                {
                    defaultMaterial = meshes[i].material,
                    renderer = meshes[i],
                    defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                    ignoreOverlays = false
                };
            }

            return rendererInfos;
        }

        /// <summary>
        /// Collects every EffectDef built by AddNewEffectDef, in build order. Calling it twice with
        /// the same prefab appends two entries.
        /// </summary>
        internal static List<EffectDef> effectDefs = new List<EffectDef>();

        /// <summary>
        /// The three short overloads fill in an empty sound name and no parenting before calling
        /// the full LoadEffect.
        /// </summary>
        private static GameObject LoadEffect(string resourceName)
        {
            return LoadEffect(resourceName, "", false);
        }

        private static GameObject LoadEffect(string resourceName, string soundName)
        {
            return LoadEffect(resourceName, soundName, false);
        }

        private static GameObject LoadEffect(string resourceName, bool parentToTransform)
        {
            return LoadEffect(resourceName, "", parentToTransform);
        }

        /// <summary>
        /// Collects every def made by CreateNetworkSoundEventDef, in creation order.
        /// </summary>
        internal static List<NetworkSoundEventDef> networkSoundEventDefs = new List<NetworkSoundEventDef>();

        /// <summary>
        /// Turns a bundle prefab into a spawnable effect in place: a 10 s timer, network identity,
        /// always-priority attributes and an EffectComponent that positions at, and optionally
        /// parents to, the referenced transform. Because LoadAsset returns the bundle asset, these
        /// components are added to that asset itself.
        /// </summary>
        private static GameObject LoadEffect(string resourceName, string soundName, bool parentToTransform)
        {
            GameObject newEffect = mainAssetBundle.LoadAsset<GameObject>(resourceName);
            newEffect.AddComponent<DestroyOnTimer>().duration = 10f;
            newEffect.AddComponent<NetworkIdentity>();
            newEffect.AddComponent<VFXAttributes>().vfxPriority = VFXAttributes.VFXPriority.Always;
            EffectComponent effectComponent = newEffect.AddComponent<EffectComponent>();
            effectComponent.applyScale = false;
            effectComponent.effectIndex = EffectIndex.Invalid;
            effectComponent.parentToReferencedTransform = parentToTransform;
            effectComponent.positionAtReferencedTransform = true;
            effectComponent.soundName = soundName;
            AddNewEffectDef(newEffect, soundName);
            return newEffect;
        }

        /// <summary>
        /// One-argument form passes an empty sound name, so the def carries no spawn sound event.
        /// </summary>
        internal static void AddNewEffectDef(GameObject effectPrefab)
        {
            AddNewEffectDef(effectPrefab, "");
        }

        /// <summary>
        /// Ensures the prefab has an EffectComponent and VFXAttributes before building the def,
        /// because the def stores both. prefabName comes from the object's current name, so clones
        /// are registered under the name given to InstantiateClone.
        /// </summary>
        internal static void AddNewEffectDef(GameObject effectPrefab, string soundName)
        {
            var ec = effectPrefab.GetComponent<EffectComponent>();
            if (!ec) ec = effectPrefab.AddComponent<EffectComponent>();
            var vfx = effectPrefab.GetComponent<VFXAttributes>();
            if (!vfx) vfx = effectPrefab.AddComponent<VFXAttributes>();
            EffectDef newEffectDef = new EffectDef();
            newEffectDef.prefab = effectPrefab;
            newEffectDef.prefabEffectComponent = ec;
            newEffectDef.prefabName = effectPrefab.name;
            newEffectDef.prefabVfxAttributes = vfx;
            newEffectDef.spawnSoundEventName = soundName;
            effectDefs.Add(newEffectDef);
        }

        /// <summary>
        /// Rebuilds a bundle material on a clone of the commando template: color, main texture,
        /// emission map and color, and emission power. The normal texture is copied only when
        /// normalStrength is above 0, though the strength itself is always written. A missing
        /// bundle material returns the shared template uncloned, and one already on hotpoo comes
        /// back as is, ignoring the other arguments.
        /// </summary>
        public static Material CreateMaterial(string materialName, float emission, Color emissionColor, float normalStrength)
        {
            if (!commandoMat) commandoMat = Addressables.LoadAssetAsync<Material>("RoR2/Base/Commando/matCommandoDualies.mat").WaitForCompletion();
            Material newMat = UnityEngine.Object.Instantiate<Material>(commandoMat);

            Material newMatT = mainAssetBundle.LoadAsset<Material>(materialName);
            if (!newMatT) return commandoMat;
            if (newMatT.shader == hotpoo) return newMatT;
            newMat.name = materialName;
            newMat.SetColor("_Color", newMatT.GetColor("_Color"));
            newMat.SetTexture("_MainTex", newMatT.GetTexture("_MainTex"));
            newMat.SetColor("_EmColor", emissionColor);
            newMat.SetFloat("_EmPower", emission);
            newMat.SetTexture("_EmTex", newMatT.GetTexture("_EmissionMap"));

            if (normalStrength > 0) newMat.SetTexture("_NormalTex", newMatT.GetTexture("_BumpMap"));
            newMat.SetFloat("_NormalStrength", normalStrength);

            return newMat;
        }

        /// <summary>
        /// CreateMaterial(name) expands to (name, 0), then (name, 0, white), then (name, 0, white,
        /// 0): no emission strength and no normal map.
        /// </summary>
        public static Material CreateMaterial(string materialName)
        {
            return CreateMaterial(materialName, 0);
        }

        public static Material CreateMaterial(string materialName, float emission)
        {
            return CreateMaterial(materialName, emission, Color.white);
        }

        public static Material CreateMaterial(string materialName, float emission, Color emissionColor)
        {
            return CreateMaterial(materialName, emission, emissionColor, 0);
        }
    }
}
