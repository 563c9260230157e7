/*
 * Declares the callback raised with selected objects and the selection action.
 */
namespace RaldaNo.TelreVio
{
    public delegate void MapObjectsSelectedDelegate(object sender, IMapHashCollection selectedObjects, MapSelectionActionEnum selectionMode);
}
