using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAVEVIO.TELRINIA.GAC.Controls.Model
{
    /// <summary>
    /// Model class for configure show/hide column setting window.
    /// </summary>
    public class ShowHideColumnsModel
    {
        /// <summary>
        /// Gets a value indicating whether this instance is select all.
        /// </summary>
        public bool IsSelectAll { get; private set; }

        /// <summary>
        /// Gets or sets the columns state information.
        /// </summary>
        public IDictionary<string, bool> ColumnsStateInfo { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ShowHideColumnsModel"/> class.
        /// </summary>
        /// <param name="columnHeaderInfo">The list of column header info.</param>
        public ShowHideColumnsModel(IList<TreeGridColHeaderInfo> columnHeaderInfo)
        {
            // Column names become dictionary keys, so two header entries with the same name make
            // ToDictionary throw here. The outer copy gives this model its own dictionary, so
            // later toggles do not touch the header list.
            ColumnsStateInfo = new Dictionary<string, bool>(columnHeaderInfo.ToDictionary(item => item.Name, item => item.IsVisible));
            // Select-all starts checked only when every column is visible; with no columns at all
            // it is also true, since there is no false value.
            IsSelectAll = !ColumnsStateInfo.Values.Contains(false);
        }

        /// <summary>
        /// Updates the select all check state.
        /// </summary>
        /// <param name="isSelected">if set to <c>true</c> [is selected].</param>
        public void UpdateSelectAllCheckState(bool isSelected)
        {
            // Only the flag changes; the per-column states in ColumnsStateInfo are left as they
            // are, so callers must update those separately.
            IsSelectAll = isSelected;
        }
    }
}
