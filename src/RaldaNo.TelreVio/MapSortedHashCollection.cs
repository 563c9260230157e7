using System.Diagnostics;

namespace RaldaNo.TelreVio
{
    /// <summary>The collection of MapObjects sorted by <see cref="MapSortTypeEnum"/> property</summary>
    /// <remarks>
    /// <see cref="IMapCollection.Style"/>
    /// <see cref="IMapCollection.DrawLinks"/>
    /// <see cref="IMapCollection.Priority"/>
    /// <see cref="IIsVisible.IsVisible"/>
    /// <see cref="IMapCollection.UsePersonalizedStyle"/>
    /// </remarks>
    [DebuggerDisplay("MapSortedHashCollection {Sorted} - {Count} items")]
    public class MapSortedHashCollection : MapHashCollection
    {
        /// <summary>Order of element placings</summary>
        /// <value>The sorted.</value>
        public MapSortTypeEnum Sorted { get; private set; }

        #region .ctor...

        /// <summary>Конструктор по умолчанию</summary>
        public MapSortedHashCollection()
            : base("MapSortedHashCollection", MapPriorityEnum.MidHigh)
        {
            // New collections start in Descending order, so Add keeps the largest item first from
            // the outset.
            Sorted = MapSortTypeEnum.Descending;
        }

        /// <summary>Сортировать полученный список</summary>
        /// <param name="sortBy">Критерий сортировки</param>
        public void Sort(MapSortTypeEnum sortBy)
        {
            Sorted = sortBy;
            // UnSorted leaves the current order as it is, and later adds are appended.
            if (Sorted == MapSortTypeEnum.UnSorted)
                return;

            // Descending is produced as an ascending sort followed by a reverse.
            m_List.Sort();
            if (Sorted == MapSortTypeEnum.Descending)
                m_List.Reverse();
        }

        /// <summary>Добавить объект в отсортированный список</summary>
        /// <param name="mapObject">объект для добавления в список</param>
        /// <returns>true - success</returns>
        public override bool Add(IMapObject mapObject)
        {
            switch (Sorted)
            {
                case MapSortTypeEnum.Ascending:
                    // This is a linear scan that assumes the list is already in order. The new
                    // item goes before the first greater one, so it lands after its equals.
                    for (var i = 0; i < Count; i++)
                    {
                        if (this[i].CompareTo(mapObject) > 0)
                            return Insert(i, mapObject);
                    }
                    break;
                case MapSortTypeEnum.Descending:
                    for (var i = 0; i < Count; i++)
                    {
                        // The new item goes before the first smaller one, so it lands after its
                        // equals.
                        if (this[i].CompareTo(mapObject) < 0)
                            return Insert(i, mapObject);
                    }
                    break;
                case MapSortTypeEnum.UnSorted:
                    return base.Add(mapObject);
            }
            // Nothing ranked past the new item, so it goes at the end.
            return base.Add(mapObject);
        }
        #endregion //.ctor...
    }
}
