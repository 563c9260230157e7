/*
 * Stores a pin's latitude and longitude, its id, its type reference and type, a code and notes.
 */
using System;
using RaldaNo;

namespace RaldaNo.TelreVio
{
    public class MapPin : IMapPin
    {
        /// <summary>
        ///     GPS Latitude
        /// </summary>
        public double Latitude { get; set; }

        /// <summary>
        ///     GPS Longitude
        /// </summary>
        public double Longitude { get; set; }

        /// <summary>
        /// True if either coordinate is NaN or both are exactly 0; for example (0, 12.5) is not
        /// empty.
        /// </summary>
        public bool IsLocationEmpty => double.IsNaN(Latitude) || double.IsNaN(Longitude)
                                      || Latitude.Equals(0.0) && Longitude.Equals(0.0);

        /// MapPin ID
        public long? Id { get; set; }

        /// MapPinType ID
        public long? RefMapPinType { get; set; }

        /// MapPin Code
        public string Code { get; set; }

        /// MapPin Notes
        public string Notes { get; set; }

        /// MapPinType
        public IMapPinType MapPinType { get; set; }

        public MapPin()
        {
        }

        public MapPin(IMapLocation position)
        {
            // A null position gives (0, 0), which IsLocationEmpty reports as empty.
            Latitude  = position?.Latitude ?? 0.0;
            Longitude = position?.Longitude ?? 0.0;
        }

        public override string ToString()
        {
            // Shows the code when present, otherwise the id, otherwise "??", e.g. "MapPin 42:
            // gate".
            return "MapPin " + (string.IsNullOrEmpty(Code) ? Id.HasValue ? Id.Value.ToString() : "??" : Code) +
                   ": " + Notes;
        }
    }
}
