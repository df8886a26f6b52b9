/*
 * Registers the English text of the hunters' names, survivor entries, skills and skins.
 */
using R2API;

namespace MonsterHunter.Modules
{
    internal class LanguageTokens
    {
        /// <summary>
        /// Constructing the object is what registers the text. The NAME, DESCRIPTION, OUTRO_FLAVOR
        /// and OUTRO_FAILURE keys match the ones Prefabs.RegisterNewSurvivor builds from the same
        /// prefix.
        /// </summary>
        public LanguageTokens()
        {
            // Each key is the prefix with its suffix appended directly, with nothing inserted
            // between them.
            string prefix = Content.Survivors.MonsterHunter.prefix;
            LanguageAPI.Add(prefix + "NAME", "Monster Hunter");
            LanguageAPI.Add(prefix + "SUBTITLE", "Slayer of Beasts");
            LanguageAPI.Add(prefix + "DESCRIPTION", "A hunter who carves parts from what he slays and forges them into his greatsword.");
            LanguageAPI.Add(prefix + "OUTRO_FLAVOR", "..and so he left, his hunt complete.");
            LanguageAPI.Add(prefix + "OUTRO_FAILURE", "..and so he vanished, the hunted at last.");
            LanguageAPI.Add(prefix + "PRIMARY_COMBO_NAME", "Greatsword Combo");
            LanguageAPI.Add(prefix + "PRIMARY_COMBO_DESCRIPTION", "Swing your greatsword in a two-hit combo.");
            LanguageAPI.Add(prefix + "SECONDARY_CHARGESLASH_NAME", "Charged Slash");
            LanguageAPI.Add(prefix + "SECONDARY_CHARGESLASH_DESCRIPTION", "Hold to charge, spending a stock per stage, then release a heavy slash.");
            LanguageAPI.Add(prefix + "UTILITY_TACKLE_NAME", "Tackle");
            LanguageAPI.Add(prefix + "UTILITY_TACKLE_DESCRIPTION", "Brace in place, then charge forward with a shoulder tackle.");
            LanguageAPI.Add(prefix + "UTILITY_TACKLEMOBILE_NAME", "Running Tackle");
            LanguageAPI.Add(prefix + "UTILITY_TACKLEMOBILE_DESCRIPTION", "Charge a tackle while on the move.");
            LanguageAPI.Add(prefix + "UTILITY_QUICKSTEP_NAME", "Quickstep");
            LanguageAPI.Add(prefix + "UTILITY_QUICKSTEP_DESCRIPTION", "Dash a short distance, flowing into a charged slash.");
            LanguageAPI.Add(prefix + "SPECIAL_MOONBREAKER_NAME", "Moonbreaker");
            LanguageAPI.Add(prefix + "SPECIAL_MOONBREAKER_DESCRIPTION", "Leap into a string of swings; the first hit restores your secondary.");
            LanguageAPI.Add(prefix + "DEFAULT_SKIN_NAME", "Default");
            LanguageAPI.Add(prefix + "MASTERY_SKIN_NAME", "Mastery");
            LanguageAPI.Add(prefix + "COMPLETION_SKIN_NAME", "Completion");
            LanguageAPI.Add(prefix + "SUPPORTER_SKIN_NAME", "Early Supporter");

            // The switch-axe text is added whether or not the experimental setting is on, because
            // nothing here checks it.
            prefix = Content.Survivors.SwaxeHunter.prefix;
            LanguageAPI.Add(prefix + "NAME", "Switch Axe Hunter");
            LanguageAPI.Add(prefix + "SUBTITLE", "Experimental");
            LanguageAPI.Add(prefix + "DESCRIPTION", "A hunter whose weapon shifts between axe and sword.");
            LanguageAPI.Add(prefix + "OUTRO_FLAVOR", "..and so he left, blade folded.");
            LanguageAPI.Add(prefix + "OUTRO_FAILURE", "..and so he vanished, blade unsheathed.");
            // The array holds flattened pairs: an even index holds a key fragment and the next
            // index holds its display name. The length must stay even, or the last skills[i + 1]
            // runs past the end; the 16 entries make 8 skills.
            string[] skills = { "AXE_COMBO", "Axe Combo", "AXE_TOSWORD", "Morph to Sword", "AXE_FADESLASH", "Fade Slash", "AXE_SPECIAL", "Axe Dash",
                "SWORD_COMBO", "Sword Combo", "SWORD_TOAXE", "Morph to Axe", "SWORD_COUNTER", "Counter Slash", "SWORD_SPECIAL", "Discharge" };
            for (int i = 0; i < skills.Length; i += 2)
            {
                // With i = 0 this adds prefix + "AXE_COMBO_NAME" as "Axe Combo" and prefix +
                // "AXE_COMBO_DESCRIPTION" as "Axe Combo.", which is the name with a full stop.
                LanguageAPI.Add(prefix + skills[i] + "_NAME", skills[i + 1]);
                LanguageAPI.Add(prefix + skills[i] + "_DESCRIPTION", skills[i + 1] + ".");
            }
        }
    }
}
