/*
 * Compares two list view items by the text of one column, negating the result for descending
 * order.
 */
using System;
using System.Windows.Forms;
using System.Collections;

namespace DRAVEVIO.TELRINIA.RenviLia.Install.Pages.View
{
    public class ListViewItemComparer : IComparer
    {
        /// <summary>
        /// Defaults to 0, the item's own text, when the parameterless constructor is used.
        /// </summary>
        private int lvColumn;
        private SortOrder order;
        public ListViewItemComparer()
        {
            this.order = SortOrder.Ascending;
        }
        public ListViewItemComparer( int lvCol, SortOrder order )
        {
            lvColumn = lvCol;
            this.order = order;
        }
        public int Compare( object x, object y ) // IComparer Member
        {
            int compareValue = -1;

            compareValue = String.Compare( ( ( ListViewItem ) x ).SubItems[ this.lvColumn ].Text, ( ( ListViewItem ) y ).SubItems[ this.lvColumn ].Text );

            // Any order other than Descending, None included, sorts ascending; for example "a"
            // against "b" compares negative, and descending flips it positive.
            if ( this.order == SortOrder.Descending )
                compareValue *= -1;

            return compareValue;
        }
    }
}
