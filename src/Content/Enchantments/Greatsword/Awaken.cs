/*
 * Declares Awaken with an empty description string and no hook overrides.
 */
namespace MonsterHunter.Content.Enchantments.Greatsword
{
    public class Awaken : BaseEnchantment<Awaken>
    {
        public override string nameToken => "AWAKEN";
        public override string name => "Awaken";
        public override string desc => "";
        public override string iconName => "texGreatswordIcon";
    }
}
