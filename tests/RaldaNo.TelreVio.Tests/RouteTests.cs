/*
 * Checks route building in MapDistanceMatrix, the distance, tile and location-code helpers in
 * MapTools, the travel matrix response round trip and sort, and MatrixPoint tile centres. Route
 * points share latitude -33 and differ only in longitude, so the shortest tour is the sweep in
 * longitude order, and routes are compared through their joined ObjIds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaldaNo.TelreVio.Tools;
using RaldaNo.TravelMatrix;
using Xunit;

namespace RaldaNo.TelreVio.Tests
{
    public class RouteTests
    {
        /// <summary>
        /// ObjIds are "p" plus the longitude's default text, so 151.0 gives "p151".
        /// </summary>
        private static IMapLocation[] Points(params double[] longitudes)
        {
            return longitudes.Select(longitude => (IMapLocation)TestData.View("p" + longitude, -33, longitude)).ToArray();
        }

        private static string Order(IEnumerable<IMapLocation> route)
        {
            return TestData.Ids(route.Cast<IMapObject>());
        }

        [Fact]
        public void MapDistanceMatrix_VisitsEveryPointOnceOnAShortTour()
        {
            var points = Points(151.0, 151.3, 151.1, 151.4, 151.2);
            // Without fixed ends only the tour is checked: five distinct points means each appears
            // once, and the length must stay under twice the 151.0 to 151.4 span.
            var free = MapDistanceMatrix.ToArray(new MapDistanceMatrix(points, -1).GetOptimizedRoute(), null);
            Assert.Equal(5, free.Distinct().Count());
            var length = Enumerable.Range(1, free.Length - 1).Sum(i => MapTools.GetDirectDistance(free[i - 1], free[i]));
            Assert.True(length < 2 * MapTools.GetDirectDistance(points[0], points[3]), Order(free));

            // With the ends fixed at the westmost and eastmost points, the sweep east in longitude
            // order is the only shortest route.
            var fixedEnds = MapDistanceMatrix.ToArray(new MapDistanceMatrix(points, -1).GetOptimizedRoute(points[0], points[3]), points[0]);
            Assert.Equal("p151 p151.1 p151.2 p151.3 p151.4", Order(fixedEnds));

            // The finish 151.4 is not in this three-point matrix, yet it is still appended after
            // the sorted inner points.
            var toAnotherPoint = new MapDistanceMatrix(points.Take(3).ToArray(), -1).GetOptimizedRoute(points[0], points[3]);
            Assert.Equal("p151 p151.1 p151.3 p151.4", Order(MapDistanceMatrix.ToArray(toAnotherPoint, points[0])));
        }

        [Fact]
        public void MapDistanceMatrix_CorrectRoute_KeepsTheGivenOrder()
        {
            var points = Points(151.0, 151.1, 151.2);
            var route = new[] { points[0], points[2], points[1] };
            var matrix = new MapDistanceMatrix(points, -1);
            // Imposing the order 151.0, 151.2, 151.1 records four corrections, and the optimised
            // route then follows it instead of the shorter sweep.
            matrix.CorrectRoute(route);
            Assert.Equal(4, matrix.Corrections.Count);
            Assert.Equal(Order(route), Order(MapDistanceMatrix.ToArray(matrix.GetOptimizedRoute(), route[0])));

            // Fixed ends against the given order leave no allowed link to take: the route stops short.
            var reversed = new MapDistanceMatrix(points, -1);
            reversed.CorrectRoute(points.Reverse().ToArray());
            // Every link kept runs westward, following the reversed order.
            Assert.All(reversed.GetOptimizedRoute(points[0], points[2]), link => Assert.True(link.Start.Longitude > link.Finish.Longitude));
        }

        [Fact]
        public void MapDistanceMatrix_TravelTime_AtTheGivenOrDefaultSpeed()
        {
            // Distance is in metres and speed in km/h: 30 km at 60 km/h is half an hour, and speed
            // 0 falls back to a default that makes 40 km one hour.
            Assert.Equal(TimeSpan.FromHours(0.5), MapDistanceMatrix.TravelTime(30000, 60));
            Assert.Equal(TimeSpan.FromHours(1), MapDistanceMatrix.TravelTime(40000, 0));
        }

        [Fact]
        public void MapTools_DistancesAndTiles_OnKnownValues()
        {
            // Metres are the default unit, with one degree along the equator asserted as 111195 m.
            Assert.Equal(111195, MapTools.GetDirectDistance(new MapLocation(0, 0), new MapLocation(1, 0)), 0);
            Assert.Equal(713.4, MapTools.GetDirectDistance(-33.8688, 151.2093, -37.8136, 144.9631, MapDistanceUnitsEnum.Kilometers), 1);

            int tileY, tileX;
            // Y comes out before X; x = floor((151.2093 + 180) / 360 × 1024) = 942, and the
            // Mercator row formula gives y = 614.
            MapTools.WorldToTilePos(-33.8688, 151.2093, 10, out tileY, out tileX);
            Assert.Equal(new[] { 942, 614 }, new[] { tileX, tileY });
            double latitude, longitude;
            // Y also comes before X here, and the result is the tile's north-west corner: tile 0,
            // 0 at zoom 1 starts at the Mercator latitude limit and -180, tile 1, 1 at the origin.
            MapTools.TileToWorldPos(0, 0, 1, out latitude, out longitude);
            Assert.Equal(new[] { 85.0511, -180 }, new[] { Math.Round(latitude, 4), longitude });
            MapTools.TileToWorldPos(1, 1, 1, out latitude, out longitude);
            Assert.Equal(new[] { 0.0, 0 }, new[] { Math.Round(latitude, 9), longitude });

            // The code depends only on the coordinates, not the object type, and changes with the
            // fourth decimal of either one.
            Assert.Equal(MapTools.EncodeLocation(new MapLocation(-33.8688, 151.2093)), MapTools.EncodeLocation(new MapPin { Latitude = -33.8688, Longitude = 151.2093 }));
            Assert.NotEqual(MapTools.EncodeLocation(new MapLocation(-33.8688, 151.2093)), MapTools.EncodeLocation(new MapLocation(-33.8689, 151.2093)));
            Assert.NotEqual(MapTools.EncodeLocation(new MapLocation(-33.8688, 151.2093)), MapTools.EncodeLocation(new MapLocation(-33.8688, 151.2094)));
            Assert.Null(MapTools.GetArea(new List<IMapLocation>()));
        }

        [Fact]
        public void TravelMatrix_ReadsAResponse_AndOrdersItsEntries()
        {
            const string json = @"{""MetaInfo"":{""Timestamp"":""2026-01-02T03:04:05Z"",""AdditionalData"":[{""key"":""mode"",""value"":""car""}]},
                ""MatrixEntry"":[{""StartIndex"":0,""DestinationIndex"":2,""Summary"":{""Distance"":1500,""CostFactor"":3,""TravelTime"":120}},
                                 {""StartIndex"":0,""DestinationIndex"":1,""Summary"":{""Distance"":900,""CostFactor"":2,""TravelTime"":60}}]}";
            var serializer = new MapJSonSerializer<HereResponse>();
            // Deserialising, serialising and deserialising again must keep every field, including
            // the key and value pairs and the timestamp as the same UTC instant.
            var response = serializer.Deserialize(serializer.Serialize(serializer.Deserialize(json)));
            Assert.Equal("car", response.MetaInfo.AdditionalData.Single(data => data.key == "mode").value);
            Assert.Equal(new DateTime(2026, 1, 2, 3, 4, 5), response.MetaInfo.Timestamp.ToUniversalTime());
            var entries = response.MatrixEntry;
            // Entries sort by DestinationIndex and expose Distance, TravelTime and CostFactor
            // directly, though the JSON nests them under Summary.
            entries.Sort();
            Assert.Equal(new[] { 1, 2 }, entries.Select(entry => entry.DestinationIndex));
            Assert.Equal(new[] { 1500, 120, 3 }, new[] { entries[1].Distance, entries[1].TravelTime, entries[1].CostFactor });
            // Only DestinationIndex decides here: an entry with default other fields compares
            // equal.
            Assert.Equal(0, entries[0].CompareTo(new MatrixEntry { DestinationIndex = 1 }));

            var items = new List<DistanceMatrixItem> { new DistanceMatrixItem { I = 1, J = 0 }, new DistanceMatrixItem { I = 0, J = 2 }, new DistanceMatrixItem { I = 0, J = 1 } };
            items.Sort();
            Assert.Equal(new[] { "0:1", "0:2", "1:0" }, items.Select(item => item.I + ":" + item.J));
        }

        [Fact]
        public void MatrixPoint_TurnsATileIntoItsCentreAndBack()
        {
            // X and Y match WorldToTilePos, and the coordinates are the tile's centre, halfway
            // between its north-west corner and that of the tile one step south-east.
            var point = new MatrixPoint(-33.8688, 151.2093, 10);
            Assert.Equal(new[] { 942, 614 }, new[] { point.X, point.Y });
            double top, left, bottom, right;
            MapTools.TileToWorldPos(614, 942, 10, out top, out left);
            MapTools.TileToWorldPos(615, 943, 10, out bottom, out right);
            Assert.Equal((top + bottom) / 2, point.Latitude, 9);
            Assert.Equal((left + right) / 2, point.Longitude, 9);

            // Moving X one tile east moves Longitude one tile width east, to that tile's centre.
            point.X = 943;
            Assert.Equal(right + (right - left) / 2, point.Longitude, 9);
            var copy = point.Duplicate();
            Assert.Equal(new[] { point.Latitude, point.Longitude }, new[] { copy.Latitude, copy.Longitude });
            // GetDistance takes a latitude and longitude and answers in kilometres.
            Assert.Equal(MapTools.GetDirectDistance(point, new MapLocation(-33, 151), MapDistanceUnitsEnum.Kilometers), point.GetDistance(-33, 151), 9);
        }
    }
}
