/*
 * Base map object that keeps coordinates, selection and label texts in fields and picks its image
 * and style by selection state. Each Image or Style getter returns a per-instance value when one
 * is set and otherwise a class-wide default registered in the static constructor. The SetPersonal
 * methods fill those per-instance fields from MapDisposableResourceStorage, keyed by ObjId unless
 * a name is passed, and most return this so calls can be chained.
 */
using System;
using System.Drawing;

namespace RaldaNo.TelreVio
{
    /// <summary>
    /// Abstract Map object
    /// </summary>
    public abstract class MapViewBase : IMapObject
    {
        #region Fields

        private double m_Longitude;
        private double m_Latitude;
        private bool m_IsSelected;
        private bool m_Selectable;
        private string m_ToolTip;
        private string m_SuperHeader;
        private string m_Header;
        private string m_Footer;

        protected Bitmap m_Image;
        protected Bitmap m_ImageSelected;
        protected IMapObjectStyle m_Style;
        protected IMapObjectStyle m_StyleSelected;

        #endregion Fields

        #region IMapLocation
        public virtual double Longitude
        {
            get
            {
                return m_Longitude;
            }
            set
            {
                m_Longitude = value;
            }
        }

        public virtual double Latitude
        {
            get
            {
                return m_Latitude;
            }
            set
            {
                m_Latitude = value;
            }
        }

        /// <summary>
        /// NaN in either coordinate, or both exactly 0, counts as no location: (0, 0) is empty, (0,
        /// 10) is not.
        /// </summary>
        public bool IsLocationEmpty
        {
            get
            {
                return double.IsNaN(Latitude) || double.IsNaN(Longitude) ||
                       (Latitude == 0 && Longitude == 0);
            }
        }
        #endregion IMapLocation

        #region IMapSelectable

        /// <summary>
        /// IgnoreSeleted masks the stored flag, so Image and Style show their unselected variants
        /// while it is set.
        /// </summary>
        public virtual bool IsSelected
        {
            get
            {
                return !IgnoreSeleted && m_IsSelected;
            }
            set
            {
                m_IsSelected = value;
            }
        }

        public virtual bool IsSelectable
        {
            get
            {
                return m_Selectable;
            }
            set
            {
                m_Selectable = value;
            }
        }

        /// <summary>
        /// Reports every pair as equal.
        /// </summary>
        public virtual int CompareTo(object obj)
        {
            return 0;
        }

        #endregion IMapSelectable

        #region IMapObject

        public virtual string ObjId { get; protected set; }

        public virtual string ToolTip
        {
            get
            {
                return m_ToolTip;
            }
            protected set
            {
                m_ToolTip = value;
            }
        }

        public virtual string SuperHeader
        {
            get
            {
                return m_SuperHeader;
            }
            protected set
            {
                m_SuperHeader = value;
            }
        }

        public virtual string Header
        {
            get
            {
                return m_Header;
            }
            protected set
            {
                m_Header = value;
            }
        }

        public virtual string Footer
        {
            get
            {
                return m_Footer;
            }
            protected set
            {
                m_Footer = value;
            }
        }

        public Rectangle ObjectSize { get; set; } = Rectangle.Empty;

        public virtual Bitmap Image
        {
            get
            {
                if (!IsSelected)
                {
                    return m_Image ?? MapDefaultResources<MapViewBase>.DefaultImage;
                }
                return m_ImageSelected ?? MapDefaultResources<MapViewBase>.DefaultSelectedImage;
            }
        }

        public virtual IMapObjectStyle Style
        {
            get
            {
                if (!IsSelected)
                {
                    return m_Style ?? MapDefaultResources<MapViewBase>.DefaultStyle;
                }
                return m_StyleSelected ?? MapDefaultResources<MapViewBase>.DefaultSelectedStyle;
            }
        }

        public bool IgnoreSeleted { get; set; }

        #endregion IMapObject

        /// <summary>
        /// Calculate default image fot this and other elements
        /// </summary>
        static MapViewBase()
        {
            // Registers a 10x10 default bitmap, with createDefaultSelectedImage asking for a
            // selected default as well, plus a default style with the footer at the top centre and
            // the tooltip at the bottom right.
            MapDefaultResources<MapViewBase>.SetDefaultImage(
                () => BitmapTools.CreateDefaultBitmap(10, 10),
                createDefaultSelectedImage: true);
            MapDefaultResources<MapViewBase>.SetDefaultStyle(
                () => new MapObjectStyle()
                {
                    FooterStyle = new MapLabelStyle(MapLabelPositionEnum.TopCenter),
                    ToolTipStyle = new MapLabelStyle(MapLabelPositionEnum.BottomRight),
                });
        }
        /// <summary>
        /// Constructor
        /// </summary>
        protected MapViewBase()
            : this("Internal Object", 0, 0, String.Empty, String.Empty, String.Empty, String.Empty)
        {
        }

