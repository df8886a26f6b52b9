/*
 * Where the plug-in was loaded from, as BepInEx reports it.
 */
using BepInEx;

namespace MonsterHunter.Modules
{
    internal static class Files
    {
        internal static PluginInfo PluginInfo;
    }
}
