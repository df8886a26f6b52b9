// Stand-in for the BepInEx mod loader, which can't be had here. The host that loads a plug-in sets
// its Info and Logger; its Config is the file BepInEx/config/<plug-in GUID>.cfg under the working
// folder, in BepInEx's plain "[Section]" / "Key = value" form: an entry takes the value the file
// holds, else its default, and the file is written again with every bound entry. Log lines go to
// the console.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

namespace BepInEx
{
    public class PluginInfo
    {
        public string Location;
    }

    public class BaseUnityPlugin : MonoBehaviour
    {
        public PluginInfo Info { get; set; } = new PluginInfo();
        public Configuration.ConfigFile Config { get; set; }

        public BaseUnityPlugin()
        {
            // A plug-in class without BepInPlugin falls back to its type name here, whereas
            // BepInEx refuses to create it.
            string guid = ((BepInPlugin)Attribute.GetCustomAttribute(GetType(), typeof(BepInPlugin)))?.GUID ?? GetType().Name;
            Config = new Configuration.ConfigFile(System.IO.Path.Combine(Paths.ConfigPath, guid + ".cfg"), true);
        }
        public Logging.ManualLogSource Logger { get; set; } = new Logging.ManualLogSource("Plugin");
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public readonly string GUID, Name, Version;
        public BepInPlugin(string GUID, string Name, string Version) { this.GUID = GUID; this.Name = Name; this.Version = Version; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class BepInDependency : Attribute
    {
        public enum DependencyFlags { HardDependency = 1, SoftDependency = 2 }
        public readonly string DependencyGUID;
        public readonly DependencyFlags Flags;
        public BepInDependency(string DependencyGUID, DependencyFlags Flags = DependencyFlags.HardDependency) { this.DependencyGUID = DependencyGUID; this.Flags = Flags; }
    }

    public static class Paths
    {
        public static string ConfigPath => System.IO.Path.Combine(System.IO.Directory.GetCurrentDirectory(), "BepInEx", "config");
    }

    public static class Utility
    {
        public static bool IsNullOrWhiteSpace(this string self) => string.IsNullOrWhiteSpace(self);
    }
}

namespace BepInEx.Bootstrap
{
    public static class Chainloader
    {
        /// <summary>
        /// Nothing fills this here, so it stays empty unless the host adds entries; BepInEx lists
        /// each loaded plug-in by GUID.
        /// </summary>
        public static Dictionary<string, PluginInfo> PluginInfos = new Dictionary<string, PluginInfo>();
    }
}

namespace BepInEx.Configuration
{
    public class ConfigFile
    {
        readonly Dictionary<(string, string), string> fileValues = new Dictionary<(string, string), string>();
        readonly List<(string section, string key, ConfigEntryBase entry)> entries = new List<(string, string, ConfigEntryBase)>();
        public string ConfigFilePath { get; }

        /// <summary>
        /// This stub ignores saveOnInit and writes no file until the first Bind. BepInEx, by
        /// contrast, saves a missing file at once when the flag is true.
        /// </summary>
        public ConfigFile(string configPath, bool saveOnInit)
        {
            ConfigFilePath = configPath;
            if (!File.Exists(configPath)) return;
            string section = "";
            foreach (string raw in File.ReadAllLines(configPath))
            {
                string line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]")) section = line.Substring(1, line.Length - 2);
                else if (!line.StartsWith("#") && line.Contains("=")) fileValues[(section, line.Substring(0, line.IndexOf('=')).Trim())] = line.Substring(line.IndexOf('=') + 1).Trim();
            }
        }

        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description)
        {
            var found = entries.Find(e => e.section == section && e.key == key);
            if (found.entry != null) return (ConfigEntry<T>)found.entry;
            var entry = new ConfigEntry<T> { Value = defaultValue, DefaultValue = defaultValue, Description = description };
            if (fileValues.TryGetValue((section, key), out string text))
            {
                try { entry.Value = (T)ConfigEntryBase.Parse(text, typeof(T)); }
                catch (Exception e) when (e is FormatException || e is ArgumentException) { }
            }
            entries.Add((section, key, entry));
            Save();
            return entry;
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(ConfigFilePath));
            var text = new StringBuilder();
            foreach (var group in entries.GroupBy(e => e.section))
            {
                text.AppendLine("[" + group.Key + "]").AppendLine();
                foreach (var (_, key, entry) in group)
                    text.AppendLine("## " + entry.Description).AppendLine("# Default value: " + ConfigEntryBase.Write(entry.BoxedDefault)).AppendLine(key + " = " + ConfigEntryBase.Write(entry.BoxedValue)).AppendLine();
            }
            // Only bound entries are written, so keys read from the file but never bound are
            // dropped, unlike BepInEx, which keeps them.
            File.WriteAllText(ConfigFilePath, text.ToString());
        }
    }

    public abstract class ConfigEntryBase
    {
        public string Description { get; internal set; }
        internal abstract object BoxedValue { get; }
        internal abstract object BoxedDefault { get; }

        internal static object Parse(string text, Type type)
        {
            if (type == typeof(KeyboardShortcut))
            {
                KeyCode[] keys = text.Split('+').Select(k => (KeyCode)Enum.Parse(typeof(KeyCode), k.Trim())).ToArray();
                return new KeyboardShortcut(keys[0], keys.Skip(1).ToArray());
            }
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        internal static string Write(object value) => value is KeyboardShortcut shortcut
            ? string.Join(" + ", new[] { shortcut.MainKey }.Concat(shortcut.Modifiers))
            : value is bool flag ? (flag ? "true" : "false") : Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    public class ConfigEntry<T> : ConfigEntryBase
    {
        /// <summary>
        /// Setting Value here neither saves the file nor raises an event, unlike BepInEx, where a
        /// set saves the file by default.
        /// </summary>
        public T Value { get; set; }
        public T DefaultValue { get; internal set; }
        internal override object BoxedValue => Value;
        internal override object BoxedDefault => DefaultValue;
    }

    public struct KeyboardShortcut
    {
        public KeyCode MainKey { get; }
        public IEnumerable<KeyCode> Modifiers { get; }
        public KeyboardShortcut(KeyCode mainKey, params KeyCode[] modifiers) { MainKey = mainKey; Modifiers = modifiers; }
    }
}

namespace BepInEx.Logging
{
    public class ManualLogSource
    {
        public readonly string SourceName;
        public ManualLogSource(string sourceName) { SourceName = sourceName; }
        public void LogError(object data) => Console.Error.WriteLine("[Error: " + SourceName + "] " + data);
        public void LogInfo(object data) => Console.WriteLine("[Info: " + SourceName + "] " + data);
    }
}
