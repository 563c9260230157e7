/*
 * Declares callback signatures for map mouse events, which also carry a location or a wheel delta,
 * and for address, collection-list and pin notifications.
 */
using System.Windows.Forms;

using RaldaNo.TelreVio.Tools;

namespace RaldaNo.TelreVio
{
    public delegate void MouseDelegate(object sender, MouseEventArgs e, IMapLocation location);

    public delegate void MapAddressDelegate(IMapAddressObject address);

    public delegate void MapCollectionsListDelegate(IMapCollectionsList collection);

    public delegate void MapPinDelegate(IMapPinObject mapPinObject);

    public delegate void MouseWheelDelegate(object sender, MouseEventArgs e, double delta);

}