        /// <summary>
        /// Constructor from another map object
        /// </summary>
        /// <param name="mapObj"></param>
        protected MapViewBase(IMapObject mapObj)
            : this(mapObj.ObjId, mapObj.Latitude, mapObj.Longitude,
                mapObj.ToolTip, mapObj.Header, mapObj.Footer, mapObj.SuperHeader)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        protected MapViewBase(string objID, double latitude, double longitude, string tooltip,
                              string header, string footer, string superheader, bool isSelectable = true)
        {
            // A null or empty id becomes "IMapObject"; the other values are stored as given,
            // including null strings.
            ObjId = string.IsNullOrEmpty(objID) ? "IMapObject" : objID;
            m_Latitude = latitude;
            m_Longitude = longitude;
            m_ToolTip = tooltip;
            m_Header = header;
            m_Footer = footer;
            m_SuperHeader = superheader;
            m_Selectable = isSelectable;
        }

        public MapViewBase SetPersonalStyle(Func<IMapObjectStyle> createIfMissed, string styleName = null, bool replace = false)
        {
            m_Style = MapDisposableResourceStorage.Instance.GetMapObjectStyle(styleName ?? ObjId, createIfMissed, replace);
            return this;
        }

        /// <summary>
        /// Because ?? binds looser than +, a given styleName is used as is and only the default key
        /// gets the "Selected" suffix, e.g. ObjId "A" gives "ASelected".
        /// </summary>
        public MapViewBase SetPersonalSelectedStyle(Func<IMapObjectStyle> createIfMissed, string styleName = null, bool replace = false)
        {
            m_StyleSelected = MapDisposableResourceStorage.Instance.GetMapObjectStyle(styleName ?? ObjId + "Selected", createIfMissed, replace);
            return this;
        }

        /// <summary>
        /// Writes the looked-up style into the caller's variable instead of m_Style, using the same
        /// keying.
        /// </summary>
        public void SetPersonalStyle(ref IMapObjectStyle style, Func<IMapObjectStyle> createIfMissed, string styleName = null, bool replace = false)
        {
            style = MapDisposableResourceStorage.Instance.GetMapObjectStyle(styleName ?? ObjId, createIfMissed, replace);
        }

        public MapViewBase SetPersonalBitmap(Func<Bitmap> createIfMissed, string imageName = null, bool replace = false)
        {
            m_Image = MapDisposableResourceStorage.Instance.GetMapImage(imageName ?? ObjId, createIfMissed, replace);
            return this;
        }

        /// <summary>
        /// Same key rule as the selected style: only the default name gets the "Selected" suffix.
        /// </summary>
        public MapViewBase SetPersonalSelectedBitmap(Func<Bitmap> createIfMissed, string imageName = null, bool replace = false)
        {
            m_ImageSelected = MapDisposableResourceStorage.Instance.GetMapImage(imageName ?? ObjId + "Selected",
                createIfMissed, replace);
            return this;
        }


        /// <summary>
        /// Writes the looked-up bitmap into the caller's variable instead of m_Image, with the key
        /// defaulting to ObjId.
        /// </summary>
        public void SetPersonalBitmap(ref Bitmap image, Func<Bitmap> createIfMissed, string imageName = null, bool replace = false)
        {
            image = MapDisposableResourceStorage.Instance.GetMapImage(imageName ?? ObjId, createIfMissed, replace);
        }

        #region Public methods

        public virtual bool HasEqualLocations(IMapLocation location)
        {
            // object.Equals on the boxed doubles compares exactly and, unlike ==, treats NaN as
            // equal to NaN; location must not be null.
            return object.Equals(Latitude, location.Latitude) && object.Equals(Longitude, location.Longitude);
        }

        public override string ToString()
        {
            // Example: a MapView with ObjId "A" at 55.75, 37.6 gives "MapView A: 055.75, 037.6".
            return String.Format("{0} {1}: {2:000.#####}, {3:000.#####}",
                GetType().Name, ObjId, Latitude, Longitude);
        }

        #endregion Public methods
    }
}
