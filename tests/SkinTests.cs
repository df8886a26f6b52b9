/*
 * Checks the hunter's skins and the achievements that unlock them. The default skin needs no
 * unlockable. The other three need the mastery, completion and early-supporter unlockables, in
 * that order, and these are exactly the pack's unlockable defs. The run tests read the first local
 * user's profile after starting a run and after winning one.
 */
using System.Linq;
using MonsterHunter.Content.Achievements;
using MonsterHunter.Host;
using RoR2;
using RoR2.ContentManagement;
using Run = MonsterHunter.Host.Run;
using Xunit;
using static MonsterHunter.Tests.PlayTests;

namespace MonsterHunter.Tests
{
    /// <summary>The hunter's skins and the achievements that unlock them, through the host.</summary>
    public class SkinTests
    {
        static UnlockableDef Unlockable(string identifier) => UnlockableCatalog.GetUnlockableDef(identifier);
        /// <summary>
        /// The profile is read anew on each access, so each check sees the profile of the current
        /// run.
        /// </summary>
        static UserProfile Profile => LocalUserManager.GetFirstLocalUser().userProfile;

        [Fact]
        public void HunterHasDefaultSkinAndThreeLockedOnes()
        {
            ContentPack pack = Program.Start().Single(p => p.identifier == MainPlugin.MODUID);
            SkinDef[] skins = Program.FindBodyPrefab("RobMonsterHunterBody").GetComponent<ModelLocator>().modelTransform.GetComponent<ModelSkinController>().skins;
            Assert.Equal(4, skins.Length);
            Assert.Null(skins[0].unlockableDef);
            Assert.Equal(new[] { MonsterHunterMasteryAchievement.UNLOCKABLE_IDENTIFIER, MonsterHunterCompletionAchievement.UNLOCKABLE_IDENTIFIER, MonsterHunterEarlySupporterAchievement.UNLOCKABLE_IDENTIFIER },
                skins.Skip(1).Select(s => s.unlockableDef.cachedName));
            // Matching the pack's unlockable array in order means the skins use the registered
            // defs themselves, not lookalikes.
            Assert.Equal(pack.unlockableDefs.ToArray(), skins.Skip(1).Select(s => s.unlockableDef));
        }

        [Fact]
        public void StartingARunGrantsTheSupporterSkin()
        {
            // Starting a run alone grants the early-supporter unlockable.
            Play();
            Assert.True(Profile.HasUnlockable(Unlockable(MonsterHunterEarlySupporterAchievement.UNLOCKABLE_IDENTIFIER)));
        }

        [Fact]
        public void WinningGrantsCompletionAndOnHardMastery()
        {
            Run normal = Play();
            normal.Do("end:win");
            Assert.True(Profile.HasUnlockable(Unlockable(MonsterHunterCompletionAchievement.UNLOCKABLE_IDENTIFIER)));
            Assert.False(Profile.HasUnlockable(Unlockable(MonsterHunterMasteryAchievement.UNLOCKABLE_IDENTIFIER)));
            Run hard = Play();
            // Raising the difficulty coefficient to 3 before the win is what adds mastery on top
            // of completion.
            hard.game.difficultyCoefficient = 3f;
            hard.Do("end:win");
            Assert.True(Profile.HasUnlockable(Unlockable(MonsterHunterMasteryAchievement.UNLOCKABLE_IDENTIFIER)));
        }
    }
}
