/*
 * Registers the Fortify enchantment's text and icon; this class attaches no component when the
 * enchantment is applied or removed.
 */
namespace MonsterHunter.Content.Enchantments.Greatsword
{
    public class Fortify : BaseEnchantment<Fortify>
    {
        public override string nameToken => "FORTIFY";
        public override string name => "Fortify";
        public override string desc => "Automatically consume Grit to heal at low health.";
        public override string iconName => "texGreatswordIcon";
    }
}
