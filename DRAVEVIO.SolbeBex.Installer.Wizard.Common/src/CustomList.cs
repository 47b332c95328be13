namespace DRAVEVIO.SolbeBex.Installer.Wizard.Common
{
    using System.Collections.Generic;

    /// <summary>
    /// A custom class that would hold the list and enable you walk forward and backward from the current position
    /// </summary>
    public class CustomList<T> : IList<T>, IEnumerator<T>
    {
        public int CurrentIndex { get; private set; }

        readonly IList<T> innerList = new List<T>();

        public CustomList()
        {
            // Starting at -1 means the first MoveNext lands on index 0.
            this.Reset();

            this.innerList.Clear();
        }

        public CustomList(IEnumerable<T> collection)
            : this()
        {
            // Replaces the list that the field initializer created. The cursor stays at -1.
            this.innerList = new List<T>(collection);
        }

        #region IList<T> Members

        public int IndexOf(T item)
        {
            Log.Detailed.Require(item != null);

            return this.innerList.IndexOf(item);
        }

        public void Insert(int index, T item)
        {
            Log.Detailed.Require(index <= this.innerList.Count);
            Log.Detailed.Require(item != null);
            
            this.innerList.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            Log.Detailed.Require(index < this.innerList.Count);

            this.innerList.RemoveAt(index);
        }

        public T this[int index]
        {
            get
            {
                return this.innerList[index];
            }
            set
            {
                this.innerList[index] = value;
            }
        }

        #endregion

        #region ICollection<T> Members

        public void Add(T item)
        {
            Log.Detailed.Require(item != null);

            this.innerList.Add(item);
        }

        public void Clear()
        {
            this.innerList.Clear();
        }

        public bool Contains(T item)
        {
            Log.Detailed.Require(item != null);

            return this.innerList.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            Log.Detailed.Require(array != null);
            Log.Detailed.Require(arrayIndex < array.Length);

            this.innerList.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return this.innerList.Count; }
        }

        public bool IsReadOnly
        {
            get { return this.innerList.IsReadOnly; }
        }

        public bool Remove(T item)
        {
            Log.Detailed.Require(item != null);

            return this.innerList.Remove(item);
        }

        #endregion

        #region IEnumerable<T> Members

        /// <summary>
        /// Returns this instance without resetting it. A foreach run after another enumeration, or
        /// after navigation, starts from the current cursor. Disposing the enumerator at the end of
        /// a foreach resets the cursor and keeps the items.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            return this;
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // This is for cases when the calling code gets an IEnumerable without any generics... so we're providing the object ....

            return this.GetEnumerator();
        }

        #endregion

        #region IEnumerator<T> Members

        public T Current
        {
            get
            {
                // Out of bounds returns the default value
                if (0 > this.CurrentIndex || this.CurrentIndex >= this.innerList.Count)
                {
                    return default(T);
                }

                return this.innerList[this.CurrentIndex];
            }
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            this.Dispose(true);

            System.GC.SuppressFinalize(this);
        }

        #endregion

        #region IEnumerator Members

        object System.Collections.IEnumerator.Current
        {
            get { return this.Current; }
        }

        /// <summary>
        /// For example, with 3 items the indexes go -1, 0, 1, 2, then 3, which returns false.
        /// Current then gives default(T).
        /// </summary>
        public virtual bool MoveNext()
        {
            // The index is allowed to run out of bounds
            this.CurrentIndex++;
            return this.CurrentIndex < this.innerList.Count;
        }

        public void Reset()
        {
            this.CurrentIndex = -1;
        }

        #endregion

        /// <summary>
        /// Indicates whether the movement was successful
        /// </summary>
        public bool SetCurrentIndex(int index)
        {
            // An out-of-range index is rejected and leaves CurrentIndex unchanged.
            var isValidIndex = (0 <= index && index < this.innerList.Count);

            if (isValidIndex)
            {
                this.CurrentIndex = index;
            }

            return isValidIndex;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.Reset();
            }
        }

        ~CustomList()
        {
            // Finalizer calls Dispose(false)
            Dispose(false);
        }

        /// <summary>
        /// From index 0 this steps to -1 and returns false. Further calls keep decreasing the
        /// index.
        /// </summary>
        public virtual bool MoveBack()
        {
            // The index is allowed to run out of bounds
            this.CurrentIndex--;
            return 0 <= this.CurrentIndex;
        }

        /// <summary>
        /// Items are added without the null check that Add performs.
        /// </summary>
        public void AddRange(T[] arrayCollection)
        {
            Log.Detailed.Require(arrayCollection != null);

            if (arrayCollection != null)
            {
                foreach (var item in arrayCollection)
                {
                    this.innerList.Add(item);
                }
            }
        }
    }
}
