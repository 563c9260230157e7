/*
 * Provides two implementations of IMapCollectionsList and the keyed list one of them is built on.
 * MapCollectionsList wraps a plain list and finds collections by name with linear scans, allowing
 * duplicates. MapHashCollectionsList derives from MapIndexedList, so its name lookups and removals
 * go through a dictionary keyed by ObjId. MapIndexedList keeps a List<T> for order alongside a
 * Dictionary from ObjId to item. Its mutating calls update both under one lock, which keeps ObjIds
 * unique; the reads do not take the lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace RaldaNo.TelreVio
{
    /// <summary>
    /// Keeps collections in insertion order with no uniqueness rule, so name lookups and removals
    /// act on the first match.
    /// </summary>
    [DebuggerDisplay("MapCollectionsList - {Count} items")]
    public class MapCollectionsList : IMapCollectionsList
    {
        /// <summary>
        /// May be the caller's own list, stored by reference rather than copied, so changes made
        /// through either side are shared.
        /// </summary>
        private IList<IMapCollection> m_Items = new List<IMapCollection>();

        public virtual IList<IMapCollection> Items
        {
            get
            {
                return m_Items;
            }

            private set
            {
                // A null assignment through the private setter becomes a new empty list.
                m_Items = value ?? new List<IMapCollection>();
            }
        }

        public IMapCollection this[int index]
        {
            get
            {
                return m_Items[index];
            }

            set
            {
                m_Items[index] = value;
            }
        }

        public int IndexOf(IMapCollection coll)
        {
            return Items.IndexOf(coll);
        }

        public int Count
        {
            get
            {
                return m_Items.Count;
            }
        }

        public virtual int CountMapObjects
        {
            get
            {
                // Sums the objects of all collections, e.g. collections holding 3 and 5 objects
                // give 8.
                return m_Items.Sum(coll => coll.Count);
            }
        }

        public virtual int CountMapLinks
        {
            get
            {
                // A linking collection of n objects contributes n-1 links, one per consecutive
                // pair. Example: linking collections of 4 and 1 plus a non-linking one of 6 give 3
                // + 0 + 0 = 3.
                return m_Items.Where(coll => coll.DrawLinks && coll.Count > 1)
                              .Sum(coll => coll.Count - 1);
            }
        }

        public MapCollectionsList(IList<IMapCollection> mapCollections=null)
        {
            if (mapCollections != null)
            {
                Items = mapCollections;
            }
        }

        /// <summary>
        /// Rejects only null, returning false; names are not checked, so two collections may share
        /// one.
        /// </summary>
        public virtual bool Add(IMapCollection mapCollection)
        {
            if (mapCollection == null)
            {
                return false;
            }

            m_Items.Add(mapCollection);

            return true;
        }

        public bool Remove(string collectionName)
        {
            // Removes only the first collection with that name.
            IMapCollection mapCollection = m_Items.FirstOrDefault(item => item.Name == collectionName);

            if (mapCollection == null)
            {
                return false;
            }

            m_Items.Remove(mapCollection);

            return true;
        }

        public bool Remove(IMapCollection coll)
        {
            if (!m_Items.Contains(coll))
            {
                return false;
            }

            m_Items.Remove(coll);

            return true;
        }

        /// <summary>
        /// Returns false instead of throwing when the index is out of range.
        /// </summary>
        public bool RemoveAt(int index)
        {
            if (index < 0 || index >= m_Items.Count)
            {
                return false;
            }

            m_Items.RemoveAt(index);

            return true;
        }

        public virtual void Clear()
        {
            m_Items.Clear();
        }

        public virtual void Initialize(IList<IMapCollection> list)
        {
            // Adopts the given list itself as the backing store, without the null substitution the
            // Items setter applies.
            m_Items = list;
        }

        public bool Contains(IMapCollection coll)
        {
            return m_Items.Contains(coll);
        }

        public virtual bool ContainsKey(string colName)
        {
            return m_Items.Any(coll => coll.Name == colName);
        }

        public virtual IMapCollection GetByName(string colName)
        {
            return m_Items.FirstOrDefault(coll => coll.Name == colName);
        }

        public IEnumerator GetEnumerator()
        {
            return m_Items.GetEnumerator();
        }
    }

    /// <summary>
    /// Adapts MapIndexedList to IMapCollectionsList, so collections stay ordered and unique by
    /// ObjId.
    /// </summary>
    [DebuggerDisplay("MapHashCollectionsList - {Count} items")]
    public class MapHashCollectionsList : MapIndexedList<IMapCollection, string>, IMapCollectionsList
    {
        public IList<IMapCollection> Items
        {
            get
            {
                // Returns the list itself, not a copy.
                return this;
            }

            set
            {
                // Setting clears and then adds through AddRange. Items with an ObjId already added
                // are skipped, so the first one wins, and a null value leaves the list empty.
                Clear();
                AddRange(value);
            }
        }

        public IMapCollection GetByName(string colName)
        {
            // Looks the name up in the ObjId index, returning null when absent.
            return GetById(colName);
        }

        public virtual int CountMapObjects
        {
            get
            {
                return this.Sum(coll => coll.Count);
            }
        }

        public virtual int CountMapLinks
        {
            get
            {
                return this.Where(coll => coll.DrawLinks && coll.Count > 1)
                               .Sum(coll => coll.Count - 1);
            }
        }

        bool IMapCollectionsList.ContainsKey(string colName)
        {
            // Forwards to the inherited ObjId lookup.
            return ContainsKey(colName);
        }

        public bool Remove(string collectionName)
        {
            return RemoveById(collectionName);
        }
    }

    /// <summary>A list of map items with an index by their ObjId</summary>
    [DebuggerDisplay("MapIndexedList - {Count} items")]
    public class MapIndexedList<T, TKey> : IList<T>, IList where T : IMapIndexable<TKey>
    {
        /// <summary>
        /// Invariant: each item in m_List has its ObjId in m_Index mapped to that item, and no two
        /// items share an ObjId. m_SafeUpdate guards every change to both and is also exposed as
        /// SyncRoot.
        /// </summary>
        protected readonly List<T> m_List = new List<T>();
        protected readonly object m_SafeUpdate = new object();
        private readonly Dictionary<TKey, T> m_Index = new Dictionary<TKey, T>();

        public virtual T this[int index]
        {
            get
            {
                return m_List[index];
            }

            set
            {
                // The old item's key is removed before the new one is stored, so replacing an item
                // with one of the same ObjId leaves exactly one entry.
                lock (m_SafeUpdate)
                {
                    m_Index.Remove(m_List[index].ObjId);
                    m_List[index] = value;
                    m_Index[value.ObjId] = value;
                }
            }
        }

        public int Count
        {
            get
            {
                return m_List.Count;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>Adds an item whose ObjId is not held yet</summary>
        public virtual bool Add(T item)
        {
            // Appends through Insert at Count, so a null item or an already-held ObjId gives false
            // rather than an exception.
            return Insert(Count, item);
        }

        /// <summary>Adds an item, or replaces the one with its ObjId</summary>
        public virtual bool AddOrReplace(T item)
        {
            // Tries ReplaceById first and appends only when nothing holds that ObjId. Example:
            // with A (id 1) held, A' (id 1) takes A's position, while B (id 2) is appended. The
            // two steps take the lock separately.
            return item != null && (ReplaceById(item) || Insert(Count, item));
        }

        /// <summary>Inserts an item whose ObjId is not held yet; the index may equal Count</summary>
        public virtual bool Insert(int index, T item)
        {
            lock (m_SafeUpdate)
            {
                // An index equal to Count appends; any index above Count or below 0 is refused.
                if (item == null || index < 0 || index > Count || m_Index.ContainsKey(item.ObjId))
                {
                    return false;
                }

                m_List.Insert(index, item);
                m_Index[item.ObjId] = item;
                return true;
            }
        }

        /// <summary>
        /// Goes through Add for each item, so nulls and repeated ObjIds are skipped silently.
        /// </summary>
        public virtual void AddRange(IEnumerable<T> items)
        {
            if (items == null)
            {
                return;
            }

            foreach (var item in items)
            {
                Add(item);
            }
        }

        public virtual void AddRange(IEnumerable items)
        {
            if (items != null)
            {
                // OfType keeps only elements of type T, dropping nulls and other types.
                AddRange(items.OfType<T>());
            }
        }

        public virtual bool Remove(T item)
        {
            lock (m_SafeUpdate)
            {
                // List.Remove matches by equality and removes the first match; the key is dropped
                // only if that succeeded.
                if (item == null || !m_List.Remove(item))
                {
                    return false;
                }

                m_Index.Remove(item.ObjId);
                return true;
            }
        }

        public virtual bool RemoveAt(int index)
        {
            lock (m_SafeUpdate)
            {
                if (index < 0 || index >= Count)
                {
                    return false;
                }

                m_Index.Remove(m_List[index].ObjId);
                m_List.RemoveAt(index);
                return true;
            }
        }

        public virtual bool RemoveById(TKey objId)
        {
            // Finds the current holder of the ObjId and removes that instance; the lookup and the
            // removal lock separately.
            var item = GetById(objId);
            return item != null && Remove(item);
        }

        public virtual bool RemoveById(T item)
        {
            // Removes whichever item holds the same ObjId, even if it is a different instance from
            // the one passed in.
            return item != null && RemoveById(item.ObjId);
        }

        public virtual bool RemoveRange(int index, int count)
        {
            lock (m_SafeUpdate)
            {
                // Example: with 5 items, index 2 and count 3 pass (2 + 3 = 5) and remove positions
                // 2, 3 and 4, while count 4 fails.
                if (index < 0 || count < 0 || index + count > Count)
                {
                    return false;
                }

                // Keys are dropped first, while the items are still in the list to be read.
                foreach (var item in m_List.GetRange(index, count))
                {
                    m_Index.Remove(item.ObjId);
                }

                m_List.RemoveRange(index, count);
                return true;
            }
        }

        /// <summary>
        /// Removes by ObjId, not by instance, and returns true if at least one item was removed.
        /// </summary>
        public virtual bool RemoveRange(IEnumerable<T> items)
        {
            var removed = false;
            foreach (var item in items)
            {
                removed |= RemoveById(item);
            }

            return removed;
        }

        public virtual void Clear()
        {
            lock (m_SafeUpdate)
            {
                m_List.Clear();
                m_Index.Clear();
            }
        }

        public T GetById(TKey objId)
        {
            T item;
            // Returns default(T), null for reference types, when the ObjId is absent.
            return m_Index.TryGetValue(objId, out item) ? item : default(T);
        }

        public T GetById(T item)
        {
            return item == null ? default(T) : GetById(item.ObjId);
        }

        public bool ContainsKey(TKey objId)
        {
            return m_Index.ContainsKey(objId);
        }

        public bool Contains(T item)
        {
            T held;
            // Checks the index instead of scanning the list, and is true only if the held item
            // with that ObjId also equals the given item.
            return item != null && m_Index.TryGetValue(item.ObjId, out held) && Equals(held, item);
        }

        public int IndexOf(T item)
        {
            return m_List.IndexOf(item);
        }

        public virtual bool MoveUp(int index)
        {
            // Swaps with the previous position; the first item, or -1 from an item that is not
            // held, gives false.
            return Swap(index, index - 1);
        }

        public bool MoveUp(T item)
        {
            return MoveUp(IndexOf(item));
        }

        public virtual bool MoveDown(int index)
        {
            // Swaps with the next position; the last item, or an item that is not held, gives
            // false.
            return Swap(index, index + 1);
        }

        public bool MoveDown(T item)
        {
            return MoveDown(IndexOf(item));
        }

        /// <summary>Puts the item in the place of the one with its ObjId</summary>
        public virtual bool ReplaceById(T item)
        {
            lock (m_SafeUpdate)
            {
                // A missing ObjId yields default(T), which cannot be in the list because Insert
                // refuses null, so IndexOf returns -1 and the call returns false.
                var index = IndexOf(GetById(item));
                if (index < 0)
                {
                    return false;
                }

                m_List[index] = item;
                m_Index[item.ObjId] = item;
                return true;
            }
        }

        /// <summary>Rebuilds the index from the list</summary>
        public void RepairIndexSecure()
        {
            // If the list holds duplicate ObjIds, the later item ends up in the index.
            lock (m_SafeUpdate)
            {
                m_Index.Clear();
                foreach (var item in m_List)
                {
                    m_Index[item.ObjId] = item;
                }
            }
        }

        private bool Swap(int index, int otherIndex)
        {
            lock (m_SafeUpdate)
            {
                // Only the order changes; the index stays valid because the items keep their
                // ObjIds.
                if (index < 0 || otherIndex < 0 || index >= Count || otherIndex >= Count)
                {
                    return false;
                }

                var item = m_List[index];
                m_List[index] = m_List[otherIndex];
                m_List[otherIndex] = item;
                return true;
            }
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            m_List.CopyTo(array, arrayIndex);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return m_List.GetEnumerator();
        }

        #region IList, ICollection

        /// <summary>
        /// The explicit ICollection and IList members discard the bool results, so refused adds,
        /// inserts and removals fail silently.
        /// </summary>
        void ICollection<T>.Add(T item)
        {
            Add(item);
        }

        void IList<T>.Insert(int index, T item)
        {
            Insert(index, item);
        }

        void IList<T>.RemoveAt(int index)
        {
            RemoveAt(index);
        }

        object IList.this[int index]
        {
            get
            {
                return this[index];
            }

            set
            {
                this[index] = (T)value;
            }
        }

        bool IList.IsFixedSize
        {
            get
            {
                return false;
            }
        }

        object ICollection.SyncRoot
        {
            get
            {
                return m_SafeUpdate;
            }
        }

        bool ICollection.IsSynchronized
        {
            get
            {
                // Reports false even though mutations lock on SyncRoot.
                return false;
            }
        }

        int IList.Add(object value)
        {
            // Returns the new position on success, or -1 for a wrong type, null or a held ObjId.
            return value is T && Add((T)value) ? IndexOf((T)value) : -1;
        }

        bool IList.Contains(object value)
        {
            return value is T && Contains((T)value);
        }

        int IList.IndexOf(object value)
        {
            return value is T ? IndexOf((T)value) : -1;
        }

        void IList.Insert(int index, object value)
        {
            if (value is T)
            {
                Insert(index, (T)value);
            }
        }

        void IList.Remove(object value)
        {
            if (value is T)
            {
                Remove((T)value);
            }
        }

        void IList.RemoveAt(int index)
        {
            RemoveAt(index);
        }

        void ICollection.CopyTo(Array array, int index)
        {
            ((ICollection)m_List).CopyTo(array, index);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_List.GetEnumerator();
        }

        #endregion IList, ICollection
    }
}
