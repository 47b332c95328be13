/*
 * Keeps the trace levels a user picks for each log source and stores them in
 * LogSources.user.config beside the executable. The dictionary is loaded lazily from that file on
 * first access. SetLevel changes it in memory and marks it dirty, and Save writes every entry,
 * sorted by name, then clears the flag. The file is XML with a sources root and one source element
 * per entry, carrying name, switchName and switchType attributes. A missing, unreadable or
 * malformed file leaves the settings empty.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace DRAVEVIO.TELRINIA.GAC.Utilities.Logging
{
    public class LogSourcesUserConfig
    {
        #region Members

        /// <summary>
        /// Set by SetLevel and cleared by Save and Load. Clear leaves it as it is.
        /// </summary>
        static bool _isDirty = false;
        
        private static Dictionary<string, SourceLevels> _config;

        #endregion

        #region Properties

        public static bool IsDirty
        {
            get
            {
                return _isDirty;
            }
        }
        /// <summary>
        /// Contains the config of the users LogSources settings.
        /// </summary>
        /// <value>The config.</value>
        private static Dictionary<string, SourceLevels> Config
        {
            get
            {
                if (_config == null)
                {
                    // The dictionary must exist before Load runs, because Load reads Config itself
                    // and would otherwise re-enter this getter.
                    _config = new Dictionary<string, SourceLevels>();
                    Load();
                }
                return _config;
            }
        }

        private static string FilePath
        {
            get
            {
                    return @"" + 
                        System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Application.ExecutablePath), "LogSources.user.config"); ;
            }
        }

        #endregion

        #region Methods
        #region LogSources.user.config methods
        /// <summary>
        /// Saves this LogSources.user.config.
        /// </summary>
        public static void Save()
        {
            LogSourceConfigList list = new LogSourceConfigList();
            // Sorted by name so the saved file has a stable order.
            foreach (string sourceName in Config.Keys.OrderBy(x => x))
            {
                LogSourceConfig source = new LogSourceConfig()
                                                        {
                                                            Name = sourceName,
                                                            Type = "System.Diagnostics.SourceSwitch",
                                                            Level = Config[sourceName].ToString().ToLower()
                                                        };
                list.Add(source);
            }

            // XmlHelper returns null instead of throwing if serialization fails.
            var xml = XmlHelper.SaveToXml(list);

            System.IO.File.WriteAllText(FilePath, xml, Encoding.UTF8);

            // Cleared only after the write returns; if WriteAllText throws, the flag stays set.
            _isDirty = false;
        }

        public static void Clear()
        {
            // Only the in-memory settings are emptied; the file changes at the next Save.
            Config.Clear();
        }
        /// <summary>
        /// Loads this LogSources.user.config.
        /// </summary>
        private static void Load()
        {
            Config.Clear();
            if (System.IO.File.Exists(FilePath))
            {
                // XmlHelper returns null on any read or parse error, and that is handled the same
                // as a missing file.
                var serialized = XmlHelper.LoadFromXml<LogSourceConfigList>(System.IO.File.ReadAllText(FilePath));
                if (serialized != null)
                {
                    foreach (var source in serialized)
                    {
                        SourceLevels level;
                        // Entries whose level does not parse are dropped, and a name that appears
                        // more than once keeps its last level.
                        if (Enum.TryParse<SourceLevels>(source.Level, true, out level))
                        {
                            Config[source.Name] = level;
                        }
                    }
                }
            }
            _isDirty = false;
        }
        #endregion
        
        /// <summary>
        /// Gets the trace level for LogSource.
        /// </summary>
        /// <param name="logSourceName">Name of the Log Source.</param>
        /// <param name="defaultLevel">Default Level</param>
        /// <returns></returns>
        public static SourceLevels GetLevel(string logSourceName,
            SourceLevels defaultLevel = SourceLevels.Warning)
        {
            // Same case-sensitive lookup as the app-config version; a source not set by the user
            // gets defaultLevel, which is Warning unless given.
            if (Config.ContainsKey(logSourceName))
            {
                return Config[logSourceName];
            }
            return defaultLevel;
        }

        /// <summary>
        /// Sets the level.
        /// </summary>
        /// <param name="logSourceName">Name of the log source.</param>
        /// <param name="level">The level.</param>
        public static void SetLevel(string logSourceName, SourceLevels level)
        {
            // Adds the source or replaces its level.
            Config[logSourceName] = level;
            _isDirty = true;
        }


        #endregion

        #region Helper Classes

        /// <summary>
        /// Both helpers catch every exception and return null, so callers must check for null
        /// instead of catching.
        /// </summary>
        private class XmlHelper
        {

            internal static T LoadFromXml<T>(string data)
                where T : class
            {
                try
                {
                    using (System.IO.StringReader stringReader = new System.IO.StringReader(data))
                    {
                        var serializer = new System.Xml.Serialization.XmlSerializer(typeof(T));
                        return serializer.Deserialize(stringReader) as T;
                    }
                }
                catch (Exception)
                {
                    // T is constrained to a class, so this is null.
                    return default(T);
                }
            }

            internal static string SaveToXml<T>(T obj)
                where T : class
            {
                try
                {
                    using (System.IO.StringWriter stringWriter = new System.IO.StringWriter())
                    {
                        var serializer = new System.Xml.Serialization.XmlSerializer(typeof(T));
                        serializer.Serialize(stringWriter, obj);
                        stringWriter.Flush();
                        return stringWriter.ToString();
                    }
                }
                catch (Exception)
                {
                    return null;
                }
            }

        }

        /// <summary>
        /// Makes each list item serialize as a source element.
        /// </summary>
        [System.Xml.Serialization.XmlType(TypeName = "source")]
        public class LogSourceConfig
        {
            [System.Xml.Serialization.XmlAttribute("name")]
            public string Name { get; set; }

            /// <summary>
            /// The level text is written to and read from the switchName attribute.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("switchName")]
            public string Level { get; set; }

            [System.Xml.Serialization.XmlAttribute("switchType")]
            public string Type { get; set; }
        }

        /// <summary>
        /// Gives the list the root element sources, so a file looks like &lt;sources&gt;&lt;source
        /// name=".." switchName=".." switchType=".."/&gt;&lt;/sources&gt;.
        /// </summary>
        [System.Xml.Serialization.XmlRoot("sources")]
        public class LogSourceConfigList : List<LogSourceConfig>
        {
            public LogSourceConfigList()
                : base()
            { }

            public LogSourceConfigList(IEnumerable<LogSourceConfig> list)
                : base(list)
            { }
        }

        #endregion
    }
}
