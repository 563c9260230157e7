/*
 * Lets a map object be flagged as highlighted or not.
 */
namespace RaldaNo.TelreVio
{
    public interface IMapHighlightable
    {
        bool IsHighlighted { get; set; }

    }
}
