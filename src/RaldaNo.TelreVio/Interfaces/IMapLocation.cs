/*
 * A latitude and longitude pair that can report itself as empty.
 */
namespace RaldaNo.TelreVio
{
    public interface IMapLocation
    {
        double Latitude { get; set; }

        double Longitude { get; set; }

        bool IsLocationEmpty { get; }

    }
}
