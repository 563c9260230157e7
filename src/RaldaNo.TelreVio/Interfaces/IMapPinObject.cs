/*
 * Wraps a map pin as a map object with a state and save, delete and refresh calls.
 */
namespace RaldaNo.TelreVio
{
    public interface IMapPinObject : IMapObject, IMapLocation, IMapSelectable, RaldaNo.IIsSelected, System.IComparable,
        IMapIndexable<string>
    {
        IMapPin MapPin { get; }

        MapPinStateEnum State { get; set; }

        void Save();

        void Delete();

        void Refresh();
    }

}
