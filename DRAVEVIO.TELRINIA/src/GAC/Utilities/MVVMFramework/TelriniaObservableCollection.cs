using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Collections.Specialized;
namespace DRAVEVIO.TELRINIA.GAC.Utilities.MVVMFramework {
    public class TelriniaObservableCollection<T> : ObservableCollection<T> {
        public TelriniaObservableCollection() {
        }
        public TelriniaObservableCollection(List<T> list)
            : base(list) {
        }
        /// <summary>
        /// Add a range of objects to this collection.
        /// This raises only one (reset) event instead of one event for ecah added item.
        /// </summary>
        /// <param name="list"></param>
        public void AddRange(IEnumerable<T> list) {
            // Adding through Items skips the per-item CollectionChanged events that Add would
            // raise; the single Reset below replaces them.
            foreach (var item in list) {
                this.Items.Add(item);
            }
            // One Reset makes bound views re-read the whole list. It is raised even when the
            // source was empty and nothing changed.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            // Count and Item[] are announced only when the list holds items afterwards, so an
            // empty result leaves them silent.
            if (this.Items.Count > 0) {
                OnPropertyChanged(new PropertyChangedEventArgs("Count"));
                OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            }
        }
        /// <summary>
        /// Insert a range of objects into this collection.
        /// This raises only one (reset) event instead of one event for ecah added item.
        /// </summary>
        /// <param name="list"></param>
        /// <param name="startIndex"></param>
        public void InsertRange(IEnumerable<T> list, int startIndex) {
            foreach (var item in list) {
                // Each item goes right after the previous one, so source order is kept: inserting
                // [a, b] at 2 puts a at 2 and b at 3.
                this.Items.Insert(startIndex, item);
                ++startIndex;
            }
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            if (this.Items.Count > 0) {
                OnPropertyChanged(new PropertyChangedEventArgs("Count"));
                OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            }
        }
        /// <summary>
        /// Clear the collection and add a range of objects into this collection.
        /// This raises only one (reset) event instead of one event for ecah added item.
        /// </summary>
        /// <param name="list"></param>
        public void ClearAndAddRange(IEnumerable<T> list) {
            // Clearing through Items raises no event of its own; the Reset from AddRange covers
            // both steps.
            bool hadItems = this.Items.Count > 0;
            this.Items.Clear();
            AddRange(list);
            if (hadItems && this.Items.Count == 0) {
                OnPropertyChanged(new PropertyChangedEventArgs("Count"));
                OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            }
        }
    }
}
