using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace ExampleHost
{
    /// <summary>
    /// Reads the tab-separated tables in Data/ into the configs, as Unity's asset importer would,
    /// and lists the prefab names they mention so the host can make placeholders of those names.
    /// </summary>
    public static class ConfigTables
    {
        /// <summary>The Data folder beside the running assembly (copied there from src/Data).</summary>
        public static string DataDir => Path.Combine(AppContext.BaseDirectory, "Data");

        /// <summary>Rows of a table: blank lines and lines starting with '#' are skipped.</summary>
        public static List<List<string>> ReadRows(string path) =>
            File.ReadAllLines(path)
                .Where(l => l.Trim().Length > 0 && !l.StartsWith("#"))
                .Select(l => l.TrimEnd('\r').Split('\t').ToList())
                .ToList();

        /// <summary>
        /// A new config filled from Data/&lt;TypeName&gt;.txt. The tables use '.' for decimals, so
        /// parsing runs under the invariant culture.
        /// </summary>
        public static T Load<T>(string dataDir = null) where T : AbstractConfig
        {
            T config = ScriptableObject.CreateInstance<T>();
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                config.reset(ReadRows(Path.Combine(dataDir ?? DataDir, typeof(T).Name + ".txt")));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
            config.generalList();
            config.initDict();
            return config;
        }

        /// <summary>Distinct cells of one column of a table.</summary>
        public static IEnumerable<string> Names(string table, int column, string dataDir = null) =>
            ReadRows(Path.Combine(dataDir ?? DataDir, table + ".txt")).Select(r => r[column]).Distinct();

        /// <summary>RoadClipListConfig.roadClipList: prefabs with a RoadClip.</summary>
        public static IEnumerable<string> RoadNames() => Names("StageConfig", 2);

        /// <summary>PlayerModeListConfig.modeList: prefabs with an AvatarControl.</summary>
        public static IEnumerable<string> BodyNames() => Names("PlayerModeConfig", 2);

        /// <summary>GunListConfig.modeList_Gun.</summary>
        public static IEnumerable<string> GunNames() => Names("GunConfig", 9);

        /// <summary>GunListConfig.bulletList: prefabs with a Bullet.</summary>
        public static IEnumerable<string> BulletNames() => Names("GunConfig", 10);

        /// <summary>GunListConfig.hitEffectList.</summary>
        public static IEnumerable<string> HitEffectNames() => Names("GunConfig", 11);

        /// <summary>GunListConfig.dieEffectList.</summary>
        public static IEnumerable<string> DieEffectNames() => Names("GunConfig", 12);

        /// <summary>TrailListConfig.modeList (prefabs) and TrailIconListConfig.modeList (sprites).</summary>
        public static IEnumerable<string> TrailNames() => Names("TrailConfig", 2);
    }
}
