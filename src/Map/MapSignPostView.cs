/*
 * A pin view for a sign post. Its name and footer are computed from the current coordinates on
 * each read instead of being stored, and its image and style always come from class defaults.
 */
using System.Drawing;

namespace RaldaNo.TelreVio
{
    public class MapSignPostView : MapPinView
    {
        protected override string NamePrefix { get; } = "SignPost ";

        public override string ObjId
        {
            get
            {
                // Formats with at least three integer digits and up to five decimals in the
                // current culture, e.g. latitude 55.75 and longitude 37.6 give "SignPost 055.75,
                // 037.6".
                return string.Format("{0}{1:000.#####}, {2:000.#####}", NamePrefix, Latitude, Longitude);
            }
        }

        public override Bitmap Image
        {
            get
            {
                if (!IsSelected)
                {
                    return MapDefaultResources<MapSignPostView>.DefaultImage;
                }
                return MapDefaultResources<MapSignPostView>.DefaultSelectedImage;
            }
        }

        public override IMapObjectStyle Style
        {
            get
            {
                return MapDefaultResources<MapSignPostView>.DefaultStyle;
            }
        }

        public override string Footer
        {
            get
            {
                // Assigned footers are discarded by the empty setter; the footer is the coordinate
                // pair without the prefix.
                return string.Format("{0:000.#####}, {1:000.#####}", Latitude, Longitude);
            }
            set
            {
            }
        }

        static MapSignPostView()
        {
            // Forces MapPinView's static constructor, which registers the pin defaults, to run
            // before this class registers its own.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(MapPinView).TypeHandle);
            MapDefaultResources<MapSignPostView>.UseDefaultImage();
            MapDefaultResources<MapSignPostView>.SetDefaultStyle(
                () => new MapObjectStyle());
        }

        /// <summary>
        /// Not selectable, and neither is the three-argument constructor that chains here; the
        /// location constructor goes through MapPinView(IMapLocation) and stays selectable.
        /// </summary>
        public MapSignPostView() : base(null, false)
        {
        }

        public MapSignPostView(IMapLocation loc) : base(loc)
        {
        }

        public MapSignPostView(double latitude, double longitude, string toolTip)
            : this()
        {
            Latitude = latitude;
            Longitude = longitude;
            ToolTip = toolTip;
        }
    }
}
