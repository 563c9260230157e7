/*
 * Extends the map collection with lookup and removal by object id, range insertion and removal,
 * and moving an object one place up or down. ReplaceById replaces the entry with the same id. A
 * total distance value is also exposed.
 */
using System.Collections;
using System.Collections.Generic;

namespace RaldaNo.TelreVio
{
    public interface IMapHashCollection : IMapCollection
    {
        double TotalDistance { get; }

        IMapObject GetById(string objId);

        int IndexOf(IMapObject mapObject);

        bool Contains(IMapObject mapObject);

        bool ContainsKey(string objId);

        void AddRange(IEnumerable<IMapObject> mapObjects);

        bool Insert(int index, IMapObject mapObject);

        bool RemoveById(string objId);

        bool RemoveById(IMapObject mapObject);

        bool RemoveRange(int index, int count);

        bool RemoveRange(IEnumerable<IMapObject> mapObjects);

        bool MoveUp(int index);

        bool MoveUp(IMapObject mapObject);

        bool MoveDown(int index);

        bool MoveDown(IMapObject mapObject);

        bool ReplaceById(IMapObject obj);

        void Initialize(IMapHashCollection coll);

    }
}
