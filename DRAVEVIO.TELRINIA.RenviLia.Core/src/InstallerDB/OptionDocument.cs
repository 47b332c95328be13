/*
 * Wraps one deserialized option description, resolving its ID, version, and localized name,
 * description and release notes from the option's own string table when a field holds a $-wrapped
 * key. Construction ends by trying to resolve each listed sub-option, first from
 * PackageDescriptionXmlCache and otherwise by scanning the package folder, so building one
 * OptionDocument can recursively build and cache a whole tree of them. Regular and additional
 * options use separate cache calls and file types, and the additional path also checks each file's
 * signature. Components are resolved on the first GetComponents call and kept for later calls, and
 * CompareTo and Compare order options by the first segment of their category.
 */
namespace DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;

    using DRAVEVIO.TELRINIA.RenviLia.Utilities;
    using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.InstallerDB;

    public class OptionDocument : InstallerComponentBase, IComparable<OptionDocument>
    {
        /// <summary>
        /// Stays Guid.Empty when the description has no General section; the version and text
        /// fields then stay null.
        /// </summary>
        Guid Id;
        /// <summary>
        /// Folder scanned for sub-option files; it is handed unchanged to each sub-option built
        /// from a file here, so a whole tree searches the same folder.
        /// </summary>
        string scopePath;

        private IList<OptionDocument> lstSubOptions;
        private Option optionXmlObj;

        private string version;
        private string name;
        private string description;
        private string descriptionFilePath;
        /// <summary>
        /// Null until GetComponents first gets past its empty-component check; after that this list
        /// is returned as is on every call.
        /// </summary>
        private IList<IInstallerComponent> lstComponents;
        private string releaseNotes;

        public string ReleaseNotes
        {
            get
            {
                return this.releaseNotes;
            }
        }

        public Guid ID
        {
            get { return this.Id; }
        }

        public string DescriptionFilePath
        {
            get { return this.descriptionFilePath; }
            set { this.descriptionFilePath = value; }
        }

        public string Name
        {
            get { return this.name; }
        }

        public string EnglishName { get; set; }

        public string Description
        {
            get { return this.description; }
        }
    
        public IList<OptionDocument> SubOptionsList
        {
            get { return this.lstSubOptions; }
        }

        public Option OptionXml
        {
            get { return this.optionXmlObj; }
            set
            {
                this.optionXmlObj = value;
            }
        }

        public string ScopePath
        {
            get { return this.scopePath; }
            set
            {
                this.scopePath = value;
            }
        }

        public string Version
        {
            get
            { 
                return this.version;
            }
            set { this.version = value; }
        }

        /// <summary>
        /// Fields are set before GetSubOptions runs because the sub-option scan reads scopePath and
        /// optionXmlObj. isAdditionalOptionSet selects the additional-option cache and the signed
        /// *.AddOptionDesc files for sub-options, and is passed on to sub-options built on that
        /// path.
        /// </summary>
        public OptionDocument(string scopePackagePath, Option optionXml, string xmlPath, bool isAdditionalOptionSet = false)
        {
            this.scopePath = scopePackagePath;
            this.optionXmlObj = optionXml;
            this.descriptionFilePath = xmlPath;
            this.lstSubOptions = new List<OptionDocument>();
            if (this.optionXmlObj.General != null)
            {
                // General.ID must be Guid text; new Guid throws on anything else, and the
                // exception leaves the constructor.
                this.Id = new Guid(this.optionXmlObj.General.ID);
                this.version = this.optionXmlObj.General.Version.Trim();
                // A $ marks a string-table key: for a Name of "$12$", Trim('$') gives "12", which
                // is compared with each entry's id formatted in the current culture, and the first
                // match supplies both the localized name and EnglishName.
                if (this.optionXmlObj.General.Name.Contains("$"))
                {
                    var text = this.optionXmlObj.Strings.ToList().Find(
                        delegate(Text str)
                        { return str.id.ToString(CultureInfo.CurrentCulture).Equals(this.optionXmlObj.General.Name.Trim().Trim('$')); });
                    this.name = InstallerModelHelper.GetLocalizedStringFromPkgDescXml(text);
                    this.EnglishName = InstallerModelHelper.GetEnglishNameFromXml(text);
                }
                else
                {
                    this.name = this.optionXmlObj.General.Name.Trim();
                    this.EnglishName = this.name;
                }

                if (this.optionXmlObj.General.Description.Contains("$"))
                {
                    var text = this.optionXmlObj.Strings.ToList().Find(
                        delegate(Text str)
                        { return str.id.ToString(CultureInfo.CurrentCulture).Equals(this.optionXmlObj.General.Description.Trim().Trim('$')); });
                    this.description = InstallerModelHelper.GetLocalizedStringFromPkgDescXml(text);
                    // When the helper classes the localized text as a file location, it is made
                    // absolute against the description file's folder: for C:\pkg\opt.OptionDesc
                    // and text docs\a.rtf the result is C:\pkg\docs\a.rtf.
                    if (InstallerModelHelper.CheckDescriptionStringType(this.description, this.descriptionFilePath) == DescriptionStringType.FileLocation)
                    {
                        this.description = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(descriptionFilePath), this.description));
                    }
                }
                else
                {
                    this.description = this.optionXmlObj.General.Description.Trim();
                }

                // Release notes are optional and stay null without ReleaseDescription; when
                // present they are resolved like the description, file paths included.
                if (this.optionXmlObj.General.ReleaseDescription != null)
                {
                    if (this.optionXmlObj.General.ReleaseDescription.Contains("$"))
                    {
                        var text = this.optionXmlObj.Strings.ToList().Find(
                            delegate(Text str)
                            { return str.id.ToString(CultureInfo.CurrentCulture).Equals(this.optionXmlObj.General.ReleaseDescription.Trim().Trim('$')); });
                        this.releaseNotes = InstallerModelHelper.GetLocalizedStringFromPkgDescXml(text);
                        if (InstallerModelHelper.CheckDescriptionStringType(this.releaseNotes, this.descriptionFilePath) == DescriptionStringType.FileLocation)
                        {
                            this.releaseNotes = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(descriptionFilePath), this.releaseNotes));
                        }
                    }
                    else
                    {
                        this.releaseNotes = this.optionXmlObj.General.ReleaseDescription.Trim();
                    }
                }

            }

            // Runs even without a General section, so sub-options are still collected.
            GetSubOptions(isAdditionalOptionSet);
        }

        /// <summary>
        /// Resolves each listed sub-option: first from the shared cache, then by scanning the
        /// package folder for a file with the same ID. Like the option set lookup, the regular file
        /// scan also matches the version.
        /// </summary>
        private void GetSubOptions(bool isAdditionalOptionSet = false)
        {
            if (this.optionXmlObj.SubOption == null) return;
            // Each sub-option yields at most one document; one found neither in the cache nor in
            // any file is skipped with no entry and no log line.
            foreach (SubOption subOption in this.optionXmlObj.SubOption)
            {
                OptionDocument OptionDoc;
                if (!isAdditionalOptionSet)
                {
                    OptionDoc = PackageDescriptionXmlCache.GetOption(new Guid(subOption.ID.Trim()), subOption.Version, false);
                }
                else
                {
                    OptionDoc = PackageDescriptionXmlCache.GetAddOption(new Guid(subOption.ID.Trim()), subOption.Version, false);
                }

                if (OptionDoc != null)
                {
                    this.lstSubOptions.Add(OptionDoc);
                }
                else if (!isAdditionalOptionSet)
                {
                    // Both the ID and the version are compared, and the first matching file is
                    // added and cached. GetOptionsFiles returns null when the folder is missing,
                    // which gives no files.
                    var lstOptionFiles = PackageDescFilesFindHelper.GetOptionsFiles(this.scopePath);
                    // Paths come in the order Directory.GetFiles yields, so when several files
                    // share an ID and version, that order decides which one is used.
                    foreach (string file in lstOptionFiles ?? Enumerable.Empty<string>())
                    {
                        Option optdescObj = XmlSerialzeHelper.DeserializeFromXml<Option>(file);
                        if (optdescObj != null)
                        {
                            if (string.Equals(subOption.ID.Trim(), optdescObj.General.ID.Trim()) &&
                                string.Equals(subOption.Version.Trim(), optdescObj.General.Version.Trim()))
                            {
                                // The new document resolves its own sub-options before it is added
                                // here and cached, so a deep chain is fully built before its root
                                // finishes.
                                OptionDocument optdoc = new OptionDocument(this.scopePath, optdescObj, file);
                                optdoc.DescriptionFilePath = file;
                                lstSubOptions.Add(optdoc);
                                PackageDescriptionXmlCache.AddOption(optdoc);
                                break;
                            }
                        }
                        else
                        {
                            Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "Failed to load Option description XML '{0}'", file));
                        }
                    }
                }
                else
                {
                    // The certificate kind is checked once for each sub-option that misses the
                    // additional cache, and that result drives every signature check in the loop
                    // below.
                    bool isDeveloperCertUsed = VerifySign.VerifyApplicationCertificate() == VerifySignCertificate.DeveloperCertificate;
                    string certificateMessage = isDeveloperCertUsed ? "development certificate" : "release certificate";

                    Log.Detailed.LogInformation("Verifying suboption description xmls with the certificate {0}", certificateMessage);

                    var lstOptionFiles = PackageDescFilesFindHelper.GetAddOptionsFiles(this.scopePath);
                    foreach (string file in lstOptionFiles ?? Enumerable.Empty<string>())
                    {
                        // A file whose signature does not verify is reported as an
                        // IntegrityException, logged, and skipped without being deserialized.
                        if (VerifySign.VerifySignature(file, isDeveloperCertUsed) != VerifySignResult.Success)
                        {
                            Log.Detailed.HandleException(new IntegrityException());
                            Log.Detailed.LogInformation("{0} could not be verified successfully.", file);
                            continue;
                        }

                        Option optdescObj = XmlSerialzeHelper.DeserializeFromXml<Option>(file);
                        // Unlike the regular scan, only the trimmed ID is compared, so the first
                        // verified file with that ID is taken whatever its version.
                        if (optdescObj != null && string.Equals(subOption.ID.Trim(), optdescObj.General.ID.Trim()))
                        {
                            // Built as an additional option so its own sub-options also go through
                            // the additional cache and verified files, then stored with
                            // AddAdditionOption.
                            OptionDocument optdoc = new OptionDocument(this.scopePath, optdescObj, file, true);
                            optdoc.DescriptionFilePath = file;
                            lstSubOptions.Add(optdoc);
                            PackageDescriptionXmlCache.AddAdditionOption(optdoc);
                            Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentCulture, "Loaded successfully Option description XML '{0}', ID: {1} Version: {2} ", optdoc.Name, optdoc.ID, optdoc.Version));
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// With no Component entries a new empty list is returned and nothing is stored. Otherwise
        /// each entry is looked up in the component cache, then in the list of all distributed
        /// components, both by ID, version and Exact flag; an entry found in neither is logged as
        /// critical and left out. If an exception escapes the loop it is handled, and the list
        /// filled so far is kept and returned on this and later calls.
        /// </summary>
        public IList<IInstallerComponent> GetComponents()
        {
            IInstallerComponent component = null;
            try
            {
                if (this.optionXmlObj.Component == null)
                {
                    return new List<IInstallerComponent>();
                }

                if (this.lstComponents != null)
                {
                    return this.lstComponents;
                }

                this.lstComponents = new List<IInstallerComponent>();

                Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentCulture,
                    "Getting Components for Option '{0}' of Id: {1}, Version: {2}", this.Name, this.ID, this.Version));

                foreach (Component comp in this.optionXmlObj.Component)
                {
                    // Global component cache
                    component = PackageDescriptionXmlCache.GetComponentDocument(new Guid(comp.ID), comp.Version, comp.Exact);

                    if (component == null)
                    {
                        component = PackageDescriptionXmlCache.GetCompFromAllDistributedCompList(new Guid(comp.ID), comp.Version, comp.Exact);
                    }

                    if (component != null)
                    {
                        this.lstComponents.Add(component);
                        Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentCulture, "Component '{0}' for Option '{1}'",
                            component.Name, this.Name));
                    }
                    else
                    {
                        Log.Detailed.LogCriticalWithoutException(string.Format(CultureInfo.CurrentCulture,
                            "Not found Component '{0}' of Id: {1} Version : {2} for Option {3}", comp.Name, comp.ID.Trim(), comp.Version.Trim(), this.Name));
                    }
                }
            }
            catch (Exception e)
            {
                Log.Detailed.HandleException(e, true);
            }
            return this.lstComponents;
        }

        #region Methods

        /// <summary>
        /// Orders by the part of General.Category before the first ';' using culture-sensitive
        /// string.CompareTo: "Tools;2" against "Base;1" compares "Tools" with "Base" and is
        /// positive, and categories sharing a first segment compare as equal.
        /// </summary>
        public int CompareTo(OptionDocument other)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other", "Argument: other cannot be null");
            }

            string category = this.optionXmlObj.General.Category;
            string otherCategory = other.optionXmlObj.General.Category;

            string[] parts = category.Split(';');
            string[] otherParts = otherCategory.Split(';');

            return parts[0].CompareTo(otherParts[0]);
        }

        /// <summary>
        /// Same ordering as CompareTo but static and without the null check, so it fits a
        /// Comparison&lt;OptionDocument&gt; such as List.Sort takes.
        /// </summary>
        public static int Compare(OptionDocument option1, OptionDocument option2)
        {
            string category = option1.optionXmlObj.General.Category;
            string otherCategory = option2.optionXmlObj.General.Category;

            string[] parts = category.Split(';');
            string[] otherParts = otherCategory.Split(';');

            return parts[0].CompareTo(otherParts[0]);
        }

        #endregion
    }
}
