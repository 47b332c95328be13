/*
 * Builds an in-memory model of one option from a deserialized Option description XML and links it
 * to its sub-options and components. The constructor copies the ID, version, name, description and
 * release notes out of the General section. Values wrapped in '$' are looked up in the XML's
 * Strings table. It then calls GetSubOptions, which takes each sub-option from
 * PackageDescriptionXmlCache or else scans the package's description files and constructs a child
 * OptionDocument, and that child loads its own sub-options the same way. GetComponents is called
 * later, on demand, and keeps its result for reuse, while CompareTo and Compare order options by
 * the first ';'-separated segment of their Category.
 */
using DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker.InstallerDB;
using DRAVEVIO.TELRINIA.DRenviLia.Core.InterfaceContracts;
using DRAVEVIO.TELRINIA.DRenviLia.Utilities;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace DRAVEVIO.TELRINIA.DRenviLia.Core.InstallerDB
{
    public class OptionDocument : InstallerComponentBase, IComparable<OptionDocument>
    {
        #region variables

        /// <summary>
        /// Created empty in the constructor, so it is not null after construction; only
        /// GetSubOptions adds to it.
        /// </summary>
        private IList<OptionDocument> lstSubOptions = null;
        /// <summary>
        /// Stays Guid.Empty when the XML has no General section.
        /// </summary>
        private Guid Id = Guid.Empty;
        private Option optionXmlObj = null;
        private string scopePath = null;
        private string version = null;
        private string name = null;
        private string description = null;
        private string descriptionFilePath = null;
        /// <summary>
        /// Null until a GetComponents call finds a Component list; from then on every call returns
        /// this same list.
        /// </summary>
        private IList<IInstallerComponent> lstComponents = null;
        private string releaseNotes = null;
        #endregion

        #region properties

        public string ReleaseNotes { get { return releaseNotes; } }
        public Guid ID { get { return Id; } }
        public string DescriptionFilePath { get { return descriptionFilePath; } set { descriptionFilePath = value; } }
        public string Name { get { return name; } }
        public string Description { get { return description; } }
        public IList<OptionDocument> SubOptionsList { get { return lstSubOptions; } }
        public Option OptionXml { get { return optionXmlObj; } set { optionXmlObj = value; } }
        public string ScopePath { get { return scopePath; } set { scopePath = value; } }
        public string Version { get { return version; } set { version = value; } }

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor to populate Option Model
        /// </summary>
        public OptionDocument(string scopePackagePath, Option optionXml, string xmlPath, bool isAdditionalOptionSet = false)
        {

            // These fields are set before the General block because the file-path resolution below
            // and GetSubOptions read scopePath and descriptionFilePath.
            scopePath = scopePackagePath;
            optionXmlObj = optionXml;
            descriptionFilePath = xmlPath;
            // Created before GetSubOptions so children can be appended; an option without
            // sub-options keeps an empty list rather than null.
            lstSubOptions = new List<OptionDocument>();

            //populate Option properties from Option Xml

            if (optionXmlObj.General != null)
            {
                // new Guid throws FormatException if the ID text is not a GUID, which aborts
                // construction.
                Id = new Guid(optionXmlObj.General.ID);
                version = optionXmlObj.General.Version.Trim();

                // A '$' anywhere marks the value as a key into the Strings table, and only leading
                // and trailing '$' are trimmed to form the key, so "$12$" selects the entry whose
                // id formats as "12" under the current culture.
                if (optionXmlObj.General.Name.Contains('$'))
                {
                    Text nameStr = optionXmlObj.Strings.ToList().Find(str => str.id.ToString(CultureInfo.CurrentCulture).Equals(optionXmlObj.General.Name.Trim().Trim(new char[] { '$' })));
                    // Find yields null when no entry matches, and that null is handed to the
                    // helper as it is.
                    name = InstallerModelHelper.GetLocalizedStringFromPkgDescXml(nameStr);
                }
                else
                {
                    name = optionXmlObj.General.Name.Trim();
                }

                if (optionXmlObj.General.Description.Contains('$'))
                {
                    Text description = optionXmlObj.Strings.ToList().Find(str =>
                        str.id.ToString(CultureInfo.CurrentCulture).Equals
                            (optionXmlObj.General.Description.Trim().Trim(new char[] { '$' })));
                    this.description = InstallerModelHelper.GetLocalizedStringFromPkgDescXml(description);

                    // When the resolved text names a file, it is taken as relative to the folder
                    // of the description XML and made absolute: "notes.txt" with the XML at
                    // C:\Pkg\opt.xml becomes C:\Pkg\notes.txt.
                    if (InstallerModelHelper.CheckDescriptionStringType(this.description, descriptionFilePath)
                                == DescriptionStringType.FilePath)
                    {
                        this.description = Path.GetFullPath(Path.Combine
                                (Path.GetDirectoryName(descriptionFilePath), this.description));
                    }
                }
                else
                {
                    // A literal description is only trimmed and, unlike the '$' branch, is never
                    // resolved as a file path.
                    description = optionXmlObj.General.Description.Trim();
                }

                // ReleaseDescription is optional and releaseNotes stays null when it is absent,
                // while Name and Description are read without a null check.
                if (optionXmlObj.General.ReleaseDescription != null)
                {
                    if (optionXmlObj.General.ReleaseDescription.Contains('$'))
                    {
                        Text releaseDesc = optionXmlObj.Strings.ToList().Find(str =>
                            str.id.ToString(CultureInfo.CurrentCulture).Equals
                                (optionXmlObj.General.ReleaseDescription.Trim().Trim(new char[] { '$' })));
                        this.releaseNotes = InstallerModelHelper.GetLocalizedStringFromPkgDescXml(releaseDesc);

                        if (InstallerModelHelper.CheckDescriptionStringType(this.releaseNotes, descriptionFilePath) ==
                            DescriptionStringType.FilePath)
                        {
                            this.releaseNotes = Path.GetFullPath(Path.Combine
                                (Path.GetDirectoryName(descriptionFilePath), this.releaseNotes));
                        }
                    }
                    else
                    {
                        releaseNotes = optionXmlObj.General.ReleaseDescription.Trim();
                    }
                }
            }
            // Runs even when General is null, since sub-option loading depends only on the
            // SubOption list.
            GetSubOptions(isAdditionalOptionSet);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Method to get Suboptions for an Option
        /// </summary>
        private void GetSubOptions(bool isAdditionalOptionSet = false)
        {
            #region Validations

            // With no SubOption entries, SubOptionsList stays empty.
            if (optionXmlObj.SubOption == null)
            {
                return;
            }

            #endregion

            foreach (var optionInfo in optionXmlObj.SubOption)
            {
                // The flag picks which cache is searched, the additional-option cache or the
                // regular option cache, and both lookups use the GUID parsed from the trimmed ID
                // together with the version.
                var subOptionCached = isAdditionalOptionSet ? PackageDescriptionXmlCache.GetAddOption(new Guid(optionInfo.ID.Trim()), optionInfo.Version, false) : PackageDescriptionXmlCache.GetOption(new Guid(optionInfo.ID.Trim()), optionInfo.Version, false);

                OptionDocument option = subOptionCached;

                if (option != null)
                {
                    lstSubOptions.Add(option);
                }
                else
                {
                    //Get all options description xmls from the packages
                    if (!isAdditionalOptionSet)
                    {
                        // On a cache miss, the option description files under scopePath are
                        // deserialized one after another until one matches.
                        var optionDescFiles = PackageDescFilesFindHelper.GetOptionsFiles(scopePath);

                        foreach (string file in optionDescFiles)
                        {
                            Option option1 = XmlSerialzeHelper.DeserializeFromXml<Option>(file, null);

                            if (option1 != null)
                            {
                                // Both the ID and the version are compared, and the first matching
                                // file is added and cached.
                                if (String.Equals(optionInfo.ID.Trim(), option1.General.ID.Trim()) &&
                                    String.Equals(optionInfo.Version.Trim(), option1.General.Version.Trim()))
                                {
                                    // The child is built without the flag, so its own sub-options
                                    // come from the regular cache and files, and the recursion
                                    // loads the whole tree eagerly.
                                    OptionDocument subOption = new OptionDocument(scopePath, option1, file);
                                    subOption.DescriptionFilePath = file;
                                    lstSubOptions.Add(subOption);

                                    //Add to cache
                                    PackageDescriptionXmlCache.AddOption(subOption);
                                    break;
                                }
                            }
                            else
                            {
                                // An unreadable file is logged and skipped, and if no file
                                // matches, the sub-option is left out without further notice.
                                Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "Failed to load Option description XML '{0}'", file));
                            }
                        }
                    }
                    else
                    {
                        // The result of the application certificate check decides which
                        // certificate VerifySignature checks each file against; the log text calls
                        // them local and end user certificates.
                        var verifyObject =
                            VerifySign.VerifyApplicationCertificate() ==
                            VerifySignCertificate.InstallerL2Certificate;

                        var descriptionType = verifyObject ? "local certificate" : "end user certificate";

                        Log.Detailed.LogInformation("Verifying suboption description xmls with the certificate {0}", descriptionType);

                        foreach (var file in PackageDescFilesFindHelper.GetAddOptionsFiles(scopePath))
                        {
                            // A file whose signature check is not Success is logged together with
                            // an IntegrityException and skipped, so it cannot supply a sub-option.
                            if (VerifySign.VerifySignature(file, verifyObject) !=
                                VerifySignResult.Success)
                            {
                                Log.Detailed.HandleException(new IntegrityException());
                                Log.Detailed.LogInformation("{0} could not be verified successfully.", file);
                                continue;
                            }

                            Option option1 = XmlSerialzeHelper.DeserializeFromXml<Option>(file, null);

                            if (option1 != null)
                            {
                                // Only the ID is compared here, so a signed file of any version
                                // can satisfy the parent's reference.
                                if (String.Equals(optionInfo.ID.Trim(), option1.General.ID.Trim()))
                                {
                                    // The flag is passed on, so nested sub-options are also looked
                                    // up in the additional cache and must pass signature checks.
                                    OptionDocument subOption = new OptionDocument(scopePath, option1, file,
                                        isAdditionalOptionSet);
                                    subOption.DescriptionFilePath = file;
                                    lstSubOptions.Add(subOption);

                                    //Add to cache
                                    PackageDescriptionXmlCache.AddAdditionOption(subOption);
                                    Log.Detailed.LogInformation(
                                        string.Format(CultureInfo.CurrentCulture,
                                            "Loaded successfully Option description XML '{0}', ID: {1} Version: {2} ",
                                            subOption.Name, subOption.ID, subOption.Version));
                                    // The first signed file with a matching ID wins and the rest
                                    // are not examined.
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Method to get the Components defined for an optionset
        /// </summary>
        public IList<IInstallerComponent> GetComponents()
        {
            IInstallerComponent component = null;
            try
            {
                // Returns a new empty list, without storing it, when the XML lists no components,
                // so each such call allocates a fresh list.
                if (optionXmlObj.Component == null)
                {
                    return new List<IInstallerComponent>();
                }
                if (lstComponents != null)
                {
                    return lstComponents;
                }
                // Assigned before the loop, so if an exception interrupts it, a later call returns
                // whatever was collected so far.
                lstComponents = new List<IInstallerComponent>();

                Log.Detailed.LogInformation(String.Format(CultureInfo.CurrentCulture,
                    "Getting Components for Option '{0}' of Id: {1}, Version: {2}", Name, ID, Version));

                foreach (Component optionsComponent in optionXmlObj.Component)
                {
                    // Lookup order is the component-document cache first, then the list of all
                    // distributed components, and both take the GUID, version and Exact flag from
                    // the XML.
                    component = PackageDescriptionXmlCache.GetComponentDocument(
                        new Guid(optionsComponent.ID), optionsComponent.Version, optionsComponent.Exact);

                    if (component == null)
                    {
                        component = PackageDescriptionXmlCache.GetCompFromAllDistributedCompList(
                            new Guid(optionsComponent.ID), optionsComponent.Version, optionsComponent.Exact);
                    }

                    if (component != null)
                    {
                        lstComponents.Add(component);
                        Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentCulture, "Component '{0}' for Option '{1}'", component.Name, Name));
                    }
                    else
                    {
                        // A component found in neither source is logged as critical and skipped,
                        // so the returned list can be shorter than the XML's Component list.
                        Log.Detailed.LogCriticalWithoutException(
                            String.Format(CultureInfo.CurrentCulture,
                            "Not found Component '{0}' of Id: {1} Version : {2} for Option {3}",
                            optionsComponent.Name, optionsComponent.ID.Trim(), optionsComponent.Version.Trim(), Name));
                    }
                }

            }
            catch (Exception ex)
            {
                // Exceptions, including a malformed GUID, go to the logger instead of propagating,
                // and the method still returns lstComponents.
                Log.Detailed.HandleException(ex, true);
            }
            return lstComponents;
        }

        #endregion

        #region IComparable Members

        /// <summary>
        /// Orders by the text before the first ';' in Category using culture-sensitive string
        /// comparison, so "Drives;Extra" against "Basic" compares "Drives" with "Basic" and returns
        /// a positive value. A null other throws ArgumentNullException.
        /// </summary>
        public int CompareTo(OptionDocument other)
        {
            if (other == null)
                throw new ArgumentNullException("other", "Argument: other cannot be null");

            string[] thisCategory = optionXmlObj.General.Category.Split(';');
            string[] otherCategory = other.optionXmlObj.General.Category.Split(';');

            return thisCategory[0].CompareTo(otherCategory[0]);
        }

        /// <summary>
        /// Same ordering as CompareTo in static form, usable as a Comparison delegate; it has no
        /// null check, so a null argument raises NullReferenceException.
        /// </summary>
        public static int Compare(OptionDocument option1, OptionDocument option2)
        {
            string[] thisCategory = option1.optionXmlObj.General.Category.Split(';');
            string[] otherCategory = option2.optionXmlObj.General.Category.Split(';');

            return thisCategory[0].CompareTo(otherCategory[0]);
        }

        #endregion
    }
}
