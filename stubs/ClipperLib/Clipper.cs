// Stand-in for the vendored Clipper 6 polygon library (namespace RaldaNo.TelreVio.ClipperLib), which no
// registry serves. It holds only what MapGeofenceCollection.OffsetGeofence and ExcludeIntersections call and
// hands the clipping and offsetting to the Clipper2 package. Latitude and longitude map to a planar grid of
// spherical Mercator metres scaled by 1e6; ClipperOffset takes its delta as ground metres * 1e6 at the mean
// latitude of its paths, and scales it to Mercator metres there.
using System;
using System.Collections.Generic;
using System.Linq;
using Clipper2Lib;

namespace RaldaNo.TelreVio.ClipperLib
{
    public struct IntPoint
    {
        public long X;
        public long Y;

        public IntPoint(long x, long y)
        {
            X = x;
            Y = y;
        }
    }

    public enum JoinTypeEnum
    {
        jtMiter = (int)JoinType.Miter,
    }

    public enum EndTypeEnum
    {
        etClosedPolygon = (int)EndType.Polygon,
    }

    public enum PolyTypeEnum
    {
        ptSubject = (int)PathType.Subject,
        ptClip = (int)PathType.Clip,
    }

    public enum ClipTypeEnum
    {
        ctDifference = (int)ClipType.Difference,
    }

    public class Clipper : Clipper64
    {
        private const double SCALE = 1e6;
        private const double EARTH_RADIUS_METRES = 6378137;
        /// <summary>Clipper 6's default distance for CleanPolygons</summary>
        private const double CLEAN_DISTANCE = 1.415;

        public void AddPath(List<IntPoint> path, PolyTypeEnum polyType, bool closed)
        {
            AddPath(ToPath64(path), (PathType)polyType, !closed);
        }

        public void AddPaths(List<List<IntPoint>> paths, PolyTypeEnum polyType, bool closed)
        {
            AddPaths(ToPaths64(paths), (PathType)polyType, !closed);
        }

        public bool Execute(ClipTypeEnum clipType, List<List<IntPoint>> solution)
        {
            var result = new Paths64();
            var succeeded = Execute((ClipType)clipType, FillRule.EvenOdd, result);
            solution.Clear();
            solution.AddRange(FromPaths64(result));
            return succeeded;
        }

        /// <summary>Removes the vertices that lie on, or next to, the line of their neighbours</summary>
        public static List<List<IntPoint>> CleanPolygons(List<List<IntPoint>> polygons)
        {
            return FromPaths64(Clipper2Lib.Clipper.SimplifyPaths(ToPaths64(polygons), CLEAN_DISTANCE, true));
        }

        /// <summary>The vertices of a geofence on the scaled Mercator grid</summary>
        public static List<IntPoint> GetPolygon(IMapGeofence geofence)
        {
            return geofence.OfType<IMapLocation>().Select(location => new IntPoint(
                (long)Math.Round(EARTH_RADIUS_METRES * ToRadians(location.Longitude) * SCALE),
                (long)Math.Round(EARTH_RADIUS_METRES * Math.Log(Math.Tan(Math.PI / 4 + ToRadians(location.Latitude) / 2)) * SCALE)))
                .ToList();
        }

        /// <summary>The location of a point of the scaled Mercator grid</summary>
        public static IMapLocation GetLatLong(IntPoint point)
        {
            var latitude = 2 * Math.Atan(Math.Exp(point.Y / SCALE / EARTH_RADIUS_METRES)) - Math.PI / 2;
            var longitude = point.X / SCALE / EARTH_RADIUS_METRES;
            return new MapLocation(latitude * 180 / Math.PI, longitude * 180 / Math.PI);
        }

        internal static Paths64 ToPaths64(List<List<IntPoint>> paths)
        {
            return new Paths64(paths.Select(ToPath64));
        }

        internal static Path64 ToPath64(List<IntPoint> path)
        {
            return new Path64(path.Select(point => new Point64(point.X, point.Y)));
        }

        internal static List<List<IntPoint>> FromPaths64(Paths64 paths)
        {
            return paths.Select(path => path.Select(point => new IntPoint(point.X, point.Y)).ToList()).ToList();
        }

        private static double ToRadians(double degrees)
        {
            return degrees * Math.PI / 180;
        }
    }

    public class ClipperOffset
    {
        private readonly Clipper2Lib.ClipperOffset m_Offset;
        private readonly List<double> m_Latitudes = new List<double>();

        public ClipperOffset(double miterLimit)
        {
            m_Offset = new Clipper2Lib.ClipperOffset(miterLimit, 0.25, false, false);
        }

        public void AddPath(List<IntPoint> path, JoinTypeEnum joinType, EndTypeEnum endType)
        {
            m_Offset.AddPath(Clipper.ToPath64(path), (JoinType)joinType, (EndType)endType);
            m_Latitudes.AddRange(path.Select(point => Clipper.GetLatLong(point).Latitude));
        }

        public void Execute(ref List<List<IntPoint>> solution, double delta)
        {
            var result = new Paths64();
            // The Mercator grid is stretched by 1 / cos(latitude) against the ground
            m_Offset.Execute(delta / Math.Cos(m_Latitudes.Average() * Math.PI / 180), result);
            solution = Clipper.FromPaths64(result);
        }
    }
}
