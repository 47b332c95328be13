/*
 * Builds an option set from its deserialized description, resolving the ID, version and localized
 * name, description and release notes, then filling either the regular option list or the Cbp
 * option list, chosen by a constructor flag. Options come from PackageDescriptionXmlCache when
 * present, otherwise from the first matching description file in the package folder, which is then
 * added to the cache. For additional tools, the regular path also gathers the IDs of shared
 * components from each option and its nested sub-options. CompareTo orders sets by their first
 * category segment, and SortOptionSets moves sets whose category mentions Default to the front.
 */
namespace DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.InstallerDB;

    /// <summary>
    /// Option Set document class.
    /// </summary>
    public class OptionSetDocument : IComparable<OptionSetDocument>
    {
        OptionSet optionSetXmlObj;
        /// <summary>
        /// Only one of lstOptionDocument and lstCbpOptionDocument is created, picked by the
        /// constructor flag; the other stays null.
        /// </summary>
        IList<OptionDocument> lstOptionDocument;
        IList<OptionDocument> lstCbpOptionDocument;
        /// <summary>
        /// Created only in GetOptions, so it stays null for a Cbp option set; each shared component
        /// ID appears once.
        /// </summary>
        IList<string> sharedComponents;
        /// <summary>
        /// Only decides whether shared components are collected; it is not passed to the
        /// OptionDocuments built here, which are all built as regular options.
        /// </summary>
        bool isAdditionalTool;
        string scopePath;

        string name;
        string description;
        Guid id;
        string version;
        string releaseNotes;

        public Guid ID
        {
            get { return this.id; }
        }

        public string Name
        {
            get { return this.name; }
        }

        public string EnglishName { get; private set; }

        public string Version
        {
            get { return this.version; }
        }

        public string Description
        {
            get { return this.description; }
        }

        public string ReleaseNotes
        {
            get
            {
                return this.releaseNotes;
            }
        }

        public OptionSet OptionSetXML
        {
            get { return this.optionSetXmlObj; }
        }

        public IList<OptionDocument> OptionDocumentList
        {
            get { return this.lstOptionDocument; }
        }

        public IList<OptionDocument> CbpOptionDocumentList
        {
            get { return this.lstCbpOptionDocument; }
        }

        public IList<string> ShareComponentsList
        {
            get { return this.sharedComponents; }
        }

        /// <summary>
        /// Without a General section the ID stays Guid.Empty and the text fields null, but options
        /// are still loaded.
        /// </summary>
        public OptionSetDocument(string scopePackagePath, OptionSet opnSetObj, bool isCbpOptionSet = false, bool isAdditionalOptionSet = false)
        {
            this.scopePath = scopePackagePath;
            this.optionSetXmlObj = opnSetObj;
            this.isAdditionalTool = isAdditionalOptionSet;
            if (this.optionSetXmlObj.General != null)
            {
                this.id = new Guid(this.optionSetXmlObj.General.ID);

                this.version = this.optionSetXmlObj.General.Version.Trim();
                if (this.optionSetXmlObj.General.Name.Contains("$"))
                {
                    // A key such as "$7$" is trimmed to "7" and matched against string-table ids
                    // formatted in the current UI culture; the first match gives both the
                    // localized and the English name.
                    var text = this.optionSetXmlObj.Strings.ToList().Find(
                        delegate(Text str)
                        { return str.id.ToString(CultureInfo.CurrentUICulture).Equals(this.optionSetXmlObj.General.Name.Trim().Trim('$')); });
                    this.name = InstallerModelHelper.GetLocalizedStringFromPkgDescXml(text);
                    this.EnglishName = InstallerModelHelper.GetEnglishNameFromXml(text);
                }
                else
                {
                    this.name = this.optionSetXmlObj.General.Name.Trim();
                    this.EnglishName = this.name;
                }

                if (this.optionSetXmlObj.General.Description.Contains("$"))
                {
                    var text = this.optionSetXmlObj.Strings.ToList().Find(
                        delegate(Text str)
                        { return str.id.ToString(CultureInfo.CurrentUICulture).Equals(this.optionSetXmlObj.General.Description.Trim().Trim('$')); });
                    // Unlike OptionDocument, the localized description and release notes here are
                    // never turned into file paths.
                    this.description = InstallerModelHelper.GetLocalizedStringFromPkgDescXml(text);
                }
                else
                {
                    this.description = this.optionSetXmlObj.General.Description.Trim();
                }

                if (this.optionSetXmlObj.General.ReleaseDescription != null)
                {
                    if (this.optionSetXmlObj.General.ReleaseDescription.Contains("$"))
                    {
                        var text = this.optionSetXmlObj.Strings.ToList().Find(
                            delegate(Text str)
                            { return str.id.ToString(CultureInfo.CurrentUICulture).Equals(this.optionSetXmlObj.General.ReleaseDescription.Trim().Trim('$')); });
                        this.releaseNotes = InstallerModelHelper.GetLocalizedStringFromPkgDescXml(text);
                    }
                    else
                    {
                        this.releaseNotes = this.optionSetXmlObj.General.ReleaseDescription.Trim();
                    }
                }
            }

            if (isCbpOptionSet)
            {
                this.lstCbpOptionDocument = new List<OptionDocument>();
                GetCbpOptions();
            }
            else
            {
                this.lstOptionDocument = new List<OptionDocument>();
                GetOptions();
            }
        }

        /// <summary>
        /// Each sub-option comes from the cache or else from the first *.OptionDesc file whose
        /// trimmed ID equals the sub-option's and whose version string is identical without
        /// trimming, so "1.0 " does not match "1.0". A matching file becomes a cached
        /// OptionDocument that has resolved its own sub-options; a sub-option found nowhere is
        /// skipped silently.
        /// </summary>
        private void GetOptions()
        {
            this.sharedComponents = new List<string>();
            // A set with no sub-options yields an empty list.
            if (this.optionSetXmlObj.SubOption == null)
                return;
            foreach (SubOption subOption in this.optionSetXmlObj.SubOption)
            {
                // Global option Cache
                OptionDocument optdoc = PackageDescriptionXmlCache.GetOption(new Guid(subOption.ID), subOption.Version, true);

                if (optdoc != null)
                {
                    this.lstOptionDocument.Add(optdoc);
                    if (isAdditionalTool)
                    {
                        GetShareComponents(optdoc);
                    }
                }
                else
                {
                    var lstOptionFiles = PackageDescFilesFindHelper.GetOptionsFiles(this.scopePath);
                    foreach (string file in lstOptionFiles ?? Enumerable.Empty<string>())
                    {
                        Option optdescObj = XmlSerialzeHelper.DeserializeFromXml<Option>(file);
                        if (optdescObj != null && optdescObj.General.ID.Trim() == subOption.ID.Trim() && subOption.Version == optdescObj.General.Version)
                        {
                            OptionDocument optDoc = new OptionDocument(this.scopePath, optdescObj, file);
                            lstOptionDocument.Add(optDoc);
                            PackageDescriptionXmlCache.AddOption(optDoc);
                            if (isAdditionalTool)
                            {
                                GetShareComponents(optDoc);
                            }

                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks the option and its sub-options depth first, adding each Shared component whose ID
        /// is not yet listed: option A sharing C1 with sub-option B sharing C1 and C2 gives C1, C2.
        /// An exception is logged and ends the walk below that option, keeping the IDs gathered so
        /// far.
        /// </summary>
        private void GetShareComponents(OptionDocument optionDoc)
        {
            try
            {
                if (optionDoc.OptionXml.Component != null)
                {
                    foreach (Component component in optionDoc.OptionXml.Component)
                    {
                        if (component.Shared && this.sharedComponents != null && !this.sharedComponents.Contains(component.ID))
                        {
                            this.sharedComponents.Add(component.ID);
                        }
                    }
                }

                if (optionDoc.SubOptionsList.Count > 0)
                {
                    foreach (var optDoc in optionDoc.SubOptionsList)
                    {
                        GetShareComponents(optDoc);
                    }
                }
            }
            catch (Exception e)
            {
                Log.Detailed.LogInformation("Failed while getting shared components {0}", e.Message);
            }
        }

        /// <summary>
        /// Gets the cbp options.
        /// </summary>
        private void GetCbpOptions()
        {
            if (this.optionSetXmlObj.SubOption == null)
                return;
            foreach (SubOption subOption in this.optionSetXmlObj.SubOption)
            {
                // Global option Cache
                OptionDocument optdoc = PackageDescriptionXmlCache.GetOption(new Guid(subOption.ID), subOption.Version, true);

                if (optdoc != null)
                {
                    this.lstCbpOptionDocument.Add(optdoc);
                }
                else
                {
                    // The query is lazy and FirstOrDefault stops it at the first match, so files
                    // are deserialized only up to the first with a matching trimmed ID and exact
                    // version, and only one OptionDocument is built; it is cached with AddOption
                    // like the regular options.
                    var optionDocs = (PackageDescFilesFindHelper.GetCbpOptionsFiles(this.scopePath) ?? Enumerable.Empty<string>())
                        .Select(file => new { file, optdescObj = XmlSerialzeHelper.DeserializeFromXml<Option>(file) })
                        .Where(x => x.optdescObj != null)
                        .Where(x => string.Equals(subOption.ID.Trim(), x.optdescObj.General.ID.Trim()) && string.Equals(subOption.Version, x.optdescObj.General.Version))
                        .Select(x => new OptionDocument(this.scopePath, x.optdescObj, x.file));

                    var optionDoc = optionDocs.FirstOrDefault();
                    if (optionDoc != null)
                    {
                        this.lstCbpOptionDocument.Add(optionDoc);
                        PackageDescriptionXmlCache.AddOption(optionDoc);
                        Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "Loaded successfully Option description XML '{0}', ID: {1} Version: {2} ", optionDoc.Name, optionDoc.ID, optionDoc.Version));
                    }
                }
            }
        }

        #region Methods

        /// <summary>
        /// Compares only the part of each category before the first ';', as
        /// OptionDocument.CompareTo does.
        /// </summary>
        public int CompareTo(OptionSetDocument other)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other", "Argument: other cannot be null");
            }

            string category = this.optionSetXmlObj.General.Category;
            string otherCategory = other.optionSetXmlObj.General.Category;

            string[] parts = category.Split(';');
            string[] otherParts = otherCategory.Split(';');

            return parts[0].CompareTo(otherParts[0]);
        }

        /// <summary>
        /// Returns a new list with each set whose category contains "Default" (a case-sensitive
        /// substring test) first, then the rest in original order: A "Tools", B "Default;1" and C
        /// "Default" give B, C, A. Contains compares references, so a set without Default listed
        /// twice appears once.
        /// </summary>
        public static IList<OptionSetDocument> SortOptionSets(IList<OptionSetDocument> lstOptionsetDoc)
        {
            IList<OptionSetDocument> lstWithAllDefaultCategory = lstOptionsetDoc.ToList().FindAll(new Predicate<OptionSetDocument>(
                    (OptionSetDocument optionSetDoc) =>
                    {
                        return optionSetDoc.OptionSetXML.General.Category.Contains("Default");
                    })
                );

            if (lstOptionsetDoc != null)
            {
                foreach (var item in lstOptionsetDoc)
                {
                    if (!lstWithAllDefaultCategory.Contains(item))
                    {
                        lstWithAllDefaultCategory.Add(item);
                    }
                }
            }
            return lstWithAllDefaultCategory;
        }

        #endregion
    }
}
