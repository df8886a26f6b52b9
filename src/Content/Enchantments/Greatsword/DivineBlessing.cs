/*
 * Defines Divine Blessing's token, strings and icon; this class runs nothing when the enchantment
 * is applied or removed.
 */
namespace MonsterHunter.Content.Enchantments.Greatsword
{
    public class DivineBlessing : BaseEnchantment<DivineBlessing>
    {
        public override string nameToken => "DIVINEBLESSING";
        public override string name => "Divine Blessing";
        public override string desc => "Fire sword beams at full health.";
        public override string iconName => "texGreatswordIcon";
    }
}
