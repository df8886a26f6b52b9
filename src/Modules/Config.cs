/*
 * The plug-in's settings, bound in the BepInEx config file by ReadConfig: the experimental
 * switch-axe character, showing every part in the part panel, and the emote keys. GetKeyPressed is
 * true on the frame a key's main key goes down while its modifiers are held. InitROO gives the
 * mod its icon and description in Risk of Options when that mod is loaded.
 */
using BepInEx.Configuration;
using RiskOfOptions;
using UnityEngine;

namespace MonsterHunter.Modules
{
    internal static class Config
    {
        internal static ConfigFile myConfig;

        internal static ConfigEntry<bool> enableExperimentalFeatures;
        internal static ConfigEntry<bool> showAllParts;
        internal static ConfigEntry<KeyboardShortcut> restKey;
        internal static ConfigEntry<KeyboardShortcut> tauntKey;
        internal static ConfigEntry<KeyboardShortcut> danceKey;

        internal static void ReadConfig()
        {
            enableExperimentalFeatures = myConfig.Bind("01 - General", "Enable Experimental Features", false, "Adds the unfinished switch-axe hunter.");
            showAllParts = myConfig.Bind("01 - General", "Show All Parts", false, "Shows every monster part in the part panel, owned or not.");
            restKey = myConfig.Bind("02 - Keybinds", "Rest", new KeyboardShortcut(KeyCode.Alpha1), "Key that plays the rest emote.");
            tauntKey = myConfig.Bind("02 - Keybinds", "Taunt", new KeyboardShortcut(KeyCode.Alpha2), "Key that plays the taunt emote.");
            danceKey = myConfig.Bind("02 - Keybinds", "Toggle Music", new KeyboardShortcut(KeyCode.Alpha3), "Key that toggles the headphones music.");
        }

        internal static bool GetKeyPressed(ConfigEntry<KeyboardShortcut> entry)
        {
            foreach (KeyCode modifier in entry.Value.Modifiers)
            {
                if (!Input.GetKey(modifier)) return false;
            }
            return Input.GetKeyDown(entry.Value.MainKey);
        }

        internal static void InitROO(Sprite modSprite, string modDescription)
        {
            if (!MainPlugin.rooInstalled) return;
            ModSettingsManager.SetModIcon(modSprite);
            ModSettingsManager.SetModDescription(modDescription);
        }
    }
}
