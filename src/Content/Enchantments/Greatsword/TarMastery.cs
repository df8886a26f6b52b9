/*
 * Registers "Aphelian Secret" under the TARMASTERY token; its display name differs from the token,
 * and it overrides no hooks.
 */
namespace MonsterHunter.Content.Enchantments.Greatsword
{
    public class TarMastery : BaseEnchantment<TarMastery>
    {
        public override string nameToken => "TARMASTERY";
        public override string name => "Aphelian Secret";
        public override string desc => "Drain health from nearby enemies while grounded and charging.";
        public override string iconName => "texGreatswordIcon";
    }
}
