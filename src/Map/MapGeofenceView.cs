/*
 * Presents a geofence polygon as a map collection. Geometry, colours, caption and the selection
 * and visibility flags are read from and written to the wrapped IMapGeofence in m_Data, while a
 * separate list, m_Items, holds the map objects shown with it. Init passes new vertices to m_Data
 * and then rebuilds m_Items as one MapGeofencePointView per location. Enumerating the view walks
 * m_Data rather than m_Items, and GetWKT builds its text from that walk, while the IList members
 * (Add, Insert, Remove, the indexers, Count) act only on m_Items. The style falls back to one
 * shared default that the static constructor sets once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;

namespace RaldaNo.TelreVio
{
    /// <summary>
    /// Collection of points
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("MapGeofenceView - {Count} items, {VertexCount} Vertex")]
    public class MapGeofenceView : IMapCollection,
                                   IMapIndexable<string>,
                                   IMapGeofence,
                                   IMapSelectable,
                                   IIsSelected
    {
        #region Fields

        public const string PREFIX = "MapGeofenceView_";

        /// <summary>
        /// Shared by every instance; the first constructor pre-increments it, so the first unnamed
        /// view gets ObjId "MapGeofenceView_1" and the next one "MapGeofenceView_2".
        /// </summary>
        protected static int m_Idx;
        private readonly IList<IMapObject> m_Items = new List<IMapObject>();
        private readonly object m_SyncRoot = new object();

        /// <summary>
        /// Set once by the static constructor and returned by Style whenever no per-instance style
        /// is assigned.
        /// </summary>
        private static readonly IMapObjectStyle m_DefaultStyle;

        /// <summary>
        /// Non-null after construction, because both constructors substitute a new MapGeofenceData
        /// when no data is passed.
        /// </summary>
        protected readonly IMapGeofence m_Data;
        private MapPriorityEnum m_Priority;
        private IMapObjectStyle m_Style;

        #endregion Fields

        #region Properties

        public IMapGeofence Data
        {
            get
            {
                return m_Data;
            }
        }

        #region IMapGeofence

        public virtual string Caption
        {
            get
            {
                return m_Data.Caption;
            }
            set
            {
                m_Data.Caption = value;
            }
        }

        public virtual int VertexCount
        {
            get
            {
                return m_Data.VertexCount;
            }
        }

        public virtual Color BorderColor
        {
            get
            {
                return m_Data.BorderColor;
            }
            set
            {
                m_Data.BorderColor = value;
            }
        }

        public virtual Color FillColor
        {
            get
            {
                return m_Data.FillColor;
            }
            set
            {
                m_Data.FillColor = value;
            }
        }

        public virtual bool IsSelected
        {
            get
            {
                return m_Data.IsSelected;
            }
            set
            {
                m_Data.IsSelected = value;
            }
        }

        public virtual bool IsSelectable
        {
            get
            {
                return m_Data.IsSelectable;
            }
            set
            {
                m_Data.IsSelectable = value;
            }
        }

        public virtual bool IsVisible
        {
            get
            {
                return m_Data.IsVisible;
            }
            set
            {
                m_Data.IsVisible = value;
            }
        }

        #endregion IMapGeofence

        #endregion Properties

        #region IMapCollection

        /// <summary>
        /// Yields the wrapped geofence's items, not m_Items, so foreach and LINQ over this view see
        /// the geofence data while Count and the indexers see m_Items.
        /// </summary>
        public virtual IEnumerator GetEnumerator()
        {
            return m_Data.GetEnumerator();
        }

        #region IMapGeofence

        public virtual MapArea GetArea()
        {
            return m_Data.GetArea();
        }

        public virtual bool PointInGeofence(IMapLocation point)
        {
            // Unpacks the location and delegates to the latitude/longitude overload, so overriding
            // that overload changes both; point must not be null.
            return PointInGeofence(point.Latitude, point.Longitude);
        }

        public virtual bool PointInGeofence(double latitude, double longitude)
        {
            return m_Data.PointInGeofence(latitude, longitude);
        }

        public virtual bool AreaInGeofence(MapArea area)
        {
            return m_Data.AreaInGeofence(area);
        }

        /// <summary>
        /// m_Data is updated first so that VertexCount reflects the new vertices. m_Items is
        /// replaced only when that count is above zero, so an empty result keeps the previous point
        /// views. newData is enumerated a second time here, so it has to yield the same locations
        /// again.
        /// </summary>
        public void Init(IEnumerable<IMapLocation> newData)
        {
            m_Data.Init(newData);

            if (m_Data.VertexCount > 0)
            {
                Items.Clear();
                foreach (var loc in newData)
                {
                    Items.Add(new MapGeofencePointView(loc));
                }
            }
        }

        /// <summary>
        /// Builds a WKT-style ring in longitude-latitude order from the locations found by
        /// enumerating this view, then repeats the first one to close the ring. With vertices (lat
        /// 10, lon 20) and (lat 11, lon 21), addLabel true gives "POLYGON ((20 10,21 11,20 10))"
        /// and false gives "(20 10,21 11,20 10)". The invariant culture keeps the decimal separator
        /// a dot.
        /// </summary>
        public string GetWKT(bool addLabel = false)
        {
            // No vertices yields an empty string rather than an empty polygon.
            if (VertexCount == 0)
            {
                return string.Empty;
            }

            IMapLocation first = null;
            var sb = new StringBuilder(addLabel ? "POLYGON ((" : "(");

            // Items that are not IMapLocation are skipped; each vertex is written with a trailing
            // comma, so the closing vertex after the loop ends the list without one.
            foreach (var loc in this.OfType<IMapLocation>())
            {
                if (first == null)
                {
                    first = loc;
                }

                sb.AppendFormat(CultureInfo.InvariantCulture, "{0} {1},", loc.Longitude, loc.Latitude);
            }

            sb.AppendFormat(CultureInfo.InvariantCulture, addLabel ? "{0} {1}))" : "{0} {1})", first.Longitude, first.Latitude);
            return sb.ToString();
        }

        #endregion IMapGeofence

        #endregion IMapCollection

        #region IMapIndexable

        /// <summary>
        /// Derives a view name from another object's id, e.g. ObjId "42" becomes
        /// "MapGeofenceView_42"; the second constructor uses it for ObjId.
        /// </summary>
        public static string GetName(IMapObject baseMapObject)
        {
            return PREFIX + baseMapObject.ObjId;
        }

        public string ObjId { get; protected set; }

        public virtual string Name
        {
            get
            {
                return ObjId;
            }
        }

        #endregion IMapIndexable

        #region IMapSelectable

        /// <summary>
        /// When selected, reports the enum value one above the stored m_Priority. The setter stores
        /// the unselected value, so toggling IsSelected shifts the reported priority without losing
        /// it.
        /// </summary>
        public virtual MapPriorityEnum Priority
        {
            get
            {
                if (IsSelected)
                {
                    return m_Priority + 1;
                }
                return m_Priority;
            }
            set
            {
                m_Priority = value;
            }
        }

        #endregion IMapSelectable

        /// <summary>
        /// List of other map objects
        /// </summary>
        public virtual IList<IMapObject> Items
        {
            get
            {
                return m_Items;
            }
        }

        /// <summary>
        /// The setter writes through the virtual Items property and gives the new object this
        /// view's IsSelectable value; value must not be null.
        /// </summary>
        public virtual IMapObject this[int index]
        {
            get { return m_Items[index]; }
            set
            {
                Items[index] = value;
                value.IsSelectable = IsSelectable;
            }
        }

        /// <summary>
        /// Non-generic indexer: values that are not IMapObject are ignored without error. Unlike
        /// the typed indexer, it writes m_Items directly and leaves the item's IsSelectable
        /// untouched.
        /// </summary>
        object IList.this[int index]
        {
            get { return m_Items[index]; }
            set
            {
                var mapObject = value as IMapObject;
                if (mapObject != null)
                {
                    m_Items[index] = mapObject;
                }
            }
        }

        #region Drawing

        public virtual IMapObjectStyle Style
        {
            get
            {
                return m_Style ?? m_DefaultStyle;
            }
            set
            {
                m_Style = value;
            }
        }

        /// <summary>
        /// Fetches the shared default style from MapDisposableResourceStorage under a fixed key,
        /// with the lambda supplying the style to create.
        /// </summary>
        static MapGeofenceView()
        {
            m_DefaultStyle = MapDisposableResourceStorage.Instance.GetMapObjectStyle("MapGeofenceView:DefaultStyle", () =>
            {
                return new MapObjectStyle()
                {
                    ToolTipStyle = new MapLabelStyle(MapLabelPositionEnum.BottomRight)
                    {
                        Font = new Font(new FontFamily("Arial Black"), 9, FontStyle.Bold),
                    },
                    LinkPen = new Pen(Color.SteelBlue, 2),
                };
            });
        }

        #endregion Drawing

        #region Constructors and copy methods

        /// <summary>
        /// Constructor
        /// </summary>
        public MapGeofenceView(string viewName = null, IMapGeofence data = null,
                               MapPriorityEnum priority = MapPriorityEnum.Normal)
        {
            // A null or empty viewName falls back to a generated name made from PREFIX and the
            // shared counter.
            ObjId = string.IsNullOrEmpty(viewName) ? string.Format("{0}{1}", PREFIX, ++m_Idx) : viewName;
            m_Data = data ?? new MapGeofenceData();
            m_Priority = priority;

            UsePersonalizedStyle = true;
        }

        /// <summary>
        /// Wraps an existing map object: throws ArgumentNullException for a null base, names the
        /// view after it via GetName and adds it as the first entry of m_Items.
        /// </summary>
        public MapGeofenceView(IMapObject baseMapObject, IMapGeofence data = null,
                               MapPriorityEnum priority = MapPriorityEnum.Normal)
        {
            if (baseMapObject == null)
            {
                throw new ArgumentNullException("baseMapObject", "Must not be null");
            }

            ObjId = GetName(baseMapObject);
            m_Data = data ?? new MapGeofenceData();
            m_Priority = priority;

            UsePersonalizedStyle = true;

            m_Items.Add(baseMapObject);
        }

        #endregion Constructors and copy methods

        #region IMapCollection
        #region ICollection

        public object SyncRoot
        {
            get
            {
                var c = m_Items as ICollection;
                // Uses the underlying list's own sync object when it exposes one, so locking here
                // and locking on the list share one lock; the private object is only the fallback.
                return c?.SyncRoot ?? m_SyncRoot;
            }
        }

        #endregion ICollection

        #region IList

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
                var l = m_Items as IList;
                return l?.IsFixedSize ?? false;
            }
        }

        /// <summary>
        /// Typed add: null is refused with false instead of being stored.
        /// </summary>
        public virtual bool Add(IMapObject item)
        {
            if (item == null)
            {
                return false;
            }

            m_Items.Add(item);
            return true;
        }

        /// <summary>
        /// Follows the IList.Add contract: a value that is not IMapObject, including null, returns
        /// -1 through AddObject and is not added.
        /// </summary>
        public int Add(object value)
        {
            var mapObject = value as IMapObject;
            return AddObject(mapObject);
        }

        /// <summary>
        /// Returns the index of the appended object, e.g. 2 when the list held two items before, or
        /// -1 for null.
        /// </summary>
        public virtual int AddObject(IMapObject mapObject)
        {
            if (mapObject == null)
            {
                return -1;
            }

            m_Items.Add(mapObject);
            return m_Items.Count - 1;
        }

        /// <summary>
        /// Insert and Remove silently ignore values that are not IMapObject.
        /// </summary>
        public void Insert(int index, object value)
        {
            var mapObject = value as IMapObject;
            if (mapObject != null)
            {
                m_Items.Insert(index, mapObject);
            }
        }

        public void Remove(object value)
        {
            var mapObject = value as IMapObject;
            if (mapObject != null)
            {
                m_Items.Remove(mapObject);
            }
        }

        public void RemoveAt(int index)
        {
            m_Items.RemoveAt(index);
        }

        /// <summary>
        /// A value of another type is cast to null before the lookup.
        /// </summary>
        public bool Contains(object value)
        {
            return m_Items.Contains(value as IMapObject);
        }

        public virtual void Clear()
        {
        }

        public int IndexOf(object value)
        {
            return m_Items.IndexOf(value as IMapObject);
        }

        public bool IsSynchronized
        {
            get
            {
                var list = m_Items as IList;
                return list?.IsSynchronized ?? false;
            }
        }

        public virtual int Count
        {
            get
            {
                return m_Items == null ? 0 : m_Items.Count;
            }
        }

        /// <summary>
        /// Copies m_Items, not the geofence vertices, into array starting at index.
        /// </summary>
        public void CopyTo(Array array, int index)
        {
            var list = m_Items as IList;
            list?.CopyTo(array, index);
        }
        #endregion
        #endregion IMapCollection

        public virtual void Initialize(IList coll)
        {
        }

        public virtual void Initialize(IMapCollection coll)
        {
        }

        public bool DrawLinks { get; set; }

        public bool DrawDistance { get; set; }

        public bool UsePersonalizedStyle { get; set; }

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
}
