using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace DRAVEVIO.SolbeBex.Installer.Logging
{
    /// <summary>
    /// Configures all <see cref="LogSource"/> objects with settings variables from a file to which your application is allowed to write. This is to provide variables while your application is running. See LogSources.user.config
    /// </summary>
    public class LogSourcesUserConfig
    {
        /// <summary>
        /// Set by SetLevel and reset by Save and Load. Clear does not change it.
        /// </summary>
        private static bool _isDirty;

        /// <summary>
        /// Gets a value indicating whether this instance is dirty.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is dirty; otherwise, <c>false</c>.
        /// </value>
        public static bool IsDirty
        {
            get { return _isDirty; }
        }

        private static Dictionary<string, SourceLevels> _config;

        private static Dictionary<string, SourceLevels> Config
        {
            get
            {
                // The dictionary is created before Load runs. Load accesses Config again, and the
                // instance already exists at that point, so there is no recursion.
                if (_config == null)
                {
                    _config = new Dictionary<string, SourceLevels>();
                    Load();
                }
                return _config;
            }
        }

        private static string FilePath
        {
            // The file is stored next to the executable, so writing it needs write access to that
            // folder.
            get { return Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "LogSources.user.config"); }
        }

        /// <summary>
        /// Saves this instance.
        /// </summary>
        public static void Save()
        {
            var logSourceConfigList = new LogSourceConfigList();
            // Entries are sorted by name so the file is written in a stable order.
            foreach (var sourceName in Config.Keys.OrderBy(x => x))
            {
                // The level is stored lowercase in the switchName attribute, and the type is
                // always SourceSwitch.
                var logSourceConfig = new LogSourceConfig {Name = sourceName, Type = "System.Diagnostics.SourceSwitch", Level = Config[sourceName].ToString().ToLower()};
                logSourceConfigList.Add(logSourceConfig);
            }

            var serializedString = XmlHelper.SaveToXml(logSourceConfigList);
            // If serialization fails, SaveToXml returns null and an empty file is written.
            File.WriteAllText(FilePath, serializedString, System.Text.Encoding.UTF8);

            _isDirty = false;
        }

        /// <summary>
        /// Clears this instance.
        /// </summary>
        public static void Clear()
        {
            Config.Clear();
        }

        /// <summary>
        /// Loads this instance.
        /// </summary>
        private static void Load()
        {
            // Loading replaces all levels, including any set by SetLevel that were not saved.
            Config.Clear();

            if (File.Exists(FilePath))
            {
                string serializeString = File.ReadAllText(FilePath);

                // Unreadable XML gives null, so no levels are loaded.
                var logSourceConfigList = XmlHelper.LoadFromXml<LogSourceConfigList>(serializeString);

                if (logSourceConfigList != null)
                {
                    foreach (var logSourceConfig in logSourceConfigList)
                    {
                        SourceLevels level;
                        // Parsing ignores case. Entries that do not parse are skipped.
                        if (Enum.TryParse(logSourceConfig.Level, true, out level))
                        {
                            Config[logSourceConfig.Name] = level;
                        }
                    }
                }
            }

            _isDirty = false;
        }

        /// <summary>
        /// Gets the level of information in which to log for the given LogSource by name. Will return the supplied default level if the LogSource is not found.
        /// </summary>
        /// <param name="logSourceName">LogSource name</param>
        /// <param name="defaultLevel">default log level</param>
        /// <returns>The level of logging</returns>
        public static SourceLevels GetLevel(string logSourceName, SourceLevels defaultLevel = SourceLevels.Warning)
        {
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
            // This only changes the in-memory levels. Save must be called to keep them, and
            // LogSources that already exist do not change level.
            Config[logSourceName] = level;
            _isDirty = true;
        }

        private class XmlHelper
        {
            /// <summary>
            /// Loads from XML.
            /// </summary>
            /// <typeparam name="T"></typeparam>
            /// <param name="data">The data.</param>
            /// <returns></returns>
            internal static T LoadFromXml<T>(string data) where T : class
            {
                try
                {
                    using (StringReader stringReader = new StringReader(data))
                    {
                        var xmlSerializer = new XmlSerializer(typeof (T));
                        return xmlSerializer.Deserialize(stringReader) as T;
                    }
                }
                catch (Exception)
                {
                    // Any deserialization error is swallowed and reported as null.
                    return null;
                }
            }

            /// <summary>
            /// Saves to XML.
            /// </summary>
            /// <typeparam name="T"></typeparam>
            /// <param name="obj">The object.</param>
            /// <returns></returns>
            internal static string SaveToXml<T>(T obj) where T : class
            {
                try
                {
                    using (StringWriter stringWriter = new StringWriter())
                    {
                        var xmlSerializer = new XmlSerializer(typeof (T));
                        xmlSerializer.Serialize(stringWriter, obj);
                        stringWriter.Flush();
                        return stringWriter.ToString();
                    }
                }
                catch (Exception)
                {
                    // Any serialization error is swallowed and reported as null.
                    return null;
                }
            }
        }

        /// <summary>
        /// Matches the source element of system.diagnostics. The level is read from and written to
        /// the switchName attribute.
        /// </summary>
        [XmlType(TypeName = "source")]
        public class LogSourceConfig
        {
            /// <summary>
            /// Gets or sets the name.
            /// </summary>
            /// <value>
            /// The name.
            /// </value>
            [XmlAttribute("name")]
            public string Name { get; set; }

            /// <summary>
            /// Gets or sets the level.
            /// </summary>
            /// <value>
            /// The level.
            /// </value>
            [XmlAttribute("switchName")]
            public string Level { get; set; }

            /// <summary>
            /// Gets or sets the type.
            /// </summary>
            /// <value>
            /// The type.
            /// </value>
            [XmlAttribute("switchType")]
            public string Type { get; set; }
        }

        /// <summary>
        /// The root element is named sources so that the file mirrors the sources list in the
        /// configuration.
        /// </summary>
        [XmlRoot("sources")]
        public class LogSourceConfigList : List<LogSourceConfig>
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="LogSourceConfigList"/> class.
            /// </summary>
            public LogSourceConfigList()
            {
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="LogSourceConfigList"/> class.
            /// </summary>
            /// <param name="list">The list.</param>
            public LogSourceConfigList(IEnumerable<LogSourceConfig> list):base(list)
            {
            }
        }
    }
}
