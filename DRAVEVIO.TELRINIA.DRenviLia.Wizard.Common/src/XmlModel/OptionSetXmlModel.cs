/*
 * Holds one option set's attributes and moves them to and from an XML document through
 * XMLParameters. DeserializeFromXml fills the properties from attributes under a node path, and
 * SerializeToXml writes them back under the same kind of path. A static workflow type, shared by
 * every instance, decides whether serializing the exact path "/Product/OptionSet" also writes an
 * IsInstallOfflineAdditionalTools flag. Name is the only property that raises PropertyChanged, so
 * bindings see no other edits.
 */
using System;
using System.ComponentModel;
using DRAVEVIO.TELRINIA.DRenviLia.Utilities;

namespace DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common.XmlModel
{
    /// <summary>
    /// This class defines the OptionSet the Node in the Product.xml file engine specifies the Option Set Related Information in the Product.xml
    /// </summary>
    /// 
    public class OptionSetXmlModel : INotifyPropertyChanged
    {
        private string _name;

        public Guid ID { get; set; }

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                // Raises the event on every assignment, even when the value is unchanged; the
                // constructors' assignments fire it too, before anyone can have subscribed.
                this.OnPropertyChanged("Name");
            }
        }

        public String Version { get; set; }
        public String Description { get; set; }
        public String ReleaseNotes { get; set; }
        public String Type { get; set; }
        public object Tag { get; set; }

        /// <summary>
        /// Static, so setting it changes the flag that any instance writes on its next
        /// serialization.
        /// </summary>
        public static WizardWorkflowTypes WorkflowTypes
        {
            get { return OptionSetXmlModel._workflowTypes; }
            set { OptionSetXmlModel._workflowTypes = value; }
        }
        /// <summary>
        /// OptionSet default constructor
        /// </summary>
        public OptionSetXmlModel()
        {
            this.ID = Guid.Empty;
            this.Name = String.Empty;
            this.Version = String.Empty;
            this.Description = String.Empty;
            this.ReleaseNotes = String.Empty;
            this.Type = String.Empty;
            // Tag starts as an empty string rather than null; neither XML method reads or writes
            // it.
            this.Tag = String.Empty;
        }

        /// <summary>
        /// OptionSet copy constructor
        /// </summary>
        /// <param name="srcData">OptionSet source data</param>
        public OptionSetXmlModel(OptionSetXmlModel srcData)
        {
            this.ID = srcData.ID;
            this.Name = srcData.Name;
            this.Version = srcData.Version;
            this.Description = srcData.Description;
            this.ReleaseNotes = srcData.ReleaseNotes;
            this.Type = srcData.Type;
            // Tag is an object reference, so the copy and the source share the same Tag instance.
            this.Tag = srcData.Tag;
        }

        /// <summary>
        /// Override for ToString which returns the display name of the option
        /// </summary>
        /// <returns>Option name</returns>
        public override string ToString()
        {
            return this.Name;
        }

        /// <summary>
        /// This method deserialize from XML
        /// </summary>
        /// <param name="xmlParams">XML Parameters</param>
        /// <param name="xPath">Node path</param>
        public void DeserializeFromXml(XMLParameters xmlParams, string xPath)
        {
            Log.Detailed.Require(xmlParams != null);
            Log.Detailed.Require(!string.IsNullOrEmpty(xPath));
            // A null xmlParams passes the Require call and is skipped here, leaving every property
            // at its current value.
            if (xmlParams != null)
            {
                // The empty GUID's text is passed as the default so that the Guid constructor can
                // parse it; any other attribute text must be valid GUID format or the constructor
                // throws.
                this.ID = new Guid(xmlParams.QueryString(xPath + "//@id", Guid.Empty.ToString()));
                this.Name = xmlParams.QueryString(xPath + "//@name", string.Empty);
                this.Version = xmlParams.QueryString(xPath + "//@version", string.Empty);
                this.Description = xmlParams.QueryString(xPath + "//@description", string.Empty);
                this.ReleaseNotes = xmlParams.QueryString(xPath + "//@releaseNotes", string.Empty);
                this.Type = xmlParams.QueryString(xPath + "//@type", string.Empty);
            }
        }

        /// <summary>
        /// This method serializes to XML
        /// </summary>
        /// <param name="xmlParams">XML Parameters</param>
        /// <param name="xPath">Node path</param>
        public void SerializeToXml(XMLParameters xmlParams, string xPath)
        {
            Log.Detailed.Require(xmlParams != null);
            Log.Detailed.Require(!string.IsNullOrEmpty(xPath));
            if (xmlParams != null)
            {
                // Ordinal, case-sensitive comparison, so a path such as "/Product/OptionSet/" or
                // one with different casing writes no flag.
                if (xPath.Equals("/Product/OptionSet"))
                {
                    // With the default None, or any workflow other than these two, the flag is
                    // written as "False".
                    if (WorkflowTypes == WizardWorkflowTypes.DownloadOfflineAdditionalTools ||
                        WorkflowTypes == WizardWorkflowTypes.InstallAdditionalTools)
                    {
                        xmlParams.WriteAttribute(xPath + "//@IsInstallOfflineAdditionalTools", "True");
                    }
                    else
                    {
                        xmlParams.WriteAttribute(xPath + "//@IsInstallOfflineAdditionalTools", "False");
                    }
                    
                }
                xmlParams.WriteAttribute(xPath + "//@id", this.ID.ToString());
                xmlParams.WriteAttribute(xPath + "//@name", this.Name);
                xmlParams.WriteAttribute(xPath + "//@version", this.Version);
                xmlParams.WriteAttribute(xPath + "//@description", this.Description);

                // A null or whitespace-only value, for example "   ", is written as an empty
                // string.
                xmlParams.WriteAttribute(xPath + "//@releaseNotes",
                                          string.IsNullOrWhiteSpace(this.ReleaseNotes) ? string.Empty : this.ReleaseNotes);
                xmlParams.WriteAttribute(xPath + "//@type", this.Type);
            }
        }

        private void OnPropertyChanged(string prop)
        {
            // With no handlers attached the event is null, and nothing is raised.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Starts at None until a caller sets WorkflowTypes.
        /// </summary>
        private static WizardWorkflowTypes _workflowTypes=WizardWorkflowTypes.None;
    }
}
