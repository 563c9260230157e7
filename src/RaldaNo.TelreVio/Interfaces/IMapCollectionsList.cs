/*
 * Declares an enumerable list of map collections, reachable by index or by name. It reports counts
 * of collections, of map objects and of links. Add and every Remove overload report success as a
 * bool.
 */
using System.Collections;
using System.Collections.Generic;

namespace RaldaNo.TelreVio
{
    public interface IMapCollectionsList : IEnumerable
    {
        IList<IMapCollection> Items { get; }

        IMapCollection this[int index] { get; }

        IMapCollection GetByName(string colName);

        int IndexOf(IMapCollection coll);

        int Count { get; }

        int CountMapObjects { get; }

        int CountMapLinks { get; }

        bool Contains(IMapCollection coll);

        bool ContainsKey(string colName);

        bool Add(IMapCollection item);

        bool Remove(string collectionName);

        bool Remove(IMapCollection coll);

        bool RemoveAt(int index);

        void Clear();

    }
}
