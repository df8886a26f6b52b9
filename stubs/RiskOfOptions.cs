// Stand-in for the Risk of Options mod's settings API, which can't be had here. It keeps the icon
// and description a mod gives itself.
using UnityEngine;

namespace RiskOfOptions
{
    public static class ModSettingsManager
    {
        public static Sprite modIcon;
        public static string modDescription;
        public static void SetModIcon(Sprite icon) => modIcon = icon;
        public static void SetModDescription(string description) => modDescription = description;
    }
}
