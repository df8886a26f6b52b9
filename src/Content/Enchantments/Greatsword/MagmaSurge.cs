/*
 * Defines the Magma Surge enchantment's token, name, description and icon only, with OnApplied and
 * OnUnApplied left empty.
 */
namespace MonsterHunter.Content.Enchantments.Greatsword
{
    public class MagmaSurge : BaseEnchantment<MagmaSurge>
    {
        public override string nameToken => "MAGMASURGE";
        public override string name => "Magma Surge";
        public override string desc => "Fully charged slashes erupt into flames.";
        public override string iconName => "texGreatswordIcon";
    }
}
