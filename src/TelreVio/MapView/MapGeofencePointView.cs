/*
 * A map point built from a location or from a latitude/longitude pair. It uses a 4-by-4 default
 * bitmap and allows moving only while it is both selectable and selected.
 */
namespace RaldaNo.TelreVio
{
    /// <summary>MapGeofencePointView object</summary>
    public class MapGeofencePointView : MapViewBase, IMapMovable
    {
        private const string PREFIX = "MapGeofencePointView ";

        /// <inheritdoc />
        public bool AllowToMove => IsSelectable && IsSelected;

        /// <inheritdoc />
        static MapGeofencePointView()
        {
            MapDefaultResources<MapGeofencePointView>.SetDefaultImage(() => BitmapTools.CreateDefaultBitmap(4, 4), false, false, true);
        }

        /// <summary>Constructor</summary>
        public MapGeofencePointView(IMapLocation loc)
            : this(loc.Latitude, loc.Longitude)
        {
        }

        /// <summary>Constructor</summary>
        public MapGeofencePointView(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
            // The id records the starting coordinates and is not updated when the point moves.
            ObjId = $"{PREFIX}: [{Latitude:000.#####}, {Longitude:000.#####}]";
        }
    }
}
