/*
 * A connection from a start location to a finish location.
 */
namespace RaldaNo.TelreVio
{
    public interface IMapLink
    {
        IMapLocation Start { get; }

        IMapLocation Finish { get; }

    }
}
