using System.IO;
using System.Runtime.CompilerServices;

namespace MonsterHunter.Tests
{
    /// <summary>
    /// The tests' game is played as by a player who turned the experimental setting on in the
    /// plug-in's config file: it runs in a folder of its own whose config file says so.
    /// </summary>
    static class TestGame
    {
        [ModuleInitializer]
        internal static void TurnOnExperimentalFeatures()
        {
            string config = Directory.CreateDirectory(Path.Combine(PlayTests.NewFolder(), "BepInEx", "config")).FullName;
            File.WriteAllText(Path.Combine(config, MainPlugin.MODUID + ".cfg"), "[01 - General]\nEnable Experimental Features = true\n");
            Directory.SetCurrentDirectory(Path.GetDirectoryName(Path.GetDirectoryName(config)));
        }
    }
}
