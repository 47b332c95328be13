/*
 * Sorts SoftwareUpdateInfo rows for a grid by one column, chosen by name when the comparer is
 * built. The constructor stores a sort order and a column name. Compare switches on that name to
 * compare Name, Description, Version or InstallationDate, and swaps the two arguments for any
 * order other than Ascending. A column name that matches none of the four cases leaves the result
 * at its initial 1. Any exception during comparison is logged and turns the result into 0, so the
 * two rows count as equal.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.SoftwareUpdates;
using System.Windows.Forms;
using DRAVEVIO.TELRINIA.RenviLia.Utilities;
namespace DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Comparer
{
    class GridViewRowComparer : IComparer<SoftwareUpdateInfo>
    {
        /// <summary>
        /// These four names are matched by the switch in Compare with exact, case-sensitive string
        /// equality, so the column name passed to the constructor must be spelled identically.
        /// </summary>
        private const string NameColumn = "name_Column";
        private const string DescriptionColumn = "description_Column";
        private const string VersionColumn = "version_Column";
        private const string InstallationDateColumn = "installationDate_Column";
        /// <summary>
        /// Only Ascending selects the forward comparison; None and Descending both take the
        /// reversed branch.
        /// </summary>
        SortOrder _sortOrder = SortOrder.None;
        string _sortingColumn = string.Empty;

        /// <summary>
        /// Constructor for GridViewRowComparer
        /// </summary>
        /// <param name="sortOrder">Provides the current sorting order</param>
        /// <param name="sortingColumn">Name of the column which needs to be sorted</param>
        public GridViewRowComparer(SortOrder sortOrder, string sortingColumn)
        {
            _sortOrder = sortOrder;
            _sortingColumn = sortingColumn;
        }

        /// <summary>
        /// Custom comparer based on the respective DataGrid column values
        /// </summary>
        /// <param name="softwareUpdateInfoObj1">SoftwareUpdateInfo object of 1st row</param>
        /// <param name="softwareUpdateInfoObj2">SoftwareUpdateInfo object of 2nd row</param>
        /// <returns>Returning 1 or -1 to get the sorting order.</returns>
        public int Compare(SoftwareUpdateInfo softwareUpdateInfoObj1, SoftwareUpdateInfo softwareUpdateInfoObj2)
        {
            //Default sorting order set as Descending
            int returnVal = 1;
            // Exceptions raised while reading the properties or calling CompareTo are caught here
            // rather than passed on to the sorting caller.
            try
            {
                switch (_sortingColumn)
                {
                    //Comparer based on name column
                    case NameColumn:
                        if (_sortOrder == SortOrder.Ascending)
                        {
                            returnVal = softwareUpdateInfoObj1.Name.CompareTo(softwareUpdateInfoObj2.Name);
                        }
                        else
                        {
                            // Swapping the arguments reverses the order without negating anything:
                            // if row 1's Name compares before row 2's, Ascending returns a
                            // negative value and this branch a positive one, placing row 2 first.
                            returnVal = softwareUpdateInfoObj2.Name.CompareTo(softwareUpdateInfoObj1.Name);
                        }
                        break;
                    //Comparer based on Description column
                    case DescriptionColumn:
                        if (_sortOrder == SortOrder.Ascending)
                        {
                            returnVal = softwareUpdateInfoObj1.Description.CompareTo(softwareUpdateInfoObj2.Description);
                        }
                        else
                        {
                            returnVal = softwareUpdateInfoObj2.Description.CompareTo(softwareUpdateInfoObj1.Description);
                        }
                        break;
                    //Comparer based on Version column
                    case VersionColumn:
                        if (_sortOrder == SortOrder.Ascending)
                        {
                            returnVal = softwareUpdateInfoObj1.Version.CompareTo(softwareUpdateInfoObj2.Version);
                        }
                        else
                        {
                            returnVal = softwareUpdateInfoObj2.Version.CompareTo(softwareUpdateInfoObj1.Version);
                        }
                        break;
                    //Comparer based on InstallationDate column
                    case InstallationDateColumn:
                        if (_sortOrder == SortOrder.Ascending)
                        {
                            returnVal = softwareUpdateInfoObj1.InstallationDate.CompareTo(softwareUpdateInfoObj2.InstallationDate);
                        }
                        else
                        {
                            returnVal = softwareUpdateInfoObj2.InstallationDate.CompareTo(softwareUpdateInfoObj1.InstallationDate);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // Reporting 0 treats a failing pair as equal so the sort can go on.
                returnVal = 0;
                Log.Detailed.LogErrorWithoutException("Exception thrown while comparing/sorting in GridViewRowComparer.Compare()", ex);
            }
            return returnVal;
        }
    }
}
