/*
 * Defines the Ravenous enchantment's token, strings and icon, and leaves both apply hooks at their
 * empty defaults.
 */
namespace MonsterHunter.Content.Enchantments.Greatsword
{
    public class Ravenous : BaseEnchantment<Ravenous>
    {
        public override string nameToken => "RAVENOUS";
        public override string name => "Ravenous";
        public override string desc => "Grit healing is instant rather than over time.";
        public override string iconName => "texGreatswordIcon";
    }
}
