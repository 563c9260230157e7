/*
 * Plain carriers for routing results. MapRouteInfo holds a distance in metres, a time in minutes
 * and a flag. MapLink joins a start location to a finish location.
 */
namespace RaldaNo.TelreVio
{
    /// <summary>Distance and travel time of a route</summary>
    public class MapRouteInfo
    {
        public double DistanceMetres { get; set; }

        public double TimeMinutes { get; set; }

        public bool IsRealDistancesUsed { get; set; }

        /// <summary>
        /// IsRealDistancesUsed is not set here and stays false until a caller sets it.
        /// </summary>
        public MapRouteInfo(double distanceMetres, double timeMinutes)
        {
            DistanceMetres = distanceMetres;
            TimeMinutes = timeMinutes;
        }
    }

    /// <summary>A link of a route</summary>
    public class MapLink : IMapLink
    {
        public IMapLocation Start { get; private set; }

        public IMapLocation Finish { get; private set; }

        public MapLink(IMapLocation start, IMapLocation finish)
        {
            Start = start;
            Finish = finish;
        }
    }
}
