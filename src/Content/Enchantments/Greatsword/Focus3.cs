/*
 * Names and describes Focus III; with no hook overrides, applying or removing it runs no code in
 * this class.
 */
namespace MonsterHunter.Content.Enchantments.Greatsword
{
    public class Focus3 : BaseEnchantment<Focus3>
    {
        public override string nameToken => "FOCUS3";
        public override string name => "Focus III";
        public override string desc => "Dramatically increases charge speed.";
        public override string iconName => "texGreatswordIcon";
    }
}
