using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace RaldaNo.TelreVio
{
    [DebuggerDisplay("MapCollectionsList - {Count} items")]
    public class MapCollectionsList : IMapCollectionsList
    {
        private IList<IMapCollection> m_Items = new List<IMapCollection>();

        public virtual IList<IMapCollection> Items
        {
            get
            {
                return m_Items;
            }

            private set
            {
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
                return m_Items.Sum(coll => ((ICollection)coll).Count);
            }
        }

        public virtual int CountMapLinks
        {
            get
            {
                return m_Items.Where(coll => coll.DrawLinks && ((ICollection)coll).Count > 1)
                              .Sum(coll => ((ICollection)coll).Count - 1);
            }
        }

        public MapCollectionsList(IList<IMapCollection> mapCollections=null)
        {
            if (mapCollections != null)
            {
                Items = mapCollections;
            }
        }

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

    [DebuggerDisplay("MapHashCollectionsList - {Count} items")]
    public class MapHashCollectionsList : MapIndexedList<IMapCollection, string>, IMapCollectionsList
    {
        public IList<IMapCollection> Items
        {
            get
            {
                return this;
            }

            set
            {
                Clear();
                AddRange(value);
            }
        }

        public IMapCollection GetByName(string colName)
        {
            return GetById(colName);
        }

        public virtual int CountMapObjects
        {
            get
            {
                return this.Sum(coll => ((ICollection)coll).Count);
            }
        }

        public virtual int CountMapLinks
        {
            get
            {
                return this.Where(coll => coll.DrawLinks && ((ICollection)coll).Count > 1)
                               .Sum(coll => ((ICollection)coll).Count - 1);
            }
        }

        bool IMapCollectionsList.ContainsKey(string colName)
        {
            return ContainsKey(colName);
        }

        public bool Remove(string collectionName)
        {
            return RemoveById(collectionName);
        }
    }
}
