/*
 * Concrete MapViewBase that adds a copy method.
 */
using System;

namespace RaldaNo.TelreVio
{
    /// <summary>
    /// Map object
    /// </summary>
    public class MapView : MapViewBase
    {
        #region Constructors and copy methods

        /// <summary>
        /// The default object sits at 0,0, which IsLocationEmpty reports as empty.
        /// </summary>
        public MapView()
            : base("Internal Object", 0, 0, String.Empty, String.Empty, String.Empty, String.Empty)
        {
        }

        /// <summary>
        /// Constructor from another map object
        /// </summary>
        /// <param name="mapObj"></param>
        public MapView(IMapObject mapObj)
            : base(mapObj)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public MapView(string objID, double latitude, double longitude, string tooltip,
                       string header, string footer, string superheader)
            : base(objID, latitude, longitude, tooltip, header, footer, superheader)
        {
        }

        /// <summary>
        /// Copies the labels and coordinates into a new view with the same ObjId, then attaches
        /// this view's normal image, selected image and normal style through the shared storage,
        /// whose keys default to that ObjId.
        /// </summary>
        public virtual IMapObject Dublicate()
        {
            return new MapView(ObjId, Latitude, Longitude, ToolTip, Header, Footer, SuperHeader)
                .SetPersonalBitmap(() => m_Image)
                .SetPersonalSelectedBitmap(() => m_ImageSelected)
                .SetPersonalStyle(() => m_Style);
        }

        #endregion Constructors and copy methods
    }
}
