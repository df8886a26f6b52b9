/*
 * Fixed identifiers of the hunter's unlock achievement and the unlockable it rewards.
 */
namespace MonsterHunter.Modules
{
    internal static class MonsterHunterConfig
    {
        public const string ACHIEVEMENT_ID = "ROB_MONSTERHUNTER_UNLOCKABLE_ACHIEVEMENT_ID";
        public const string UNLOCKABLE_ID = "ROB_MONSTERHUNTER_UNLOCKABLE_REWARD_ID";
    }
}
