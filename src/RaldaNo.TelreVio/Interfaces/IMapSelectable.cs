/*
 * Lets a map object be marked as selectable or not.
 */
namespace RaldaNo.TelreVio
{
    public interface IMapSelectable
    {
        bool IsSelectable { get; set; }

    }
}
