/*
 * Builds the model of an option set from a deserialized OptionSet XML and loads the options it
 * references. The constructor copies ID, version, name, description and release notes from the
 * General section, resolving '$'-wrapped values through the Strings table. It then fills exactly
 * one list: the CBP option list through GetCbpOptions or the regular option list through
 * GetOptions, and the other list stays null. Both loaders try PackageDescriptionXmlCache first,
 * otherwise search description files under the scope path, and cache what they build. For
 * additional tools, GetOptions also gathers shared component IDs across each option tree, and
 * SortOptionSets moves sets whose Category mentions "Default" to the front.
 */
using DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker.InstallerDB;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace DRAVEVIO.TELRINIA.DRenviLia.Core.InstallerDB
{
    /// <summary>
    /// Model Class for Option Set
    /// </summary>
    public class OptionSetDocument : IComparable<OptionSetDocument>
    {
        #region variables

        private OptionSet optionSetXmlObj = null;
        private IList<OptionDocument> lstOptionDocument = null;
        /// <summary>
        /// Created only for a CBP set; lstOptionDocument is then null, and for any other set this
        /// one is null instead.
        /// </summary>
        private IList<OptionDocument> lstCbpOptionDocument = null;
        /// <summary>
        /// Created only by GetOptions, so it is null for CBP sets; each shared component ID appears
        /// in it once.
        /// </summary>
        private IList<string> sharedComponents = null;
        /// <summary>
        /// Turns on shared-component collection in GetOptions; it does not change where options are
        /// looked up.
        /// </summary>
        private bool isAdditionalTool;
        private string scopePath = null;
        private string name = null;
        private string description = null;
        private Guid id = Guid.Empty;
        private string version = null;
        private string releaseNotes = null;
        #endregion

        #region properties

        public Guid ID { get { return id; } }
        public string Name { get { return name; } }
        public string Version { get { return version; } }
        public string Description { get { return description; } }
        public string ReleaseNotes { get { return releaseNotes; } }
        public OptionSet OptionSetXML { get { return optionSetXmlObj; } }
        public IList<OptionDocument> OptionDocumentList { get { return lstOptionDocument; } }
        public IList<OptionDocument> CbpOptionDocumentList { get { return lstCbpOptionDocument; } }
        public IList<string> ShareComponentsList { get { return sharedComponents; } }
        #endregion


        #region Constructor

        /// <summary>
        /// Constructor to populate OptionSet Model
        /// </summary>
        public OptionSetDocument(string scopePackagePath, OptionSet opnSetObj, bool isCbpOptionSet = false, bool isAdditionalOptionSet = false)
        {
            scopePath = scopePackagePath;
            optionSetXmlObj = opnSetObj;
            isAdditionalTool = isAdditionalOptionSet;
            //populate optionset properties from optionset xml
            if (optionSetXmlObj.General != null)
            {
                id = new Guid(optionSetXmlObj.General.ID);
                version = optionSetXmlObj.General.Version.Trim();

                // Same '$' rule as for options, except that the Strings key is formatted with the
                // current UI culture.
                if (optionSetXmlObj.General.Name.Contains('$'))
                {
                    Text nameStr = optionSetXmlObj.Strings.ToList().Find(str => str.id.ToString(CultureInfo.CurrentUICulture).Equals(optionSetXmlObj.General.Name.Trim().Trim(new char[] { '$' })));
                    name = InstallerModelHelper.GetLocalizedStringFromPkgDescXml(nameStr);
                }
                else
                {
                    name = optionSetXmlObj.General.Name.Trim();
                }

                if (optionSetXmlObj.General.Description.Contains('$'))
                {
                    Text desc = optionSetXmlObj.Strings.ToList().Find(str => str.id.ToString(CultureInfo.CurrentUICulture).Equals(optionSetXmlObj.General.Description.Trim().Trim(new char[] { '$' })));
                    // Unlike OptionDocument, a description that names a file is not turned into an
                    // absolute path here.
                    description = InstallerModelHelper.GetLocalizedStringFromPkgDescXml(desc);
                }
                else
                {
                    description = optionSetXmlObj.General.Description.Trim();
                }

                // Optional, so releaseNotes stays null when the XML has no ReleaseDescription.
                if (optionSetXmlObj.General.ReleaseDescription != null)
                {
                    if (optionSetXmlObj.General.ReleaseDescription.Contains('$'))
                    {
                        Text releaseDesc = optionSetXmlObj.Strings.ToList().Find(str => str.id.ToString(CultureInfo.CurrentUICulture).Equals(optionSetXmlObj.General.ReleaseDescription.Trim().Trim(new char[] { '$' })));
                        releaseNotes = InstallerModelHelper.GetLocalizedStringFromPkgDescXml(releaseDesc);
                    }
                    else
                    {
                        releaseNotes = optionSetXmlObj.General.ReleaseDescription.Trim();
                    }
                }
            }

            // Exactly one loader runs, and the list it fills is created just before the call.
            if (isCbpOptionSet)
            {
                lstCbpOptionDocument = new List<OptionDocument>();
                GetCbpOptions();
            }
            else
            {
                lstOptionDocument = new List<OptionDocument>();
                GetOptions();
            }
        }

        #endregion

        #region Methods

        private void GetOptions()
        {
            // Created before the SubOption check, so a non-CBP set without sub-options exposes an
            // empty ShareComponentsList rather than null.
            sharedComponents = new List<string>();
            // A set with no sub-options yields an empty list.
            if (optionSetXmlObj.SubOption == null)
                return;
            foreach (var subOption in optionSetXmlObj.SubOption)
            {
                // Cache lookup by GUID and version, with true as the third argument where
                // OptionDocument passes false.
                OptionDocument option = PackageDescriptionXmlCache.GetOption
                    (new Guid(subOption.ID), subOption.Version, true);

                if (option != null)
                {
                    lstOptionDocument.Add(option);

                    if (isAdditionalTool)
                    {
                        GetShareComponents(option);
                    }
                }
                else
                {
                    //Get all Option description xml
                    var optionDescFiles = PackageDescFilesFindHelper.GetOptionsFiles(scopePath);

                    // The query is lazy: files are deserialized only as the loop below asks, and
                    // because that loop breaks after the first item, later files are not read and
                    // only one OptionDocument is built. A null file list counts as empty. The ID
                    // is compared trimmed but the version untrimmed, so " 1.0" does not match
                    // "1.0".
                    var supportedOption =
                        from file in optionDescFiles ?? Enumerable.Empty<string>()
                        let optionXml = XmlSerialzeHelper.DeserializeFromXml<Option>(file, null)
                        where optionXml != null && string.Equals(subOption.ID.Trim(), optionXml.General.ID.Trim())
                              && string.Equals(subOption.Version, optionXml.General.Version)
                        select new OptionDocument(scopePath, optionXml, file);


                    foreach (OptionDocument subOptionDocument in supportedOption)
                    {
                        lstOptionDocument.Add(subOptionDocument);
                        //Add to cache
                        PackageDescriptionXmlCache.AddOption(subOptionDocument);
                        if (isAdditionalTool)
                        {
                            GetShareComponents(subOptionDocument);
                        }

                        // Only the first match is used, and a sub-option with no matching file is
                        // left out without logging.
                        break;
                    }
                }
            }
        }


        /// <summary>
        /// Adds the ID of each component flagged Shared, skipping IDs already present by exact
        /// case-sensitive match, then recurses into SubOptionsList so nested options contribute as
        /// well.
        /// </summary>
        private void GetShareComponents(OptionDocument optionDoc)
        {
            try
            {
                if (optionDoc.OptionXml.Component != null)
                {
                    foreach (Component component in optionDoc.OptionXml.Component)
                    {
                        if (component.Shared && sharedComponents != null && !sharedComponents.Contains(component.ID))
                        {
                            sharedComponents.Add(component.ID);
                        }
                    }
                }

                if (optionDoc.SubOptionsList.Count > 0)
                {
                    foreach (OptionDocument option in optionDoc.SubOptionsList)
                    {
                        GetShareComponents(option);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception ends collection for this option tree; IDs added before it stay, and
                // construction carries on.
                Log.Detailed.LogInformation("Failed while getting shared components {0}", ex.Message);
            }
        }

        /// <summary>
        /// Same lookup as GetOptions, but it searches the CBP option files, logs each option it
        /// loads and collects no shared components.
        /// </summary>
        private void GetCbpOptions()
        {
            if (optionSetXmlObj.SubOption == null)
                return;
            foreach (var subOption in optionSetXmlObj.SubOption)
            {

                OptionDocument option = PackageDescriptionXmlCache.GetOption(
                        new Guid(subOption.ID), subOption.Version, true);

                if (option != null)
                {
                    lstCbpOptionDocument.Add(option);
                }
                else
                {
                    IEnumerable<string> optionDescFiles = PackageDescFilesFindHelper.GetCbpOptionsFiles(scopePath);
                    var supportedOption =
                        from file in optionDescFiles ?? Enumerable.Empty<string>()
                        let optionXml = XmlSerialzeHelper.DeserializeFromXml<Option>(file, null)
                        where
                            optionXml != null && string.Equals(subOption.ID.Trim(), optionXml.General.ID.Trim())
                            && string.Equals(subOption.Version, optionXml.General.Version)
                        select new OptionDocument(scopePath, optionXml, file);

                    foreach (OptionDocument subOptionDocument in supportedOption)
                    {
                        lstCbpOptionDocument.Add(subOptionDocument);
                        //Add to cache
                        PackageDescriptionXmlCache.AddOption(subOptionDocument);
                        #region Tracing
                        Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "Loaded successfully Option description XML '{0}', ID: {1} Version: {2} ", subOptionDocument.Name, subOptionDocument.ID, subOptionDocument.Version));
                        #endregion
                        break;
                    }
                }
            }
        }

        #endregion

        #region IComparable Members

        /// <summary>
        /// Orders by the text before the first ';' in Category, comparing "Drives;Extra" with
        /// "Basic" as "Drives" against "Basic"; a null other throws ArgumentNullException.
        /// </summary>
        public int CompareTo(OptionSetDocument other)
        {
            if (other == null)
                throw new ArgumentNullException("other", "Argument: other cannot be null");

            string[] thisCategory = optionSetXmlObj.General.Category.Split(';');
            string[] otherCategory = other.optionSetXmlObj.General.Category.Split(';');

            return thisCategory[0].CompareTo(otherCategory[0]);
        }

        /// <summary>
        /// Groups rather than sorts: sets whose Category contains "Default" (case-sensitive) come
        /// first, then all others, each group in input order. For example, A "Tools", B
        /// "Default;X", C "Misc" returns B, A, C. A null input returns an empty list.
        /// </summary>
        public static IList<OptionSetDocument> SortOptionSets(IList<OptionSetDocument> lstOptionsetDoc)
        {

            IList<OptionSetDocument> lstSortedOptionSet = lstOptionsetDoc == null
                ? new List<OptionSetDocument>()
                : lstOptionsetDoc.ToList().FindAll(optionSetDoc => optionSetDoc.OptionSetXML.General.Category.Contains("Default"));


            if (lstOptionsetDoc != null)
            {
                lstOptionsetDoc.ToList().ForEach(optionSetDoc =>
                {
                    // Skips sets already placed in the Default group, so they are not added a
                    // second time.
                    if (!lstSortedOptionSet.Contains(optionSetDoc))
                    {
                        lstSortedOptionSet.Add(optionSetDoc);
                    }
                });
            }

            return lstSortedOptionSet;

        }
        #endregion
    }
}
