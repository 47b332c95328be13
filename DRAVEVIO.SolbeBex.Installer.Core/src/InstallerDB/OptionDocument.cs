/*
 * Wraps one deserialized option description, resolves its header text and builds its tree of
 * nested sub-options when it is constructed. The constructor reads ID, version, name, description
 * and release notes, looking up $-wrapped tokens in the option's string table. It then calls
 * GetSubOptions, which fills SubOptionsList from PackageDescriptionXmlCache or, on a cache miss,
 * by scanning description files under the scope path. Each sub-option loaded from disk is itself
 * an OptionDocument, so its own constructor recurses before it is added and cached. GetComponents
 * resolves component references on first call and keeps the result, and options are ordered by the
 * first ';'-separated segment of their Category.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using DRAVEVIO.SolbeBex.Installer.Logging;
using DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB;
using DRAVEVIO.SolbeBex.Installer.Utilities;
using DRAVEVIO.SolbeBex.Installer.Utilities.Security;

namespace DRAVEVIO.SolbeBex.Installer.Core.InstallerDB
{
    public class OptionDocument : InstallerComponentBase, IComparable<OptionDocument>
    {
        /// <summary>
        /// Parsed from General.ID; it stays Guid.Empty when the description has no General section.
        /// </summary>
        private Guid Id;

        /// <summary>
        /// Source object from which every header field, sub-option reference and component
        /// reference is read.
        /// </summary>
        private Option optionXmlObj;

        /// <summary>
        /// Scope package folder, passed to the file search helpers and on to each nested
        /// OptionDocument loaded from disk.
        /// </summary>
        private string scopePath;

        private string version;

        private string name;

        private string description;

        /// <summary>
        /// Path of the XML this option came from; its folder is the base for relative description
        /// and release-note file paths.
        /// </summary>
        private string descriptionFilePath;

        /// <summary>
        /// Null until GetComponents first builds it; after that the same list instance is returned.
        /// </summary>
        private IList<IInstallerComponent> lstComponents;

        /// <summary>
        /// Stays null when the header has no ReleaseDescription.
        /// </summary>
        private string releaseNotes;

        #region Public Properties

        public string ReleaseNotes
        {
            get
            {
                return this.releaseNotes;
            }
        }

        public Guid ID
        {
            get
            {
                return this.Id;
            }
        }

        public string DescriptionFilePath
        {
            get
            {
                return this.descriptionFilePath;
            }
            set
            {
                this.descriptionFilePath = value;
            }
        }

        public string Name
        {
            get
            {
                return this.name;
            }
        }

        public string Description
        {
            get
            {
                return this.description;
            }
        }

        /// <summary>
        /// Filled only by GetSubOptions during construction, in SubOption order; references that
        /// cannot be resolved are left out.
        /// </summary>
        public IList<OptionDocument> SubOptionsList { get; private set; }

        public Option OptionXml
        {
            get
            {
                return this.optionXmlObj;
            }
            set
            {
                this.optionXmlObj = value;
            }
        }

        public string ScopePath
        {
            get
            {
                return this.scopePath;
            }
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
            set
            {
                this.version = value;
            }
        }


        #endregion

        /// <summary>
        /// isAdditionalOptionSet selects the additional-option cache and file set for sub-option
        /// lookup, and is passed down to sub-options loaded that way.
        /// </summary>
        public OptionDocument(string scopePackagePath, Option optionXml, string xmlPath, bool isAdditionalOptionSet = false)
        {
            this.scopePath = scopePackagePath;
            this.optionXmlObj = optionXml;
            this.descriptionFilePath = xmlPath;
            this.SubOptionsList = new List<OptionDocument>();
           
            if (this.optionXmlObj.General != null)
            {
                // new Guid throws FormatException if General.ID is not in a recognised GUID
                // format, which aborts construction.
                this.Id = new Guid(this.optionXmlObj.General.ID);
                this.version = this.optionXmlObj.General.Version.Trim();
                // A '$' marks a string-table key: for " $OptName$ ", Trim gives "$OptName$" and
                // Trim('$') gives "OptName", which is compared with each entry's id formatted in
                // the current culture; Find yields null when no entry matches.
                if (this.optionXmlObj.General.Name.Contains('$'))
                {
                    var localizedString =
                            this.optionXmlObj.Strings.ToList().Find(str => str.id.ToString(CultureInfo.CurrentCulture).Equals(this.optionXmlObj.General.Name.Trim().Trim('$')));
                    this.name = InstallerModelHelper.GetLocalizedStringFromPkgDescXml(localizedString);
                }
                else
                {
                    this.name = this.optionXmlObj.General.Name.Trim();                   
                }                               

                if (this.optionXmlObj.General.Description.Contains('$'))
                {                  
                    var localizedString = this.optionXmlObj.Strings.ToList().Find(str => str.id.ToString(CultureInfo.CurrentCulture).Equals(this.optionXmlObj.General.Description.Trim().Trim('$')));
                    this.description = InstallerModelHelper.GetLocalizedStringFromPkgDescXml(localizedString);                    
                    // Only a localized description is checked for being a file; a relative name is
                    // resolved against the folder of descriptionFilePath, so "docs\d.html" with
                    // "pkg\opt.xml" becomes the full path of "pkg\docs\d.html", while an absolute
                    // name is kept by Path.Combine.
                    if (InstallerModelHelper.CheckDescriptionStringType(this.description, this.descriptionFilePath) == DescriptionStringType.File)
                    {
                        this.description = System.IO.Path.GetFullPath(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(this.descriptionFilePath), this.description));                        
                    }
                }
                else
                {
                    this.description = this.optionXmlObj.General.Description.Trim();
                }

                // Release notes are optional and follow the same token and file-path rules as the
                // description.
                if (this.optionXmlObj.General.ReleaseDescription != null)
                {
                    if (this.optionXmlObj.General.ReleaseDescription.Contains('$'))
                    {
                        var localizedString = this.optionXmlObj.Strings.ToList().Find(str => str.id.ToString(CultureInfo.CurrentCulture).Equals(this.optionXmlObj.General.ReleaseDescription.Trim().Trim('$')));
                        this.releaseNotes = InstallerModelHelper.GetLocalizedStringFromPkgDescXml(localizedString);
                        if (InstallerModelHelper.CheckDescriptionStringType(this.releaseNotes, this.descriptionFilePath) == DescriptionStringType.File)
                        {
                            this.releaseNotes = System.IO.Path.GetFullPath(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(this.descriptionFilePath), this.releaseNotes));
                        }
                    }
                    else
                    {
                        this.releaseNotes = this.optionXmlObj.General.ReleaseDescription.Trim();
                    }
                }
            }           
            // Runs even when General is missing, so sub-options are still loaded.
            this.GetSubOptions(isAdditionalOptionSet);
        }

        /// <summary>
        /// For each SubOption reference the cache is tried first; on a miss the first matching file
        /// on disk is loaded, added and cached, and a reference with no match adds nothing.
        /// </summary>
        private void GetSubOptions(bool isAdditionalOptionSet = false)
        {
            if (this.optionXmlObj.SubOption == null)
            {
                return;
            }

            foreach (var option in this.optionXmlObj.SubOption)
            {
                OptionDocument opnDoc;
                // Regular and additional options are looked up in separate caches, with false as
                // the third argument.
                if (!isAdditionalOptionSet)
                {
                     opnDoc = PackageDescriptionXmlCache.GetOption(new Guid(option.ID.Trim()),
                            option.Version, false);    
                }
                else
                {
                    opnDoc = PackageDescriptionXmlCache.GetAddOption(new Guid(option.ID.Trim()),
                            option.Version, false); 
                }

                if (opnDoc != null)
                {
                    this.SubOptionsList.Add(opnDoc);
                }
                else
                {
                    if (!isAdditionalOptionSet)
                    {
                        // Both the ID and the version are compared, and the first matching file is
                        // added and cached.
                        var filteredOptionfiles = PackageDescFilesFindHelper.GetOptionsFiles(this.scopePath) ?? Enumerable.Empty<string>();
                        foreach (var file in filteredOptionfiles)
                        {
                            // A file that fails to deserialize is logged and skipped, and the
                            // search goes on with the next file.
                            var tempOption = XmlSerialzeHelper.DeserializeFromXml<Option>(file, null);
                            if (tempOption != null)
                            {
                                // ID and version are both trimmed and compared with ordinal,
                                // case-sensitive equality, so "1.0" does not match "1.0.0".
                                if (string.Equals(option.ID.Trim(), tempOption.General.ID.Trim()) &&
                                    string.Equals(option.Version.Trim(), tempOption.General.Version.Trim()))
                                {
                                    // Constructing this document loads its own sub-options first,
                                    // so the whole subtree exists before it is added to the list
                                    // and cache.
                                    var opn = new OptionDocument(scopePath, tempOption, file);
                                    opn.DescriptionFilePath = file;
                                    this.SubOptionsList.Add(opn);
                                    PackageDescriptionXmlCache.AddOption(opn);
                                    break;
                                }
                            }
                            else
                            {
                                Log.Detailed.LogInformation(String.Format(CultureInfo.CurrentUICulture, "Failed to load Option description XML '{0}'", file));
                            }
                        }
                    }
                    else
                    {
                        // Verify application certificate signing
                        var nSysCert = VerifySign.VerifyApplicationCertificate();
                        // The certificate kind is read once per unresolved sub-option; here it
                        // only feeds the log text, while the signature check below uses it to
                        // choose the certificate.
                        var sCertSignInfo = (nSysCert == VerifySignCertificate.SignedWithLocalCertificate) ? "local certificate" : "end user certificate";
                        Log.Detailed.LogInformation("Verifying suboption description xmls with the certificate {0}", sCertSignInfo);
                      
                        var filteredaddOptionfiles = PackageDescFilesFindHelper.GetAddOptionsFiles(this.scopePath) ?? Enumerable.Empty<string>();
                        foreach (var file in filteredaddOptionfiles)
                        {
                            // A file whose signature check fails is logged with an
                            // IntegrityException and is never deserialized.
                            var nret = VerifySign.VerifySignature(file, nSysCert == VerifySignCertificate.SignedWithLocalCertificate);
                            if (nret != VerifySignResult.Success)
                            {
                                Log.Detailed.HandleException(new IntegrityException());
                                Log.Detailed.LogInformation("{0} could not be verified successfully.", file);
                                continue;
                            }                           
                            var tempOption = XmlSerialzeHelper.DeserializeFromXml<Option>(file, null);
                            // Unlike the regular branch, the version is not compared, so a file
                            // whose version differs from the reference still matches.
                            if (tempOption != null && string.Equals(option.ID.Trim(), tempOption.General.ID.Trim()))
                            {
                                // Passing true keeps nested sub-options of this file in the
                                // additional-option cache and file set.
                                var opn = new OptionDocument(scopePath, tempOption, file, true);
                                opn.DescriptionFilePath = file;
                                this.SubOptionsList.Add(opn);                                
                                PackageDescriptionXmlCache.AddAdditionOption(opn);
                                Log.Detailed.LogInformation(
                                    string.Format(CultureInfo.CurrentCulture, "Loaded successfully Option description XML '{0}', ID: {1} Version: {2} ", opn.Name, opn.ID, opn.Version));
                                // Only the first verified file with a matching ID is taken.
                                break;
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Each reference is resolved from the component cache, then from the distributed component
        /// list; unresolved ones are logged as critical and left out.
        /// </summary>
        public IList<IInstallerComponent> GetComponents()
        {
            IInstallerComponent installerComponent = null;
            try
            {
                // With no component references a fresh empty list is returned and lstComponents
                // stays null, so this branch is taken again on every call.
                if (this.optionXmlObj.Component == null)
                {
                    return new List<IInstallerComponent>();
                }

                if (this.lstComponents != null)
                {
                    return this.lstComponents;
                }

                // The field is set before the loop, so if an exception stops the loop, the partly
                // filled list is returned now and on later calls.
                this.lstComponents = new List<IInstallerComponent>();
                Log.Detailed.LogInformation(String.Format(CultureInfo.CurrentCulture, "Getting Components for Option '{0}' of Id: {1}, Version: {2}", this.Name, this.ID, this.Version));

                foreach (var component in this.optionXmlObj.Component)
                {
                    installerComponent = PackageDescriptionXmlCache.GetComponentDocument(new Guid(component.ID),
                                                                                         component.Version,
                                                                                         component.Exact);
                    // Fallback lookup with the same ID, version and Exact flag.
                    if (installerComponent == null)
                    {
                        installerComponent = PackageDescriptionXmlCache.GetCompFromAllDistributedCompList(
                            new Guid(component.ID),
                            component.Version,
                            component.Exact);
                    }

                    if (installerComponent != null)
                    {
                        this.lstComponents.Add(installerComponent);
                        Log.Detailed.LogInformation(String.Format(CultureInfo.CurrentCulture, "Component '{0}' for Option '{1}'", installerComponent.Name, this.Name));
                    }
                    else
                    {
                        Log.Detailed.LogCriticalWithoutException(String.Format(CultureInfo.CurrentCulture, "Not found Component '{0}' of Id: {1} Version : {2} for Option {3}", component.Name, component.ID.Trim(), component.Version.Trim(), this.Name));
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Detailed.HandleException(exception, true);
            }

            return this.lstComponents;
        }

        #region IComparable Members

        /// <summary>
        /// Orders by the first ';' segment of Category with culture-sensitive string comparison,
        /// e.g. "Default;Core" against "Tools" compares "Default" with "Tools"; a Category without
        /// ';' is compared whole.
        /// </summary>
        public int CompareTo(OptionDocument other)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other", "Argument: other cannot be null");
            }

            var currentCategory = this.optionXmlObj.General.Category.Split(';');
            var otherCategory = other.optionXmlObj.General.Category.Split(';');
            return currentCategory[0].CompareTo(otherCategory[0]);
        }

        /// <summary>
        /// Static form of the same ordering, usable as a Comparison delegate for List.Sort.
        /// </summary>
        public static int Compare(OptionDocument option1, OptionDocument option2)
        {
            var currentCategory = option1.optionXmlObj.General.Category.Split(';');
            var otherCategory = option2.optionXmlObj.General.Category.Split(';');
            return currentCategory[0].CompareTo(otherCategory[0]);
        }
       
        #endregion
    }
}
