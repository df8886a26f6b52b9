/*
 * Defines the unlock achievements for the survivor's skins. Two build on the mastery base and
 * differ only in difficulty coefficient, IDs and icon. One grants when a body with the survivor's
 * name token starts while the body requirement holds. The last grants on a stage-and-time
 * condition. Each exposes its reward icon as a Sprite property that loads from the asset bundle on
 * every read.
 */
using R2API;
using RoR2;
using RoR2.Achievements;
using UnityEngine;
using MonsterHunter.Modules;
using static R2API.LoadoutAPI;
using static RoR2.ColorCatalog;
using LogType = UnityEngine.LogType;

namespace MonsterHunter.Content.Achievements
{
    [RegisterAchievement(IDENTIFIER, UNLOCKABLE_IDENTIFIER, null, 10u, null)]
    internal class MonsterHunterMasteryAchievement : BaseMasteryAchievement
    {
        public const string IDENTIFIER = "ROB_MONSTERHUNTER_MASTERY_UNLOCKABLE_ACHIEVEMENT_ID";
        public const string UNLOCKABLE_IDENTIFIER = "ROB_MONSTERHUNTER_MASTERY_UNLOCKABLE_REWARD_ID";

        public static Sprite Sprite => MonsterHunterAssets.mainAssetBundle.LoadAsset <Sprite>("texMasterySkin");

        /// <summary>
        /// Mastery requires a coefficient of 3 at Eclipse1, while the completion variant below sets
        /// 0.
        /// </summary>
        public override float RequiredDifficultyCoefficient => 3;
        public override DifficultyIndex RequiredEclipseLevel => DifficultyIndex.Eclipse1;
    }
    [RegisterAchievement(IDENTIFIER, UNLOCKABLE_IDENTIFIER, null, 10u, null)]
    internal class MonsterHunterCompletionAchievement : BaseMasteryAchievement
    {
        public const string IDENTIFIER = "ROB_MONSTERHUNTER_COMPLETION_UNLOCKABLE_ACHIEVEMENT_ID";
        public const string UNLOCKABLE_IDENTIFIER = "ROB_MONSTERHUNTER_COMPLETION_UNLOCKABLE_REWARD_ID";

        public static Sprite Sprite => MonsterHunterAssets.mainAssetBundle.LoadAsset<Sprite>("texPrestigeSkin");

        public override float RequiredDifficultyCoefficient => 0;
        public override DifficultyIndex RequiredEclipseLevel => DifficultyIndex.Eclipse1;
    }
    [RegisterAchievement(IDENTIFIER, UNLOCKABLE_IDENTIFIER, null, 99u, null)]
    internal class MonsterHunterEarlySupporterAchievement : BaseAchievement
    {
        public const string IDENTIFIER = "ROB_MONSTERHUNTER_SUPPORTER_ACHIEVEMENT_ID";
        public const string UNLOCKABLE_IDENTIFIER = "ROB_MONSTERHUNTER_SUPPORTER_UNLOCKABLE_REWARD_ID";

        public static Sprite Sprite => MonsterHunterAssets.mainAssetBundle.LoadAsset<Sprite>("texSuperSkin");

        public override BodyIndex LookUpRequiredBodyIndex()
        {
            return MonsterHunter.Content.Survivors.MonsterHunter.bodyIndex;
        }

        /// <summary>
        /// The start hook is attached only once the body requirement is met and detached when it
        /// breaks.
        /// </summary>
        public override void OnBodyRequirementMet()
        {
            base.OnBodyRequirementMet();
            CharacterBody.onBodyStartGlobal += CharacterBody_onBodyStartGlobal;
        }
        private void CharacterBody_onBodyStartGlobal(CharacterBody characterBody)
        {
            // Grants when a starting body's base name token matches, provided the requirement
            // still holds.
            if (characterBody.baseNameToken == "ROB_MONSTERHUNTER_BODY_NAME" && base.meetsBodyRequirement)
            {
                base.Grant();
            }
        }

        public override void OnBodyRequirementBroken()
        {
            base.OnBodyRequirementBroken();
            CharacterBody.onBodyStartGlobal -= CharacterBody_onBodyStartGlobal;
        }
    }
    /// <summary>
    /// Takes its IDs from constants in MonsterHunterConfig.
    /// </summary>
    internal class MonsterHunterUnlockAchievement : BaseAchievement
    {
        public const string IDENTIFIER = MonsterHunterConfig.ACHIEVEMENT_ID;
        public const string UNLOCKABLE_IDENTIFIER = MonsterHunterConfig.UNLOCKABLE_ID;

        public static Sprite Sprite => MonsterHunterAssets.mainAssetBundle.LoadAsset<Sprite>("texDanteIcon");

        #region Risk of Rain 2
        public override void OnInstall()
        {
            base.OnInstall();
            CharacterBody.onBodyStartGlobal += OnBodyStartGlobal;
        }

        public override void OnUninstall()
        {
            base.OnUninstall();
            CharacterBody.onBodyStartGlobal -= OnBodyStartGlobal;
        }
        #endregion
        private void OnBodyStartGlobal(CharacterBody characterBody)
        {
            // Grants once the run has cleared at least 2 stages within 900 s (15 minutes) of run
            // time; at 901 s nothing is granted.
            if (Run.instance && Run.instance.stageClearCount >= 2 && Run.instance.time <= 900f)
            {
                base.Grant();
            }
        }
    }
}
