using System;
using System.ComponentModel;
using DRAVEVIO.TELRINIA.RenviLia.Utilities;

namespace DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.XmlModel
{
    /// <summary>
    /// This class holds the information, that describes an Option Set (e.g. CONNECTED SERVICES, INTERNET OF THINGS (IOT), etc.)
    /// </summary>
    public class OptionSetXmlModel : INotifyPropertyChanged
    {

        /// <summary>
        /// The Unique Identifier for the Option Set
        /// </summary>
        public Guid ID { get; set; }

        public XmlTreeModel _optionSetXmlTreeModel;
        public XmlTreeModel OptionSetXmlTreeModel
        {
            get
            {
                return _optionSetXmlTreeModel;
            }
            set
            {
                _optionSetXmlTreeModel = value;
            }
        }

        /// <summary>
        /// The localized name of the Option Set
        /// </summary>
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
                // Name is the only property that raises PropertyChanged; changes to the other
                // properties are not announced.
                OnPropertyChanged(nameof(Name));
            }
        }

        /// <summary>
        /// The english-language name of the Option Set.
        /// </summary>
        public string EnglishName { get; set; }

        /// <summary>
        /// The version assigned to the Option Set, that is being passed to the Files, that it relays to
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// The user-friendly short description of the Option Set
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// The user-friendy release notes for the Option Set (e.g. release notes for the features in the Option Set)
        /// </summary>
        public string ReleaseNotes { get; set; }
        /// <summary>
        /// Shared by every OptionSetXmlModel and read by SerializeToXml, so it must be set before
        /// serializing.
        /// </summary>
        private static WizardWorkflowTypes _workflowTypes = WizardWorkflowTypes.None;
        public static WizardWorkflowTypes WorkflowTypes
        {
            get
            {
                return _workflowTypes;
            }
            set
            {
                _workflowTypes = value;
            }
        }
        /// <summary>
        ///  Default ctor
        /// </summary>
        public OptionSetXmlModel()
        {
            ID = Guid.Empty;
            Name = string.Empty;
            EnglishName = string.Empty;
            Version = string.Empty;
            Description = string.Empty;
            ReleaseNotes = string.Empty;
        }

        /// <summary>
        /// Copy ctor
        /// </summary>
        /// <param name="optionSetModel">option set model used to copy</param>
        public OptionSetXmlModel(OptionSetXmlModel optionSetModel)
        {
            ID = optionSetModel.ID;
            Name = optionSetModel.Name;
            // The fallback to Name applies only when EnglishName is null; an empty EnglishName is
            // copied as empty.
            EnglishName = optionSetModel.EnglishName ?? optionSetModel.Name;
            Version = optionSetModel.Version;
            Description = optionSetModel.Description;
            ReleaseNotes = optionSetModel.ReleaseNotes;
            OptionSetXmlTreeModel = optionSetModel.OptionSetXmlTreeModel;
        }

        /// <summary>
        /// Overriten ToString
        /// </summary>
        /// <returns>localized name</returns>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Deserialize the option set model from xml
        /// </summary>
        /// <param name="xmlParams">xml parameters to use</param>
        /// <param name="xPath">path to start from to read</param>
        public void DeserializeFromXml(XMLParameters xmlParams, string xPath)
        {
            Log.Detailed.Require(xmlParams != null);
            Log.Detailed.Require(!string.IsNullOrEmpty(xPath));

            // The null check is repeated here so that a null xmlParams leaves every field
            // unchanged instead of being dereferenced.
            if (xmlParams != null)
            {
                // The fallback string parses to Guid.Empty; any other text that is not a valid
                // GUID makes the Guid constructor throw FormatException.
                ID = new Guid(xmlParams.QueryString(xPath + "//@id", Guid.Empty.ToString()));
                Name = xmlParams.QueryString(xPath + "//@name", string.Empty);
                EnglishName = xmlParams.QueryString(xPath + "//@englishName", string.Empty);
                Version = xmlParams.QueryString(xPath + "//@version", string.Empty);
                Description = xmlParams.QueryString(xPath + "//@description", string.Empty);
                ReleaseNotes = xmlParams.QueryString(xPath + "//@releaseNotes", string.Empty);
            }
        }

        /// <summary>
        /// Serialize the option set model to xml
        /// </summary>
        /// <param name="xmlParams">xml parameters to use</param>
        /// <param name="xPath">path to start writing from</param>
        public void SerializeToXml(XMLParameters xmlParams, string xPath)
        {
            Log.Detailed.Require(xmlParams != null);
            Log.Detailed.Require(!string.IsNullOrEmpty(xPath));

            if (xmlParams != null)
            {
                // Only the exact path "/Product/OptionSet" gets the offline-tools flag; any other
                // path, including one with a trailing slash, writes the remaining attributes
                // without it.
                if (xPath.Equals("/Product/OptionSet"))
                {
                    // WorkflowTypes is static, so this flag reflects the workflow set for the
                    // whole process, not for this instance; with the default None it is written as
                    // "False".
                    if (WorkflowTypes == WizardWorkflowTypes.DownloadOfflineAdditionalTools || WorkflowTypes == WizardWorkflowTypes.InstallAdditionalTools)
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
                xmlParams.WriteAttribute(xPath + "//@englishName", EnglishName);
                xmlParams.WriteAttribute(xPath + "//@version", Version);
                xmlParams.WriteAttribute(xPath + "//@description", Description);
                // Null or whitespace-only release notes are written as an empty attribute, e.g. "
                // " becomes "".
                xmlParams.WriteAttribute(xPath + "//@releaseNotes", (string.IsNullOrWhiteSpace(ReleaseNotes)) ? string.Empty : ReleaseNotes);
            }
        }


        private void OnPropertyChanged(string prop)
        {
            // The event is null while nothing is subscribed, for example during construction.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
