/*
 * Checks geofences at every layer: the polygon view and the data behind it, which answer point and
 * area queries and write WKT, and the editable point collection, which measures and reorders its
 * vertices. Static helpers grow a fence by a ground distance and cut one fence out of another. A
 * click-driven class builds a fence through an example map control, and a region matrix maps its
 * corner points onto a rectangle of map tiles. Fence is the common helper that builds a view from
 * plain vertices.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using RaldaNo.TelreVio.Example;
using RaldaNo.TelreVio.Tools;
using RaldaNo.TravelMatrix;
using Xunit;

namespace RaldaNo.TelreVio.Tests
{
    public class GeofenceTests
    {
        /// <summary>
        /// Builds a named view and fills its vertices through Init.
        /// </summary>
        private static MapGeofenceView Fence(string name, IEnumerable<IMapLocation> vertices)
        {
            var fence = new MapGeofenceView(name);
            fence.Init(vertices);
            return fence;
        }

        [Fact]
        public void MapGeofenceView_HoldsItsPolygon_AndAnswersWhatIsInside()
        {
            // According to the WKT below, the square's corners are (-33,151), (-33,152), (-34,152)
            // and (-34,151).
            var fence = Fence("square fence", TestData.Square());
            Assert.Equal(new[] { 4, 4 }, new[] { fence.VertexCount, fence.Count });
            Assert.IsType<MapGeofencePointView>(fence[0]);
            // WKT writes longitude before latitude and repeats the first vertex to close the ring;
            // true adds the POLYGON prefix and outer parentheses, and an empty fence gives an
            // empty string.
            Assert.Equal("POLYGON ((151 -33,152 -33,152 -34,151 -34,151 -33))", fence.GetWKT(true));
            Assert.Equal("(151 -33,152 -33,152 -34,151 -34,151 -33)", fence.GetWKT());
            Assert.Equal(string.Empty, new MapGeofenceView("empty fence").GetWKT());
            // ru-RU writes a comma as its decimal separator, so the expected 151.5 shows WKT uses
            // a point whatever the current culture; finally restores the culture for other tests.
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("ru-RU");
            try
            {
                var triangle = new IMapLocation[] { new MapLocation(-33.5, 151.5), new MapLocation(-33.5, 152), new MapLocation(-34, 152) };
                Assert.Equal("(151.5 -33.5,152 -33.5,152 -34,151.5 -33.5)", Fence("triangle", triangle).GetWKT());
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }

            Assert.True(fence.PointInGeofence(-33.5, 151.5));
            Assert.True(fence.PointInGeofence(new MapLocation(-33.9, 151.1)));
            Assert.False(fence.PointInGeofence(-34.5, 151.5));
            Assert.False(fence.PointInGeofence(-33.5, 152.5));

            // The bounding box has the northern -33 as its top and -34 as its bottom.
            var area = fence.GetArea();
            Assert.Equal(new[] { -33.0, 151, -34, 152 }, new[] { area.Top, area.Left, area.Bottom, area.Right });
            // An area that overlaps only the fence's south-east corner counts as in the fence; one
            // lying wholly south of it does not.
            Assert.True(fence.AreaInGeofence(new MapArea(new MapLocation(-33.8, 151.8), new MapLocation(-35, 153))));
            Assert.False(fence.AreaInGeofence(new MapArea(new MapLocation(-35, 151), new MapLocation(-36, 152))));

            Assert.Equal(MapPriorityEnum.Normal, fence.Priority);
            fence.IsSelected = true;
            // Selecting the fence raises its priority from Normal to MidHigh.
            Assert.Equal(MapPriorityEnum.MidHigh, fence.Priority);
        }

        [Fact]
        public void MapGeofenceData_PointInPolygon_FollowsAConcaveBorder()
        {
            // A U open to the north: arms from 151 to 151.2 and from 151.8 to 152, joined south of -33.8.
            var data = new MapGeofenceData();
            data.Init(new IMapLocation[]
            {
                new MapLocation(-33, 151), new MapLocation(-33, 151.2), new MapLocation(-33.8, 151.2), new MapLocation(-33.8, 151.8),
                new MapLocation(-33, 151.8), new MapLocation(-33, 152), new MapLocation(-34, 152), new MapLocation(-34, 151),
            });
            // Points in either arm and in the base lie inside; 151.5 at -33.5 falls in the notch,
            // and 150.9 lies west of the fence.
            Assert.True(data.PointInGeofence(-33.5, 151.1));
            Assert.True(data.PointInGeofence(-33.5, 151.9));
            Assert.True(data.PointInGeofence(-33.9, 151.5));
            Assert.False(data.PointInGeofence(-33.5, 151.5));
            Assert.False(data.PointInGeofence(-33.5, 150.9));
            // The data enumerates its 8 locations without repeating the closing vertex.
            Assert.Equal(8, data.Cast<IMapLocation>().Count());
        }

        [Fact]
        public void MapGeofenceCollection_EditsTheFence_AndMeasuresIt()
        {
            var fence = new MapGeofenceCollection("edited fence");
            foreach (var location in TestData.Square())
            {
                fence.Add(new MapGeofencePointView(location));
            }
            Assert.True(fence.PointInGeofence(-33.5, 151.5));
            Assert.True(fence.PointInGeofence(new MapLocation(-33.5, 151.5)));
            Assert.False(fence.PointInGeofence(-34.5, 151.5));
            Assert.Equal("(151 -33,152 -33,152 -34,151 -34,151 -33)", fence.GetWKT());
            Assert.True(fence.AreaInGeofence(new MapArea(new MapLocation(-33.8, 151.8), new MapLocation(-35, 153))));
            Assert.False(fence.AreaInGeofence(new MapArea(new MapLocation(-35, 151), new MapLocation(-36, 152))));
            // TotalDistance sums only the three legs between consecutive points, without the leg
            // from the last point back to the first.
            var sides = MapTools.GetDirectDistance(-33, 151, -33, 152) + MapTools.GetDirectDistance(-33, 152, -34, 152) + MapTools.GetDirectDistance(-34, 152, -34, 151);
            Assert.Equal(sides, fence.TotalDistance, 6);

            // north lies above the top edge between 151 and 152, so the shortest insert goes
            // between vertices 0 and 1.
            var north = new MapGeofencePointView(-32.9, 151.5);
            Assert.Equal(1, fence.GetInsertPos(north));
            fence.InsertByMinDistance(north);
            Assert.Same(north, fence[1]);
            Assert.True(fence.MoveDown(north));
            Assert.Same(north, fence[2]);
            // Moving back up works from index 2, but index 0 cannot move up.
            Assert.True(fence.MoveUp(2));
            Assert.False(fence.MoveUp(0));

            var view = fence.GetMapGeofenceView();
            Assert.Equal(5, view.VertexCount);
            // -32.95 lies north of the old top edge yet below the 0.1-degree peak the new vertex
            // adds at 151.5.
            Assert.True(view.PointInGeofence(-32.95, 151.5));

            fence.RemoveRange(new MapCollection(items: new List<IMapObject> { north }));
            Assert.Equal(4, fence.Count);
            // Setting IsSelectable on the collection sets it on every point.
            fence.IsSelectable = false;
            Assert.All(fence.Items, item => Assert.False(item.IsSelectable));
        }

        [Fact]
        public void Geofences_AreOffsetAroundTheFence_AndCutOutOfEachOther()
        {
            // Near 60 N the Mercator grid is stretched twice against the ground: the offset is ground metres.
            var northern = new List<IMapLocation> { new MapLocation(60.1, 10), new MapLocation(60.1, 10.2), new MapLocation(60, 10.2), new MapLocation(60, 10) };
            var offset = Fence("offset fence", MapGeofenceCollection.OffsetGeofence(Fence("northern fence", northern), 1000));
            // Grown by 1000 metres, the fence holds every original vertex, and its top and right
            // edges stand about 1000 metres out, within 10 metres.
            Assert.All(northern, vertex => Assert.True(offset.PointInGeofence(vertex)));
            var area = offset.GetArea();
            Assert.InRange(MapTools.GetDirectDistance(60.1, 10.1, area.Top, 10.1), 990, 1010);
            Assert.InRange(MapTools.GetDirectDistance(60.05, 10.2, 60.05, area.Right), 990, 1010);
            // 0.1 degree of latitude is about 11 km, so an inward offset of 10 km from each side
            // leaves nothing.
            Assert.Empty(MapGeofenceCollection.OffsetGeofence(Fence("northern fence", northern), -10000));

            var square = Fence("base fence", TestData.Square());

            // The east fence covers the square from 151.5 eastwards and reaches past it to the
            // north and south.
            var eastHalf = Fence("east fence", new IMapLocation[] { new MapLocation(-32, 151.5), new MapLocation(-32, 153), new MapLocation(-35, 153), new MapLocation(-35, 151.5) });
            // The square's own entry in the list does not cut it away; only the east half is
            // removed.
            var westHalf = Fence("west fence", MapGeofenceCollection.ExcludeIntersections(square, new List<IMapGeofence> { square, eastHalf }));
            var westArea = westHalf.GetArea();
            // Rounded to 6 digits, since the cut corners come back with a little rounding.
            Assert.Equal(new[] { -33.0, 151, -34, 151.5 }, new[] { westArea.Top, westArea.Left, westArea.Bottom, westArea.Right }.Select(x => System.Math.Round(x, 6)));
            Assert.True(westHalf.PointInGeofence(-33.5, 151.25));
            Assert.False(westHalf.PointInGeofence(-33.5, 151.75));
        }

        [Fact]
        public void GeofenceClass_BuildsTheFenceFromTheMapControlsClicks()
        {
            var map = new ExampleMapControl();
            var geofence = new GeofenceClass(map) { AddByClick = true };
            var changes = 0;
            geofence.OnGOFencePointsChanged += () => changes++;
            // Showing the fence puts its points collection into the map's list under its own name.
            geofence.ShowGOFence();
            Assert.Same(geofence.GOFencePoints, map.MapObjCollectionsList.GetByName(geofence.GOFencePoints.Name));

            map.Click(-33, 151);
            map.Click(-33, 152);
            map.Click(-34, 152);
            Assert.Equal(3, geofence.GOFencePoints.Count);
            // Three clicks add three points, two change events each, and the last added point
            // becomes the map's only selection.
            Assert.Equal(6, changes);
            Assert.Same(geofence.GOFencePoints[2], map.SelectedObjects.Single());
            geofence.AddByClick = false;
            map.Click(-34, 151);
            Assert.Equal(3, geofence.GOFencePoints.Count);

            geofence.InsertMode = true;
            // In insert mode the point goes between the first two vertices, where the route grows
            // least, and it is selected, so the moves below act on it.
            geofence.AddNewPoint(-32.9, 151.5);
            Assert.Equal(-32.9, geofence.GOFencePoints[1].Latitude);
            geofence.MoveSelectedObjectsDown();
            Assert.Equal(-32.9, geofence.GOFencePoints[2].Latitude);
            geofence.MoveSelectedObjectsUp();
            Assert.Equal(-32.9, geofence.GOFencePoints[1].Latitude);
            // Removing the selection leaves the three clicked points and clears the map's
            // selection.
            geofence.RemoveSelectedObjectsFromRoute();
            Assert.Equal(3, geofence.GOFencePoints.Count);
            Assert.Empty(map.SelectedObjects);

            var kilometres = MapTools.GetDirectDistance(-33, 151, -33, 152, MapDistanceUnitsEnum.Kilometers) + MapTools.GetDirectDistance(-33, 152, -34, 152, MapDistanceUnitsEnum.Kilometers);
            // The straight distance in kilometres sums the two legs between the three points, with
            // no leg back to the start.
            Assert.Equal(kilometres, geofence.GetStrightDistance(), 6);
            geofence.SetNewPoints(TestData.Square());
            Assert.Equal(4, geofence.GOFencePoints.Count);

            geofence.HideGOFence();
            // Once hidden, the collection leaves the map list, and a click adds nothing even with
            // AddByClick on.
            Assert.False(map.MapObjCollectionsList.ContainsKey(geofence.GOFencePoints.Name));
            geofence.AddByClick = true;
            map.Click(-35, 151);
            Assert.Equal(4, geofence.GOFencePoints.Count);
        }

        [Fact]
        public void MapRegionMatrixCollection_FollowsItsCornersOnTheTileGrid()
        {
            // Tiles 940 to 942 in x and 614 to 615 in y at zoom 10.
            var tiles = new Rectangle(940, 614, 3, 2);
            var matrix = new MapRegionMatrixCollection(10, tiles, true);
            double top, left, bottom, right;
            // The y index comes first here; 616 and 943 are the tiles after the last, so the box
            // ends at the far corner of tile (942, 615).
            MapTools.TileToWorldPos(614, 940, 10, out top, out left);
            MapTools.TileToWorldPos(616, 943, 10, out bottom, out right);
            var area = matrix.RegionAreaLocation;
            Assert.Equal(new[] { top, left, bottom, right }, new[] { area.Top, area.Left, area.Bottom, area.Right });
            Assert.Equal(5, matrix.Count);

            // A user drags the top-left corner a little inside its own tile, then the bottom-right one into the middle of a tile beyond.
            var topLeft = matrix[0];
            // Indices 0 and 2 are the corners the test moves as top-left and bottom-right.
            var bottomRight = matrix[2];
            topLeft.Longitude += 0.01;
            // A shift of 0.01 degree keeps the corner inside its tile, so the rectangle stays the
            // same.
            Assert.Equal(tiles, matrix.RegionArea);
            var bottomRightTile = new MatrixPoint(944, 617, 10);
            bottomRight.Latitude = bottomRightTile.Latitude;
            bottomRight.Longitude = bottomRightTile.Longitude;
            // The corner now lies in tile (944, 617), so the width becomes 944 - 940 + 1 = 5 and
            // the height 617 - 614 + 1 = 4.
            Assert.Equal(new Rectangle(940, 614, 5, 4), matrix.RegionArea);

            // Its area, turned back into tiles by a collection that does not watch its corners, gives the same rectangle.
            var fromArea = new MapRegionMatrixCollection(10, new MapRegionMatrixCollection(10, tiles, false).RegionAreaLocation, false);
            Assert.Equal(tiles, fromArea.RegionArea);
            // The name carries x, y, width, height and zoom.
            Assert.Equal("ExclusionZone:940:614:3:2:10", fromArea.Name);
        }
    }
}
