/*
 * Holds ordered lists of map objects for drawing on a map. MapCollection wraps an
 * IList<IMapObject> and exposes it through both the generic and the non-generic IList members,
 * quietly ignoring values that are not IMapObject. Its distance methods return null or do nothing
 * so that subclasses can supply them. MapGeofenceCollection treats its items as the vertices of a
 * polygon: it tests points against that polygon, sums the straight-line length between consecutive
 * vertices, and finds the insertion point that adds the least length. Every mutating member of the
 * geofence collection sets a change flag, which makes TotalDistance recompute on its next read,
 * and its static helpers pass the polygon to the Clipper library to grow it or to cut other
 * geofences out of it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using RaldaNo.TelreVio.ClipperLib;
using RaldaNo.TelreVio.Tools;

namespace RaldaNo.TelreVio
{
    /// <summary>
    /// Implements IMapCollection over a replaceable inner list; every member reads m_Items at call
    /// time, so replacing Items through its setter redirects all later calls.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("MapCollection - {Count} items")]
    public class MapCollection : IMapCollection
    {
        /// <summary>
        /// Lock object that SyncRoot returns only when the inner list is not a non-generic IList
        /// that can supply its own.
        /// </summary>
        private readonly object m_SyncRoot = new object();

        /// <summary>
        /// One style shared by all instances, fetched from the resource storage under a fixed key;
        /// the lambda builds a magenta 2-pixel link pen with an arrow end cap.
        /// </summary>
        private static readonly IMapObjectStyle m_DefaultStyle = MapDisposableResourceStorage.Instance.GetMapObjectStyle(
            "MapCollection:DefaultStyle",
            () =>
            {
                return new MapObjectStyle
                {
                    ToolTipStyle = new MapLabelStyle(MapLabelPositionEnum.Center),
                    LinkPen = new Pen(Color.Magenta, 2)
                    {
                        CustomEndCap = new System.Drawing.Drawing2D.AdjustableArrowCap(4, 4)
                    }
                };
            });
        /// <summary>
        /// Stays null until SetStyle runs; while it is null, Style falls back to the shared
        /// default.
        /// </summary>
        private IMapObjectStyle m_Style = null;


        private MapPriorityEnum m_Priority;
        public MapPriorityEnum Priority { get => m_Priority; set => m_Priority = value; }

        public IMapObjectStyle Style { get => m_Style ?? m_DefaultStyle; }

        /// <summary>
        /// Never null, because the Items setter swaps a null argument for a new empty list.
        /// </summary>
        private IList<IMapObject> m_Items = new List<IMapObject>();
        public IList<IMapObject> Items
        {
            get
            {
                return m_Items;
            }
            set
            {
                m_Items = value ?? new List<IMapObject>();
            }
        }
        public IMapObject this[int index]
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
        /// <summary>
        /// Non-generic indexer: a value that is not an IMapObject is dropped without error, and the
        /// slot keeps its old item.
        /// </summary>
        object IList.this[int index]
        {
            get
            {
                return m_Items[index];
            }
            set
            {
                if (value is IMapObject)
                {
                    m_Items[index] = (IMapObject)value;
                }
            }
        }
        public string Name { get; set; }
        public string ObjId => Name;

        public int Count
        {
            get
            {
                return m_Items.Count;
            }
        }
        /// <summary>
        /// A List&lt;T&gt; implements IList and supplies its own sync root; other
        /// IList&lt;IMapObject&gt; implementations fall back to the private lock object.
        /// </summary>
        public object SyncRoot
        {
            get
            {
                return (m_Items as IList)?.SyncRoot ?? m_SyncRoot;
            }
        }
        public bool IsReadOnly
        {
            get
            {
                return m_Items.IsReadOnly;
            }
        }
        public bool IsFixedSize
        {
            get
            {
                return (m_Items as IList)?.IsFixedSize ?? false;
            }
        }
        public bool IsSynchronized
        {
            get
            {
                return (m_Items as IList)?.IsSynchronized ?? false;
            }
        }
        public bool DrawLinks { get; set; } = false;
        public bool UsePersonalizedStyle { get; set; } = false;
        public bool DrawDistance { get; set; } = false;

        /// <summary>
        /// A null or empty name becomes "MapCollection". A null items argument keeps the empty list
        /// from the field initializer; otherwise the given list itself is used, not a copy.
        /// </summary>
        public MapCollection(string name = "", MapPriorityEnum priority = MapPriorityEnum.Normal, IList<IMapObject> items = null)
        {
            Name = String.IsNullOrEmpty(name) ? "MapCollection" : name;
            Priority = priority;
            if (items != null)
            {
                Items = items;
            }
        }

        /// <summary>
        /// Looks the style up in the shared resource storage under ObjId, which is Name, handing
        /// createIfMissed to the storage; returns this so that calls can be chained.
        /// </summary>
        public MapCollection SetStyle(Func<IMapObjectStyle> createIfMissed)
        {
            m_Style = MapDisposableResourceStorage.Instance.GetMapObjectStyle(ObjId, createIfMissed);
            return this;
        }

        /// <summary>
        /// Adapts the index-returning Add to the bool form of IMapCollection, so the -1 returned
        /// for a null item becomes false.
        /// </summary>
        bool IMapCollection.Add(IMapObject item)
        {
            return this.Add(item) >= 0;
        }

        /// <summary>
        /// A value that is not an IMapObject becomes null through the as cast, so it yields -1
        /// without being added.
        /// </summary>
        public int Add(object value)
        {
            return this.Add(value as IMapObject);
        }

        /// <summary>
        /// Returns the new item's index, which is always the last position; for example, adding to
        /// a list of two returns 2. A null item is rejected with -1.
        /// </summary>
        public virtual int Add(IMapObject mapObject)
        {
            if (mapObject == null) return -1;
            m_Items.Add(mapObject);
            return m_Items.Count - 1;
        }

        /// <summary>
        /// Like the indexer, this silently ignores values that are not IMapObject.
        /// </summary>
        public void Insert(int index, object value)
        {
            if (value is IMapObject)
            {
                m_Items.Insert(index, (IMapObject)value);
            }
        }

        public void Remove(object value)
        {
            if (value is IMapObject)
            {
                m_Items.Remove((IMapObject)value);
            }
        }
        public void RemoveAt(int index)
        {
            m_Items.RemoveAt(index);
        }

        /// <summary>
        /// A non-IMapObject argument becomes null through the as cast, so the search looks for
        /// null.
        /// </summary>
        public bool Contains(object value)
        {
            return m_Items.Contains(value as IMapObject);
        }

        public int IndexOf(object value)
        {
            return m_Items.IndexOf(value as IMapObject);

        }

        public virtual void Clear()
        {
            m_Items.Clear();
        }

        public void CopyTo(Array array, int index)
        {
            (m_Items as IList)?.CopyTo(array, index);
        }
        public IEnumerator GetEnumerator()
        {
            return m_Items.GetEnumerator();
        }

        /// <summary>
        /// Clears first, then copies in only the IMapObject entries of coll, in order; the inner
        /// list object is kept.
        /// </summary>
        public void Initialize(IList coll)
        {
            m_Items.Clear();
            foreach (var mapObject in coll)
            {
                if (mapObject is IMapObject)
                {
                    m_Items.Add((IMapObject)mapObject);
                }
            }
        }
        /// <summary>
        /// Unlike the IList overload, this replaces the inner list with a new copy of coll.Items,
        /// so later changes to coll do not show here.
        /// </summary>
        public void Initialize(IMapCollection coll)
        {
            Items = new List<IMapObject>(coll.Items);
        }

        /// <summary>
        /// The base collection keeps no route data: both distance queries return null and
        /// AddRealDistance ignores its input, and subclasses override them.
        /// </summary>
        public virtual MapRouteInfo GetRealDistance(IMapLocation fromPos, IMapLocation toPos)
        {
            return null;
        }

        public virtual MapRouteInfo GetTotalDistance(bool recalculate = false, int startIdx = -1, int stopIdx = -1)
        {
            return null;
        }

        public virtual void AddRealDistance(IMapLocation fromPos, IMapLocation toPos, MapRouteInfo value)
        {
        }
    }


    /// <summary>
    /// Geofence whose items are the polygon's vertices in order.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("MapGeofenceCollection - {Count} items")]

    public class MapGeofenceCollection : MapGeofenceView
    {
        /// <summary>
        /// Set by every method here that changes the items, and read by TotalDistance.
        /// </summary>
        private bool m_CollectionChanged = false;

        /// <summary>
        /// Both defaults use alpha 100 out of 255, so fills and borders are drawn partly
        /// transparent.
        /// </summary>
        public static Color DefaultFillColor { get => Color.FromArgb(100, Color.Green); }
        public static Color DefaultBorderColor { get => Color.FromArgb(100, Color.Red); }

        #region IMapGeofence
        public override string Caption { get; set; }
        public override int VertexCount => Count;
        private Color? m_FillColor;
        /// <summary>
        /// Reads and writes the colour of Style.LinkPen directly, so setting it changes that style
        /// object itself rather than a per-instance value.
        /// </summary>
        public override Color BorderColor
        {
            get
            {
                return Style.LinkPen.Color;
            }
            set
            {
                Style.LinkPen.Color = value;
            }
        }
        /// <summary>
        /// Falls back to DefaultFillColor until a colour has been assigned.
        /// </summary>
        public override Color FillColor
        {
            get
            {
                return m_FillColor ?? DefaultFillColor;
            }
            set
            {
                m_FillColor = value;
            }
        }

        public override bool IsSelected { get; set; }

        private bool m_IsSelectable = true;
        /// <summary>
        /// Setting it pushes the value to every current vertex; Add, AddObject and both Initialize
        /// overloads apply it to vertices added later.
        /// </summary>
        public override bool IsSelectable
        {
            get
            {
                return m_IsSelectable;
            }
            set
            {
                m_IsSelectable = value;
                foreach (var item in this.Items)
                {
                    item.IsSelectable = value;
                }
            }
        }

        public override bool IsVisible { get; set; }

        #endregion
        public override IEnumerator GetEnumerator()
        {
            return Items.GetEnumerator();
        }
        public override MapArea GetArea()
        {
            return MapTools.GetArea(this);
        }
        /// <summary>
        /// Even-odd ray test. j runs one step ahead of i and wraps to 0 on the last vertex, so the
        /// closing edge is also checked. For each edge that straddles the query latitude, the code
        /// interpolates the longitude where the edge crosses that latitude, and each crossing west
        /// of the point flips the result. Example: a square with corners at latitude and longitude
        /// 0 and 10, and the point (5, 5). Only two edges straddle latitude 5; the one crossing at
        /// longitude 0 flips the result and the one crossing at 10 does not, so the result is true.
        /// </summary>
        public override bool PointInGeofence(double latitude, double longitude)
        {
            bool result = false;
            var points = this.Items;
            for (int i = 0, j = 0; i < Count; i++)
            {
                if ((++j) == Count) { j = 0; }
                if ((points[i].Latitude < latitude && points[j].Latitude >= latitude) ||
                    (points[j].Latitude < latitude && points[i].Latitude >= latitude))
                {
                    // The straddle test above guarantees that the two latitudes differ, so the
                    // divisor is never zero.
                    if (points[i].Longitude + (latitude - points[i].Latitude) / (points[j].Latitude - points[i].Latitude) * (points[j].Longitude - points[i].Longitude) < longitude)
                    {
                        result = !result;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Runs the test on the base view's m_Data instead of on this collection's own vertices.
        /// </summary>
        public bool PointInGeofenceData(double latitude, double longitude)
        {
            return m_Data.PointInGeofence(latitude, longitude);
        }
        /// <summary>
        /// Compares area with the MapArea that MapTools.GetArea computes for the vertices; a null
        /// area or an empty geofence gives false.
        /// </summary>
        public override bool AreaInGeofence(MapArea area)
        {
            return area != null && Count > 0 && area.Intersects(GetArea());
        }
        /// <summary>
        /// Each new vertex takes the collection's IsSelectable value before it is added, and the
        /// change flag is set.
        /// </summary>
        public override bool Add(IMapObject mapObject)
        {
            if (mapObject == null) return false;
            mapObject.IsSelectable = IsSelectable;
            Items.Add(mapObject);
            m_CollectionChanged = true;
            return true;
        }
        /// <summary>
        /// Defers to the base insertion, and sets selection and the change flag only when the base
        /// returns a non-negative index.
        /// </summary>
        public override int AddObject(IMapObject mapObject)
        {
            if (mapObject == null) return -1;
            int result = base.AddObject(mapObject);
            if (result >= 0)
            {
                mapObject.IsSelectable = IsSelectable;
                m_CollectionChanged = true;
            }
            return result;
        }

        public override void Clear()
        {
            Items.Clear();
            m_CollectionChanged = true;
        }

        /// <summary>
        /// The cached distance is dropped even when coll is null, in which case the vertices stay
        /// as they were; otherwise only IMapObject entries are copied in.
        /// </summary>
        public override void Initialize(IList coll)
        {
            m_TotalDistance = null;
            if (coll == null) return;
            Items.Clear();
            foreach (var mapObject in coll)
            {
                if (mapObject is IMapObject)
                {
                    ((IMapSelectable)mapObject).IsSelectable = IsSelectable;
                    Items.Add((IMapObject)mapObject);
                }
            }
            m_CollectionChanged = true;
        }
        public override void Initialize(IMapCollection coll)
        {
            m_TotalDistance = null;
            if (coll == null) return;
            Items.Clear();
            foreach (var mapObject in coll.Items)
            {
                mapObject.IsSelectable = IsSelectable;
                Items.Add(mapObject);
            }
            m_CollectionChanged = true;
        }
        /// <summary>
        /// Last result of RecalcTotalDistance. It is null until the first calculation and is reset
        /// by both Initialize overloads.
        /// </summary>
        protected MapRouteInfo m_TotalDistance = null;
        /// <summary>
        /// Recomputes whenever the change flag is set, then reports the length in metres, or 0 if
        /// nothing has been computed.
        /// </summary>
        public double TotalDistance
        {
            get
            {
                if (m_CollectionChanged)
                {
                    RecalcTotalDistance();
                }
                return m_TotalDistance?.DistanceMetres ?? 0;
            }
        }

        /// <summary>
        /// Runs the parameterless constructor first, so the given name replaces the default ObjId.
        /// </summary>
        public MapGeofenceCollection(string name) : this()
        {
            ObjId = name;
        }

        /// <summary>
        /// InitDefault repeats the Low priority passed to the base and sets the default ObjId.
        /// </summary>
        public MapGeofenceCollection() : base((string)null, null, MapPriorityEnum.Low)
        {
            InitDefault();
        }
        private void InitDefault()
        {
            Priority = MapPriorityEnum.Low;
            ObjId = "MapGeofenceCollection";
        }


        public void Insert(int index, IMapObject item)
        {
            Items.Insert(index, item);
            m_CollectionChanged = true;
        }
        /// <summary>
        /// Appends the items in order without applying IsSelectable to them.
        /// </summary>
        public void AddRange(IMapCollection mapCollection)
        {
            if (mapCollection == null) return;
            foreach (IMapObject mapObject in mapCollection.Items)
            {
                Items.Add(mapObject);
            }
            m_CollectionChanged = true;
        }
        public void Remove(IMapObject mapObject)
        {
            if (Items.Contains(mapObject))
            {
                Items.Remove(mapObject);
                m_CollectionChanged = true;
            }
        }
        /// <summary>
        /// Removes only items that are present here; the flag is set even when nothing matched.
        /// </summary>
        public void RemoveRange(IMapCollection mapCollection)
        {
            if (mapCollection == null) return;
            foreach (var item in mapCollection.Items.Where(item => Items.Contains(item)))
            {
                Items.Remove(item);
            }
            m_CollectionChanged = true;
        }

        /// <summary>
        /// Swaps the item with its predecessor. Index 0, out-of-range indexes, and the -1 from a
        /// failed IndexOf in the overload below all return false and leave the list unchanged.
        /// </summary>
        public bool MoveUp(int index)
        {
            if (index > 0 && index < Count)
            {
                IMapObject tmpItem = Items[index];
                Items[index] = Items[index - 1];
                Items[index - 1] = tmpItem;
                m_CollectionChanged = true;
                return true;
            }
            return false;
        }

        public bool MoveUp(IMapObject item)
        {
            return MoveUp(Items.IndexOf(item));
        }

        /// <summary>
        /// Mirror of MoveUp: the last item cannot move down, so valid indexes run from 0 to Count -
        /// 2.
        /// </summary>
        public bool MoveDown(int index)
        {
            if (index >= 0 && index < Count - 1)
            {
                IMapObject tmpItem = Items[index];
                Items[index] = Items[index + 1];
                Items[index + 1] = tmpItem;
                m_CollectionChanged = true;
                return true;
            }
            return false;
        }
        public bool MoveDown(IMapObject item)
        {
            return MoveDown(Items.IndexOf(item));
        }

        /// <summary>
        /// Sums the straight-line lengths between consecutive vertices, without the closing edge
        /// from the last vertex back to the first; for example, three vertices give two segments.
        /// The time part is always 0.
        /// </summary>
        public MapRouteInfo RecalcTotalDistance()
        {
            double distance = 0;
            for (int i = 0; i < Count - 1; i++)
            {
                distance += MapTools.GetDirectDistance(Items[i], Items[i + 1]);
            }
            m_TotalDistance = new MapRouteInfo(distance, 0);
            return m_TotalDistance;

        }

        public void InsertByMinDistance(IMapObject mapObject)
        {
            Insert(GetInsertPos(mapObject), mapObject);
        }

        /// <summary>
        /// Picks the position whose insertion adds the least length. The baseline is appending
        /// after the last vertex; then each edge i to i+1 is tried by replacing its length with the
        /// two legs through the new point, and only a strictly shorter total moves the result to i
        /// + 1. Example: for edge A to B of length 10 and a new point 3 from A and 8 from B,
        /// inserting adds 3 + 8 - 10 = 1, which beats appending whenever the last vertex is more
        /// than 1 away.
        /// </summary>
        public int GetInsertPos(IMapLocation mapObject)
        {
            // An empty list has only one position, 0.
            if (Count == 0) return 0;
            int result = Count;
            double minTotalDistance = this.TotalDistance + MapTools.GetDirectDistance(this.Items[this.Count - 1], mapObject);
            for (int i = 0; i < Count - 1; i++)
            {
                double linkDistance = MapTools.GetDirectDistance(Items[i], Items[i + 1]);
                double distance1 = MapTools.GetDirectDistance(Items[i], mapObject);
                double distance2 = MapTools.GetDirectDistance(mapObject, Items[i + 1]);
                double calcTotalDistance = TotalDistance - linkDistance + distance1 + distance2;
                if (calcTotalDistance < minTotalDistance)
                {
                    minTotalDistance = calcTotalDistance;
                    result = i + 1;
                }

            }
            return result;
        }

        /// <summary>
        /// Grows the geofence outward by offsetSize, multiplied by 1e6 so that the default 20
        /// becomes 2e7 in Clipper integer units, using mitred corners on a closed path. A null
        /// geofence, an empty polygon or an empty offset result each give an empty list; when the
        /// offset yields several polygons, only the first is converted back to latitude and
        /// longitude.
        /// </summary>
        public static List<IMapLocation> OffsetGeofence(IMapGeofence baseGeoFence, int offsetSize = 20)
        {
            var result = new List<IMapLocation>();
            if (baseGeoFence == null)
            {
                return result;
            }
            var polygon = Clipper.GetPolygon(baseGeoFence);
            if (polygon.Count == 0)
            {
                return result;
            }

            var clipperOffset = new ClipperOffset(2);
            clipperOffset.AddPath(polygon, JoinTypeEnum.jtMiter, EndTypeEnum.etClosedPolygon);
            var offsetPolygons = new List<List<IntPoint>>();
            clipperOffset.Execute(ref offsetPolygons, offsetSize * 1e6);
            var cleanPolygons = Clipper.CleanPolygons(offsetPolygons);
            if (cleanPolygons.Count == 0)
            {
                return result;
            }
            var resultPolygon = cleanPolygons[0];
            foreach (var intPoint in resultPolygon)
            {
                result.Add(Clipper.GetLatLong(intPoint));
            }
            return result;
        }

        /// <summary>
        /// Subtracts every other geofence in turn from the base polygon, feeding each difference
        /// into the next subtraction; the base itself is skipped by reference so that it does not
        /// erase itself.
        /// </summary>
        public static List<IMapLocation> ExcludeIntersections(IMapGeofence baseGeoFence, List<IMapGeofence> geoFences)
        {
            var result = new List<IMapLocation>();
            if (baseGeoFence == null)
            {
                return result;
            }
            var polygon = Clipper.GetPolygon(baseGeoFence);
            if (polygon.Count == 0)
            {
                return result;
            }
            var polygons = new List<List<IntPoint>>
            {
                polygon
            };
            if (geoFences != null)
            {
                foreach (var geoFence in geoFences)
                {

                    if (!ReferenceEquals(geoFence, baseGeoFence))
                    {
                        var difference = new List<List<IntPoint>>();
                        var clipper = new Clipper();
                        clipper.AddPaths(polygons, PolyTypeEnum.ptSubject, true);
                        clipper.AddPath(Clipper.GetPolygon(geoFence), PolyTypeEnum.ptClip, true);
                        clipper.Execute(ClipTypeEnum.ctDifference, difference);
                        polygons = difference;
                    }
                }
            }

            // Several remaining pieces cannot be expressed as one vertex list, so the user is told
            // and the base geofence's own vertices are returned unchanged; no pieces at all gives
            // an empty list.
            polygons = Clipper.CleanPolygons(polygons);
            if (polygons.Count > 1)
            {
                System.Windows.Forms.MessageBox.Show("Geo-fence overlaps multiple polygons", "Process interrupted");
                return baseGeoFence.OfType<IMapLocation>().ToList();
            }
            else if (polygons.Count == 0)
            {
                return result;
            }
            else
            {
                var resultPolygon = polygons[0];
                foreach (var intPoint in resultPolygon)
                {
                    result.Add(Clipper.GetLatLong(intPoint));
                }
                return result;
            }
        }

        /// <summary>
        /// Builds a separate low-priority view initialised from the current vertices.
        /// </summary>
        public MapGeofenceView GetMapGeofenceView()
        {
            MapGeofenceView result = new MapGeofenceView((string)null, null, MapPriorityEnum.Low);
            result.Init(Items);
            return result;
        }
    }
}
