namespace DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.InstallerDB
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    /// <summary>
    /// Reader settings are cached in a static field and shared by every call, so schemas are loaded
    /// once per process.
    /// </summary>
    public static class XmlSerialzeHelper
    {
        private const string XSD_RESOURCE_NAMESPACE = "DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.InstallerDB";
        private const string VERSION_BORDER_FOR_LEGACY_EXECUTABLES = "2.6.0";

        private static XmlReaderSettings _settings;
        private static bool? _isLegacyExecutable;
        /// <summary>
        /// Decided once from the entry assembly version: below 2.6.0 the legacy package schema is
        /// used. With no entry assembly, the value is false.
        /// </summary>
        private static bool IsLegacyExecutable
        {
            get
            {
                if (!_isLegacyExecutable.HasValue)
                {
                    _isLegacyExecutable = false;
                    var assemblyVersion = Assembly.GetEntryAssembly()?.GetName()?.Version;
                    if (assemblyVersion != null && assemblyVersion < new Version(VERSION_BORDER_FOR_LEGACY_EXECUTABLES))
                    {
                        _isLegacyExecutable = true;
                    }
                }

                return _isLegacyExecutable.Value;
            }
        }

        private static void AddSchema(XmlReaderSettings settings, string xsdName)
        {
            // Schemas are embedded resources named by namespace plus file name; a renamed resource
            // gives a null stream and the failure is only logged by the caller.
            using (Stream stream = typeof(XmlSerialzeHelper).Assembly.GetManifestResourceStream(XSD_RESOURCE_NAMESPACE + "." + xsdName))
            using (XmlReader schemaStreamReader = XmlReader.Create(stream))
            {
                settings.Schemas.Add(null, schemaStreamReader);
            }
        }

        /// <summary>
        /// Deserialize XmlFile into C# object
        /// </summary>
        /// <typeparam name="T">Class object the xml file content shall be deserialized into</typeparam>
        /// <param name="xmlFilePath">Path to the xml file</param>
        /// <param name="result">Result of the function to access additional member beside validation result</param>
        /// <param name="schemaVersion">Version code of schema file which shall be used for validation</param>
        /// <returns>C# object containing all data inside the xml file</returns>
        public static T DeserializeFromXml<T>(string xmlFilePath, T result = null, string schemaVersion = null) where T : class
        {
            return DeserializeFromXml<T>(xmlFilePath, Settings_ValidationEventHandler, result, schemaVersion);
        }

        /// <summary>
        /// Deserialize XmlFile into C# object
        /// </summary>
        /// <typeparam name="T">Class object the xml file content shall be deserialized into</typeparam>
        /// <param name="xmlFilePath">Path to the xml file</param>
        /// <param name="eventHandler">Eventhandler which is used to 'receive' the validation error, warning messages</param>
        /// <param name="result">Result of the function to access additional member beside validation result</param>
        /// <param name="schemaVersion">Version code of schema file which shall be used for validation</param>
        /// <returns>C# object containing all data inside the xml file</returns>
        public static T DeserializeFromXml<T>(string xmlFilePath, ValidationEventHandler eventHandler, T result = null, string schemaVersion = null) where T : class
        {
            try
            {
                if (_settings == null)
                {
                    _settings = new XmlReaderSettings();
                }

                // Add schema definition for DigitalSignature in xmldsig-core-schema.xsd
                if (!_settings.Schemas.Contains(Constants.XSD_NAMESPACE_DIGITAL_SIGNATURE))
                {
                    AddSchema(_settings, "xmldsig-core-schema.xsd");
                }

                // Add schema definition for the xml description file of the installer package
                if (!_settings.Schemas.Contains(Constants.XSD_NAMESPACE_INSTALLER_PACKAGE))
                {
                    var schemaToUse = IsLegacyExecutable ? "Legacy_RenviLiaPackageSchema.xsd" : "RenviLiaPackageSchema.xsd";
                    AddSchema(_settings, schemaToUse);                    
                }

                _settings.ValidationType = ValidationType.Schema;
                _settings.ValidationFlags |= XmlSchemaValidationFlags.None;
                _settings.ValidationFlags |= XmlSchemaValidationFlags.ProcessInlineSchema;
                _settings.ValidationFlags |= XmlSchemaValidationFlags.ProcessSchemaLocation;
                _settings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
                // The handler is added to the shared settings for this call only and is
                // removed again once the deserialization has finished.
                _settings.ValidationEventHandler += eventHandler;

                var serializer = new XmlSerializer(typeof(T));

                using (var reader = XmlReader.Create(xmlFilePath, _settings))
                {
                    try
                    {
                        // Validation errors are logged through the handler but do not stop
                        // deserialization; only a structural failure throws here.
                        result = (T)serializer.Deserialize(reader);
                    }
                    catch (InvalidOperationException exc)
                    {
                        Log.Detailed.LogError(exc);
                    }
                }
            }
            catch (Exception exc)
            {
                Log.Detailed.LogError(exc);
            }
            finally
            {
                _settings.ValidationEventHandler -= eventHandler;
            }

            // On any failure the caller's result argument comes back unchanged, null by default,
            // so callers must check for null.
            return result;
        }

        private static void Settings_ValidationEventHandler(object sender, ValidationEventArgs e)
        {
            // Assumes e.Exception is set for every validation event.
            Log.Detailed.LogError(e.Exception, "Problem @ line: " + e.Exception.LineNumber.ToString());
        }

        /// <summary>
        /// Serialize C# class object into XmlFile
        /// </summary>
        /// <typeparam name="T">Class object that shall be serialized into the xml file</typeparam>
        /// <param name="obj">Instance of the class object</param>
        /// <param name="xmlFilePath">Path to the xml file</param>
        public static void SerializeToXml<T>(T obj, string xmlFilePath) where T:class
        {
            try
            {
                var serializer = new XmlSerializer(typeof(T));
                var settings = new XmlWriterSettings();
                settings.Indent = true;

                // Overwrites an existing file; errors are logged, not rethrown, so a failed write
                // is not visible to the caller.
                using (var writer = XmlWriter.Create(xmlFilePath, settings))
                {
                    serializer.Serialize(writer, obj);
                }
            }
            catch (Exception exc)
            {
                Log.Detailed.LogError(exc);
            }
        }
    }
}
