/*
 * Declares Rock Steady under the token "ROCKSTEADY"; the class supplies only text and an icon and
 * overrides no hooks.
 */
namespace MonsterHunter.Content.Enchantments.Greatsword
{
    public class RockSteady : BaseEnchantment<RockSteady>
    {
        public override string nameToken => "ROCKSTEADY";
        public override string name => "Rock Steady";
        public override string desc => "Stun nearby enemies while grounded and charging.";
        public override string iconName => "texGreatswordIcon";
    }
}
