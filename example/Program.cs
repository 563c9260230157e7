/*
 * Runs an example against a minimal in-memory map control. A GeofenceClass is attached with
 * AddByClick on, and four left clicks are raised through the control's OnMouseUpEvent. The
 * resulting fence is printed as WKT, tested against two points and offset by 100 metres. A
 * four-stop MapHashCollection route is then printed with its total distance and with the order a
 * MapDistanceMatrix gives for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RaldaNo.TelreVio.Tools;

namespace RaldaNo.TelreVio.Example
{
    /// <summary>The smallest map control a caller hands in: its collections, its selection and a left click</summary>
    public class ExampleMapControl : IBaseMapControl
    {
        /// <summary>
        /// Raised only by Click; a handler receives this control, the mouse arguments and the
        /// clicked geographic location.
        /// </summary>
        public event MouseDelegate OnMouseUpEvent;

        /// <summary>
        /// Both collections are created once with the control and are never replaced, because the
        /// properties have no setter.
        /// </summary>
        public IMapCollectionsList MapObjCollectionsList { get; } = new MapHashCollectionsList();

        public MapSelectedCollection SelectedObjects { get; } = new MapSelectedCollection();

        /// <summary>
        /// Always false, because the control holds nothing that is disposed.
        /// </summary>
        public bool IsDisposed => false;

        public int VisibleCount { get; private set; }

        /// <summary>This control has no address lookup</summary>
        public IMapAddress GetAddress(double latitude, double longitude, int maxDistMetres)
        {
            return null;
        }

        public void SelectObject(IMapObject mapObject)
        {
            SelectedObjects.Select(mapObject);
        }

        public void UpdateVisibleItems(bool selectedOnly = false)
        {
            // With selectedOnly the count comes from the selection; otherwise it counts every
            // object in the collections list.
            VisibleCount = selectedOnly ? SelectedObjects.Count : MapObjCollectionsList.CountMapObjects;
        }

        public void Click(double latitude, double longitude)
        {
            // The mouse arguments describe a single left click at pixel 0,0, and the position
            // travels only in the MapLocation. Nothing happens when no handler is attached.
            OnMouseUpEvent?.Invoke(this, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0), new MapLocation(latitude, longitude));
        }
    }

    internal static class Program
    {
        private static void Main()
        {
            var map = new ExampleMapControl();
            var geofence = new GeofenceClass(map) { AddByClick = true };
            geofence.ShowGOFence();
            // The four clicks trace a rectangle clockwise from its north-west corner, spanning
            // latitude -33.860 to -33.880 and longitude 151.200 to 151.220.
            map.Click(-33.860, 151.200);
            map.Click(-33.860, 151.220);
            map.Click(-33.880, 151.220);
            map.Click(-33.880, 151.200);

            var fence = geofence.GOFencePoints.GetMapGeofenceView();
            Console.WriteLine("Fence from {0} clicks: {1}", geofence.GOFencePoints.Count, fence.GetWKT(true));
            // This point is the centre of the clicked rectangle; the next one, at -33.900, lies
            // 0.02 degrees south of the rectangle's southern edge.
            Console.WriteLine("(-33.870, 151.210) inside: {0}", fence.PointInGeofence(-33.870, 151.210));
            Console.WriteLine("(-33.900, 151.210) inside: {0}", fence.PointInGeofence(-33.900, 151.210));
            var offset = MapGeofenceCollection.OffsetGeofence(geofence.GOFencePoints, 100);
            Console.WriteLine("Fence offset by 100 m: {0}", string.Join(", ", offset.Select(l => $"{l.Latitude:0.#####} {l.Longitude:0.#####}")));

            var route = new MapHashCollection("Route", items: new List<IMapObject>
            {
                new MapView("Sydney", -33.8688, 151.2093, "", "", "", ""),
                new MapView("Brisbane", -27.4698, 153.0251, "", "", "", ""),
                new MapView("Canberra", -35.2809, 149.1300, "", "", "", ""),
                new MapView("Melbourne", -37.8136, 144.9631, "", "", "", ""),
            });
            // TotalDistance is divided by 1000 and printed as kilometres with one decimal.
            Console.WriteLine("Route {0}: {1:0.0} km", string.Join(" > ", route.Select(o => o.ObjId)), route.TotalDistance / 1000);

            // Cast is forced by ToArray, so it throws InvalidCastException here if any route item
            // is not an IMapLocation.
            var matrix = new MapDistanceMatrix(route.Cast<IMapLocation>().ToArray(), -1);
            var order = MapDistanceMatrix.ToArray(matrix.GetOptimizedRoute(), null);
            // The ordered items are cast back to IMapObject only to print their ObjId values.
            Console.WriteLine("Optimised order: {0}", string.Join(" > ", order.Cast<IMapObject>().Select(o => o.ObjId)));
        }
    }
}
