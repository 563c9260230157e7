/*
 * Tells whether a map object is allowed to move.
 */
namespace RaldaNo.TelreVio
{
    public interface IMapMovable
    {
        bool AllowToMove { get; }

    }
}
