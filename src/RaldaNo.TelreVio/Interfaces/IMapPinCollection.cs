/*
 * Declares a pin collection that holds deleted pins separately, with load and save. Add, Delete
 * and Save take a suppressEvents flag that defaults to false. Two delegates report collection-wide
 * and single-pin changes.
 */
using RaldaNo.TelreVio.Tools;

namespace RaldaNo.TelreVio
{
    public interface IMapPinCollection : IMapHashCollection
    {
        IMapCollection DeletedPins { get; set; }

        bool Add(IMapPinObject pin, bool suppressEvents = false);

        bool Delete(IMapPinObject pin, bool suppressEvents = false);

        void Load();

        void Save(bool suppressEvents = false);

    }

    public delegate void MapPinCollectionDelegate(IMapPinCollection collection);

    public delegate void MapPinChangedDelegate(IMapPinCollection collection, IMapPinObject mapPinObject);

}
