/*
 * Writes to the plug-in's BepInEx log once Init has handed over its log source.
 */
using BepInEx.Logging;

namespace MonsterHunter
{
    internal static class Log
    {
        private static ManualLogSource logSource;

        internal static void Init(ManualLogSource source)
        {
            logSource = source;
        }

        internal static void Error(object data)
        {
            logSource.LogError(data);
        }
    }
}
