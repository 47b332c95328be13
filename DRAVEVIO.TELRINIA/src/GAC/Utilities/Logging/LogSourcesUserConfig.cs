/*
 * Keeps user-chosen trace levels per source in a static dictionary backed by an XML file named
 * LogSources.user.config next to the executable. The first access to Config loads the file;
 * SetLevel changes an entry and marks the data dirty, and Save writes the whole dictionary back
 * sorted by name and clears the flag. In the XML each source element carries its level name in
 * lower case in the switchName attribute.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.IO;
using System.Linq;

namespace DRAVEVIO.TELRINIA.GAC.Utilities.Logging {
    public class LogSourcesUserConfig {
        static bool _isDirty;
        /// <summary>
        /// True after SetLevel until the next Save or Load; Clear does not set it.
        /// </summary>
        public static bool IsDirty {
            get { return _isDirty; }
        }

        static Dictionary<string, SourceLevels> _config;

        static Dictionary<string, SourceLevels> Config {
            get {
                if (_config == null) {
                    // Assigned before Load so that Load's own use of Config finds a dictionary and
                    // does not load again.
                    _config = new Dictionary<string, SourceLevels>();
                    Load();
                }
                return _config;
            }
        }

        private static class XmlHelper {
            /// <summary>
            /// Returns null on any failure, such as malformed XML or a different root element; DTDs
            /// are refused and no external resolver is used.
            /// </summary>
            internal static T LoadFromXml<T>(string data) where T : class {
                try {
                    using (StringReader stringReader = new StringReader(data))
                    using (XmlReader xmlReader = XmlReader.Create(stringReader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(T));
                        return serializer.Deserialize(xmlReader) as T;
                    }
                } catch (Exception) {
                    return null;
                }
            }

            /// <summary>
            /// Returns null when serialization fails.
            /// </summary>
            internal static string SaveToXml<T>(T obj) where T : class {
                try {
                    using (StringWriter stringWriter = new StringWriter())
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(T));
                        serializer.Serialize(stringWriter, obj);
                        stringWriter.Flush();
                        return stringWriter.ToString();
                    }
                } catch (Exception) {
                    return null;
                }
            }
        }

		[XmlType(TypeName = "source")]
        public class LogSourceConfig {
            [XmlAttribute("name")]
            public string Name { get; set; }
            
            /// <summary>
            /// This attribute holds the level name, not a switch name.
            /// </summary>
            [XmlAttribute("switchName")]
            public string Level { get; set; }
            
            [XmlAttribute("switchType")]
            public string Type { get; set; }
        }

        /// <summary>
        /// Root element "sources"; each item is written as a "source" element because of the
        /// XmlType on LogSourceConfig.
        /// </summary>
        [XmlRoot("sources")]
        public class LogSourceConfigList : List<LogSourcesUserConfig.LogSourceConfig>{
            public LogSourceConfigList() { }
            public LogSourceConfigList(IEnumerable<LogSourcesUserConfig.LogSourceConfig> list) : base(list) { }
        }


        static string FilePath {
            get {
                // Recomputed on every access from the executable's folder.
                return Path.Combine(System.IO.Path.GetDirectoryName(Application.ExecutablePath), "LogSources.user.config");
            }
        }

        public static void Save() {

            LogSourceConfigList list = new LogSourceConfigList();
            // Sorted by key so the file order stays the same between saves.
            foreach (string key in Config.Keys.OrderBy(x => x)) {
                LogSourceConfig source = new LogSourceConfig() {
                    Name = key, 
                    Type = "System.Diagnostics.SourceSwitch",
                    Level = Config[key].ToString().ToLower()
                };
                list.Add(source);
            }

            string xmlData = XmlHelper.SaveToXml(list);
            File.WriteAllText(FilePath, xmlData, Encoding.UTF8);
            _isDirty = false;
        }

        /// <summary>
        /// Empties only the in-memory levels; the file stays unchanged until Save.
        /// </summary>
        public static void Clear() {
            Config.Clear();
        }

        static void Load() {
            Config.Clear();
            if (File.Exists(FilePath)) {
                var configList = XmlHelper.LoadFromXml<LogSourceConfigList>(System.IO.File.ReadAllText(FilePath));
                // An unreadable file gives null and leaves the dictionary empty.
                if (configList != null) {
                    foreach (var configElement in configList) {
                        SourceLevels level;
                        // Entries whose level does not parse are skipped; a repeated name keeps
                        // the last entry.
                        if (System.Enum.TryParse<SourceLevels>(configElement.Level, ignoreCase: true, result: out level)) {
                            Config[configElement.Name] = level;
                        }
                    }
                }
            }
            _isDirty = false;
        }

        public static SourceLevels GetLevel(string logSourceName, SourceLevels defaultLevel = SourceLevels.Warning) {
            if (Config.ContainsKey(logSourceName)) {
                return Config[logSourceName];
            }
            return defaultLevel;
        }

        public static void SetLevel(string logSourceName, SourceLevels level) {
            Config[logSourceName] = level;
            _isDirty = true;
        }
    }
}
