/*
 * Supplies Storm Surge's token, text and icon; like the other text-only enchantments, it adds no
 * apply behaviour here.
 */
namespace MonsterHunter.Content.Enchantments.Greatsword
{
    public class StormSurge : BaseEnchantment<StormSurge>
    {
        public override string nameToken => "STORMSURGE";
        public override string name => "Storm Surge";
        public override string desc => "Fully charged slashes fire a wave of lightning.";
        public override string iconName => "texGreatswordIcon";
    }
}
