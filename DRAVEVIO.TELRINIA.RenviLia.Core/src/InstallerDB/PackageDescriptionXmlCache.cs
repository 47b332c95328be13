/*
 * Keeps static, in-memory stores of parsed package descriptions, each in its own dictionary keyed
 * by a PkgDescKey. A key is a GUID plus the raw version text. There are stores for option
 * documents, additional option documents, generic installer components, three typed component
 * kinds, and the full list of distributed components. Each Add method builds the key and stores
 * the document when the key is new. Otherwise it compares the stored and incoming versions,
 * replacing the entry only when the incoming one parses higher and logging when they are equal.
 * Get methods scan their dictionary by id, then either require the exact version text or, when
 * matchVersion is false, pick an entry by a rule that differs between methods. The stores keep
 * their contents until ClearOptions, ClearAllComponents or ClearAll empties them.
 */
namespace DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.InstallerDB;

    public static class PackageDescriptionXmlCache
    {
        /// <summary>
        /// Selects which dictionary ContainsKey consults; each of the seven members maps to exactly
        /// one of the seven stores below.
        /// </summary>
        private enum ObjectTypeInCache
        {
            Option,
            AddOption,
            IInstallerComponent,
            CodesysPackageComponent,
            SetupComponent,
            FileListComponent,
            AllDistributedComponent
        } 

        /// <summary>
        /// Dictionary with the package or option id and version as the key and holds the option document.
        /// </summary>
        private static Dictionary<PkgDescKey, OptionDocument> dictOptionDoc = new Dictionary<PkgDescKey, OptionDocument>();
        /// <summary>
        /// Holds the documents added through AddAdditionOption. It is separate from dictOptionDoc
        /// but keyed the same way, so the same id and version can sit in both stores without
        /// clashing.
        /// </summary>
        private static Dictionary<PkgDescKey, OptionDocument> dictAddOptionDoc = new Dictionary<PkgDescKey, OptionDocument>();

        /// <summary>
        /// Dictionary with the component id and version as the key and holds the component document. 
        /// </summary>
        private static Dictionary<PkgDescKey, IInstallerComponent> dictComponents = new Dictionary<PkgDescKey, IInstallerComponent>();

        /// <summary>
        /// Typed component stores, keyed by the GUID parsed from the component's General.ID text
        /// and its General.Version text; they are filled by AddCodesysPackageComponent,
        /// AddSetupComponent and AddFileListComponent respectively.
        /// </summary>
        private static Dictionary<PkgDescKey, CodesysPackageComponent> dictCodesysPackageComponents = new Dictionary<PkgDescKey, CodesysPackageComponent>();
        private static Dictionary<PkgDescKey, SetupComponent> dictSetupComponents = new Dictionary<PkgDescKey, SetupComponent>();
        private static Dictionary<PkgDescKey, FileListComponent> dictFileListComponents = new Dictionary<PkgDescKey, FileListComponent>();
        /// <summary>
        /// Filled only by AddAllDistributedComponentDocument and read only by
        /// GetCompFromAllDistributedCompList. It is kept apart from dictComponents so the two can
        /// differ, though ClearAllComponents empties both.
        /// </summary>
        private static Dictionary<PkgDescKey, IInstallerComponent> dictAllDistributedComps = new Dictionary<PkgDescKey, IInstallerComponent>();

        /// <summary>
        /// Clears off the cache storing all options descriptions.
        /// </summary>
        public static void ClearOptions()
        {
            // The fields are initialised at declaration and never reassigned in this class, so
            // both option stores are emptied here while the component stores are left untouched.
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
        /// Clears off the cache storing all components descriptions.
        /// </summary>
        public static void ClearAllComponents()
        {
            // Empties all five component stores, the distributed list included; the two option
            // stores keep their contents.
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

        /// <summary>
        /// Clears off the cache storing all components and options descriptions.
        /// </summary>
        public static void ClearAll()
        {
            // Options are cleared before components; the order does not matter because the stores
            // share no state.
            ClearOptions();
            ClearAllComponents();
        }

        /// <summary>
        /// To check if a key already exists in the corresponding dictionary.
        /// </summary>
        /// <param name="key">Package key combination.</param>
        /// <returns>True if key already exists, false otherwise.</returns>
        private static bool ContainsKey(PkgDescKey key, ObjectTypeInCache eObjectType)
        {
            // Stays false for an enum value with no case, though every current member has one.
            var bContainsKey = false;

            // Each lookup goes through PkgDescKey.Equals and GetHashCode, so a hit needs the same
            // GUID and an identical version string: "1.2" and "1.2.0" are different keys.
            switch (eObjectType)
            {
                case ObjectTypeInCache.Option:
                    {
                        bContainsKey = dictOptionDoc.ContainsKey(key);
                        break;
                    }
                case ObjectTypeInCache.AddOption:
                    {
                        bContainsKey = dictAddOptionDoc.ContainsKey(key);
                        break;
                    }
                case ObjectTypeInCache.CodesysPackageComponent:
                    {
                        bContainsKey = dictCodesysPackageComponents.ContainsKey(key);
                        break;
                    }
                case ObjectTypeInCache.SetupComponent:
                    {
                        bContainsKey = dictSetupComponents.ContainsKey(key);
                        break;
                    }
                case ObjectTypeInCache.FileListComponent:
                    {
                        bContainsKey = dictFileListComponents.ContainsKey(key);
                        break;
                    }
                case ObjectTypeInCache.IInstallerComponent:
                    {
                        bContainsKey = dictComponents.ContainsKey(key);
                        break;
                    }
                case ObjectTypeInCache.AllDistributedComponent:
                    {
                        bContainsKey = dictAllDistributedComps.ContainsKey(key);
                        break;
                    }
            }

            return bContainsKey;
        }

        #region Option Document
        /// <summary>
        /// To add an option description document to the cache.
        /// </summary>
        /// <param name="optionDoc">An instance of option description class.</param>
        /// <remarks>
        /// The dictionary uses the package id and the package version as the key and stores the option document object as the value.</remarks>
        public static void AddOption(OptionDocument optionDoc)
        {
            // The key pairs the option ID with its raw version text, so documents for the same id
            // but different version strings are stored side by side.
            var key = new PkgDescKey(optionDoc.ID, optionDoc.Version);
            if (!ContainsKey(key, ObjectTypeInCache.Option))
            {
                dictOptionDoc.Add(key, optionDoc);
            }
            else
            {
                // Key equality compares version text exactly, so reaching here means the stored
                // key carries the same version string as optionDoc. What is compared next is the
                // stored document's own Version.
                OptionDocument value;
                if (dictOptionDoc.TryGetValue(key, out value))
                {
                    // new Version throws on null or malformed text, such as "3" (fewer than two
                    // parts) or "1.x". A duplicate key with such a version therefore ends the add
                    // with an exception instead of a log line.
                    var newVersion = new Version(optionDoc.Version);
                    var existingVersion = new Version(value.Version);
                    // Comparison is numeric per part: a stored "1.9" against an incoming "1.10"
                    // gives a negative result, so the incoming document replaces it. A stored
                    // version that is higher is kept without any log.
                    if (existingVersion.CompareTo(newVersion) < 0)
                    {
                        //replace with latest update		
                        dictOptionDoc[key] = optionDoc;
                    }
                    else if (existingVersion.CompareTo(newVersion) == 0)
                    {
                        // Equal versions keep the document that was added first; the incoming one
                        // is discarded and only noted in the detailed log.
                        Log.Detailed.LogInformation(
                            string.Format(
                                CultureInfo.CurrentUICulture,
                                "Duplicate Key & version in Option Description {0} of id: {1} and version: {2}",
                                optionDoc.Name,
                                key.PackageId,
                                key.PackageVersion));
                    }
                }
            }
        }

        /// <summary>
        /// To get an option description document from the cache.
        /// </summary>
        /// <param name="id">Package Id</param>
        /// <param name="version">Part Version</param>
        /// <returns>An instance of option description class.</returns>
        public static OptionDocument GetOption(Guid id, string version, bool matchVersion)
        {
            if (dictOptionDoc == null)
            {
                return null;
            }

            // A linear scan rather than a keyed lookup, because the caller may not know the exact
            // version; the cost grows with the number of cached options.
            foreach (KeyValuePair<PkgDescKey, OptionDocument> pair in dictOptionDoc)
            {
                PkgDescKey itemKey = pair.Key;
                if (object.Equals(itemKey.PackageId, id))
                {
                    // With matchVersion set, the version must equal the key text exactly (ordinal
                    // and case-sensitive). Otherwise the first entry with this id in dictionary
                    // enumeration order is returned, which need not be the highest version.
                    if (matchVersion)
                    {
                        if (string.Equals(itemKey.PackageVersion, version))
                        {
                            return pair.Value;
                        }
                    }
                    else
                    {
                        return pair.Value;
                    }
                }
            }



            // Null when no entry has the id, or when matchVersion is set and no entry has the
            // exact version text.
            return null;
        }

        /// <summary>
        /// Applies the same add-or-keep-higher rule as AddOption to the additional option store;
        /// its log message reads the same, so the log does not say which store held the duplicate.
        /// </summary>
        public static void AddAdditionOption(OptionDocument optionDoc)
        {
            var key = new PkgDescKey(optionDoc.ID, optionDoc.Version);
            if (!ContainsKey(key, ObjectTypeInCache.AddOption))
            {
                dictAddOptionDoc.Add(key, optionDoc);
            }
            else
            {
                OptionDocument value;
                if (dictAddOptionDoc.TryGetValue(key, out value))
                {
                    var newVersion = new Version(optionDoc.Version);
                    var existingVersion = new Version(value.Version);
                    if (existingVersion.CompareTo(newVersion) < 0)
                    {
                        //replace with latest update		
                        dictAddOptionDoc[key] = optionDoc;
                    }
                    else if (existingVersion.CompareTo(newVersion) == 0)
                    {
                        Log.Detailed.LogInformation(
                            string.Format(
                                CultureInfo.CurrentUICulture,
                                "Duplicate Key & version in Option Description {0} of id: {1} and version: {2}",
                                optionDoc.Name,
                                key.PackageId,
                                key.PackageVersion));
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors GetOption over the additional option store, including the first-hit rule when
        /// matchVersion is false.
        /// </summary>
        public static OptionDocument GetAddOption(Guid id, string version, bool matchVersion)
        {
            if (dictAddOptionDoc == null)
            {
                return null;
            }

            foreach (KeyValuePair<PkgDescKey, OptionDocument> pair in dictAddOptionDoc)
            {
                PkgDescKey itemKey = pair.Key;
                if (object.Equals(itemKey.PackageId, id))
                {
                    if (matchVersion)
                    {
                        if (string.Equals(itemKey.PackageVersion, version))
                        {
                            return pair.Value;
                        }
                    }
                    else
                    {
                        return pair.Value;
                    }
                }
            }



            return null;
        }
        #endregion

        #region Installer Component Properties.

        /// <summary>
        /// To add a component documebt to the cache.
        /// </summary>
        /// <param name="component">An instance of the component document.</param>
        public static void AddComponentDocument(IInstallerComponent component)
        {
            // Keyed by component Id and version text, as options are, so each distinct version
            // string of a component gets its own entry.
            var key = new PkgDescKey(component.Id, component.Version);
            if (!ContainsKey(key, ObjectTypeInCache.IInstallerComponent))
            {
                dictComponents.Add(key, component);
            }
            else
            {
                IInstallerComponent value;
                if (dictComponents.TryGetValue(key, out value))
                {
                    // The same parse rules as in AddOption apply: malformed version text on a
                    // duplicate key throws here.
                    var newVersion = new Version(component.Version);
                    var existingVersion = new Version(value.Version);
                    if (existingVersion.CompareTo(newVersion) < 0)
                    {
                        //replace with latest update		
                        dictComponents[key] = component;
                    }
                    else if (existingVersion.CompareTo(newVersion) == 0)
                    {
                        // Equal versions keep the first stored component; the second is only
                        // recorded by this log line.
                        Log.Detailed.LogInformation(
                            string.Format(
                                CultureInfo.CurrentUICulture,
                                "Duplicate Key & version in Component Description {0} of id: {1} and version: {2}.",
                                component.Name,
                                key.PackageId,
                                key.PackageVersion));
                    }
                }
            }
        }

        /// <summary>
        /// To get a component document from the cache.
        /// </summary>
        /// <param name="id">The package id.</param>
        /// <param name="version">The part version.</param>
        /// <returns>An instance of the Component document.</returns>
        public static IInstallerComponent GetComponentDocument(Guid id, string version, bool matchVersion)
        {
            // Stops at the first entry with the id. With matchVersion false, that first hit starts
            // a search for the highest version of the id across the whole store, rather than
            // returning the hit itself.
            foreach (var compDesc in dictComponents)
            {
                var itemKey = compDesc.Key;
                if (object.Equals(itemKey.PackageId, id))
                {
                    if (matchVersion)
                    {
                        if (string.Equals(itemKey.PackageVersion, version))
                        {
                            return compDesc.Value;
                        }
                    }
                    else
                    {
                        // Gathers every key with this id, itemKey included, since == on Guid
                        // compares values; the list is therefore never empty.
                        var packageKeys = dictComponents.Keys.ToList().FindAll(obj => obj.PackageId == itemKey.PackageId);
                        var versionList = new List<Version>();
                        foreach (var pkg in packageKeys)
                        {
                            Version pkgVersion = null;
                            // Version text that fails to parse leaves pkgVersion null and is
                            // skipped, so it can never be chosen as the maximum.
                            var isParsed = Version.TryParse(pkg.PackageVersion, out pkgVersion);
                            if (pkgVersion != null)
                                versionList.Add(pkgVersion);
                        }
                        // Enumerable.Max over a reference-type sequence returns null when the
                        // sequence is empty, so an id whose versions all fail to parse gives a
                        // null maxVersion instead of an exception. For example, "1.2.0" and
                        // "1.10.0" give 1.10.0, because the comparison is numeric, not textual.
                        var maxVersion = versionList.Max();
                        PkgDescKey keyWithMaxVersion = null;
                        // Version's == compares values and the loop keeps the last match, so if
                        // two version strings parse equal, as "1.2" and "1.02" do, the later key
                        // in the list wins.
                        foreach (var pkg in packageKeys)
                        {
                            Version pkgVersion = null;
                            var isParsed = Version.TryParse(pkg.PackageVersion, out pkgVersion);
                            if (pkgVersion != null && pkgVersion == maxVersion)
                            {
                                keyWithMaxVersion = pkg;
                            }
                        }
                        // When no key matched the maximum, as when no version parsed, the first
                        // entry found for the id is returned instead.
                        if (keyWithMaxVersion != null && dictComponents.ContainsKey(keyWithMaxVersion))
                        {
                            return dictComponents[keyWithMaxVersion];
                        }
                        return compDesc.Value;
                    }
                }
            }
            // Null when no entry has the id, or when matchVersion is set and no key has that exact
            // version text.
            return null;
        }

        /// <summary>
        /// To get a CodesysPackageComponentXml from the cache.
        /// </summary>
        /// <param name="id">The package id.</param>
        /// <param name="version">The part version.</param>
        /// <returns>An instance of the CodesysPackageComponentXml.</returns>
        public static CodesysPackageComponent GetCodesysComponentXml(Guid id, string version, bool matchVersion)
        {
            // Unlike the getters above, this scan does not stop at a hit: it runs over the whole
            // store and keeps the last match. With matchVersion false, the result is the last
            // entry with this id in enumeration order, not the highest version.
            CodesysPackageComponent componentXml = null;
            foreach (KeyValuePair<PkgDescKey, CodesysPackageComponent> pair in dictCodesysPackageComponents)
            {
                var itemKey = pair.Key;
                if (object.Equals(itemKey.PackageId, id))
                {
                    if (matchVersion)
                    {
                        if (string.Equals(itemKey.PackageVersion, version))
                        {
                            componentXml = pair.Value;
                        }
                    }
                    else
                    {
                        componentXml = pair.Value;
                    }
                }
            }
            return componentXml;
        }

        /// <summary>
        /// To get a SetupComponentxml from the cache.
        /// </summary>
        /// <param name="id">The package id.</param>
        /// <param name="version">The part version.</param>
        /// <returns>An instance of SetupComponentxml.</returns>
        public static SetupComponent GetSetupComponentXml(Guid id, string version, bool matchVersion)
        {
            // The same scan-to-the-end, last-match-wins rule as GetCodesysComponentXml, applied to
            // the setup component store.
            SetupComponent componentXml = null;
            foreach (var item in dictSetupComponents)
            {
                var itemKey = item.Key;
                if (object.Equals(itemKey.PackageId, id))
                {
                    if (matchVersion)
                    {
                        if (string.Equals(itemKey.PackageVersion, version))
                        {
                            componentXml = item.Value;
                        }
                    }
                    else
                    {
                        componentXml = item.Value;
                    }
                }
            }
            return componentXml;
        }

        /// <summary>
        /// To get a FileListComponentxml from the cache.
        /// </summary>
        /// <param name="id">The package id.</param>
        /// <param name="version">The part version.</param>
        /// <returns>An instance of FileListComponentxml.</returns>
        public static FileListComponent GetFileListComponentXml(Guid id, string version, bool matchVersion)
        {
            // The same scan-to-the-end, last-match-wins rule as GetCodesysComponentXml, applied to
            // the file list component store.
            FileListComponent componentXml = null;
            foreach (var item in dictFileListComponents)
            {
                var itemKey = item.Key;
                if (object.Equals(itemKey.PackageId, id))
                {
                    if (matchVersion)
                    {
                        if (string.Equals(itemKey.PackageVersion, version))
                        {
                            componentXml = item.Value;
                        }
                    }
                    else
                    {
                        componentXml = item.Value;
                    }
                }
            }
            return componentXml;
        }

        /// <summary>
        /// To add a Codesys component documebt to the cache.
        /// </summary>
        /// <param name="component">An instance of the component document.</param>
        public static void AddCodesysPackageComponent(CodesysPackageComponent component)
        {
            // The id is the General.ID text parsed by new Guid, which throws on text not in a GUID
            // format before anything is stored. The General.Version text goes into the key
            // unchanged.
            var key = new PkgDescKey(new Guid(component.General.ID), component.General.Version);
            if (!ContainsKey(key, ObjectTypeInCache.CodesysPackageComponent))
            {
                dictCodesysPackageComponents.Add(key, component);
            }
            else
            {
                CodesysPackageComponent value;
                if (dictCodesysPackageComponents.TryGetValue(key, out value))
                {
                    // Both versions are read from General.Version, and the same parse and
                    // replace-if-higher rules as in AddOption apply.
                    var newVersion = new Version(component.General.Version);
                    var existingVersion = new Version(value.General.Version);
                    if (existingVersion.CompareTo(newVersion) < 0)
                    {
                        //replace with latest update		
                        dictCodesysPackageComponents[key] = component;
                    }
                    else if (existingVersion.CompareTo(newVersion) == 0)
                    {
                        Log.Detailed.LogInformation(
                            string.Format(
                                CultureInfo.CurrentUICulture,
                                "Duplicate Key & version in Codesys Package Component desc xml {0} of id: {1} and version: {2}.",
                                component.General.Name,
                                key.PackageId,
                                key.PackageVersion));
                    }
                }
            }
        }

        /// <summary>
        /// To add a Setup component documebt to the cache.
        /// </summary>
        /// <param name="component">An instance of the component document.</param>
        public static void AddSetupComponent(SetupComponent component)
        {
            // Uses the same GUID parsing and keep-higher rule as AddCodesysPackageComponent,
            // writing to the setup component store.
            var key = new PkgDescKey(new Guid(component.General.ID), component.General.Version);
            if (!ContainsKey(key, ObjectTypeInCache.SetupComponent))
            {
                dictSetupComponents.Add(key, component);
            }
            else
            {
                SetupComponent value;
                if (dictSetupComponents.TryGetValue(key, out value))
                {
                    var newVersion = new Version(component.General.Version);
                    var existingVersion = new Version(value.General.Version);
                    if (existingVersion.CompareTo(newVersion) < 0)
                    {
                        //replace with latest update		
                        dictSetupComponents[key] = component;
                    }
                    else if (existingVersion.CompareTo(newVersion) == 0)
                    {
                        Log.Detailed.LogInformation(
                            string.Format(
                                CultureInfo.CurrentUICulture,
                                "Duplicate Key & version in Setup Component desc xml {0} of id: {1} and version: {2}.",
                                component.General.Name,
                                key.PackageId,
                                key.PackageVersion));
                    }
                }
            }
        }

        /// <summary>
        /// To add a file list component documebt to the cache.
        /// </summary>
        /// <param name="component">An instance of the component document.</param>
        public static void AddFileListComponent(FileListComponent component)
        {
            // Uses the same GUID parsing and keep-higher rule as AddCodesysPackageComponent,
            // writing to the file list component store.
            var key = new PkgDescKey(new Guid(component.General.ID), component.General.Version);
            if (!ContainsKey(key, ObjectTypeInCache.FileListComponent))
            {
                dictFileListComponents.Add(key, component);
            }
            else
            {
                FileListComponent value;
                if (dictFileListComponents.TryGetValue(key, out value))
                {
                    var newVersion = new Version(component.General.Version);
                    var existingVersion = new Version(value.General.Version);
                    if (existingVersion.CompareTo(newVersion) < 0)
                    {
                        //replace with latest update		
                        dictFileListComponents[key] = component;
                    }
                    else if (existingVersion.CompareTo(newVersion) == 0)
                    {
                        Log.Detailed.LogInformation(
                            string.Format(
                                CultureInfo.CurrentUICulture,
                                "Duplicate Key & version in FileList Component desc xml {0} of id: {1} and version: {2}.",
                                component.General.Name,
                                key.PackageId,
                                key.PackageVersion));
                    }
                }
            }
        }
        #endregion

        #region All components
        public static void AddAllDistributedComponentDocument(IInstallerComponent component)
        {
            // Mirrors AddComponentDocument but writes only to the distributed store, so a
            // component added here is not returned by GetComponentDocument.
            var key = new PkgDescKey(component.Id, component.Version);
            if (!ContainsKey(key, ObjectTypeInCache.AllDistributedComponent))
            {
                dictAllDistributedComps.Add(key, component);
            }
            else
            {
                IInstallerComponent value;
                if (dictAllDistributedComps.TryGetValue(key, out value))
                {
                    var newVersion = new Version(component.Version);
                    var existingVersion = new Version(value.Version);
                    if (existingVersion.CompareTo(newVersion) < 0)
                    {
                        //replace with latest update		
                        dictAllDistributedComps[key] = component;
                    }
                    else if (existingVersion.CompareTo(newVersion) == 0)
                    {
                        Log.Detailed.LogInformation(
                            string.Format(
                                CultureInfo.CurrentUICulture,
                                "Duplicate Key & version in Component Description {0} of id: {1} and version: {2}.",
                                component.Name,
                                key.PackageId,
                                key.PackageVersion));
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same lookup rules as GetComponentDocument over the distributed store: the
        /// exact version text when matchVersion is set, otherwise the highest parsable version for
        /// the id, falling back to the first hit.
        /// </summary>
        public static IInstallerComponent GetCompFromAllDistributedCompList(Guid id, string version, bool matchVersion)
        {
            foreach (var compDesc in dictAllDistributedComps)
            {
                var itemKey = compDesc.Key;
                if (object.Equals(itemKey.PackageId, id))
                {
                    if (matchVersion)
                    {
                        if (string.Equals(itemKey.PackageVersion, version))
                        {
                            return compDesc.Value;
                        }
                    }
                    else
                    {
                        var packageKeys = dictAllDistributedComps.Keys.ToList().FindAll(obj => obj.PackageId == itemKey.PackageId);
                        var versionList = new List<Version>();
                        foreach (var pkg in packageKeys)
                        {
                            Version pkgVersion = null;
                            var isParsed = Version.TryParse(pkg.PackageVersion, out pkgVersion);
                            if (pkgVersion != null)
                                versionList.Add(pkgVersion);
                        }
                        // Null when no version of the id parses; the fallback to the first hit
                        // then applies.
                        var maxVersion = versionList.Max();
                        PkgDescKey keyWithMaxVersion = null;
                        foreach (var pkg in packageKeys)
                        {
                            Version pkgVersion = null;
                            var isParsed = Version.TryParse(pkg.PackageVersion, out pkgVersion);
                            if (pkgVersion != null && pkgVersion == maxVersion)
                            {
                                keyWithMaxVersion = pkg;
                            }
                        }
                        if (keyWithMaxVersion != null && dictAllDistributedComps.ContainsKey(keyWithMaxVersion))
                        {
                            return dictAllDistributedComps[keyWithMaxVersion];
                        }
                        return compDesc.Value;
                    }
                }
            }
            // Null when the id is absent, or when matchVersion is set and the exact version text
            // is not present.
            return null;
        }
        #endregion
    }
}
