/*
 * Declares a named, prioritized list of map objects that is both a non-generic IList and indexable
 * by string key, with flags for drawing links and distances. Distances between two locations can
 * be queried, supplied through AddRealDistance, or totalled over an index range.
 */
using System.Collections;
using System.Collections.Generic;

namespace RaldaNo.TelreVio
{
    public interface IMapCollection : IList, IMapIndexable<string>
    {
        string Name { get; }

        MapPriorityEnum Priority { get; set; }

        IList<IMapObject> Items { get; }

        IMapObjectStyle Style { get; }

        /// <summary>
        /// Hides the object-typed IList indexer with one typed as IMapObject.
        /// </summary>
        IMapObject this[int index] { get; }

        bool DrawLinks { get; }

        bool DrawDistance { get; }

        bool UsePersonalizedStyle { get; }

        bool Add(IMapObject item);

        void Initialize(IList coll);

        void Initialize(IMapCollection coll);

        MapRouteInfo GetRealDistance(IMapLocation fromPos, IMapLocation toPos);

        MapRouteInfo GetTotalDistance(bool recalculate = false, int startIdx = -1, int stopIdx = -1);

        void AddRealDistance(IMapLocation fromPos, IMapLocation toPos, MapRouteInfo value);

    }
}
