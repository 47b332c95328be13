/*
 * Wraps one deserialized option set and resolves its sub-options into OptionDocument objects at
 * construction. The constructor reads the header much as OptionDocument does, then, depending on
 * isCbpOptionSet, fills CbpOptionDocumentList via GetCbpOptions or OptionDocumentList via
 * GetOptions, leaving the other list null. Both methods take each sub-option from
 * PackageDescriptionXmlCache first and otherwise load the first matching file from disk and cache
 * it. For additional tool sets, GetOptions also walks each option tree to gather the IDs of shared
 * components. Sets order by Category, and SortOptionSets moves Default sets to the front.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DRAVEVIO.SolbeBex.Installer.Logging;
using DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB;

namespace DRAVEVIO.SolbeBex.Installer.Core.InstallerDB
{
    public class OptionSetDocument : IComparable<OptionSetDocument>
    {
        private OptionSet optionSetXmlObj;
        /// <summary>
        /// Null when the set was built as a CBP set.
        /// </summary>
        private IList<OptionDocument> lstOptionDocument;
        /// <summary>
        /// Null unless the set was built as a CBP set.
        /// </summary>
        private IList<OptionDocument> lstCbpOptionDocument;
        private string scopePath;
        private string name;
        private string description;
        private Guid id;
        private string version;
        private string releaseNotes;
        /// <summary>
        /// Created only by GetOptions, so it stays null for CBP sets; it gets entries only when
        /// isAdditionalTool is set.
        /// </summary>
        private IList<string> sharedComponents;
        /// <summary>
        /// Set from isAdditionalOptionSet; it only decides whether shared component IDs are
        /// collected, not which cache or files are searched.
        /// </summary>
        private bool isAdditionalTool;

        #region public properties

        public Guid ID
        {
            get
            {
                return this.id;
            }
        }

        public string Name
        {
            get
            {
                return this.name;
            }
        }

        public string Version
        {
            get
            {
                return this.version;
            }
        }

        public string Description
        {
            get
            {
                return this.description;
            }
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
            get
            {
                return this.optionSetXmlObj;
            }
        }

        public IList<OptionDocument> OptionDocumentList
        {
            get
            {
                return this.lstOptionDocument;
            }
        }

        public IList<OptionDocument> CbpOptionDocumentList
        {
            get
            {
                return this.lstCbpOptionDocument;
            }
        }

        public IList<string> ShareComponentsList
        {
            get
            {
                return this.sharedComponents;
            }
        }

        #endregion

        public OptionSetDocument(string scopePackagePath, OptionSet opnSetObj, bool isCbpOptionSet = false, bool isAdditionalOptionSet = false)
        {
            this.scopePath = scopePackagePath;
            this.optionSetXmlObj = opnSetObj;
            this.isAdditionalTool = isAdditionalOptionSet;
            if (this.optionSetXmlObj.General != null)
            {
                this.id = new Guid(this.optionSetXmlObj.General.ID);
                this.version = this.optionSetXmlObj.General.Version.Trim();
                if (this.optionSetXmlObj.General.Name.Contains('$'))
                {
                    // String ids are formatted with CurrentUICulture here, whereas OptionDocument
                    // uses CurrentCulture; a key such as "$SetName$" is matched as "SetName".
                    var localizedString = 
                        this.optionSetXmlObj.Strings.ToList().Find(str => str.id.ToString(CultureInfo.CurrentUICulture).Equals(this.optionSetXmlObj.General.Name.Trim().Trim('$')));
                    this.name = InstallerModelHelper.GetLocalizedStringFromPkgDescXml(localizedString);                                                 
                }
                else
                {
                   this.name = this.optionSetXmlObj.General.Name.Trim();
                }                
               
                // Unlike OptionDocument, a localized description or release note is not checked
                // for being a file path and is kept as returned by the helper.
                if (this.optionSetXmlObj.General.Description.Contains('$'))
                {
                    var localizedString = this.optionSetXmlObj.Strings.ToList().Find(str => str.id.ToString(CultureInfo.CurrentUICulture).Equals(this.optionSetXmlObj.General.Description.Trim().Trim('$')));
                    this.description = InstallerModelHelper.GetLocalizedStringFromPkgDescXml(localizedString);
                }
                else
                {
                    this.description = this.optionSetXmlObj.General.Description.Trim();
                }

                if (this.optionSetXmlObj.General.ReleaseDescription != null)
                {
                    if (this.optionSetXmlObj.General.ReleaseDescription.Contains('$'))
                    {
                        var localizedString = this.optionSetXmlObj.Strings.ToList().Find(str => str.id.ToString(CultureInfo.CurrentUICulture).Equals(this.optionSetXmlObj.General.ReleaseDescription.Trim().Trim('$')));
                        this.releaseNotes = InstallerModelHelper.GetLocalizedStringFromPkgDescXml(localizedString);
                    }
                    else
                    {
                        this.releaseNotes = this.optionSetXmlObj.General.ReleaseDescription.Trim();
                    }
                }              
            }

            // Exactly one of the two option lists is created; returning here skips GetOptions, so
            // sharedComponents also stays null.
            if (isCbpOptionSet)
            {
                this.lstCbpOptionDocument = new List<OptionDocument>();
                this.GetCbpOptions();
                return;
            }                       

            this.lstOptionDocument = new List<OptionDocument>();
            this.GetOptions();          
        }

        /// <summary>
        /// Each sub-option is resolved from the cache first, or else from the first on-disk option
        /// file that matches both ID and exact Version string. A set with no sub-options yields an
        /// empty list.
        /// </summary>
        private void GetOptions()
        {         
            // Created before the null check, so a set without sub-options still exposes an empty
            // shared list.
            this.sharedComponents = new List<string>();
            if (this.optionSetXmlObj.SubOption == null)
                return;
            foreach (var subOption in this.optionSetXmlObj.SubOption)
            {
                // The third argument is true here, whereas OptionDocument passes false when
                // resolving its sub-options.
                var opnDoc = PackageDescriptionXmlCache.GetOption(new Guid(subOption.ID), subOption.Version, true);
                if (opnDoc != null)
                {
                    this.lstOptionDocument.Add(opnDoc);                 
                    if (this.isAdditionalTool)
                    {
                        this.GetShareComponents(opnDoc);
                    }
                }
                else
                {
                    var optionfiles = PackageDescFilesFindHelper.GetOptionsFiles(this.scopePath) ?? Enumerable.Empty<string>();
                    // The query is lazy: files are deserialized one at a time as the loop pulls
                    // them, so the break after the first match stops any further file reads.
                    var supportedOption = optionfiles.Select(file => new
                                                    {
                                                        file,
                                                        optionXmlObj = XmlSerialzeHelper.DeserializeFromXml<Option>(file, null)
                                                    })
                                         .Where(x => x.optionXmlObj != null)
                                         .Where(x => string.Equals(subOption.ID.Trim(), x.optionXmlObj.General.ID.Trim()) &&
                                                     string.Equals(subOption.Version, x.optionXmlObj.General.Version))
                                         .Select(x => new OptionDocument(this.scopePath, x.optionXmlObj, x.file));                                                     
                    // At most one document is taken per sub-option; when nothing matches, the
                    // sub-option is left out without a log entry.
                    foreach (var opn in supportedOption)
                    {                        
                        this.lstOptionDocument.Add(opn);
                        PackageDescriptionXmlCache.AddOption(opn);

                        if (this.isAdditionalTool)
                        {
                            this.GetShareComponents(opn);
                        }

                        break;
                    }                   
                }
            }
        }

        /// <summary>
        /// Walks the option and its sub-options depth-first, adding each Shared component's ID
        /// once, in first-seen order, with case-sensitive string equality deciding duplicates.
        /// </summary>
        private void GetShareComponents(OptionDocument optionDoc)
        {
            try
            {
                if (optionDoc.OptionXml.Component != null)
                {
                    foreach (var component in optionDoc.OptionXml.Component)
                    {
                        if (component.Shared)
                        {
                            if (this.sharedComponents != null && !this.sharedComponents.Contains(component.ID))
                            {
                                this.sharedComponents.Add(component.ID);
                            }
                        }
                    }
                }

                // Each recursive call has its own try block, so an exception in one sub-option's
                // tree is logged there and its siblings are still visited.
                if (optionDoc.SubOptionsList.Count > 0)
                {
                    foreach (var subOption in optionDoc.SubOptionsList)
                    {
                        this.GetShareComponents(subOption);
                    }
                }
            }
            catch (Exception exception)
            {
                // Failures are only logged; IDs collected before the exception are kept.
                Log.Detailed.LogInformation("Failed while getting shared components {0}", exception.Message);
            }           
        }

        /// <summary>
        /// Same lookup as GetOptions but over CBP option files, with no shared-component collection
        /// and a log entry for each file load; results still go into the cache through AddOption.
        /// </summary>
        private void GetCbpOptions()
        {          
            if (this.optionSetXmlObj.SubOption == null)
                return;
            foreach (var subOption in this.optionSetXmlObj.SubOption)
            {
                var opnDoc = PackageDescriptionXmlCache.GetOption(new Guid(subOption.ID), subOption.Version, true);
                if (opnDoc != null)
                {
                    this.lstCbpOptionDocument.Add(opnDoc);
                }
                else
                {
                    var optionfiles = PackageDescFilesFindHelper.GetCbpOptionsFiles(this.scopePath) ?? Enumerable.Empty<string>();
                    // Deserialization is deferred here too, so only files up to the first match
                    // are read.
                    var supportedOption = optionfiles.Select(file => new
                    {
                        file,
                        optionXmlObj = XmlSerialzeHelper.DeserializeFromXml<Option>(file, null)
                    })
                         .Where(x => x.optionXmlObj != null)
                         .Where(x => string.Equals(subOption.ID.Trim(), x.optionXmlObj.General.ID.Trim()) &&
                                     string.Equals(subOption.Version, x.optionXmlObj.General.Version))
                         .Select(x => new OptionDocument(this.scopePath, x.optionXmlObj, x.file));
                    foreach (var opn in supportedOption)
                    {
                        this.lstCbpOptionDocument.Add(opn);
                        PackageDescriptionXmlCache.AddOption(opn);
                        Log.Detailed.LogInformation(
                                string.Format(CultureInfo.CurrentUICulture, "Loaded successfully Option description XML '{0}', ID: {1} Version: {2} ", opn.Name, opn.ID, opn.Version));                        
                        break;
                    }
                }
            }
        }

        #region IComparable Members

        /// <summary>
        /// Same first-segment Category ordering as OptionDocument.CompareTo.
        /// </summary>
        public int CompareTo(OptionSetDocument other)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other", "Argument: other cannot be null");
            }

            var currentCategory = this.optionSetXmlObj.General.Category.Split(';');
            var otherCategory = other.optionSetXmlObj.General.Category.Split(';');
            return currentCategory[0].CompareTo(otherCategory[0]);
        }

        #endregion

        /// <summary>
        /// Partitions the sets stably: those whose Category contains "Default" (case-sensitive,
        /// anywhere in the string) come first, then the rest, each group in input order; e.g.
        /// [Tools, Default;A, Extra, Default;B] becomes [Default;A, Default;B, Tools, Extra].
        /// </summary>
        public static IList<OptionSetDocument> SortOptionSets(IList<OptionSetDocument> lstOptionsetDoc)
        {
            // Bring Default Options to top
            var lstSortedOptionSet = lstOptionsetDoc.ToList().FindAll(
                                                    optionSetDoc => optionSetDoc.OptionSetXML.General.Category.Contains(
                                                            "Default"));

            // rest option would be after default options
            if (lstOptionsetDoc != null)
            {
                // Contains uses reference equality, as the class does not override Equals, so a
                // non-Default set listed twice appears once in the result while a Default set
                // listed twice keeps both entries.
                lstOptionsetDoc.ToList().ForEach(optionSetDoc =>
                                                    {
                                                        if (!lstSortedOptionSet.Contains(optionSetDoc))
                                                        {
                                                            lstSortedOptionSet.Add(optionSetDoc);
                                                        }
                                                    });
            }

            // A new list is returned; the input list itself is left unchanged.
            return lstSortedOptionSet;
        }
    }
}
