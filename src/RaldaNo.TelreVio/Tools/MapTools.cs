/*
 * Geometry helpers that work in degrees. They compute haversine distance on a sphere of radius
 * 6371 km and pack a location into one long. They also build the bounding rectangle of a set of
 * locations and convert between coordinates and web-map tile indices at a zoom level.
 */
using System;
using System.Collections;
using System.Linq;

namespace RaldaNo.TelreVio.Tools
{
    /// <summary>Distances, areas and tile coordinates</summary>
    public static class MapTools
    {
        private const double EARTH_RADIUS_METRES = 6371000;

        /// <summary>Great-circle distance between two locations</summary>
        public static double GetDirectDistance(IMapLocation from, IMapLocation to, MapDistanceUnitsEnum units = MapDistanceUnitsEnum.Metres)
        {
            return GetDirectDistance(from.Latitude, from.Longitude, to.Latitude, to.Longitude, units);
        }

        /// <summary>Great-circle distance (haversine) between two locations</summary>
        public static double GetDirectDistance(double lat1, double lon1, double lat2, double lon2, MapDistanceUnitsEnum units = MapDistanceUnitsEnum.Metres)
        {
            var dLat = ToRadians(lat2 - lat1);
            var dLon = ToRadians(lon2 - lon1);
            var a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) +
                    Math.Cos(ToRadians(lat1)) * Math.Cos(ToRadians(lat2)) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            // Math.Min keeps rounding from pushing the root above 1, which would make Asin return
            // NaN for nearly antipodal points.
            var metres = 2 * EARTH_RADIUS_METRES * Math.Asin(Math.Min(1, Math.Sqrt(a)));
            return units == MapDistanceUnitsEnum.Kilometers ? metres / 1000 : metres;
        }

        /// <summary>One number for a location, to the sixth decimal of a degree</summary>
        public static long EncodeLocation(IMapLocation location)
        {
            // Adding 90 and 180 makes both parts non-negative. Longitude then stays below 360e6,
            // under the 400000000 multiplier, so the two parts never overlap. The largest value,
            // about 7.2e16, fits in a long. Example: (0, 0) gives 90e6 * 4e8 + 180e6 =
            // 36000000180000000.
            var lat = (long)Math.Round((location.Latitude + 90) * 1e6);
            var lon = (long)Math.Round((location.Longitude + 180) * 1e6);
            return lat * 400000000L + lon;
        }

        /// <summary>The bounding area of the locations, null when there are none</summary>
        public static MapArea GetArea(IEnumerable locations)
        {
            // OfType skips any item that is not an IMapLocation, including nulls.
            var list = locations.OfType<IMapLocation>().ToList();
            if (list.Count == 0)
                return null;

            // The largest latitude is the north edge and the smallest longitude the west edge,
            // matching MapArea's LeftTop.
            return new MapArea(new MapLocation(list.Max(l => l.Latitude), list.Min(l => l.Longitude)),
                               new MapLocation(list.Min(l => l.Latitude), list.Max(l => l.Longitude)));
        }

        /// <summary>The web-map tile that holds a location</summary>
        public static void WorldToTilePos(double latitude, double longitude, int zoom, out int tileY, out int tileX)
        {
            // A zoom level has 2^zoom tiles along each side.
            var n = 1 << zoom;
            var latRad = ToRadians(latitude);
            tileX = (int)Math.Floor((longitude + 180.0) / 360.0 * n);
            // Tile rows count down from the north. Example: at zoom 1, latitude 0 and longitude 0
            // give tileX = floor(0.5 * 2) = 1 and tileY = floor((1 - 0) / 2 * 2) = 1.
            tileY = (int)Math.Floor((1.0 - Math.Log(Math.Tan(latRad) + 1.0 / Math.Cos(latRad)) / Math.PI) / 2.0 * n);
        }

        /// <summary>The north-west corner of a web-map tile</summary>
        public static void TileToWorldPos(int tileY, int tileX, int zoom, out double latitude, out double longitude)
        {
            var n = 1 << zoom;
            // This inverts WorldToTilePos for the tile's north-west corner. Tile (0, 0) at zoom 0
            // gives longitude -180 and latitude atan(sinh(pi)), about 85.05.
            longitude = (double)tileX / n * 360.0 - 180.0;
            latitude = Math.Atan(Math.Sinh(Math.PI * (1 - 2.0 * tileY / n))) * 180.0 / Math.PI;
        }

        private static double ToRadians(double degrees)
        {
            return degrees * Math.PI / 180.0;
        }
    }
}
