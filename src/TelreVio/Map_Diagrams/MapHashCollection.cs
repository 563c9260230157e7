/*
 * Keeps map objects in a MapIndexedList keyed by strings and treats their order as a route. The
 * route length is the sum over consecutive items, using the stored real distance from
 * RealDistances when one exists for that direction and the straight-line distance otherwise. The
 * total is cached in m_TotalDistance, which mutating members clear so that the next read
 * recomputes it. GetInsertPos, InsertByMinDistance and SortByMinDistance compare candidate totals
 * to place items where they add the least length. MapHighlightedCollection sets IsHighlighted on
 * objects as they enter and leave, and raises OnCollectionChanged after each change unless
 * BeginUpdate has switched events off until EndUpdate.
 */
using RaldaNo.TelreVio.Tools;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace RaldaNo.TelreVio
{
    [System.Diagnostics.DebuggerDisplay("MapHashCollection: {Name} - {Count} items")]

    public class MapHashCollection : MapIndexedList<IMapObject, string>, IMapHashCollection
    {
        /// <summary>
        /// Shared default for every instance: a blue 2-pixel pen with an arrow end cap, stored
        /// under a fixed key. Subclasses can replace it by overriding DefaultStyle.
        /// </summary>
        private static readonly IMapObjectStyle m_DefaultStyle = MapDisposableResourceStorage.Instance.GetMapObjectStyle(
            "MapHashCollection:DefaultStyle",
            () =>
            {
                return new MapObjectStyle
                {
                    ToolTipStyle = new MapLabelStyle(MapLabelPositionEnum.Center),
                    LinkPen = new System.Drawing.Pen(System.Drawing.Color.Blue, 2)
                    {
                        CustomEndCap = new System.Drawing.Drawing2D.AdjustableArrowCap(3, 15),
                    }
                };
            });
        private IMapObjectStyle m_Style = null;
        protected virtual IMapObjectStyle DefaultStyle { get => m_DefaultStyle; }
        public string ObjId => Name;

        public string Name { get; set; }

        public MapPriorityEnum Priority { get; set; }

        public virtual IMapObjectStyle Style { get => m_Style ?? DefaultStyle; }
        /// <summary>
        /// The collection is its own item list; assigning clears it and adds the new items, so the
        /// assigned list is copied, not kept.
        /// </summary>
        public IList<IMapObject> Items { get => this; set { Clear(); AddRange(value); } }

        /// <summary>
        /// Cached route total, or null when GetTotalDistance must rebuild it.
        /// </summary>
        protected MapRouteInfo m_TotalDistance = null;

        /// <summary>
        /// Both this and TravelTime read through GetTotalDistance, so they reuse the cache and
        /// rebuild it after it has been cleared.
        /// </summary>
        public virtual double TotalDistance
        {
            get
            {
                return GetTotalDistance().DistanceMetres;
            }
        }
        public virtual double TravelTime
        {
            get
            {
                return GetTotalDistance().TimeMinutes;
            }
        }
        public bool DrawLinks { get; set; } = false;
        public bool UsePersonalizedStyle { get; set; } = false;
        public bool DrawDistance { get; set; } = false;

        /// <summary>
        /// Real distances keyed first by the start location and then by the end location; A to B
        /// and B to A are separate entries.
        /// </summary>
        public Dictionary<IMapLocation, Dictionary<IMapLocation, MapRouteInfo>> RealDistances { get; } = new Dictionary<IMapLocation, Dictionary<IMapLocation, MapRouteInfo>>();

        /// <summary>
        /// A null or empty name becomes "MapHashCollection"; the items are copied in through the
        /// Items setter.
        /// </summary>
        public MapHashCollection(string name = "", MapPriorityEnum priority = MapPriorityEnum.Normal, IList<IMapObject> items = null)
        {
            Name = String.IsNullOrEmpty(name) ? "MapHashCollection" : name;
            Priority = priority;
            if (items != null)
            {
                Items = items;

            }
        }

        /// <summary>
        /// With force set and a factory given, the factory's style is used directly without going
        /// through the storage; otherwise the storage lookup under ObjId supplies the style.
        /// </summary>
        public MapHashCollection SetStyle(Func<IMapObjectStyle> createIfMissed, bool force = false)
        {
            m_Style = force && createIfMissed != null ? createIfMissed() :
                MapDisposableResourceStorage.Instance.GetMapObjectStyle(ObjId, createIfMissed);

            return this;
        }

        public override void Clear()
        {
            base.Clear();
            m_TotalDistance = null;
        }

        public virtual void Initialize(IList coll)
        {
            lock (m_SafeUpdate)
            {
                Clear();
                AddRange(coll);
                m_TotalDistance = null;
            }
        }
        /// <summary>
        /// The source items are copied into a new list before the Items setter clears this
        /// collection, so passing this collection itself does not lose them; the cache is cleared
        /// afterwards.
        /// </summary>
        public virtual void Initialize(IMapCollection coll)
        {
            lock (m_SafeUpdate)
            {
                Items = new List<IMapObject>(coll.Items);
                RepairIndexSecure();
                m_TotalDistance = null;
            }
        }
        public virtual void Initialize(IMapHashCollection coll)
        {
            lock (m_SafeUpdate)
            {
                Items = new List<IMapObject>(coll.Items);
                RepairIndexSecure();
                m_TotalDistance = null;
            }
        }
        public virtual void AddRange(IMapCollection mapCollection)
        {
            if (mapCollection != null)
            {
                AddRange(mapCollection.Items);
                m_TotalDistance = null;
            }
        }

        /// <summary>
        /// Clears the cache even when the argument is null and nothing is removed.
        /// </summary>
        public virtual bool RemoveRange(IMapCollection mapCollection)
        {
            m_TotalDistance = null;
            return mapCollection != null && RemoveRange(mapCollection.Items);
        }

        /// <summary>
        /// Prefers a stored real distance and falls back to the straight-line distance.
        /// </summary>
        public virtual double GetDistance(IMapLocation fromPos, IMapLocation toPos)
        {
            return GetRealDistance(fromPos, toPos)?.DistanceMetres
                ?? MapTools.GetDirectDistance(fromPos, toPos);
        }

        /// <summary>
        /// Returns null when either the start location or the end location has no stored entry.
        /// </summary>
        public virtual MapRouteInfo GetRealDistance(IMapLocation fromPos, IMapLocation toPos)
        {
            if (!RealDistances.ContainsKey(fromPos))
            {
                return null;
            }
            var toList = RealDistances[fromPos];
            if (toList == null || !toList.ContainsKey(toPos))
            {
                return null;
            }
            return toList[toPos];
        }

        /// <summary>
        /// Null endpoints are ignored, and a repeated pair overwrites the earlier value. The cache
        /// is cleared because totals may now use the new value.
        /// </summary>
        public virtual void AddRealDistance(IMapLocation fromPos, IMapLocation toPos, MapRouteInfo value)
        {
            if (fromPos == null || toPos == null)
            {
                return;
            }
            if (!RealDistances.ContainsKey(fromPos))
            {
                RealDistances.Add(fromPos, new Dictionary<IMapLocation, MapRouteInfo>());
            }

            RealDistances[fromPos][toPos] = value;
            m_TotalDistance = null;

        }

        /// <summary>
        /// Sums the segments from i to i+1 between startIdx and stopIdx. Indexes are clamped: a
        /// startIdx below 0 becomes 0, and a stopIdx below 0 or past the end becomes the last
        /// index. For example, Count 5 with (-1, 10) sums the four segments from item 0 to item 4.
        /// On an empty list startIdx ends at -1, the loop never runs, and the total is 0.
        /// IsRealDistancesUsed is true only if every segment had a stored real distance, and time
        /// is added only for those segments.
        /// </summary>
        public virtual MapRouteInfo GetTotalDistance(bool recalculate = false, int startIdx = -1, int stopIdx = -1)
        {
            var isRange = startIdx >= 0 || stopIdx >= 0;
            if (isRange)
            {
                m_TotalDistance = null; // if range selection is not null => recalcutation needed
            }

            if (m_TotalDistance != null && !recalculate)
            {
                return m_TotalDistance;
            }

            if (startIdx < 0) startIdx = 0;
            if (startIdx > Count - 1) startIdx = Count - 1;
            if (stopIdx < 0 || stopIdx > Count - 1) stopIdx = Count - 1;

            m_TotalDistance = new MapRouteInfo(0, 0);
            bool isRealDistances = true;

            lock (m_SafeUpdate)
            {
                for (int i = startIdx; i < stopIdx; i++)
                {
                    var calcDistance = GetRealDistance(this[i], this[i + 1]);
                    if (calcDistance == null)
                    {
                        isRealDistances = false;
                        m_TotalDistance.DistanceMetres += MapTools.GetDirectDistance(this[i], this[i + 1]);
                        m_TotalDistance.TimeMinutes += 0;
                    }
                    else
                    {
                        m_TotalDistance.DistanceMetres += calcDistance.DistanceMetres;
                        m_TotalDistance.TimeMinutes += calcDistance.TimeMinutes;

                    }
                }
            }
            m_TotalDistance.IsRealDistancesUsed = isRealDistances;
            var result = m_TotalDistance;
            if (isRange)
            {
                m_TotalDistance = null; // a range's sum is not the route's total
            }
            return result;

        }

        /// <summary>
        /// Returns the insertion index, from startIdx + 1 to endIdx, that adds the least length.
        /// The baseline is endIdx itself, which means appending when endIdx equals Count; each
        /// earlier gap between items i-1 and i is then tried, and only a strictly smaller total
        /// replaces the result. Example: Count 4 with (-1, -1) becomes start 0 and end 4, so the
        /// baseline appends at 4 and the gaps ending at 1, 2 and 3 are compared. A startIdx at or
        /// past Count returns Count - 1, and an endIdx that is not after startIdx is returned
        /// unchanged.
        /// </summary>
        public virtual int GetInsertPos(IMapLocation mapObject, int startIdx, int endIdx)
        {
            if (Count == 0) return 0;
            int result = Count;
            lock (m_SafeUpdate)
            {
                //start from beginning
                if (startIdx < 0) startIdx = 0;
                //end to the end
                if (endIdx == -1 || endIdx > Count) endIdx = Count;
                //wrong range
                if (startIdx >= Count) return Count - 1;
                //non sestematic
                if (endIdx <= startIdx) return endIdx;


                result = Math.Min(endIdx, Count);

                double minTotalDistance = this.TotalDistance;
                minTotalDistance += result == Count ?
                    MapTools.GetDirectDistance(this[Count - 1], mapObject) :// to the end
                    -MapTools.GetDirectDistance(this[result - 1], this[result]) +
                    MapTools.GetDirectDistance(this[result - 1], mapObject) +
                    MapTools.GetDirectDistance(mapObject, this[result]); //inserted
                for (var i = startIdx + 1; i <= endIdx && i < Count; i++)
                {
                    var item1 = this[i - 1];
                    var item2 = this[i];
                    double linkDistance = MapTools.GetDirectDistance(item1, item2);
                    double distance1 = MapTools.GetDirectDistance(item1, mapObject);
                    double distance2 = MapTools.GetDirectDistance(mapObject, item2);
                    double calcTotalDistance = TotalDistance - linkDistance + distance1 + distance2;
                    if (calcTotalDistance < minTotalDistance)
                    {
                        minTotalDistance = calcTotalDistance;
                        result = i;
                    }
                }
            }
            return result;
        }

        public virtual int GetInsertPos(IMapLocation mapObject)
        {
            return GetInsertPos(mapObject, -1, -1);
        }

        /// <summary>
        /// Rebuilds the order by greedy insertion: each item is taken in its current order and
        /// inserted where GetInsertPos finds the least added length, so the result depends on the
        /// starting order. The range applies to the list as it grows, and fewer than two items
        /// leave the list untouched.
        /// </summary>
        public virtual void SortByMinDistance(int startIdx, int endIdx)
        {
            if (Count < 2)
            {
                return;
            }
            lock (m_SafeUpdate)
            {
                var copyItems = new List<IMapObject>(this);
                Clear();
                foreach (var item in copyItems)
                {
                    this.Insert(GetInsertPos(item, startIdx, endIdx), item);
                }
            }
        }

        public virtual void SortByMinDistance()
        {
            SortByMinDistance(-1, -1);
        }

        /// <summary>
        /// A null object is rejected, and the cache is cleared only when the base Insert reports
        /// success.
        /// </summary>
        public virtual bool InsertByMinDistance(IMapObject mapObject, int startIdx, int endIdx)
        {
            if (mapObject != null && Insert(GetInsertPos(mapObject, startIdx, endIdx), mapObject))
            {
                m_TotalDistance = null;
                return true;
            }
            return false;
        }

        public virtual bool InsertByMinDistance(IMapObject mapObject)
        {
            return InsertByMinDistance(mapObject, -1, -1);
        }

        /// <summary>
        /// Explicit interface members that forward to the lookup methods of the indexed base list.
        /// </summary>
        IMapObject IMapHashCollection.GetById(string objId)
        {
            return GetById(objId);
        }

        bool IMapHashCollection.ContainsKey(string objId)
        {
            return ContainsKey(objId);
        }

    }
    // highlighted objects
    public class MapHighlightedCollection : MapHashCollection
    {
        /// <summary>
        /// A flag, not a count: one EndUpdate re-enables events after any number of BeginUpdate
        /// calls.
        /// </summary>
        private bool m_IsRaiseEventsDisabled = false;
        public MapHighlightedCollection() : base("MapHighlightedCollection") { }
        /// <summary>
        /// coll.Items is an IList&lt;IMapObject&gt;, so this binds to the Initialize overload
        /// declared in this class, and every item gets highlighted.
        /// </summary>
        public MapHighlightedCollection(IMapCollection coll) : base("MapHighlightedCollection")
        {
            Initialize(coll.Items);
        }
        private static void DeHighlight(IMapObject mapObject)
        {
            if (mapObject is IMapHighlightable item)
            {
                item.IsHighlighted = false;
            }
        }

        private static void Highlight(IMapObject mapObject)
        {
            if (mapObject is IMapHighlightable item)
            {
                item.IsHighlighted = true;
            }
        }

        /// <summary>
        /// Every item is de-highlighted before the base Clear drops it.
        /// </summary>
        public override void Clear()
        {
            lock (m_SafeUpdate)
            {
                foreach (var item in m_List)
                {
                    DeHighlight(item);
                }
                base.Clear();
                NotifyCollectionChanged();
            }
        }
        /// <summary>
        /// Objects that cannot be highlighted are refused; only a successful base add highlights
        /// the object and raises the event.
        /// </summary>
        public override bool Add(IMapObject mapObject)
        {
            lock (m_SafeUpdate)
            {
                if (mapObject is IMapHighlightable && base.Add(mapObject))
                {
                    Highlight(mapObject);
                    NotifyCollectionChanged();
                    return true;
                }
            }
            return false;
        }
        public override bool Remove(IMapObject mapObject)
        {
            lock (m_SafeUpdate)
            {
                if (base.Remove(mapObject))
                {
                    DeHighlight(mapObject);
                    NotifyCollectionChanged();
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// With events enabled, the inner Clear and each Add raise their own events before the
        /// final one; wrapping the call in BeginUpdate and EndUpdate(true) gives a single
        /// notification.
        /// </summary>
        public void Initialize(IList<IMapObject> list)
        {
            lock (m_SafeUpdate)
            {
                Clear();
                foreach (var item in list)
                {
                    Add(item);
                }
                NotifyCollectionChanged();
            }
        }

        public event EventHappensDelegate OnCollectionChanged;
        protected void NotifyCollectionChanged()
        {
            if (!m_IsRaiseEventsDisabled)
            {
                OnCollectionChanged?.Invoke();
            }
        }

        public void BeginUpdate()
        {
            m_IsRaiseEventsDisabled = true;
        }
        /// <summary>
        /// Events raised while disabled are dropped, not queued; passing raiseEvent as true sends
        /// one notification for the whole update.
        /// </summary>
        public void EndUpdate(bool raiseEvent)
        {
            m_IsRaiseEventsDisabled = false;
            if (raiseEvent)
            {
                NotifyCollectionChanged();
            }
        }

    }
}
