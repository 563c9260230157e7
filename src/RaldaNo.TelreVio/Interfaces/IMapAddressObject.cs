/*
 * Declares a selectable, comparable, string-indexable map object that also exposes an address.
 */
namespace RaldaNo.TelreVio
{
    public interface IMapAddressObject : IMapObject, IMapLocation, IMapSelectable, RaldaNo.IIsSelected, System.IComparable,
        IMapIndexable<string>
    {
        IMapAddress Address { get; }
    }
}
