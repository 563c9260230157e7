/*
 * Holds a geofence polygon as an ordered vertex list that Init replaces as a whole. The polygon
 * answers containment questions from those vertices. Point tests cast a ray across every edge.
 * Area tests only compare bounding rectangles.
 */
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using RaldaNo.TelreVio.Tools;

namespace RaldaNo.TelreVio
{
    /// <summary>The vertices of a geofence polygon</summary>
    public class MapGeofenceData : IMapGeofence
    {
        private readonly List<IMapLocation> m_Vertices = new List<IMapLocation>();

        public string Caption { get; set; }

        public int VertexCount => m_Vertices.Count;

        public Color BorderColor { get; set; } = MapGeofenceCollection.DefaultBorderColor;

        public Color FillColor { get; set; } = MapGeofenceCollection.DefaultFillColor;

        public bool IsSelected { get; set; }

        public bool IsSelectable { get; set; } = true;

        public bool IsVisible { get; set; } = true;

        /// <summary>Replaces the vertices</summary>
        public void Init(IEnumerable<IMapLocation> newData)
        {
            m_Vertices.Clear();
            // The vertex order is kept as given, and it defines the edges that PointInGeofence
            // walks.
            m_Vertices.AddRange(newData);
        }

        public MapArea GetArea()
        {
            // Null when there are no vertices.
            return MapTools.GetArea(m_Vertices);
        }

        public bool PointInGeofence(IMapLocation point)
        {
            return PointInGeofence(point.Latitude, point.Longitude);
        }

        /// <summary>Ray casting: the point is inside when a ray from it crosses the border an odd number of times</summary>
        public bool PointInGeofence(double latitude, double longitude)
        {
            var result = false;
            // j trails i and starts at the last vertex, so the first edge examined is the closing
            // edge from the last vertex back to the first. With no vertices the loop never runs
            // and the result is false.
            for (int i = 0, j = VertexCount - 1; i < VertexCount; j = i++)
            {
                var pi = m_Vertices[i];
                var pj = m_Vertices[j];
                // The edge must straddle the point's latitude, half-open so that a vertex exactly
                // at that latitude is counted once. The straddle also guarantees the two latitudes
                // differ before the division. The edge's longitude at that latitude must then lie
                // west of the point. Example: for the rectangle -33.86 to -33.88 by 151.20 to
                // 151.22, the point (-33.87, 151.21) crosses only the western edge, so the point
                // is inside.
                if ((pi.Latitude < latitude && pj.Latitude >= latitude || pj.Latitude < latitude && pi.Latitude >= latitude)
                    && pi.Longitude + (latitude - pi.Latitude) / (pj.Latitude - pi.Latitude) * (pj.Longitude - pi.Longitude) < longitude)
                {
                    result = !result;
                }
            }
            return result;
        }

        public bool AreaInGeofence(MapArea area)
        {
            // Only the bounding rectangle is compared, so an area that overlaps the rectangle but
            // not the polygon itself still counts.
            return area != null && VertexCount > 0 && area.Intersects(GetArea());
        }

        public IEnumerator GetEnumerator()
        {
            return m_Vertices.GetEnumerator();
        }
    }
}
