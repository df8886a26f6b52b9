/*
 * Supplies Focus II's token, name, description and icon only; OnApplied and OnUnApplied keep the
 * base no-op versions.
 */
namespace MonsterHunter.Content.Enchantments.Greatsword
{
    public class Focus2 : BaseEnchantment<Focus2>
    {
        public override string nameToken => "FOCUS2";
        public override string name => "Focus II";
        public override string desc => "Increases charge speed even further.";
        public override string iconName => "texGreatswordIcon";
    }
}
