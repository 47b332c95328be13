/*
 * Keeps in-memory caches of parsed package description objects: main option documents, additional
 * option documents, installer components, Codesys package, setup and file list components, and a
 * separate list of all distributed components. Each kind has its own static dictionary keyed by
 * PkgDescKey, which pairs a package Guid with the exact version text, so the caches are shared by
 * every caller in the process. Add methods check for the key through the private ContainsKey
 * switch, then insert the item or compare versions on a key hit. Get methods scan a dictionary
 * linearly by id rather than by key, because the caller may not know the version; how an entry is
 * chosen when version matching is off differs per method. Get methods only see items added since
 * the last Clear call that covered that dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker.InstallerDB;
using System.Collections.Concurrent;
using System.Globalization;

#region Comments
// <summary>
// Class to keep different type of package descriptions per instance of the application
// </summary>
#endregion

namespace DRAVEVIO.TELRINIA.DRenviLia.Core.InstallerDB
{
    #region Comments
    // <summary>
    // Helper class which is internally used by package description cache class
    // </summary>
    #endregion
    class PkgDescKey
    {
        /// <summary>
        /// Backing field for PackageId, used by Equals and GetHashCode, so changing it after the
        /// key is stored in a dictionary would leave the entry under its old hash.
        /// </summary>
        private Guid packageId;
        public Guid PackageId
        {
            get { return packageId; }
            set { packageId = value; }
        }

        /// <summary>
        /// Version is kept as raw text, so two versions that parse the same, such as "1.0" and
        /// "1.0.0", still make distinct keys.
        /// </summary>
        private string packageVersion;
        public string PackageVersion
        {
            get { return packageVersion; }
            set { packageVersion = value; }
        }

        /// <summary>
        /// No checks or normalisation are done here; a null version is stored as given.
        /// </summary>
        public PkgDescKey(Guid id, string pkgVersion )
        {
            this.packageId = id;
            this.packageVersion = pkgVersion;
        }

        /// <summary>
        /// Two keys are equal when both the Guid and the version text match; the version comparison
        /// is ordinal and case-sensitive.
        /// </summary>
        public override bool Equals(Object key)
        {
            try
            {
                // A non-PkgDescKey argument makes this cast throw, and a null argument fails on
                // the property access below; both are caught, logged and reported as not equal.
                PkgDescKey that = (PkgDescKey)key;
                if (Object.Equals(that.PackageId, this.packageId)
                        && String.Equals(that.PackageVersion, this.packageVersion))
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                Log.Detailed.HandleException(e, true);
                return false;
            }

            return false;
        }

        /// <summary>
        /// Combines both parts of the key with XOR so that keys equal under Equals get the same
        /// hash, which the dictionaries below rely on.
        /// </summary>
        public override int GetHashCode()
        {
            return packageId.GetHashCode()^packageVersion.GetHashCode();
        }
    }

    #region Comments
    // <summary>
    // Class to keep different type of package descriptions per instance of the application
    // </summary>
    #endregion
    public static class PackageDescriptionXmlCache
    {
        #region Private Variables

        /// <summary>
        /// Main option documents, filled by AddOption and read by GetOption.
        /// </summary>
        private static Dictionary<PkgDescKey, OptionDocument> dictOptionDoc =   new Dictionary<PkgDescKey, OptionDocument>();
        /// <summary>
        /// Additional option documents, filled by AddAdditionOption and read by GetAddOption; kept
        /// apart from dictOptionDoc so the same id and version can exist in both.
        /// </summary>
        private static Dictionary<PkgDescKey, OptionDocument> dictAddOptionDoc = new Dictionary<PkgDescKey, OptionDocument>();
        /// <summary>
        /// Installer components filled by AddComponentDocument and read by GetComponentDocument;
        /// separate from dictAllDistributedComps even though both hold IInstallerComponent.
        /// </summary>
        private static Dictionary<PkgDescKey, IInstallerComponent> dictComponents = new Dictionary<PkgDescKey, IInstallerComponent>();
        
        /// <summary>
        /// The three typed component dictionaries are keyed from each component's General section,
        /// whose ID is Guid text.
        /// </summary>
        private static Dictionary<PkgDescKey, CodesysPackageComponent> dictCodesysPackageComponents = new Dictionary<PkgDescKey, CodesysPackageComponent>();
        private static Dictionary<PkgDescKey, SetupComponent> dictSetupComponents = new Dictionary<PkgDescKey, SetupComponent>();
        private static Dictionary<PkgDescKey, FileListComponent> dictFileListComponents = new Dictionary<PkgDescKey, FileListComponent>();

        /// <summary>
        /// Every distributed component, filled by AddAllDistributedComponentDocument and read by
        /// GetCompFromAllDistributedCompList.
        /// </summary>
        private static Dictionary<PkgDescKey, IInstallerComponent> dictAllDistributedComps = new Dictionary<PkgDescKey, IInstallerComponent>();

        #endregion

        #region Clear All

        /// <summary>
        /// Clears the main and the additional option caches.
        /// </summary>
        public static void ClearOptions()
        {
            // Empties the dictionaries in place rather than replacing them, so the same instances
            // stay in use afterwards.
            if (dictOptionDoc !=null)
            dictOptionDoc.Clear();

            if (dictAddOptionDoc != null)
                dictAddOptionDoc.Clear();
        }

        /// <summary>
        /// Empties all five component dictionaries but leaves both option caches untouched.
        /// </summary>
        public static void ClearAllComponents()
        {
            if (dictComponents != null)
                dictComponents.Clear();

            if (dictCodesysPackageComponents != null)
                dictCodesysPackageComponents.Clear();
             
            if (dictSetupComponents != null)
                dictSetupComponents.Clear();
             
            if (dictFileListComponents != null)
                dictFileListComponents.Clear();

            if (dictAllDistributedComps != null)
                dictAllDistributedComps.Clear();
        }

        /// <summary>
        /// Runs both clears, leaving every cache in this class empty.
        /// </summary>
        public static void ClearAll()
        {
            ClearOptions();
            ClearAllComponents();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Selects which dictionary ContainsKey checks; each member maps to exactly one cache
        /// field.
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
        /// Function to check if the same document already exists
        /// </summary>
        /// <param name="key"></param>
        /// <param name="eObjectType"></param>
        /// <returns></returns>
        private static bool ContainsKey(PkgDescKey key, ObjectTypeInCache eObjectType)
        {
            // Stays false for a value the switch does not handle.
            bool retVal = false;

            switch (eObjectType)
            {
                case ObjectTypeInCache.Option:
                    retVal = dictOptionDoc.ContainsKey(key);
                    break;
                case ObjectTypeInCache.AddOption:
                    retVal = dictAddOptionDoc.ContainsKey(key);
                    break;
                case ObjectTypeInCache.CodesysPackageComponent:
                    retVal = dictCodesysPackageComponents.ContainsKey(key);
                    break;
                case ObjectTypeInCache.SetupComponent:
                    retVal = dictSetupComponents.ContainsKey(key);
                    break;
                case ObjectTypeInCache.FileListComponent:
                    retVal = dictFileListComponents.ContainsKey(key);
                    break;
                case ObjectTypeInCache.IInstallerComponent:
                    retVal = dictComponents.ContainsKey(key);
                    break;
                case ObjectTypeInCache.AllDistributedComponent:
                    retVal = dictAllDistributedComps.ContainsKey(key);
                    break;   
            }

            return retVal;
        }
        #endregion

        #region Option Document

        /// <summary>
        /// Function to add a new option description document into the cache
        /// </summary>
        /// <param name="optionDoc"></param>
        public static void AddOption(OptionDocument optionDoc)
        {
            // The key uses the document's own ID and version text, so the same id with another
            // version string is a separate entry.
            PkgDescKey pkgKey = new PkgDescKey(optionDoc.ID, optionDoc.Version);
            // A miss means no document with this id and exactly this version text is cached yet,
            // so it is simply added.
            if (!ContainsKey(pkgKey, ObjectTypeInCache.Option))
            {
                dictOptionDoc.Add(pkgKey, optionDoc);
            }
            else
            {
                OptionDocument existingOption;
                // On a key hit the stored document is fetched so its version can be compared with
                // the incoming one.
                bool found = dictOptionDoc.TryGetValue(pkgKey, out existingOption);

                if (found)
                {
                    // Both version strings are parsed here, so a missing or malformed version
                    // makes the Version constructor throw to the caller.
                    Version curOptionVer = new Version(optionDoc.Version);
                    Version existingOptionVer = new Version(existingOption.Version);

                    // If the stored document is older, for example 1.2 stored and 1.3 incoming,
                    // the incoming one replaces it under the same key.
                    if (existingOptionVer.CompareTo(curOptionVer) < 0)
                    {
                        dictOptionDoc[pkgKey] = optionDoc;
                    }
                    else if (existingOptionVer.CompareTo(curOptionVer) > 0)
                    {
                        // If the stored document is newer, the incoming one is dropped silently.
                        return;
                    }
                    else
                    {
                        // Equal versions mean the same id and version was added twice, which is
                        // reported as an ArgumentException rather than ignored.
                        throw new ArgumentException(String.Format(CultureInfo.CurrentUICulture, "Duplicate Key & version in Option Description {0} of id: {1} and version: {2}",optionDoc.Name, pkgKey.PackageId, pkgKey.PackageVersion));
                    }
                }
            }
        }

        /// <summary>
        /// Function to find the option description document from the cache
        /// </summary>
        /// <param name="id">inputs the option guid to find</param>
        /// <returns></returns>
        public static OptionDocument GetOption(Guid id, string version, bool matchVersion)
        {
            // Returns null when nothing can be searched; the callers must handle a null result.
            if (dictOptionDoc == null)
            {
                return null;
            }
            
            // Scans every entry because the key needs the version, which the caller may not have
            // or may not want to match.
            foreach (var entry in dictOptionDoc)
            {
                PkgDescKey key = entry.Key;
                if (Object.Equals(key.PackageId, id))
                {
                    if (matchVersion)
                    {
                        // With matchVersion true the version must equal the key text exactly, so
                        // asking for "1.0" does not find a document stored as "1.0.0".
                        if (!String.Equals(key.PackageVersion, version))
                            continue;
                        else
                            return entry.Value;
                    }
                    else
                    {
                        // With matchVersion false the first entry with this id reached by the
                        // enumeration is returned, which is not necessarily the highest version.
                        return entry.Value;
                    }
                }
            }
            return null;

        }
        #endregion

        #region Option Document For Additional Option

        /// <summary>
        /// Function to add a new Additional option description document into the cache
        /// </summary>

        /// <param name="optionDoc"></param>

        public static void AddAdditionOption(OptionDocument optionDoc)
        {

            // Follows the same insert, replace, ignore or throw steps as AddOption, but against
            // the additional option cache only.
            PkgDescKey pkgKey = new PkgDescKey(optionDoc.ID, optionDoc.Version);
            if (!ContainsKey(pkgKey, ObjectTypeInCache.AddOption))
            {

                dictAddOptionDoc.Add(pkgKey, optionDoc);
            }
            else
            {
                OptionDocument existingOption;
                bool found = dictAddOptionDoc.TryGetValue(pkgKey, out existingOption);

                if (found)
                {
                    Version curOptionVer = new Version(optionDoc.Version);
                    Version existingOptionVer = new Version(existingOption.Version);

                    if (existingOptionVer.CompareTo(curOptionVer) < 0)
                    {
                        dictAddOptionDoc[pkgKey] = optionDoc;
                    }
                    else if (existingOptionVer.CompareTo(curOptionVer) > 0)
                    {
                        return;
                    }
                    else
                    {
                        // The message text is the same as for main options, so the exception alone
                        // does not tell which cache rejected the duplicate.
                        throw new ArgumentException(String.Format(CultureInfo.CurrentUICulture, "Duplicate Key & version in Option Description {0} of id: {1} and version: {2}", optionDoc.Name, pkgKey.PackageId, pkgKey.PackageVersion));
                    }
                }
            }
        }

        /// <summary>
        /// Function to find the Additional option description document from the cache
        /// </summary>
        /// <param name="id">inputs the Additional option guid to find</param>
        /// <returns></returns>
        public static OptionDocument GetAddOption(Guid id, string version, bool matchVersion)
        {
            // Same lookup rules as GetOption: exact version text when matchVersion is true,
            // otherwise the first entry found for the id.
            if (dictAddOptionDoc == null)
            {
                return null;
            }

            foreach (var entry in dictAddOptionDoc)
            {
                PkgDescKey key = entry.Key;
                if (Object.Equals(key.PackageId, id))
                {
                    if (matchVersion)
                    {
                        if (!String.Equals(key.PackageVersion, version))
                            continue;
                        else
                            return entry.Value;
                    }
                    else
                    {
                        return entry.Value;
                    }
                }
            }
            return null;

        }
        #endregion

        #region Component Document


        /// <summary>
        /// Adds a distributed component to the cache dictionary
        /// </summary>
        /// <param name="component"></param>

        public static void AddComponentDocument(IInstallerComponent component)
        {
            // Same add rules as the option caches: insert on a miss; on a hit replace an older
            // item, ignore a newer one and throw on an equal version.
            PkgDescKey pkgKey = new PkgDescKey(component.Id, component.Version);
            if (!ContainsKey(pkgKey, ObjectTypeInCache.IInstallerComponent))
            {
                dictComponents.Add(pkgKey, component);
            }

            else
            {
                IInstallerComponent existingComponent;
                bool found = dictComponents.TryGetValue(pkgKey, out existingComponent);
                if (found)
                {
                    Version curCompVer = new Version(component.Version);
                    Version existingCompVer = new Version(existingComponent.Version);

                    if (existingCompVer.CompareTo(curCompVer) < 0)
                    {
                        dictComponents[pkgKey] = component;

                    }
                    else if (existingCompVer.CompareTo(curCompVer) > 0)
                    {
                        return;
                    }
                    else
                    {

                        // Thrown when the same id and version text are added a second time.
                        throw new ArgumentException(String.Format(CultureInfo.CurrentUICulture, "Duplicate Key & version in Component Description {0} of id: {1} and version: {2}.", component.Name, pkgKey.PackageId, pkgKey.PackageVersion));
                    }

                }
            }
        }
        /// <summary>
        /// Gets a distributed component from the cache
        /// </summary>
        /// <param name="id">input the package guid</param>
        /// <returns></returns>
        public static IInstallerComponent GetComponentDocument(Guid id, string version, bool matchVersion)
        {
            // Walks the entries until it reaches one with the requested id; that entry drives
            // either the exact match or the highest-version search below.
            foreach (var entry in dictComponents)
            {
                PkgDescKey key = entry.Key;
                if (Object.Equals(key.PackageId, id))
                {
                    if (matchVersion)
                    {
                        // Exact mode keeps scanning past entries of the same id with other version
                        // text and returns null if none matches.
                        if (String.Equals(key.PackageVersion, version))
                            return entry.Value;
                        else
                            continue;
                    }
                    else
                    {
                        // This refers to the same dictionary, not a copy.
                        Dictionary<PkgDescKey, IInstallerComponent> dictTemp = dictComponents;
                        
                        //Get the Max Version available for the specifix Package ID
                        List<PkgDescKey> packageKeys = dictTemp.Keys.ToList().FindAll(obj => obj.PackageId == key.PackageId);
                        // Collects the parsed versions of every key with this id so the highest
                        // one can be found.
                        List<Version> versionsList = new List<Version>();
                        foreach (var objKey in packageKeys)
                        {
                            Version objPkgVersionNew = null;

                            // Version text that does not parse is skipped, so such entries can
                            // never be chosen as the highest.
                            Version.TryParse(objKey.PackageVersion, out objPkgVersionNew);

                            if(objPkgVersionNew != null)
                                versionsList.Add(objPkgVersionNew);
                        }

                        // Version comparison goes field by field and treats a missing field as
                        // lower, so "2.0.0" beats "2.0", and keys "1.0", "2.0.1" and "abc" give
                        // 2.0.1; with no parsable versions Max returns null.
                        Version objMaxVersion = versionsList.Max();
                        PkgDescKey objResultKey = null;

                        // Finds the key holding the highest version; if two texts parse to the
                        // same value, such as "1.2" and "1.02", the last one enumerated wins.
                        foreach (var objKey in packageKeys)
                        {
                            Version objPkgVersionNew = null;
                            Version.TryParse(objKey.PackageVersion, out objPkgVersionNew);
                            // The == operator on Version compares values, not references.
                            if (objPkgVersionNew != null && objPkgVersionNew == objMaxVersion)
                            {
                                objResultKey = objKey;
                            }
                        }

                        // When no key matched, for example because no version parsed, the result
                        // key stays null and the fallback below is used.
                        if (objResultKey != null && dictTemp.ContainsKey(objResultKey))
                        {
                            return dictTemp[objResultKey];
                        }
                        else
                        {
                            // Fallback is the first entry found for the id, whatever its version.
                            return entry.Value;
                        }
                    }

                }
            }
            // Null means no entry has the requested id, or in exact mode none has the requested
            // version text.
            return null;
        }
        #endregion

        #region Full Setup Component Document

        /// <summary>
        /// Gets a distributed component from the cache
        /// </summary>
        /// <param name="id">input the package guid</param>
        /// <returns></returns>
        public static SetupComponent GetSetupComponentXml(Guid id, string version, bool matchVersion)
        {
            // Unlike GetComponentDocument this never stops early, so the last matching entry in
            // enumeration order is returned, not the highest version.
            SetupComponent component = null;
            foreach (KeyValuePair<PkgDescKey, SetupComponent> keyValue in dictSetupComponents)
            {
                PkgDescKey key = keyValue.Key;
                if (Object.Equals(key.PackageId, id))
                {
                    if (matchVersion)
                    {
                        // In exact mode only entries whose version text equals the argument can
                        // overwrite the result.
                        if (String.Equals(key.PackageVersion, version))
                            component = keyValue.Value;
                    }
                    else
                    {
                        component =  keyValue.Value;
                    }

                }
            }
            // Null when no entry matched.
            return component;
        }

        #endregion

        #region Codesys Component Document

        /// <summary>
        /// Gets a distributed component from the cache
        /// </summary>
        /// <param name="id">input the package guid</param>
        /// <returns></returns>
        public static CodesysPackageComponent GetCodesysComponentXml(Guid id, string version, bool matchVersion)
        {
            // Same last-match-wins scan as GetSetupComponentXml, over the Codesys package
            // component cache.
            CodesysPackageComponent component = null;
            foreach (KeyValuePair<PkgDescKey, CodesysPackageComponent> keyValue in dictCodesysPackageComponents)
            {
                PkgDescKey key = keyValue.Key;
                if (Object.Equals(key.PackageId, id))
                {
                    if (matchVersion)
                    {
                        if (String.Equals(key.PackageVersion, version))
                            component = keyValue.Value;
                    }
                    else
                    {
                        component = keyValue.Value;
                    }
                }
            }
            return component;
        }

        #endregion

        #region File List Component Document

        /// <summary>
        /// Gets a distributed component from the cache
        /// </summary>
        /// <param name="id">input the package guid</param>
        /// <returns></returns>
        public static FileListComponent GetFileListComponentXml(Guid id, string version, bool matchVersion)
        {
            // Same last-match-wins scan as GetSetupComponentXml, over the file list component
            // cache.
            FileListComponent component = null;
            foreach (KeyValuePair<PkgDescKey, FileListComponent> keyValue in dictFileListComponents)
            {
                PkgDescKey key = keyValue.Key;
                if (Object.Equals(key.PackageId, id))
                {
                    if (matchVersion)
                    {
                        if (String.Equals(key.PackageVersion, version))
                            component = keyValue.Value;
                    }
                    else
                    {
                        component = keyValue.Value;
                    }
                }
            }
            return component;
        }

        #endregion

        #region Codesys Component Document

        /// <summary>
        /// Function to add a new codesys package component into the cache
        /// </summary>
        /// <param name="component"></param>
        public static void AddCodesysPackageComponent(CodesysPackageComponent component)
        {

            // The id is stored as text in the General section and parsed here, so text that is not
            // a Guid makes the Guid constructor throw before anything is cached.
            PkgDescKey pkgKey = new PkgDescKey(new Guid(component.General.ID), component.General.Version);
            if (!ContainsKey(pkgKey, ObjectTypeInCache.CodesysPackageComponent))
            {

                dictCodesysPackageComponents.Add(pkgKey, component);
            }

            else
            {
                CodesysPackageComponent existingComponent;
                bool found = dictCodesysPackageComponents.TryGetValue(pkgKey, out existingComponent);
                if (found)
                {
                    Version curCompVer = new Version(component.General.Version);
                    Version existingCompVer = new Version(existingComponent.General.Version);

                    if (existingCompVer.CompareTo(curCompVer) < 0)
                    {
                        dictCodesysPackageComponents[pkgKey] = component;

                    }
                    else if (existingCompVer.CompareTo(curCompVer) > 0)
                    {
                        return;
                    }
                    else
                    {
                        // Equal versions for the same id are rejected with this message, which
                        // names the component.
                        throw new ArgumentException(String.Format(CultureInfo.CurrentUICulture, "Duplicate Key & version in Codesys Package Component desc xml {0} of id: {1} and version: {2}.", component.General.Name, pkgKey.PackageId, pkgKey.PackageVersion));
                    }
                }
            }
        }

        #endregion

        #region Setup Component Document

        /// <summary>
        /// Function to add a new setup component into the cache
        /// </summary>
        /// <param name="component"></param>
        public static void AddSetupComponent(SetupComponent component)
        {

            // Same Guid parsing and add rules as AddCodesysPackageComponent, against the setup
            // component cache.
            PkgDescKey pkgKey = new PkgDescKey(new Guid(component.General.ID), component.General.Version);
            if (!ContainsKey(pkgKey, ObjectTypeInCache.SetupComponent))
            {
                dictSetupComponents.Add(pkgKey, component);
            }
            else
            {
                SetupComponent existingComponent;
                bool found = dictSetupComponents.TryGetValue(pkgKey, out existingComponent);
                if (found)
                {
                    Version curCompVer = new Version(component.General.Version);
                    Version existingCompVer = new Version(existingComponent.General.Version);

                    if (existingCompVer.CompareTo(curCompVer) < 0)
                    {
                        dictSetupComponents[pkgKey] = component;

                    }
                    else if (existingCompVer.CompareTo(curCompVer) > 0)
                    {
                        return;
                    }
                    else
                    {
                        throw new ArgumentException(String.Format(CultureInfo.CurrentUICulture, "Duplicate Key & version in Setup Component desc xml {0} of id: {1} and version: {2}.", component.General.Name, pkgKey.PackageId, pkgKey.PackageVersion));
                    }
                }
            }
        }

        #endregion

        #region File List Component Document

        /// <summary>
        /// Function to add a new file list component into the cache
        /// </summary>
        /// <param name="component"></param>
        public static void AddFileListComponent(FileListComponent component)
        {
            // Same Guid parsing and add rules as AddCodesysPackageComponent, against the file list
            // component cache.
            PkgDescKey pkgKey = new PkgDescKey(new Guid(component.General.ID), component.General.Version);
            if (!ContainsKey(pkgKey, ObjectTypeInCache.FileListComponent))
            {
                dictFileListComponents.Add(pkgKey, component);
            }
            else
            {
                FileListComponent existingComponent;
                bool found = dictFileListComponents.TryGetValue(pkgKey, out existingComponent);
                if (found)
                {
                    Version curCompVer = new Version(component.General.Version);
                    Version existingCompVer = new Version(existingComponent.General.Version);

                    if (existingCompVer.CompareTo(curCompVer) < 0)
                    {
                        dictFileListComponents[pkgKey] = component;

                    }
                    else if (existingCompVer.CompareTo(curCompVer) > 0)
                    {
                        return;
                    }
                    else
                    {
                        throw new ArgumentException(String.Format(CultureInfo.CurrentUICulture, "Duplicate Key & version in FileList Component desc xml {0} of id: {1} and version: {2}.", component.General.Name, pkgKey.PackageId, pkgKey.PackageVersion));
                    }
                }
            }
        }

        #endregion

        #region All distributed component document
        /// <summary>
        /// Adds a distributed component to the cache dictionary
        /// </summary>
        /// <param name="component"></param>

        public static void AddAllDistributedComponentDocument(IInstallerComponent component)
        {
            //look for available component
            PkgDescKey pkgKey = new PkgDescKey(component.Id, component.Version);
            // Same add rules as AddComponentDocument, but against dictAllDistributedComps only, so
            // adding here does not make the component visible to GetComponentDocument.
            if (!ContainsKey(pkgKey, ObjectTypeInCache.AllDistributedComponent))
            {
                dictAllDistributedComps.Add(pkgKey, component);
            }
            else
            {
                
                IInstallerComponent existingComponent;
                bool found = dictAllDistributedComps.TryGetValue(pkgKey, out existingComponent);
                if (found)
                {
                    Version curCompVer = new Version(component.Version);
                    Version existingCompVer = new Version(existingComponent.Version);

                    if (existingCompVer.CompareTo(curCompVer) < 0)
                    {
                        dictAllDistributedComps[pkgKey] = component;
                    }
                    else if (existingCompVer.CompareTo(curCompVer) > 0)
                    {
                        return;
                    }
                    else
                    {
                        throw new ArgumentException(String.Format(CultureInfo.CurrentUICulture, "Duplicate Key & version in Component Description {0} of id: {1} and version: {2}.", component.Name, pkgKey.PackageId, pkgKey.PackageVersion));
                    }
                }
            }
        }

        /// <summary>
        /// Gets a distributed component from the cache
        /// </summary>
        /// <param name="id">input the package guid</param>
        /// <returns></returns>
        public static IInstallerComponent GetCompFromAllDistributedCompList(Guid id, string version, bool matchVersion)
        {
            // Mirrors GetComponentDocument over dictAllDistributedComps: exact version text when
            // matchVersion is true, otherwise the highest parsable version for the id.
            foreach (var entry in dictAllDistributedComps)
            {
                PkgDescKey key = entry.Key;
                if (Object.Equals(key.PackageId, id))
                {
                    if (matchVersion)
                    {
                        if (String.Equals(key.PackageVersion, version))
                            return entry.Value;
                        else
                            continue;
                    }
                    else
                    {
                        Dictionary<PkgDescKey, IInstallerComponent> dictTemp = dictAllDistributedComps;

                        //Get the Max Version available for the specifix Package ID
                        List<PkgDescKey> packageKeys = dictTemp.Keys.ToList().FindAll(obj => obj.PackageId == key.PackageId);
                        List<Version> versionsList = new List<Version>();
                        foreach (var objKey in packageKeys)
                        {
                            Version objPkgVersionNew = null;

                            Version.TryParse(objKey.PackageVersion, out objPkgVersionNew);

                            if (objPkgVersionNew != null)
                                versionsList.Add(objPkgVersionNew);
                        }

                        // Null when no version text for this id parses, in which case the first
                        // entry found for the id is returned below.
                        Version objMaxVersion = versionsList.Max();
                        PkgDescKey objResultKey = null;

                        foreach (var objKey in packageKeys)
                        {
                            Version objPkgVersionNew = null;
                            Version.TryParse(objKey.PackageVersion, out objPkgVersionNew);
                            if (objPkgVersionNew != null && objPkgVersionNew == objMaxVersion)
                            {
                                objResultKey = objKey;
                            }
                        }

                        // The ContainsKey check uses PkgDescKey equality, so the key found above
                        // always resolves to its stored component.
                        if (objResultKey != null && dictTemp.ContainsKey(objResultKey))
                        {
                            return dictTemp[objResultKey];
                        }
                        else
                        {
                            return entry.Value;
                        }
                    }

                }
            }
            return null;
        }
        #endregion
    }
}
