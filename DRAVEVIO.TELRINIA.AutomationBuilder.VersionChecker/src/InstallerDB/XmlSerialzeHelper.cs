/*
 * Reads and writes XML documents through XmlSerializer and validates input against two schemas
 * shipped as embedded resources. DeserializeFromXml reuses one XmlReaderSettings held in a static
 * field. On each call it loads whichever schema that field still lacks, and each loader first
 * copies its resource to a temp file and then registers the file under its namespace. Failures
 * inside the two public read and write methods are logged and swallowed.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using System.Xml.Schema;

namespace DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.InstallerDB
{
    public static class XmlSerialzeHelper
    {
        private static XmlSchema installerPackageSchema;
        private static XmlSchema signatureSchema;

        public static void LoadInstallerPackageSchema(XmlReaderSettings settings)
        {
            using (Stream schema = typeof(XmlSerialzeHelper).Assembly.GetManifestResourceStream("DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.InstallerDB.RenviLiaPackageSchema.xsd")){
                using (var readerForSchema = XmlReader.Create(schema)) {
                    XmlWriterSettings writerSettings = new XmlWriterSettings();
                    writerSettings.CloseOutput = true;
                    // The resource is written to disk because Schemas.Add with a namespace and a
                    // path reads the schema from a location. The inner using disposes the writer,
                    // so the file is complete and closed before Add opens it.
                    using (var writerForSchemaCopy = XmlWriter.Create(Path.Combine(Path.GetTempPath(), "RenviLiaPackageSchema.xsd"), writerSettings)) {
                        writerForSchemaCopy.WriteNode(readerForSchema, true);
                    }
                    settings.Schemas.Add("http://installer.example/schemas/InstallerPackageDescription", Path.Combine(Path.GetTempPath(), "RenviLiaPackageSchema.xsd"));
                }
            }
        }

        /// <summary>
        /// Uses the same copy-then-register steps as LoadInstallerPackageSchema, here for the
        /// signature schema with its own namespace and temp file name.
        /// </summary>
        public static void LoadSignatureSchema(XmlReaderSettings settings) {
            using (Stream schema = typeof(XmlSerialzeHelper).Assembly.GetManifestResourceStream("DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.InstallerDB.xmldsig-core-schema.xsd")) {
                using (var readerForSchema = XmlReader.Create(schema)) {
                    XmlWriterSettings writerSettings = new XmlWriterSettings();
                    writerSettings.CloseOutput = true;
                    using (var writerForSchemaCopy = XmlWriter.Create(Path.Combine(Path.GetTempPath(), "xmldsig-core-schema.xsd"), writerSettings)) {
                        writerForSchemaCopy.WriteNode(readerForSchema, true);
                    }
                    settings.Schemas.Add("http://www.w3.org/2000/09/xmldsig#", Path.Combine(Path.GetTempPath(), "xmldsig-core-schema.xsd"));
                }
            }
        }

        /// <summary>
        /// Deserializes from XML.
        /// </summary>
        /// <param name="xmlFilePath">The XML file path.</param>
        /// <param name="result">The result.</param>
        /// <param name="schemaVersion">The schema version.</param>
        public static T DeserializeFromXml<T>(string xmlFilePath, T result = null, string schemaVersion = null) where T: class
        {
            // Passing an object in does not fill it. On success result is replaced by a new
            // instance, and on failure the incoming value is returned unchanged (null by default).
            try
            {
                if (settings == null) {
                    settings = new XmlReaderSettings();
                }
                // Because the settings object is shared, these checks load each schema only on the
                // first call that finds it missing. The signature schema is added before the
                // package schema.
                if (!settings.Schemas.Contains("http://www.w3.org/2000/09/xmldsig#")){
                    LoadSignatureSchema(settings);
                }
                if (!settings.Schemas.Contains("http://installer.example/schemas/InstallerPackageDescription")) {
                    LoadInstallerPackageSchema(settings);
                }
                settings.ValidationType = ValidationType.Schema;
                settings.ValidationFlags |= XmlSchemaValidationFlags.None;
                settings.ValidationFlags |= XmlSchemaValidationFlags.ProcessInlineSchema;
                settings.ValidationFlags |= XmlSchemaValidationFlags.ProcessSchemaLocation;
                settings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
                // Removing the handler before adding it keeps exactly one subscription on the
                // shared settings, so repeated calls don't log each validation error several
                // times.
                settings.ValidationEventHandler -= Settings_ValidationEventHandler;
                settings.ValidationEventHandler += Settings_ValidationEventHandler;

                XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));

                //SinceReading the file fron folder or URL.
                using(XmlReader reader = XmlReader.Create(xmlFilePath, settings)){
                    try {
                        // XmlSerializer reports content it cannot map as
                        // InvalidOperationException. The exception is logged here, and result
                        // keeps its incoming value.
                        result = (T) xmlSerializer.Deserialize(reader);
                    } catch (InvalidOperationException ioe) {
                        Log.Detailed.LogError(ioe);
                    }
                }
            }
            catch(Exception e)
            {
                // Catches everything else, such as a missing file or a schema that fails to load,
                // again leaving result unchanged.
                Log.Detailed.LogError(e);
            }

            return result;
        }
        private static XmlReaderSettings settings;

        /// <summary>
        /// Because a handler is attached, validation errors and warnings are passed here rather
        /// than thrown, so a document that fails validation can still deserialize.
        /// </summary>
        private static void Settings_ValidationEventHandler(object sender, ValidationEventArgs e) {
            Log.Detailed.LogError(e.Exception, "Problem @ line: " + e.Exception.LineNumber);
        }

        /// <summary>
        /// Serializes to XML.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="xmlFilePath">The XML file path.</param>
        public static void SerializeToXml<T>(T obj, string xmlFilePath ) where T : class
        {
            try
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
                XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
                xmlWriterSettings.Indent = true;

                // XmlWriter.Create with a path creates or overwrites the file. A failure is only
                // logged, so the caller cannot tell whether the file was written.
                using (XmlWriter writer = XmlWriter.Create(xmlFilePath, xmlWriterSettings))
                {
                    xmlSerializer.Serialize(writer, obj);
                }
            }
            catch(Exception exp)
            {
                Log.Detailed.LogError(exp);
            }
        }
    }
}
