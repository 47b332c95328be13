/*
 * Orders ListViewItems by the text of one sub-item column using culture-sensitive String.Compare,
 * multiplying the result by -1 for Descending.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;
using System.Collections;
namespace DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Comparer
{
	class ListViewItemComparer : IComparer
	{
		private int lvColumn;
		private SortOrder order;
		/// <summary>
		/// Leaves lvColumn at its default 0, so items compare by their first sub-item.
		/// </summary>
		public ListViewItemComparer()
		{
			order = SortOrder.Ascending;
		}
		public ListViewItemComparer(int lvCol, SortOrder order)
		{
			lvColumn = lvCol;
			this.order = order;
		}
		public int Compare(object x, object y)
		{
			int returnVal = -1;
			returnVal = String.Compare(((ListViewItem)x).SubItems[lvColumn].Text,
									((ListViewItem)y).SubItems[lvColumn].Text);
			if (order == SortOrder.Descending)
				returnVal *= -1;
			return returnVal;
		}
	}
}
