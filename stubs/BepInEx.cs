// Stand-in for the plug-in loader (BepInEx): the plug-in attribute and base class, the config
// file, log sources, and the loader's part of finding and starting plug-ins. Only the members
// that DontBlink, the InsanityRemastered stand-in and the example use.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using BepInEx.Configuration;
using BepInEx.Logging;
using UnityEngine;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public string GUID { get; }
        public string Name { get; }
        public string Version { get; }

        public BepInPlugin(string GUID, string Name, string Version)
        {
            this.GUID = GUID;
            this.Name = Name;
            this.Version = Version;
        }
    }

    public class BaseUnityPlugin : MonoBehaviour
    {
        public ConfigFile Config { get; }

        protected BaseUnityPlugin()
        {
            Config = new ConfigFile(Path.Combine(Paths.ConfigPath, GetType().GetCustomAttribute<BepInPlugin>().GUID + ".cfg"));
        }
    }

    /// <summary>
    /// The loader's folders, under the folder the game runs in.
    /// </summary>
    public static class Paths
    {
        public static string PluginPath => Path.Combine(AppContext.BaseDirectory, "BepInEx", "plugins");
        public static string ConfigPath => Path.Combine(AppContext.BaseDirectory, "BepInEx", "config");
    }
}

namespace BepInEx.Bootstrap
{
    public static class Chainloader
    {
        static readonly ManualLogSource log = Logging.Logger.CreateLogSource("BepInEx");

        /// <summary>
        /// Loads each DLL of the folder and creates, each on its own GameObject, the plug-ins it
        /// holds, so that their Awake runs.
        /// </summary>
        public static List<BaseUnityPlugin> LoadPlugins(string folder)
        {
            List<BaseUnityPlugin> plugins = new List<BaseUnityPlugin>();
            foreach (string dll in Directory.GetFiles(folder, "*.dll"))
            {
                foreach (Type type in Assembly.LoadFrom(dll).GetTypes().Where(t => t.IsSubclassOf(typeof(BaseUnityPlugin))))
                {
                    BepInPlugin info = type.GetCustomAttribute<BepInPlugin>();
                    if (info == null) continue;
                    log.LogInfo($"Loading [{info.Name} {info.Version}]");
                    plugins.Add((BaseUnityPlugin)new GameObject(info.GUID).AddComponent(type));
                }
            }
            return plugins;
        }
    }
}

namespace BepInEx.Configuration
{
    public class ConfigEntry<T>
    {
        public T Value { get; set; }
    }

    /// <summary>
    /// A settings file of sections and "key = value" lines, each under its description and
    /// default. Bind gives the value saved in the file, else the default, and writes the file
    /// with every bound setting.
    /// </summary>
    public class ConfigFile
    {
        readonly string path;
        readonly Dictionary<string, string> saved = new Dictionary<string, string>();
        readonly Dictionary<string, object> entries = new Dictionary<string, object>();
        readonly List<(string section, Func<string> text)> bound = new List<(string, Func<string>)>();

        public ConfigFile(string path)
        {
            this.path = path;
            if (!File.Exists(path)) return;
            string section = "";
            foreach (string line in File.ReadAllLines(path).Select(l => l.Trim()))
            {
                int eq = line.IndexOf('=');
                if (line.StartsWith("[")) section = line.Trim('[', ']');
                else if (!line.StartsWith("#") && eq > 0) saved[$"[{section}]{line[..eq].Trim()}"] = line[(eq + 1)..].Trim();
            }
        }

        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description)
        {
            string id = $"[{section}]{key}";
            if (entries.TryGetValue(id, out object known)) return (ConfigEntry<T>)known;

            TypeConverter converter = TypeDescriptor.GetConverter(typeof(T));
            ConfigEntry<T> entry = new ConfigEntry<T>
            {
                Value = saved.TryGetValue(id, out string text) ? (T)converter.ConvertFromInvariantString(text) : defaultValue
            };
            entries[id] = entry;
            string comments = $"## {description.Replace("\n", "\n## ")}\n# Default value: {converter.ConvertToInvariantString(defaultValue)}\n";
            bound.Add((section, () => $"{comments}{key} = {converter.ConvertToInvariantString(entry.Value)}"));

            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, string.Concat(bound.GroupBy(b => b.section).Select(g => $"[{g.Key}]\n\n{string.Join("\n\n", g.Select(b => b.text()))}\n\n")));
            return entry;
        }
    }
}

namespace BepInEx.Logging
{
    public class ManualLogSource
    {
        readonly string source;

        public ManualLogSource(string source) { this.source = source; }

        public void LogInfo(object data) => Log("Info", data);
        public void LogWarning(object data) => Log("Warning", data);
        public void LogError(object data) => Log("Error", data);

        void Log(string level, object data) => Console.WriteLine($"[{level,-7}:{source,10}] {data}");
    }

    public static class Logger
    {
        public static ManualLogSource CreateLogSource(string sourceName) => new ManualLogSource(sourceName);
    }
}
