/*
 * A geofence polygon whose vertices can be enumerated. It carries a caption, colours, and
 * selection and visibility flags. It also gives a bounding area, containment tests for points and
 * areas, and Init, which takes new vertex data.
 */
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace RaldaNo.TelreVio
{
    public interface IMapGeofence : IEnumerable
    {
        string Caption { get; set; }

        int VertexCount { get; }

        Color BorderColor { get; set; }

        Color FillColor { get; set; }

        bool IsSelected { get; set; }

        bool IsSelectable { get; set; }

        bool IsVisible { get; set; }

        MapArea GetArea();

        bool PointInGeofence(IMapLocation point);

        bool PointInGeofence(double latitude, double longitude);

        bool AreaInGeofence(MapArea area);

        void Init(IEnumerable<IMapLocation> newData);

    }
}
