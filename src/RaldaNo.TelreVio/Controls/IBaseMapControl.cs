/*
 * Declares the map control contract. It covers a mouse-up event that carries the map location and
 * a reverse address lookup within a distance in metres. It also exposes the object collections,
 * the current selection and a refresh of visible items, plus delegates for context menu and find
 * callbacks.
 */
using System.Windows.Forms;

using RaldaNo.TelreVio.Tools;

namespace RaldaNo.TelreVio
{
    public delegate void ContextMenuDelegate(ToolStripItem menuItem, System.EventArgs e);

    public delegate void FindFiredDelegate(IMapLocation location);

    public interface IBaseMapControl : RaldaNo.IControlEventsTransferable
    {
        event MouseDelegate OnMouseUpEvent;

        IMapAddress GetAddress(double latitude, double longitude, int maxDistMetres);

        IMapCollectionsList MapObjCollectionsList { get; }

        MapSelectedCollection SelectedObjects { get; }

        bool IsDisposed { get; }

        void SelectObject(IMapObject mapObject);

        void UpdateVisibleItems(bool selectedOnly = false);

    }

}
