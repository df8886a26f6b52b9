/*
 * Plays the greatsword hunter through the host's Run with scripted input commands such as move,
 * hold, release, tap, key, hurt and end. Each test then checks the states entered on the Body and
 * Weapon machines, the damage values in Hits, components and the HUD. The class also provides
 * helpers used by the other test classes: Play builds a run, Host runs the host as a dotnet
 * process, NewFolder makes an empty temp folder, and At reads times from the run log. The assembly
 * attribute runs every test in the assembly one at a time. The tests share static game state such
 * as the first local user's profile and objects found by FindObjectsOfType.
 */
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using MonsterHunter.Content.Components;
using MonsterHunter.Content.Enchantments;
using MonsterHunter.Host;
using MonsterHunter.SkillStates.MonsterHunter.Greatsword;
using RoR2;
using Run = MonsterHunter.Host.Run;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MonsterHunter.Tests
{
    /// <summary>The greatsword hunter played through the host's run, as a player plays it.</summary>
    public class PlayTests
    {
        /// <summary>
        /// Places the hunter body against a target body a given distance away, applies loadout
        /// pairs of slot name and variant index such as ("Utility", 1), and lets 0.5 s pass before
        /// returning.
        /// </summary>
        internal static Run Play(string target = "BeetleQueen2Body", float distance = 3f, params (string, int)[] loadout) => new Run("RobMonsterHunterBody", target, distance, null, loadout).Wait(0.5f);

        /// <summary>Runs the host as its own process in a folder with the given command line, and returns what it printed.</summary>
        internal static string Host(string folder, params string[] args)
        {
            // The host runs in the given folder, so the files it reads and writes, such as the
            // profile and the BepInEx config, land there. Standard output is captured.
            var start = new ProcessStartInfo("dotnet") { WorkingDirectory = folder, RedirectStandardOutput = true };
            // The host assembly path comes first, so the command is dotnet with that assembly
            // followed by args. ArgumentList passes each string as one argument.
            foreach (string arg in args.Prepend(typeof(Program).Assembly.Location)) start.ArgumentList.Add(arg);
            var host = Process.Start(start);
            // Standard output is read to the end before WaitForExit. Waiting first could block if
            // the host filled the pipe buffer.
            string output = host.StandardOutput.ReadToEnd();
            host.WaitForExit();
            return output;
        }

        /// <summary>The time of the first line of the run's log that holds the text.</summary>
        static float At(Run run, string text) => float.Parse(run.log.First(l => l.Contains(text)).Split(' ')[0], CultureInfo.InvariantCulture);

        /// <summary>
        /// A random name under the temp path gives each call an empty folder of its own.
        /// </summary>
        internal static string NewFolder() => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        [Fact]
        public void ConfigFileValueIsReadAtNextStart()
        {
            string folder = NewFolder();
            // The first start in an empty folder does not list the switch-axe hunter, and it
            // leaves behind the config file that is edited next.
            Assert.DoesNotContain("RobSwaxeHunter", Host(folder));
            string file = Path.Combine(folder, "BepInEx", "config", MainPlugin.MODUID + ".cfg");
            File.WriteAllText(file, File.ReadAllText(file).Replace("Enable Experimental Features = false", "Enable Experimental Features = true"));
            // The value edited on disk takes effect only at this second start, which lists both
            // survivors.
            Assert.Contains("RobMonsterHunter, RobSwaxeHunter", Host(folder));
        }

        [Fact]
        public void EmoteKeysEnterEmotesAndMusicToggles()
        {
            Run run = Play().Do("key:Alpha1").Wait(2f).Do("key:Alpha2").Wait(0.1f);
            // Alpha1 enters Rest and returns to MainState within 2 s. Alpha2 then enters Taunt.
            Assert.Equal(new[] { "MainState", "Rest", "MainState", "Taunt" }, run.Entered("Body"));
            // A brief move is sent before Alpha3. The music toggle appears as the Weapon machine
            // entering ToggleMusic.
            run.Do("move:0,1").Wait(0.1f).Do("move:0,0").Do("key:Alpha3").Wait(1f);
            Assert.Contains("ToggleMusic", run.Entered("Weapon"));
            // Unity's bool conversion on a component is true while the MusicPlayer exists and
            // false after it is removed, as checked at the end.
            Assert.True(run.hunter.GetComponent<MusicPlayer>());
            string track = run.hunter.GetComponent<MusicPlayer>().bgmString;
            int played = Util.playedSounds.Count(s => s == track);
            // Disabling and re-enabling the hunter must play the track exactly once more.
            run.hunter.SetActive(false);
            run.hunter.SetActive(true);
            Assert.Equal(played + 1, Util.playedSounds.Count(s => s == track));
            run.Do("key:Alpha3").Wait(1f);
            Assert.False(run.hunter.GetComponent<MusicPlayer>());
        }

        [Fact]
        public void SprintingASecondSuperSprintsThenSlides()
        {
            // After 1.2 s of forward sprint the animator is super sprinting. After 1.8 s it is
            // sliding, and the sprint multiplier reads 1.75.
            Run run = Play().Do("move:0,1").Do("hold:sprint").Wait(1.2f);
            Animator animator = run.hunterBody.modelLocator.modelTransform.GetComponent<Animator>();
            Assert.True(animator.GetBool("isSuperSprinting"));
            run.Wait(0.6f);
            Assert.True(animator.GetBool("isSliding"));
            Assert.Equal(1.75f, run.hunterBody.sprintingSpeedMultiplier);
        }

        [Fact]
        public void JumpIsRefusedDuringLockout()
        {
            // A jump 0.3 s into charging the secondary leaves the hunter grounded. After release
            // and 3 s the same jump lifts the hunter.
            Run run = Play().Do("hold:secondary").Wait(0.3f).Do("tap:jump").Wait(0.1f);
            Assert.True(run.hunterBody.characterMotor.isGrounded);
            run.Do("release:secondary").Wait(3f).Do("tap:jump").Wait(0.1f);
            Assert.False(run.hunterBody.characterMotor.isGrounded);
        }

        [Fact]
        public void PrimaryComboSwingsStepOneThenTwoAndHits()
        {
            Run run = Play().Do("hold:primary").Wait(0.1f);
            // The first swing has swingIndex 0, and 1.3 s later the second has index 1. By 1.9 s
            // two hits are recorded.
            Assert.Equal(0, ((Combo)run.Machine("Weapon").state).swingIndex);
            run.Wait(1.3f);
            Assert.Equal(1, ((Combo)run.Machine("Weapon").state).swingIndex);
            run.Wait(0.5f);
            Assert.Equal(2, run.Hits(run.target).Count);
        }

        [Fact]
        public void SecondaryReleasesIntoSlashByStance()
        {
            // Standing still gives the plain charge, startup and end sequence, back to Idle.
            Run standing = Play().Do("hold:secondary").Wait(0.6f).Do("release:secondary").Wait(3f);
            Assert.Equal(new[] { "Idle", "ChargeSlash", "SlashStartup", "SlashEnd", "Idle" }, standing.Entered("Weapon"));
            // Moving forward at release, from 18 units away, gives LeapSlash. Skip(1) drops the
            // initial Idle. The single hit must come no sooner than leapDuration after LeapSlash
            // starts and within 1 s.
            Run moving = Play(distance: 18f).Do("hold:secondary").Wait(0.7f).Do("move:0,1").Do("release:secondary").Wait(2f);
            Assert.Equal(new[] { "ChargeSlash", "LeapSlash", "SlashEnd" }, moving.Entered("Weapon").Skip(1).Take(3));
            Assert.Single(moving.Hits(moving.target));
            Assert.InRange(At(moving, " hit ") - At(moving, "Weapon: LeapSlash"), LeapSlash.leapDuration, 1f);
            // Charging after a jump, while airborne, gives AirSlash instead.
            Run airborne = Play().Do("tap:jump").Wait(0.2f).Do("hold:secondary").Wait(0.5f).Do("release:secondary").Wait(2f);
            Assert.Equal(new[] { "ChargeSlash", "AirSlash", "SlashEnd" }, airborne.Entered("Weapon").Skip(1).Take(3));

            // Hits yields damage values. A 2 s charge must hit harder than the 0.6 s charge of the
            // standing run.
            float held = Play().Do("hold:secondary").Wait(2f).Do("release:secondary").Wait(2.5f).Hits(standing.target).Single();
            Assert.True(held > standing.Hits(standing.target).Single());
        }

        [Fact]
        public void TacklesAndQuickstep()
        {
            // The default utility charges, then tackles and hits once.
            Run tackle = Play().Do("hold:utility").Wait(1f).Do("release:utility").Wait(1f);
            Assert.Equal(new[] { "MainState", "ChargeTackle", "Tackle", "MainState" }, tackle.Entered("Body"));
            Assert.Single(tackle.Hits(tackle.target));
            // Variant 1, from 30 units, adds startup and landing states around the tackle.
            Run mobile = Play("BeetleQueen2Body", 30f, ("Utility", 1)).Do("hold:utility").Wait(1f).Do("release:utility").Wait(1f);
            Assert.Equal(new[] { "MainState", "ChargeTackleMobile", "TackleStartup", "Tackle", "TackleLanding" }, mobile.Entered("Body"));
            // Variant 2 is a tapped Quickstep. With the secondary held during the step, the Body
            // machine goes from Quickstep into ChargeSlash.
            Run step = Play("BeetleQueen2Body", 3f, ("Utility", 2)).Do("tap:utility").Wait(1f);
            Assert.Equal(new[] { "MainState", "Quickstep", "MainState" }, step.Entered("Body"));
            Run stepIntoCharge = Play("BeetleQueen2Body", 3f, ("Utility", 2)).Do("hold:secondary").Do("tap:utility").Wait(0.5f);
            Assert.Equal(new[] { "MainState", "Quickstep", "ChargeSlash" }, stepIntoCharge.Entered("Body"));
        }

        [Fact]
        public void TackleGaugeOnTheCrosshairFollowsTheCharge()
        {
            Run run = Play("BeetleQueen2Body", 30f, ("Utility", 1)).Do("hold:utility").Wait(0.05f);
            // Reads the "charge" float from the single tackle gauge's Animator on the HUD.
            float Charge() => run.hud.GetComponentsInChildren<Content.Components.UI.TackleGauge>().Single().GetComponent<Animator>().GetFloat("charge");
            // The expected values are 0.01–0.02 at 0.05 s and 0.3–0.4 at 1.05 s, which fits
            // roughly a third per second. By 3.05 s the value sits at 0.99.
            Assert.InRange(Charge(), 0.01f, 0.02f);
            run.Wait(1f);
            Assert.InRange(Charge(), 0.3f, 0.4f);
            run.Wait(2f);
            Assert.Equal(0.99f, Charge());
            run.Do("release:utility").Wait(0.1f);
            // After release the HUD's single crosshair is once again a clone of the hunter's
            // crosshair prefab.
            Assert.Equal(Modules.MonsterHunterAssets.crosshairPrefab.name + "(Clone)", run.hud.GetComponentsInChildren<RoR2.UI.CrosshairController>().Single().name);
        }

        [Fact]
        public void MoonbreakerHitsRepeatedlyAndRefillsSecondary()
        {
            Run run = Play().Do("hold:secondary").Wait(0.6f).Do("release:secondary").Do("wait:2.5");
            // The stock is recorded after a charged slash has finished. Holding the special for
            // 0.3 s must add exactly one stock, and the special then hits more than twice.
            int stock = run.hunter.GetComponent<SkillLocator>().secondary.stock;
            run.Do("hold:special").Wait(0.3f);
            Assert.Equal(stock + 1, run.hunter.GetComponent<SkillLocator>().secondary.stock);
            run.Wait(2f);
            Assert.True(run.Hits(run.target).Count > 2);
        }

        [Fact]
        public void WeaponSlotChoiceIsEquippedUnderWeaponR()
        {
            // Weapon variant 1 has both named enchantments, and its sword model is the first child
            // under the WeaponR locator child. Variant 0 has none.
            Run titan = Play("BeetleQueen2Body", 3f, ("Weapon", 1)).Wait(0.2f);
            var controller = titan.hunter.GetComponent<MonsterHunterController>();
            Assert.True(controller.HasEnchantment("RAVENOUS") && controller.HasEnchantment("ROCKSTEADY"));
            Assert.Contains("mdlTitanSword", controller.childLocator.FindChild("WeaponR").GetChild(0).name);
            var iron = Play("BeetleQueen2Body", 3f, ("Weapon", 0)).Wait(0.2f).hunter.GetComponent<MonsterHunterController>();
            Assert.Empty(iron.weaponDef.enchantments);

            // The counter subscribes to the static onInventoryUpdate only around GiveItem, after
            // the controller's object has been destroyed. It expects zero calls.
            int updates = 0;
            System.Action<Inventory> count = _ => updates++;
            Inventory inventory = iron.characterBody.inventory;
            Object.Destroy(iron.gameObject);
            MonsterHunterController.onInventoryUpdate += count;
            inventory.GiveItem(RoR2Content.Items.FlatHealth);
            MonsterHunterController.onInventoryUpdate -= count;
            Assert.Equal(0, updates);
        }

        [Fact]
        public void HunterDiesIntoRagdollState()
        {
            // 500 damage kills the hunter. The last state entered by the Body machine is the
            // ragdoll death state.
            Run run = Play().Do("hurt:500").Wait(0.1f);
            Assert.Equal("FuckMyAss", run.Entered("Body").Last());
        }

        [Fact]
        public void FireAspectBurnsTheTarget()
        {
            // Weapon variant 2 burns on a tapped hit. Health keeps falling over the next 0.5 s
            // without new hits, and the burn is gone 3 s later.
            Run run = Play("BeetleQueen2Body", 3f, ("Weapon", 2)).Do("tap:primary").Wait(0.5f);
            Assert.True(run.target.GetComponent<DotController>().HasDotActive(DotController.DotIndex.Burn));
            float afterHit = run.targetHealth.health;
            Assert.True(run.Wait(0.5f).targetHealth.health < afterHit);
            Assert.False(run.Wait(3f).target.GetComponent<DotController>().HasDotActive(DotController.DotIndex.Burn));
        }

        [Fact]
        public void LootingDropsOnePartOncePerBoss()
        {
            // Applies the Looting enchantment directly through its def's OnApplied and attacks for
            // 2 s, requiring more than one hit.
            Run Loot(string target)
            {
                Run run = Play(target, 5f); // beyond the hunter's reach, so the pickup stays
                EnchantmentCatalog.GetEnchantmentDef(EnchantmentCatalog.Looting).OnApplied(run.hunter.GetComponent<MonsterHunterController>());
                run.Do("hold:primary").Wait(2f);
                Assert.True(run.Hits(run.target).Count > 1);
                return run;
            }
            Run boss = Loot("BeetleQueen2Body");
            Assert.True(boss.target.GetComponent<CharacterBody>().HasBuff(Content.Survivors.MonsterHunter.lootedBuff));
            // Even after several hits, the boss is marked looted and exactly one pickup sits at
            // its position.
            Assert.Equal(boss.target.transform.position, Object.FindObjectsOfType<MonsterPartInteraction>().Single().transform.position);
            Loot("LemurianBody");
            // After the Lemurian run no pickup exists, so a non-boss drops none.
            Assert.Empty(Object.FindObjectsOfType<MonsterPartInteraction>());
        }

        [Fact]
        public void GritGainedFromDamageDrainsOutOfDanger()
        {
            // 40 damage gives grit 0.25, and a further 100 damage brings it to 0.5.
            Run run = Play().Do("hurt:40").Wait(0.1f);
            GritHandler grit = run.hunter.GetComponent<GritHandler>();
            Assert.Equal(0.25f, grit.grit, 3);
            run.Do("hurt:100").Wait(0.1f);
            Assert.Equal(0.5f, grit.grit, 3);
            // Grit holds at 0.5 until 9.6 s after the last hit. By 12.1 s it is 0.
            run.Wait(9.5f);
            Assert.Equal(0.5f, grit.grit, 3);
            run.Wait(2.5f);
            Assert.Equal(0f, grit.grit);
        }

        [Fact]
        public void ChargedHitSpendsGritAsRegenOrAtOnceWithRavenous()
        {
            // The charged slash spends all grit. Health is below the full 160 and rises over the
            // next 3 s as regen.
            Run iron = Play().Do("hurt:40").Do("hold:secondary").Wait(2f).Do("release:secondary").Wait(0.6f);
            Assert.Equal(0f, iron.hunter.GetComponent<GritHandler>().grit);
            float healing = iron.hunter.GetComponent<HealthComponent>().health;
            Assert.True(healing < 160f && iron.Wait(3f).hunter.GetComponent<HealthComponent>().health > healing);
            // 40 damage taken right after the spend adds no grit.
            iron.Do("hurt:40").Wait(0.1f);
            Assert.Equal(0f, iron.hunter.GetComponent<GritHandler>().grit);

            // The Ravenous weapon (variant 1) restores health to 160 at once.
            Run titan = Play("BeetleQueen2Body", 3f, ("Weapon", 1)).Do("hurt:40").Do("hold:secondary").Wait(2f).Do("release:secondary").Wait(0.6f);
            Assert.Equal(160f, titan.hunter.GetComponent<HealthComponent>().health);
        }

        [Fact]
        public void MissileDamageMultiplierStacksPastTheFirstMissile()
        {
            Run run = Play();
            // A body with no missile items has multiplier 1. One stack still gives 1, and three
            // stacks give 2.
            Assert.Equal(1f, MainPlugin.GetICBMDamageMult(run.target.GetComponent<CharacterBody>()));
            run.hunterBody.inventory.GiveItem(DLC1Content.Items.MoreMissile);
            Assert.Equal(1f, MainPlugin.GetICBMDamageMult(run.hunterBody));
            run.hunterBody.inventory.GiveItem(DLC1Content.Items.MoreMissile, 2);
            Assert.Equal(2f, MainPlugin.GetICBMDamageMult(run.hunterBody));
        }
    }
}
