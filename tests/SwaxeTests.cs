/*
 * Plays the switch-axe hunter against a BeetleQueen2Body target through the host's Run. The hunter
 * is available only with the experimental setting on. HoldsSet compares the four SkillLocator
 * slots by reference with the swap component's sword or axe set to tell which form is equipped.
 * The tests drive the axe and sword combos, the form swap, the fade slash, the counter and both
 * specials. They check states entered, hits, stun, the force applied and the final form.
 */
using System.Collections.Generic;
using System.Linq;
using MonsterHunter.Content.Components;
using MonsterHunter.SkillStates.SwaxeHunterStates.Swaxe;
using RoR2;
using Run = MonsterHunter.Host.Run;
using UnityEngine;
using Xunit;

namespace MonsterHunter.Tests
{
    /// <summary>The switch-axe hunter played through the host's run, the experimental setting on (see TestGame).</summary>
    public class SwaxeTests
    {
        static Run Play(float distance = 3f) => new Run("RobSwaxeHunterBody", "BeetleQueen2Body", distance).Wait(0.5f);
        static bool HoldsSet(Run run, bool sword)
        {
            SwaxeSwapComponent swap = run.hunter.GetComponent<SwaxeSwapComponent>();
            SwaxeSwapComponent.GenericSkillSet set = sword ? swap.SwordSet : swap.AxeSet;
            SkillLocator skills = run.hunter.GetComponent<SkillLocator>();
            // All four slots must match one set. A partly swapped locator counts as neither form.
            return skills.primary == set.primary && skills.secondary == set.secondary && skills.utility == set.utility && skills.special == set.special;
        }

        [Fact]
        public void AxeComboHitsTheTarget()
        {
            Run run = Play().Do("tap:primary").Wait(1f);
            Assert.Equal(new[] { "Idle", "SwaxeAxeCombo" }, run.Entered("Weapon"));
            Assert.NotEmpty(run.Hits(run.target));
        }

        [Fact]
        public void SecondarySwapsToTheSwordAndBack()
        {
            // The secondary swaps to the sword through a swing, then returns to Idle. A second tap
            // swaps back to the axe.
            Run run = Play().Do("tap:secondary").Wait(2.5f);
            Assert.Equal(new[] { "Idle", "SwaxeAxeSwapToSword", "SwaxeAxeSwapToSwordSwing2", "Idle" }, run.Entered("Weapon"));
            Assert.True(HoldsSet(run, sword: true));
            run.Do("tap:secondary").Wait(2.5f);
            Assert.Contains("SwaxeSwordSwapToAxe", run.Entered("Weapon"));
            Assert.True(HoldsSet(run, sword: false));
        }

        [Fact]
        public void SwordComboHitsTheTarget()
        {
            Run run = Play().Do("tap:secondary").Wait(2.5f);
            int hits = run.Hits(run.target).Count;
            run.Do("tap:primary").Wait(1f);
            Assert.Equal("SwaxeSwordCombo", run.Entered("Weapon").Last());
            Assert.Equal(hits + 1, run.Hits(run.target).Count);
        }

        [Fact]
        public void FadeSlashStunsAndPullsTheTargetInFrontOfTheHunter()
        {
            // At 6.2 units the target starts beyond the point the fade slash gathers toward.
            Run run = Play(6.2f);
            Vector3 force = Vector3.zero;
            // Keeps only the force of the last damage dealt while the hook is attached.
            System.Action<DamageReport> recordForce = report => force = report.damageInfo.force;
            GlobalEventManager.onServerDamageDealt += recordForce;
            run.Do("tap:utility").Wait(0.6f);
            GlobalEventManager.onServerDamageDealt -= recordForce;
            Assert.Equal(1f, run.target.GetComponent<SetStateOnHurt>().stunDuration);
            Assert.True(force.z < 0f, "the target beyond the gather point is pulled back toward the hunter");
        }

        [Fact]
        public void CounterRejectsTheHitStunsTheAttackerAndRetaliatesThreefold()
        {
            // A 10-damage hit inside the counter window leaves health at the full 160 and stuns
            // the attacker for 1 s.
            Run run = Play().Do("tap:secondary").Wait(2.5f).Do("tap:utility").Wait(0.3f).Do("hurt:10");
            Assert.Equal(160f, run.hunter.GetComponent<HealthComponent>().health);
            Assert.Equal(1f, run.target.GetComponent<SetStateOnHurt>().stunDuration);
            run.Wait(1.5f);
            Assert.Equal("SwaxeSwordCounterSlashRetaliate", run.Entered("Weapon").Last());
            // The retaliation's last hit is three times ten times body damage. With body damage 12
            // that would be 360.
            Assert.Equal(3f * 10f * run.hunterBody.damage, run.Hits(run.target).Last());
        }

        [Fact]
        public void AxeSpecialHitsRepeatedlyAndSwitchesToTheSword()
        {
            // The axe special hits more than once and ends with the sword set equipped.
            Run run = Play().Do("tap:special").Wait(2.5f);
            Assert.True(run.Hits(run.target).Count > 1);
            Assert.True(HoldsSet(run, sword: true));
        }

        [Fact]
        public void SwordSpecialLatchesOnlyOntoHeavyTargetsAndEndsInABlast()
        {
            // A 300-mass target at 3 units is latched onto. A 100-mass target at 26 units is not,
            // so the discharge happens unlatched.
            foreach (var (mass, distance, discharge) in new[] { (300f, 3f, "SwaxeSwordSpecialDischargeLatched"), (100f, 26f, "SwaxeSwordSpecialDischarge") })
            {
                Run run = Play(distance);
                run.target.GetComponent<Rigidbody>().mass = mass;
                run.Do("tap:secondary").Wait(2.5f).Do("tap:special").Wait(1.5f);
                int hits = run.Hits(run.target).Count;
                Assert.Equal(discharge, run.Entered("Weapon").Last());
                run.Wait(5f);
                // Both cases end through the exit state into Idle, with more than two further hits
                // and a last hit of ten times body damage.
                Assert.Equal(new[] { discharge, "SwaxeSwordSpecialDischargeExit", "Idle" }, run.Entered("Weapon").TakeLast(3));
                Assert.True(run.Hits(run.target).Count > hits + 2);
                Assert.Equal(10f * run.hunterBody.damage, run.Hits(run.target).Last());
                // Both also finish back in axe form, with the Weapon machine in its main state.
                Assert.True(HoldsSet(run, sword: false) && run.Machine("Weapon").state.GetType() == run.Machine("Weapon").mainStateType.stateType);
            }

            Run killing = Play();
            killing.target.GetComponent<Rigidbody>().mass = 300f;
            killing.Do("tap:secondary").Wait(2.5f).Do("tap:special").Wait(1.5f);
            // The target is dropped to 1 health while latched. Any exception logged during the
            // next second is collected, and the kill must produce none.
            killing.targetHealth.health = 1f;
            var errors = new List<string>();
            System.Action<string, LogType> onLog = (message, type) => { if (type == LogType.Exception) errors.Add(message); };
            Debug.logged += onLog;
            killing.Wait(1f);
            Debug.logged -= onLog;
            Assert.False(killing.targetHealth.alive);
            Assert.Empty(errors);
        }
    }
}
