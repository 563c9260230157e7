/*
 * Serializable geographic coordinates. MapLocation raises OnLocationChanged only when a coordinate
 * takes a different value. MapArea pairs two MapLocations as its north-west and south-east corners
 * and tests overlap with another area.
 */
using System.Runtime.Serialization;

namespace RaldaNo.TelreVio
{
    /// <summary>A geographic location that tells when it moves</summary>
    [DataContract]
    public class MapLocation : IMapLocation
    {
        private double m_Latitude;
        private double m_Longitude;

        /// <summary>Raised when a coordinate changes</summary>
        public event EventHappensDelegate OnLocationChanged;

        [DataMember(Order = 1)]
        public double Latitude
        {
            get { return m_Latitude; }
            set
            {
                // An unchanged value raises no event. Because NaN.Equals(NaN) is true, setting NaN
                // again is also silent.
                if (m_Latitude.Equals(value))
                    return;
                m_Latitude = value;
                OnLocationChanged?.Invoke();
            }
        }

        [DataMember(Order = 2)]
        public double Longitude
        {
            get { return m_Longitude; }
            set
            {
                if (m_Longitude.Equals(value))
                    return;
                m_Longitude = value;
                OnLocationChanged?.Invoke();
            }
        }

        /// <summary>
        /// Empty when either coordinate is NaN, or when both are exactly 0; a location with only
        /// one zero coordinate is not empty.
        /// </summary>
        public bool IsLocationEmpty => double.IsNaN(Latitude) || double.IsNaN(Longitude)
                                      || Latitude.Equals(0.0) && Longitude.Equals(0.0);

        public MapLocation(double latitude, double longitude)
        {
            // The fields are set directly, so construction raises no OnLocationChanged.
            m_Latitude = latitude;
            m_Longitude = longitude;
        }
    }

    /// <summary>A geographic rectangle: [Top - Left - Bottom - Right]</summary>
    [DataContract]
    public class MapArea
    {
        [DataMember(Order = 1)]
        public MapLocation LeftTop { get; private set; }

        [DataMember(Order = 2)]
        public MapLocation RightBottom { get; private set; }

        /// <summary>
        /// Top is LeftTop's latitude, so for a well-formed area Top is at least Bottom and Left at
        /// most Right.
        /// </summary>
        public double Top => LeftTop.Latitude;

        public double Left => LeftTop.Longitude;

        public double Bottom => RightBottom.Latitude;

        public double Right => RightBottom.Longitude;

        public MapArea(MapLocation leftTop, MapLocation rightBottom)
        {
            LeftTop = leftTop;
            RightBottom = rightBottom;
        }

        public MapArea Duplicate()
        {
            // New MapLocation corners are built, so moving the copy's corners leaves this area
            // unchanged and carries none of its event handlers.
            return new MapArea(new MapLocation(Top, Left), new MapLocation(Bottom, Right));
        }

        public bool Intersects(MapArea area)
        {
            // Edges are inclusive, so areas that only touch still intersect. Example: an area with
            // Bottom -33.88 meets one whose Top is -33.88 when their longitudes overlap.
            return Left <= area.Right && area.Left <= Right && Bottom <= area.Top && area.Bottom <= Top;
        }
    }
}
