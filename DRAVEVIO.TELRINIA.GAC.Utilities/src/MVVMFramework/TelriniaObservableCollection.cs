/*
 * An ObservableCollection with bulk operations. Each operation changes the inner Items list
 * directly, which raises no event for each item, and then raises a single Reset collection change.
 * Count and Item[] property changes follow, so that bound views re-read everything once instead of
 * once per item.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DRAVEVIO.TELRINIA.GAC.Utilities.MVVMFramework
{
    public class TelriniaObservableCollection<T> : ObservableCollection<T>
    {
        public TelriniaObservableCollection() : base()
        {}

        public TelriniaObservableCollection(List<T> list) : base(list) { }

        public void AddRange(IEnumerable<T> list)
        {
            // Adding through Items bypasses the per-item Add notifications.
            foreach (T item in list)
                Items.Add(item);
            // Reset is raised even when nothing was added.
            OnCollectionChanged(new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
            // When the collection ends up empty, the Count and Item[] notices are skipped here;
            // ClearAndAddRange raises them itself.
            if (Items.Count > 0)
            {
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Count"));
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Item[]"));
            }
        }

        public void InsertRange(IEnumerable<T> list, int startIndex)
        {
            foreach (T item in list)
            {
                // Each item goes after the one inserted before it, so order is kept. Inserting [a,
                // b] at 1 into [x, y] gives [x, a, b, y].
                Items.Insert(startIndex, item);
                startIndex++;
            }
            OnCollectionChanged(new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
            if (Items.Count > 0)
            {
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Count"));
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Item[]"));
            }
        }
        public void ClearAndAddRange(IEnumerable<T> list)
        {
            // Recorded before Clear, because clearing through Items raises nothing.
            bool hadItems = Items.Count > 0;
            Items.Clear();
            AddRange(list);
            // AddRange skips the Count and Item[] notices when the result is empty, so a
            // collection that went from some items to none raises them here.
            if (hadItems && Items.Count == 0)
            {
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Count"));
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Item[]"));
            }
        }
    }
}
