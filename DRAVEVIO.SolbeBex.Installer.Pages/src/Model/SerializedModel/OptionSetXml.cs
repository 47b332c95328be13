/*
 * Holds the deserialized option tree of an option set and searches it by component id. Each
 * internal method walks MainOptions and passes every nested option to a private recursive helper,
 * which applies the same test at every depth. Results pass between levels through the ref list or
 * ref count that the caller supplies. Exceptions are logged and not rethrown, so a caller gets
 * whatever was gathered before the failure.
 */
using DRAVEVIO.SolbeBex.Installer.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace DRAVEVIO.SolbeBex.Installer.Pages.Model.SerializedModel
{
    [XmlRoot(ElementName = "OptionSet")]
    public class OptionSetXml
    {
        #region 'IMPLEMENTATION OF PROPERTIES'

        /// <summary>
        /// Represents main options contained a product options set
        /// </summary>
        [XmlElement(ElementName = "Option")]
        public List<OptionXml> MainOptions { get; set; }

        /// <summary>
        /// Method to retrieve parent options of the component based on id
        /// </summary>
        internal List<OptionXml> GetParentOptions(string id)
        {
            // The list is created before the null test, yet a null MainOptions returns null rather
            // than an empty list, so callers must handle both.
            List<OptionXml> parentOptions = new List<OptionXml>();
            try
            {
                if (MainOptions == null) return null;
                foreach (var option in MainOptions)
                {
                    if (option.Components != null && option.Components.Count > 0)
                    {
                        // Any adds an option once even if it lists the id twice; options are added
                        // depth-first, each before its own children.
                        if (option.Components.Any(x => x.Id == id))
                        {
                            parentOptions.Add(option);
                        }
                    }
                    if (option.Options == null) continue;
                    foreach (var subOptions in option.Options)
                    {
                        // Every level adds to the same list, so a component in a main option and
                        // in its grandchild gives two entries.
                        FillSubOptions(id, subOptions, ref parentOptions);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.LogError(ex);
            }
            return parentOptions;
        }


        private void FillSubOptions(string id, OptionXml option, ref List<OptionXml> parentOptions)
        {
            try
            {
                if (option == null) return;
                if (option.Components != null && option.Components.Count > 0)
                {
                    if (option.Components.Any(x => x.Id == id))
                    {
                        parentOptions.Add(option);
                    }
                }
                if (option.Options == null) return;
                foreach (var subOptions in option.Options)
                {
                    FillSubOptions(id, subOptions, ref parentOptions);
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.LogError(ex);
            }
        }

        /// <summary>
        /// Sets the status in every option of the tree that holds the component, not only the first
        /// one found.
        /// </summary>
        internal void UpdateComponentInstallStatus(string id, InstallStatus installationStatus)
        {
            try
            {
                if (MainOptions == null) return;
                foreach (var option in MainOptions)
                {
                    UpdateInstallationStatus(id, installationStatus, option);
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.LogError(ex);
            }
        }

        private void UpdateInstallationStatus(string id, InstallStatus installationStatus, OptionXml option = null)
        {
            if (option == null) return;
            if (option.Components != null && option.Components.Count > 0)
            {
                // Only the first component with this id in one option is updated; a duplicate
                // inside the same option keeps its status.
                ComponentXml component = option.Components.FirstOrDefault(x => x.Id == id);
                if (component != null)
                {
                    component.InstallationStatus = installationStatus;
                }
            }
            if (option.Options == null) return;
            foreach (var subOptions in option.Options)
            {
                // This helper has no handler of its own, so an exception reaches the caller's
                // catch and the remaining main options are skipped.
                UpdateInstallationStatus(id, installationStatus, subOptions);
            }
        }

        /// <summary>
        /// Adds to the count the caller passes in rather than starting from zero; the walk stops
        /// soon after the count passes one, so the result only tells zero, one or more.
        /// </summary>
        internal void CheckDependencyCount(string id, ref int count)
        {
            try
            {
                if (MainOptions == null) return;
                foreach (var option in MainOptions)
                {
                    // Installed main options are excluded before the lookup, so the inner
                    // IsInstalled test always passes at this level.
                    if (option.Components != null && option.Components.Count > 0 && !option.IsInstalled)
                    {
                        ComponentXml component = option.Components.FirstOrDefault(x => x.Id == id);
                        if (component != null)
                        {
                            if (!option.IsInstalled)
                            {
                                count++;
                            }
                            if (count > 1)
                            {
                                // This return ends the whole count: two uninstalled main options
                                // holding the id give 1, then 2, and the walk stops.
                                return;
                            }
                        }
                    }
                    if (option.Options == null) continue;
                    foreach (var subOptions in option.Options)
                    {
                        CheckDependencyCountInSubOptions(id, subOptions, ref count);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.LogError(ex);
            }
        }

        private void CheckDependencyCountInSubOptions(string id, OptionXml option, ref int count)
        {
            try
            {
                if (option == null) return;
                if (option.Components != null && option.Components.Count > 0)
                {
                    ComponentXml component = option.Components.FirstOrDefault(x => x.Id == id);
                    if (component != null)
                    {
                        if (!option.IsInstalled)
                        {
                            // In nested options, an installed option that holds the component is
                            // matched but not counted.
                            count++;
                        }
                        if (count > 1)
                        {
                            // This return leaves only the current level; the caller's loop goes
                            // on, and any later match returns at once because the count stays
                            // above one.
                            return;
                        }
                    }
                }
                if (option.Options == null) return;
                foreach (var subOptions in option.Options)
                {
                    CheckDependencyCountInSubOptions(id, subOptions, ref count);
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.LogError(ex);
            }
        }
        #endregion
    }
}
