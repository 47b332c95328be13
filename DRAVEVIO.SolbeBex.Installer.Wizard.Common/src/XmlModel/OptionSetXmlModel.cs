using System;
using System.Linq;
using System.ComponentModel;
using System.Xml;

using DRAVEVIO.SolbeBex.Installer.Utilities;
using DRAVEVIO.SolbeBex.Installer.Logging;

namespace DRAVEVIO.SolbeBex.Installer.Wizard.Common.XmlModel
{
    /// <summary>
    /// Option set read from and written to the product XML. Name raises PropertyChanged so bound
    /// controls can follow renames.
    /// </summary>
    public class OptionSetXmlModel : INotifyPropertyChanged
    {
        #region Properties

        public Guid ID { get; set; }
        private string _name;
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                // Only Name notifies; changes to the other properties raise no event.
                OnPropertyChanged("Name");
            }
        }
        public string Version { get; set; }
        public string Description { get; set; }
        public string ReleaseNotes { get; set; }
        public string Type { get; set; }
        public object Tag { get; set; }

        /// <summary>
        /// Used to tell whether the tool is used for Install/offline download machine
        /// </summary>
        private static Common.WizardWorkflowTypes _workflowTypes = Common.WizardWorkflowTypes.None;
        /// <summary>
        /// Set the WorkflowTypes, must be called once before using
        /// </summary>
        public static Common.WizardWorkflowTypes WorkflowTypes
        {
            // Static, so one value is shared by every instance.
            set
            {
                _workflowTypes = value;
            }
            get
            {
                return _workflowTypes;
            }
        }

        #endregion Properties

        #region ctor

        public OptionSetXmlModel()
        {
            ID = Guid.Empty;
            Name = String.Empty;
            Version = String.Empty;
            Description = String.Empty;
            ReleaseNotes = String.Empty;
            Type = String.Empty;
            // Tag starts as an empty string, not null.
            Tag = String.Empty;
        }

        /// <summary>
        /// copy constructor
        /// </summary>
        public OptionSetXmlModel(OptionSetXmlModel srcData)
        {
            ID = srcData.ID;
            Name = srcData.Name;
            Version = srcData.Version;
            Description = srcData.Description;
            ReleaseNotes = srcData.ReleaseNotes;
            Type = srcData.Type;
            // Tag is assigned by reference, so both objects share it. Event subscribers are not
            // copied.
            Tag = srcData.Tag;
        }

        #endregion ctor

        #region Methods

        public override string ToString()
        {
            // Returns Name so list controls display the option set's name.
            return Name;
        }

        /// <summary>
        /// Reads the values of this option set model from the product XML
        /// </summary>
        /// <param name="xmlParams">XML parameters reader</param>
        /// <param name="xPath">XML path to the option set node</param>
        public void DeserializeFromXml(XMLParameters xmlParams, string xPath)
        {
            Log.Detailed.Require(xmlParams != null);
            Log.Detailed.Require(!String.IsNullOrEmpty(xPath));

            // With null xmlParams every field keeps its previous value.
            if (xmlParams != null)
            {
                // A missing id falls back to the Guid.Empty text, which parses. A malformed id
                // makes the Guid constructor throw FormatException before any other field is read.
                ID = new Guid(xmlParams.QueryString(xPath + "//@id", Guid.Empty.ToString()));
                Name = xmlParams.QueryString(xPath + "//@name", String.Empty);
                Version = xmlParams.QueryString(xPath + "//@version", String.Empty);
                Description = xmlParams.QueryString(xPath + "//@description", String.Empty);
                ReleaseNotes = xmlParams.QueryString(xPath + "//@releaseNotes", String.Empty);
                Type = xmlParams.QueryString(xPath + "//@type", String.Empty);
            }
        }       
        /// <summary>
        /// Serializes this option set model into a given XmlDocument.
        /// </summary>
        /// <param name="xmlParams">
        /// XML parameters reader/writer to write the serialized data to.
        /// </param>
        /// <param name="xPath">XML path to the option set node</param>
        public void SerializeToXml(XMLParameters xmlParams, string xPath)
        {
            Log.Detailed.Require(xmlParams != null);
            Log.Detailed.Require(!String.IsNullOrEmpty(xPath));
            if (xmlParams != null)
            {
                //Output with this option is especially for the tool or offline license, it tells install machine to use "Force continue" it the rest of content is empty.
                if (xPath.Equals("/Product/OptionSet"))
                {
                    // The flag is written only when xPath is exactly "/Product/OptionSet" under an
                    // ordinal comparison. It reads the static WorkflowTypes, so that must be set
                    // beforehand; left at None, "False" is written.
                    if (WorkflowTypes == Common.WizardWorkflowTypes.OfflineInstallationForAdvancedMode || WorkflowTypes == Common.WizardWorkflowTypes.DownloadOfflineForAdditionalTools)
                    {
                        xmlParams.WriteAttribute(xPath + "//@IsInstallOfflineAdditionalTools", "True");
                    }
                    else
                    {
                        xmlParams.WriteAttribute(xPath + "//@IsInstallOfflineAdditionalTools", "False");
                    }
                }

                xmlParams.WriteAttribute(xPath + "//@id", ID.ToString());
                xmlParams.WriteAttribute(xPath + "//@name", Name);
                xmlParams.WriteAttribute(xPath + "//@version", Version);
                xmlParams.WriteAttribute(xPath + "//@description", Description);
                // Null or whitespace-only release notes are written as an empty attribute.
                xmlParams.WriteAttribute(xPath + "//@releaseNotes", (String.IsNullOrWhiteSpace(ReleaseNotes)) ? String.Empty : ReleaseNotes);
                xmlParams.WriteAttribute(xPath + "//@type", Type);
            }
        }
        #endregion Methods

        #region Events
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(String prop)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
            }
        }
        #endregion //Events
    }
}
