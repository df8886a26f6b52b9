/*
 * A text-only definition of the Fleet Feet enchantment under the token "AGILE", with the base
 * no-op hooks.
 */
namespace MonsterHunter.Content.Enchantments.Greatsword
{
    public class Agile : BaseEnchantment<Agile>
    {
        public override string nameToken => "AGILE";
        public override string name => "Fleet Feet";
        public override string desc => "Sprint while attacking.";
        public override string iconName => "texGreatswordIcon";
    }
}
