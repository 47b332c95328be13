/*
 * Holds parsed package descriptions in static dictionaries for the whole process: main option
 * documents, additional option documents, installer components, Codesys package, setup and file
 * list components, and a separate list of all distributed components. Each dictionary is keyed by
 * PkgDescKey, which pairs the package GUID with the exact version string. The Add methods build
 * that key from the object's own id and version and insert it; adding the same id and version
 * string a second time ends in an ArgumentException. The Get methods scan a dictionary by id,
 * either requiring the exact version string or, when matchVersion is false, returning one entry
 * for the id, which for the two IInstallerComponent lookups is the one with the highest parsed
 * version. Entries stay until ClearOptions, ClearAllComponents or ClearAll empties the
 * dictionaries.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB;
using System.Linq;
using System.IO;

#region Using Directives

#endregion

namespace DRAVEVIO.SolbeBex.Installer.Core.InstallerDB
{
    /// <summary>
    /// This class handles the functionality of maintaining the options and components.
    /// </summary>
    public static class PackageDescriptionXmlCache
    {
        #region Private Data

        /// <summary>
        /// Gets or sets the dictOptionDoc
        /// </summary>
        private static Dictionary<PkgDescKey, OptionDocument> dictOptionDoc = new Dictionary<PkgDescKey, OptionDocument>();

        /// <summary>
        /// Gets or sets the dictAddOptionDoc
        /// </summary>
        private static Dictionary<PkgDescKey, OptionDocument> dictAddOptionDoc = new Dictionary<PkgDescKey, OptionDocument>();

        /// <summary>
        /// Gets or sets the dictComponents
        /// </summary>
        private static Dictionary<PkgDescKey, IInstallerComponent> dictComponents = new Dictionary<PkgDescKey, IInstallerComponent>();

        /// <summary>
        /// Gets or sets the dictCodesysPackageComponents
        /// </summary>
        private static Dictionary<PkgDescKey, CodesysPackageComponent> dictCodesysPackageComponents =
                                new Dictionary<PkgDescKey, CodesysPackageComponent>();

        /// <summary>
        /// Gets or sets the dictSetupComponents
        /// </summary>
        private static Dictionary<PkgDescKey, SetupComponent> dictSetupComponents =
                                new Dictionary<PkgDescKey, SetupComponent>();

        /// <summary>
        /// Gets or sets the dictFileListComponents
        /// </summary>
        private static Dictionary<PkgDescKey, FileListComponent> dictFileListComponents =
                                new Dictionary<PkgDescKey, FileListComponent>();

        /// <summary>
        /// Gets or sets the dictAllDistributedComps
        /// </summary>
        private static Dictionary<PkgDescKey, IInstallerComponent> dictAllDistributedComps =
                    new Dictionary<PkgDescKey, IInstallerComponent>();

        /// <summary>
        /// ObjectType in Cache
        /// </summary>
        private enum ObjectTypeInCache
        {
            /// <summary>
            /// Each member selects one of the seven dictionaries inside ContainsKey; the enum is
            /// private, so its numeric values matter only within this class.
            /// </summary>
            Option = 0,
            AddOption,
            IInstallerComponent,
            CodesysPackageComponent,
            SetupComponent,
            FileListComponent,
            AllDistributedComponent
        }

        #endregion Private Data

        #region Methods

        #region Clear Option & Components

        /// <summary>
        /// To Clear the Option Document
        /// </summary>
        public static void ClearOptions()
        {
            // The main and the additional option caches are both cleared.
            if (dictOptionDoc != null)
            {
                dictOptionDoc.Clear();
            }

            if (dictAddOptionDoc != null)
            {
                dictAddOptionDoc.Clear();
            }
        }

        /// <summary>
        /// To Clear the Components
        /// </summary>
        public static void ClearAllComponents()
        {
            // Empties all five component dictionaries, including the all-distributed list; the two
            // option dictionaries are left for ClearOptions.
            if (dictComponents != null)
            {
                dictComponents.Clear();
            }

            if (dictCodesysPackageComponents != null)
            {
                dictCodesysPackageComponents.Clear();
            }

            if (dictSetupComponents != null)
            {
                dictSetupComponents.Clear();
            }

            if (dictFileListComponents != null)
            {
                dictFileListComponents.Clear();
            }

            if (dictAllDistributedComps != null)
            {
                dictAllDistributedComps.Clear();
            }
        }

        #endregion Clear Option & Components

        /// <summary>
        /// To Clear Option & Components
        /// </summary>
        public static void ClearAll()
        {
            // The two calls touch separate dictionaries, so running options first and components
            // second does not change the end state.
            ClearOptions();
            ClearAllComponents();
        }

        /// <summary>
        /// Maps the cache type to its dictionary and asks that dictionary for the key, so a match
        /// needs PkgDescKey equality: the same GUID and an ordinally equal version string. A value
        /// outside the enum passes through the switch and gives false.
        /// </summary>
        private static bool ContainsKey(PkgDescKey key, ObjectTypeInCache eObjectType)
        {
            bool bRetVal = false;
            switch (eObjectType)
            {
                case ObjectTypeInCache.Option:
                    bRetVal = dictOptionDoc.ContainsKey(key);
                    break;
                case ObjectTypeInCache.AddOption:
                    bRetVal = dictAddOptionDoc.ContainsKey(key);
                    break;
                case ObjectTypeInCache.CodesysPackageComponent:
                    bRetVal = dictCodesysPackageComponents.ContainsKey(key);
                    break;
                case ObjectTypeInCache.SetupComponent:
                    bRetVal = dictSetupComponents.ContainsKey(key);
                    break;
                case ObjectTypeInCache.FileListComponent:
                    bRetVal = dictFileListComponents.ContainsKey(key);
                    break;
                case ObjectTypeInCache.IInstallerComponent:
                    bRetVal = dictComponents.ContainsKey(key);
                    break;
                case ObjectTypeInCache.AllDistributedComponent:
                    bRetVal = dictAllDistributedComps.ContainsKey(key);
                    break;
            }
            return bRetVal;
        }

        #region Option

        /// <summary>
        /// To Add option in Cache.
        /// </summary>
        /// <param name="optionDoc">OptionDocument</param>
        public static void AddOption(OptionDocument optionDoc)
        {
            // The key uses the version string as written, so "1.2" and "01.2" become two separate
            // entries even though both parse to Version 1.2.
            PkgDescKey key = new PkgDescKey(optionDoc.ID, optionDoc.Version);
            if (!ContainsKey(key, ObjectTypeInCache.Option))
            {
                dictOptionDoc.Add(key, optionDoc);
            }
            else
            {
                OptionDocument existingOption;
                if (dictOptionDoc.TryGetValue(key, out existingOption))
                {
                    // new Version throws for a string it cannot parse, such as "1" (only one part)
                    // or "beta", so a malformed version on a repeated key escapes from this method
                    // as an exception.
                    Version curOptionVer = new Version(optionDoc.Version);
                    Version existingOptionVer = new Version(existingOption.Version);
                    // The stored document replaces nothing unless its version parses lower than
                    // the new one. Because it was found under a key containing the same version
                    // string, the two normally compare equal ("2.1" against "2.1" gives 0) and
                    // this branch is passed over.
                    if (existingOptionVer.CompareTo(curOptionVer) < 0)
                    {
                        dictOptionDoc[key] = optionDoc;
                    }
                    else if (existingOptionVer.CompareTo(curOptionVer) <= 0) //ignore if existing option is higher version
                    {
                        // Reached when the versions compare equal, the usual case for a repeated
                        // key, so adding one id and version twice stops the caller. If the stored
                        // version parsed higher, neither branch would run and the new document
                        // would be dropped without an error.
                        throw new ArgumentException(String.Format(CultureInfo.CurrentUICulture, "Duplicate Key & version in Option Description {0} of id: {1} and version: {2}",
                                                                  optionDoc.Name, key.PackageId, key.PackageVersion));
                    }
                }
            }
        }

        /// <summary>
        /// To Retrieve option from Cache
        /// </summary>
        /// <param name="id">option id</param>
        /// <param name="version">option version</param>
        /// <param name="matchVersion">true means exact matching version in key,
        /// false means matching id only. </param>
        public static OptionDocument GetOption(Guid id, String version, Boolean matchVersion)
        {
            if (dictOptionDoc == null)
                return null;
            // The lookup walks every entry instead of using the dictionary hash, because the hash
            // of PkgDescKey includes the version and the caller may not supply one.
            foreach (KeyValuePair<PkgDescKey, OptionDocument> item in dictOptionDoc)
            {
                PkgDescKey curkey = item.Key;
                if (Object.Equals(curkey.PackageId, id))
                {
                    if (matchVersion) //match version.
                    {
                        // Exact ordinal string comparison: a requested "1.2" does not match a key
                        // of "1.2.0" or "01.2".
                        if (String.Equals(curkey.PackageVersion, version))
                        {
                            return item.Value;
                        }
                    }
                    else // match id only
                    {
                        // Without version matching, the first entry for the id in enumeration
                        // order is returned, with no version comparison; when several versions of
                        // the option are cached, which one comes back depends on dictionary order.
                        return item.Value;
                    }
                }
            }
            return null;
        }

        #endregion Option

        #region AddOption

        /// <summary>
        /// To Add Additional option in Cache.
        /// </summary>
        /// <param name="optionDoc">Additional OptionDocument</param>
        public static void AddAdditionOption(OptionDocument optionDoc)
        {
            // Applies the same insertion and duplicate rules as AddOption to the separate
            // additional-option dictionary, so one id and version can exist once in each of the
            // two option caches.
            PkgDescKey key = new PkgDescKey(optionDoc.ID, optionDoc.Version);
            if (!ContainsKey(key, ObjectTypeInCache.AddOption))
            {
                dictAddOptionDoc.Add(key, optionDoc);
            }
            else
            {
                OptionDocument existingOption;
                if (dictAddOptionDoc.TryGetValue(key, out existingOption))
                {
                    Version curOptionVer = new Version(optionDoc.Version);
                    Version existingOptionVer = new Version(existingOption.Version);
                    if (existingOptionVer.CompareTo(curOptionVer) < 0)
                    {
                        dictAddOptionDoc[key] = optionDoc;
                    }
                    else if (existingOptionVer.CompareTo(curOptionVer) <= 0) //ignore if existing option is higher version
                    {
                        throw new ArgumentException(String.Format(CultureInfo.CurrentUICulture, "Duplicate Key & version in Option Description {0} of id: {1} and version: {2}",
                                                                  optionDoc.Name, key.PackageId, key.PackageVersion));
                    }
                }
            }
        }

        /// <summary>
        /// To Retrieve addition option from Cache
        /// </summary>
        /// <param name="id">Addition Option id</param>
        /// <param name="version">Addition Option version</param>
        /// <param name="matchVersion">true means exact matching version in key,
        /// false means matching id only. </param>
        public static OptionDocument GetAddOption(Guid id, String version, Boolean matchVersion)
        {
            if (dictAddOptionDoc == null)
                return null;
            // Searches only additional options; entries added through AddOption are not visible
            // here, and GetOption does not see these.
            foreach (KeyValuePair<PkgDescKey, OptionDocument> item in dictAddOptionDoc)
            {
                PkgDescKey curkey = item.Key;
                if (Object.Equals(curkey.PackageId, id))
                {
                    if (matchVersion) //match version.
                    {
                        if (String.Equals(curkey.PackageVersion, version))
                        {
                            return item.Value;
                        }
                    }
                    else // match id only
                    {
                        return item.Value;
                    }
                }
            }
            return null;
        }

        #endregion AddOption

        #region GetComponent

        /// <summary>
        /// To Add Component Document in Cache
        /// </summary>
        /// <param name="component">IInstallerComponent</param>
        public static void AddComponentDocument(IInstallerComponent component)
        {
            // Keys come from IInstallerComponent.Id and Version; this dictionary is separate from
            // the all-distributed one, so adding here does not make the component visible to
            // GetCompFromAllDistributedCompList.
            PkgDescKey key = new PkgDescKey(component.Id, component.Version);
            if (!ContainsKey(key, ObjectTypeInCache.IInstallerComponent))
            {
                dictComponents.Add(key, component);
            }
            else
            {
                IInstallerComponent existingComponent;
                if (dictComponents.TryGetValue(key, out existingComponent))
                {
                    // Both versions are parsed with new Version, which throws on strings it cannot
                    // parse, as in AddOption.
                    Version curCompVer = new Version(component.Version);
                    Version existingCompVer = new Version(existingComponent.Version);
                    if (existingCompVer.CompareTo(curCompVer) < 0)
                    {
                        dictComponents[key] = component;
                    }
                    else if (existingCompVer.CompareTo(curCompVer) <= 0) //ignore if existing component is higher version
                    {
                        // Reached for a repeated id and version string, so a component file loaded
                        // twice raises this exception to the caller.
                        throw new ArgumentException(
                           String.Format(CultureInfo.CurrentUICulture, "Duplicate Key & version in Component Description {0} of id: {1} and version: {2}.",
                                                                      component.Name, key.PackageId, key.PackageVersion));
                    }
                }
            }
        }

        /// <summary>
        /// To Retrieve Component from Cache
        /// </summary>
        /// <param name="id">component id</param>
        /// <param name="version">component version</param>
        /// <param name="matchVersion">true means exact matching version in key,
        /// false means getting latest by version in key. </param>
        public static IInstallerComponent GetComponentDocument(Guid id, string version, bool matchVersion)
        {
            // dictToQueryFromSaveStates is the same dictionary object as dictComponents, so both
            // names below read one collection.
            var dictToQueryFromSaveStates = dictComponents;

            foreach (KeyValuePair<PkgDescKey, IInstallerComponent> item in dictComponents)
            {
                PkgDescKey key = item.Key;
                if (Object.Equals(key.PackageId, id))
                {
                    if (matchVersion) //match version.
                    {
                        if (String.Equals(key.PackageVersion, version))
                        {
                            return item.Value;
                        }
                    }
                    else // match id only
                    { 
                        // The first key found for the id starts a gathering of every key with that
                        // GUID, and the method always returns from inside this branch, so the
                        // outer loop never goes further.
                        var keysForId = dictToQueryFromSaveStates.Keys.ToList().FindAll(obj => obj.PackageId == key.PackageId);
                        List<Version> versionsList = new List<Version>();
                        foreach (var candidate in keysForId)
                        {
                            Version parsedVersion = null;
                            // Version strings that TryParse rejects, such as "beta", are skipped,
                            // so they can never be chosen as the newest.
                            Version.TryParse(candidate.PackageVersion, out parsedVersion);
                            if (parsedVersion != null)
                                versionsList.Add(parsedVersion);
                        }

                        // Max compares versions part by part as numbers: for keys "1.9", "1.10"
                        // and "beta" the list holds 1.9 and 1.10, and the maximum is 1.10, where a
                        // plain string comparison would have picked "1.9".
                        Version maxVersion = versionsList.Max();

                        PkgDescKey keyWithHighestVersion = null;
                        foreach (var candidate in keysForId)
                        {
                            Version parsedVersion = null;
                            Version.TryParse(candidate.PackageVersion, out parsedVersion);

                            // Version's == operator compares values, so every key whose parsed
                            // version equals the maximum qualifies; if two strings parse equal,
                            // such as "1.10" and "1.010", the one enumerated last is kept.
                            if (parsedVersion != null && parsedVersion == maxVersion)
                                keyWithHighestVersion = candidate;
                        }

                        // The chosen key came from this dictionary's own key list, so the lookup
                        // normally succeeds; the fallback returns the entry that started the
                        // search.
                        if (dictToQueryFromSaveStates.ContainsKey(keyWithHighestVersion))
                            return dictToQueryFromSaveStates[keyWithHighestVersion];
                        else
                            return item.Value;
                    }
                }
            }
            // Null when no key carries the id, or when matchVersion is true and no key has the
            // exact version string.
            return null;
        }

        /// <summary>
        /// To Retrieve Setup Component from Cache
        /// </summary>
        /// <param name="id">SetupComponent id</param>
        /// <param name="version">SetupComponent version</param>
        /// <param name="matchVersion">true means exact matching version in key,
        /// false means matching id only. </param>
        public static SetupComponent GetSetupComponentXml(Guid id, string version, bool matchVersion)
        {
            // This loop does not stop at the first hit, so the last matching entry in enumeration
            // order is returned. With matchVersion true at most one key can match, since id and
            // version together form the key, so the result is the same either way.
            SetupComponent setupComponent = null;
            foreach (KeyValuePair<PkgDescKey, SetupComponent> item in dictSetupComponents)
            {
                PkgDescKey key = item.Key;
                if (Object.Equals(key.PackageId, id))
                {
                    if (matchVersion) //match version.
                    {
                        if (String.Equals(key.PackageVersion, version))
                        {
                            setupComponent = item.Value;
                        }
                    }
                    else // match id only
                    {
                        // Each entry for the id overwrites the previous one, so the result is the
                        // last one in dictionary order, not the highest version.
                        setupComponent = item.Value;
                    }
                }
            }
            return setupComponent;
        }

        /// <summary>
        /// To Retrieve Codesys Package Component from Cache
        /// </summary>
        /// <param name="id">CodesysPackageComponent id</param>
        /// <param name="version">CodesysPackageComponent version</param>
        /// <param name="matchVersion">true means exact matching version in key,
        /// false means matching id only. </param>
        public static CodesysPackageComponent GetCodesysComponentXml(Guid id, string version, bool matchVersion)
        {
            CodesysPackageComponent codesysPkgComponent = null;
            // Same last-match scan as GetSetupComponentXml, run over the Codesys package
            // dictionary.
            foreach (KeyValuePair<PkgDescKey, CodesysPackageComponent> item in dictCodesysPackageComponents)
            {
                PkgDescKey key = item.Key;
                if (Object.Equals(key.PackageId, id))
                {
                    if (matchVersion) //match version.
                    {
                        if (String.Equals(key.PackageVersion, version))
                        {
                            codesysPkgComponent = item.Value;
                        }
                    }
                    else // match id only
                    {
                        codesysPkgComponent = item.Value;
                    }
                }
            }
            return codesysPkgComponent;
        }

        /// <summary>
        /// To Retrieve FileList Component from Cache
        /// </summary>
        /// <param name="id">FileList Component id</param>
        /// <param name="version">FileList Component version</param>
        /// <param name="matchVersion">true means exact matching version in key,
        /// false means matching id only. </param>
        public static FileListComponent GetFileListComponentXml(Guid id, string version, bool matchVersion)
        {
            FileListComponent fileListComponent = null;
            // Same last-match scan as GetSetupComponentXml, run over the file list dictionary.
            foreach (KeyValuePair<PkgDescKey, FileListComponent> item in dictFileListComponents)
            {
                PkgDescKey key = item.Key;
                if (Object.Equals(key.PackageId, id))
                {
                    if (matchVersion) //match version.
                    {
                        if (String.Equals(key.PackageVersion, version))
                        {
                            fileListComponent = item.Value;
                        }
                    }
                    else // match id only
                    {
                        fileListComponent = item.Value;
                    }
                }
            }
            return fileListComponent;
        }

        #endregion GetComponent

        /// <summary>
        /// To Add Codesys Package Component from software description file to Cache
        /// Throw exception if duplicate key is found.
        /// </summary>
        /// <param name="component"></param>
        public static void AddCodesysPackageComponent(CodesysPackageComponent component)
        {
            // The id comes from the General section and is converted to a Guid, which throws if
            // the value is not in a form Guid accepts, before anything is cached; the version
            // string is used unchanged.
            PkgDescKey key = new PkgDescKey(new Guid(component.General.ID), component.General.Version);
            if (!ContainsKey(key, ObjectTypeInCache.CodesysPackageComponent))
            {
                dictCodesysPackageComponents.Add(key, component);
            }
            else
            {
                CodesysPackageComponent existingComponent;
                if (dictCodesysPackageComponents.TryGetValue(key, out existingComponent))
                {
                    // Both versions come from General.Version and are parsed with new Version, so
                    // an unparseable version on a repeated key throws here.
                    Version curCompVer = new Version(component.General.Version);
                    Version existingCompVer = new Version(existingComponent.General.Version);
                    if (existingCompVer.CompareTo(curCompVer) < 0)
                    {
                        dictCodesysPackageComponents[key] = component;
                    }
                    else if (existingCompVer.CompareTo(curCompVer) <= 0) //ignore if existing component is higher version
                    {
                        // Reached for a repeated id and version string, so the same Codesys
                        // package description loaded twice raises this exception.
                        throw new ArgumentException(String.Format(CultureInfo.CurrentUICulture, "Duplicate Key & version in Codesys Package Component desc xml {0} of id: {1} and version: {2}.",
                                                                  component.General.Name, key.PackageId, key.PackageVersion));
                    }
                }
            }
        }

        /// <summary>
        /// To Add Setup Component from software description file to Cache
        /// Throw exception if duplicate key is found
        /// </summary>
        /// <param name="component"></param>
        public static void AddSetupComponent(SetupComponent component)
        {
            // Same key building and duplicate rules as AddCodesysPackageComponent, applied to the
            // setup component dictionary.
            PkgDescKey key = new PkgDescKey(new Guid(component.General.ID), component.General.Version);
            if (!ContainsKey(key, ObjectTypeInCache.SetupComponent))
            {
                dictSetupComponents.Add(key, component);
            }
            else
            {
                SetupComponent existingComponent;
                if (dictSetupComponents.TryGetValue(key, out existingComponent))
                {
                    Version curCompVer = new Version(component.General.Version);
                    Version existingCompVer = new Version(existingComponent.General.Version);
                    if (existingCompVer.CompareTo(curCompVer) < 0)
                    {
                        dictSetupComponents[key] = component;
                    }
                    else if (existingCompVer.CompareTo(curCompVer) <= 0) //ignore if existing component is higher version
                    {
                        // Reached for a repeated id and version string, so the same setup
                        // description loaded twice raises this exception.
                        throw new ArgumentException(String.Format(CultureInfo.CurrentUICulture, "Duplicate Key & version in Setup Component desc xml {0} of id: {1} and version: {2}.",
                                                                  component.General.Name, key.PackageId, key.PackageVersion));
                    }
                }
            }
        }

        /// <summary>
        /// to Add File List Component from software description file to Cache
        /// Throw exception if duplicate key is found
        /// </summary>
        /// <param name="component"></param>
        public static void AddFileListComponent(FileListComponent component)
        {
            // Same key building and duplicate rules as AddCodesysPackageComponent, applied to the
            // file list component dictionary.
            PkgDescKey key = new PkgDescKey(new Guid(component.General.ID), component.General.Version);
            if (!ContainsKey(key, ObjectTypeInCache.FileListComponent))
            {
                dictFileListComponents.Add(key, component);
            }
            else
            {
                FileListComponent existingComponent;
                if (dictFileListComponents.TryGetValue(key, out existingComponent))
                {
                    Version curCompVer = new Version(component.General.Version);
                    Version existingCompVer = new Version(existingComponent.General.Version);
                    if (existingCompVer.CompareTo(curCompVer) < 0)
                    {
                        dictFileListComponents[key] = component;
                    }
                    else if (existingCompVer.CompareTo(curCompVer) <= 0) //ignore if existing component is higher version
                    {
                        // Reached for a repeated id and version string, so the same file list
                        // description loaded twice raises this exception.
                        throw new ArgumentException(String.Format(CultureInfo.CurrentUICulture, "Duplicate Key & version in FileList Component desc xml {0} of id: {1} and version: {2}.",
                                                                  component.General.Name, key.PackageId, key.PackageVersion));
                    }
                }
            }
        }

        /// <summary>
        /// To Add Component Document in Cache
        /// </summary>
        /// <param name="component">IInstallerComponent</param>
        public static void AddAllDistributedComponentDocument(IInstallerComponent component)
        {
            // Fills the all-distributed dictionary with the same duplicate rules as
            // AddComponentDocument; a component can be held in both dictionaries at once, and each
            // must be cleared and filled on its own.
            PkgDescKey key = new PkgDescKey(component.Id, component.Version);
            if (!ContainsKey(key, ObjectTypeInCache.AllDistributedComponent))
            {
                dictAllDistributedComps.Add(key, component);
            }
            else
            {
                IInstallerComponent existingComponent;
                if (dictAllDistributedComps.TryGetValue(key, out existingComponent))
                {
                    Version curCompVer = new Version(component.Version);
                    Version existingCompVer = new Version(existingComponent.Version);
                    if (existingCompVer.CompareTo(curCompVer) < 0)
                    {
                        dictAllDistributedComps[key] = component;
                    }
                    else if (existingCompVer.CompareTo(curCompVer) <= 0) //ignore if existing component is higher version
                    {
                        throw new ArgumentException(
                           String.Format(CultureInfo.CurrentUICulture, "Duplicate Key & version in Component Description {0} of id: {1} and version: {2}.",
                                                                      component.Name, key.PackageId, key.PackageVersion));
                    }
                }
            }
        }

        /// <summary>
        /// To Retrieve Component from Cache
        /// </summary>
        /// <param name="id">component id</param>
        /// <param name="version">component version</param>
        /// <param name="matchVersion">true means exact matching version in key,
        /// false means getting latest by version in key. </param>
        public static IInstallerComponent GetCompFromAllDistributedCompList(Guid id, string version, bool matchVersion)
        {
            // Same newest-version selection as GetComponentDocument, run over the all-distributed
            // dictionary.
            var dictToQueryFromSaveStates = dictAllDistributedComps;

            foreach (KeyValuePair<PkgDescKey, IInstallerComponent> item in dictAllDistributedComps)
            {
                PkgDescKey key = item.Key;
                if (Object.Equals(key.PackageId, id))
                {
                    if (matchVersion) //match version.
                    {
                        if (String.Equals(key.PackageVersion, version))
                        {
                            return item.Value;
                        }
                    }
                    else // match id only
                    {
                        var keysForId = dictToQueryFromSaveStates.Keys.ToList().FindAll(obj => obj.PackageId == key.PackageId);
                        List<Version> versionsList = new List<Version>();
                        foreach (var candidate in keysForId)
                        {
                            Version parsedVersion = null;
                            Version.TryParse(candidate.PackageVersion, out parsedVersion);
                            if (parsedVersion != null)
                                versionsList.Add(parsedVersion);
                        }

                        // Numeric comparison again: for keys "2.0" and "10.0" of one id, 10.0 is
                        // the maximum and its component is returned.
                        Version maxVersion = versionsList.Max();

                        PkgDescKey keyWithHighestVersion = null;
                        foreach (var candidate in keysForId)
                        {
                            Version parsedVersion = null;
                            Version.TryParse(candidate.PackageVersion, out parsedVersion);

                            if (parsedVersion != null && parsedVersion == maxVersion)
                                keyWithHighestVersion = candidate;
                        }

                        if (dictToQueryFromSaveStates.ContainsKey(keyWithHighestVersion))
                            return dictToQueryFromSaveStates[keyWithHighestVersion];
                        else
                            return item.Value;
                    }
                }
            }
            // Null when no key carries the id, or when matchVersion is true and no key has the
            // exact version string.
            return null;
        }

        #endregion Methods
    }
}
