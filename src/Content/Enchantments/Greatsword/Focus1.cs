namespace MonsterHunter.Content.Enchantments.Greatsword
{
    public class Focus1 : BaseEnchantment<Focus1>
    {
        public override string nameToken => "FOCUS1"; //duplicated lol
        public override string name => "Focus I";
        public override string desc => "Increases charge speed.";
        public override string iconName => "texGreatswordIcon";
    }
}
