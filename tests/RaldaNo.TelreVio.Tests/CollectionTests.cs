/*
 * Exercises the map collections through their public members and checks both the order and the
 * flags they leave on the objects they hold. A keyed route measures its legs and reorders its
 * points, and an indexed list keeps its id lookup in step with inserts, replacements and removals.
 * Selection and highlight collections set and clear flags, raising one change event per call, and
 * a sorted collection places each new address by probability. A pin collection raises add, delete
 * and save events, a plain collection keeps its own style, and both kinds of collections list
 * count objects and links.
 */
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using RaldaNo.TelreVio.Tools;
using Xunit;

namespace RaldaNo.TelreVio.Tests
{
    public class CollectionTests
    {
        [Fact]
        public void MapHashCollection_KeysByObjId_MeasuresTheRoute_AndInsertsWhereItIsShortest()
        {
            // Three points on one parallel, 0.1 degree of longitude apart, so b lies between a and
            // c.
            var a = TestData.View("a", -33, 151.0);
            var b = TestData.View("b", -33, 151.1);
            var c = TestData.View("c", -33, 151.2);
            // The route starts with only a and c, so its total is the single straight leg from a
            // to c.
            var route = new MapHashCollection("hash route", items: new List<IMapObject> { a, c });
            // A second object with id "a" is refused even at another location, and the stored a
            // stays in place.
            Assert.False(route.Add(TestData.View("a", -30, 150)));
            Assert.Same(a, route.GetById("a"));
            Assert.Equal(MapTools.GetDirectDistance(a, c), route.TotalDistance);

            // b goes between a and c, where it lengthens the route least; the total then becomes
            // a–b plus b–c, compared to 6 digits to absorb floating sums.
            Assert.True(route.InsertByMinDistance(b));
            Assert.Equal("a b c", TestData.Ids(route));
            Assert.Equal(MapTools.GetDirectDistance(a, b) + MapTools.GetDirectDistance(b, c), route.TotalDistance, 6);

            // Only leg a–b has a real distance here, so the total mixes 20000 real metres with the
            // straight b–c leg, and IsRealDistancesUsed stays false until every leg has a real
            // value.
            route.AddRealDistance(a, b, new MapRouteInfo(20000, 15));
            var partlyReal = route.GetTotalDistance(true);
            Assert.Equal(20000 + MapTools.GetDirectDistance(b, c), partlyReal.DistanceMetres, 6);
            Assert.False(partlyReal.IsRealDistancesUsed);
            // With both legs real, the route measures 20000 + 10000 = 30000 metres and takes 15 +
            // 5 = 20 in time, and the range 0 to 1 covers only leg a–b, giving 20000.
            route.AddRealDistance(b, c, new MapRouteInfo(10000, 5));
            var real = route.GetTotalDistance(true);
            Assert.Equal(new[] { 30000.0, 20.0 }, new[] { real.DistanceMetres, route.TravelTime });
            Assert.True(real.IsRealDistancesUsed);
            Assert.Equal(20000, route.GetTotalDistance(false, 0, 1).DistanceMetres);
            Assert.Equal(30000, route.TotalDistance);
            // Adding d through another collection adds one c–d leg to the 30000, and removing it
            // brings the total back.
            var d = TestData.View("d", -33, 151.3);
            route.AddRange(new MapCollection(items: new List<IMapObject> { d }));
            Assert.Equal(30000 + MapTools.GetDirectDistance(c, d), route.TotalDistance, 6);
            Assert.True(route.RemoveRange(new MapCollection(items: new List<IMapObject> { d })));
            Assert.Equal(30000, route.TotalDistance);

            // MoveUp(c) turns a b c into a c b, then MoveDown(0) moves a down, giving c a b.
            Assert.True(route.MoveUp(c));
            Assert.True(route.MoveDown(0));
            Assert.Equal("c a b", TestData.Ids(route));
            // The test expects c b a: c stays first and the others follow along the parallel, so
            // each leg is 0.1 degree.
            route.SortByMinDistance();
            Assert.Equal("c b a", TestData.Ids(route));

            // A new object with id "b" takes the old one's index 1, and RemoveById then drops it
            // by id alone.
            var newB = TestData.View("b", -33, 151.1);
            Assert.True(route.ReplaceById(newB));
            Assert.Same(newB, route[1]);
            Assert.True(route.RemoveById("b"));
            Assert.Equal("c a", TestData.Ids(route));
        }

        [Fact]
        public void MapHashCollection_SortByMinDistance_PutsEachPointWhereTheRouteIsShortest()
        {
            // Longitudes are given out of order, and each id is built from its longitude, so all
            // five are distinct.
            var points = new[] { 151.0, 151.3, 151.1, 151.4, 151.2 }.Select(lon => TestData.View("p" + lon, -33, lon)).ToList<IMapObject>();
            var route = new MapHashCollection(items: points);
            // After sorting, the points run west to east from 151.0, the shortest route along the
            // parallel.
            route.SortByMinDistance();
            Assert.Equal(new[] { 151.0, 151.1, 151.2, 151.3, 151.4 }, route.Select(p => p.Longitude));
        }

        [Fact]
        public void MapIndexedList_KeepsItsIndex_ThroughInsertsReplacementsAndRemovals()
        {
            var list = new MapHashCollection();
            var a = TestData.View("a", -33, 151);
            var b = TestData.View("b", -33, 152);
            // Insert at index 1, equal to Count, appends; index 3 lies beyond the two items and is
            // refused, as is a repeated id at index 0.
            Assert.True(list.Insert(0, a));
            Assert.True(list.Insert(1, b));
            Assert.False(list.Insert(3, TestData.View("c", -33, 153)));
            Assert.False(list.Insert(0, TestData.View("a", -30, 150)));
            // A separate object with a's id and location is not contained, so Contains does not
            // match by id and location alone.
            Assert.False(list.Contains(TestData.View("a", -33, 151)));
            // Through the non-generic IList, an item that is not a map object gives -1 instead of
            // an index.
            Assert.Equal(-1, ((IList)list).Add("not a map object"));

            // Setting by index replaces the object and its key: "a" leaves the lookup and "z"
            // enters it.
            list[0] = TestData.View("z", -33, 150);
            Assert.False(list.ContainsKey("a"));
            Assert.True(list.ContainsKey("z"));

            // AddOrReplace swaps the held "b" in place at index 1; a, no longer held, is appended,
            // giving z b a.
            var newB = TestData.View("b", -32, 152);
            Assert.True(list.AddOrReplace(newB));
            Assert.Same(newB, list[1]);
            Assert.True(list.AddOrReplace(a));
            Assert.Equal("z b a", TestData.Ids(list));

            // The first item cannot move up, nor the last one down.
            Assert.False(list.MoveUp(0));
            Assert.False(list.MoveDown(2));
            // Removing z also removes its key; afterwards only indices 0 and 1 remain, so
            // RemoveAt(2) fails and z is appended again, giving b a z.
            Assert.True(list.RemoveAt(0));
            Assert.Null(list.GetById("z"));
            Assert.False(list.RemoveAt(2));
            Assert.True(list.Add(TestData.View("z", -33, 150)));

            // Removing b and a leaves z at index 0 with its lookup intact; a second range of two
            // no longer fits in one item.
            Assert.True(list.RemoveRange(0, 2));
            Assert.Equal("z", TestData.Ids(list));
            Assert.Same(list[0], list.GetById("z"));
            Assert.Null(list.GetById("b"));
            Assert.False(list.RemoveRange(0, 2));
        }

        [Fact]
        public void MapSelectedCollection_SelectsWhatItHolds_WithOneChangeEventABatch()
        {
            var selected = new MapSelectedCollection();
            var changes = 0;
            selected.OnCollectionChanged += () => changes++;
            var a = TestData.View("a", -33, 151);
            var b = TestData.View("b", -33, 152);
            // An unselectable object, used to show that the collection skips it.
            var locked = new MapView("locked", -33, 153, "", "", "", "") { IsSelectable = false };

            // One batch of three raises a single change event; the locked object is neither taken
            // nor selected, so only two are held.
            selected.AddRange(new IMapObject[] { a, b, locked });
            Assert.Equal(1, changes);
            Assert.Equal(new[] { true, true, false }, new[] { a.IsSelected, b.IsSelected, locked.IsSelected });
            Assert.Equal(2, selected.Count);

            // Removing an object clears its flag and raises one event.
            Assert.True(selected.Remove(a));
            Assert.False(a.IsSelected);
            Assert.Equal(2, changes);

            // Select replaces the selection with one event: a is selected, b is deselected and the
            // locked object is still skipped.
            selected.Select(a, locked);
            Assert.Equal(new[] { true, false }, new[] { a.IsSelected, b.IsSelected });
            Assert.Equal(3, changes);

            // AddOrReplace and RemoveNotInRange raise one event each, taking the count from 3 to
            // 5, and leave only b selected.
            Assert.True(selected.AddOrReplace(b));
            Assert.True(selected.RemoveNotInRange(new IMapObject[] { b }));
            Assert.Equal(new[] { false, true }, new[] { a.IsSelected, b.IsSelected });
            Assert.Equal(5, changes);

            // A different object with id "b" still removes the held b, so removal matches by id.
            Assert.True(selected.RemoveRange(new IMapObject[] { TestData.View("b", 0, 0) }));
            Assert.False(b.IsSelected);
            Assert.Equal(6, changes);
        }

        [Fact]
        public void MapHighlightedCollection_HighlightsOnlyHighlightableObjects()
        {
            var highlighted = new MapHighlightedCollection();
            var changes = 0;
            highlighted.OnCollectionChanged += () => changes++;
            var view = new HighlightableView("h");
            // A plain view is refused; only a highlightable one is taken.
            Assert.False(highlighted.Add(TestData.View("plain", -33, 151)));

            // Add and Remove set and clear IsHighlighted with one event each, making 2.
            Assert.True(highlighted.Add(view));
            Assert.True(view.IsHighlighted);
            Assert.True(highlighted.Remove(view));
            Assert.False(view.IsHighlighted);
            Assert.Equal(2, changes);

            // Clear also clears the flag of every object it drops.
            highlighted.Add(view);
            highlighted.Clear();
            Assert.False(view.IsHighlighted);
            Assert.Empty(highlighted);
        }

        [Fact]
        public void MapSortedHashCollection_AddKeepsTheOrderThatSortMakes()
        {
            var sorted = new MapSortedHashCollection();
            // The values go in as 50, 90, 10, 70 and, before any Sort call, come out by falling
            // probability.
            foreach (var probability in new[] { 50, 90, 10, 70 })
            {
                sorted.Add(new MapInternalAddressView(new MapAddress { Probability = probability }));
            }
            Assert.Equal(new[] { 90.0, 70, 50, 10 }, sorted.Cast<IMapAddressObject>().Select(view => view.Address.Probability));

            // After an ascending sort, 60 lands between 50 and 70; after a descending sort, 80
            // lands between 90 and 70.
            sorted.Sort(MapSortTypeEnum.Ascending);
            sorted.Add(new MapInternalAddressView(new MapAddress { Probability = 60 }));
            Assert.Equal(new[] { 10.0, 50, 60, 70, 90 }, sorted.Cast<IMapAddressObject>().Select(view => view.Address.Probability));

            sorted.Sort(MapSortTypeEnum.Descending);
            sorted.Add(new MapInternalAddressView(new MapAddress { Probability = 80 }));
            Assert.Equal(new[] { 90.0, 80, 70, 60, 50, 10 }, sorted.Cast<IMapAddressObject>().Select(view => view.Address.Probability));
        }

        [Fact]
        public void MapPinCollection_TakesOnlyPins_RaisesItsEvents_AndKeepsDeletedStoredPins()
        {
            var pins = new MapPinCollection();
            var events = new List<string>();
            pins.OnMapPinAdd += (collection, pin) => events.Add("add " + pin.ObjId);
            pins.OnMapPinDelete += (collection, pin) => events.Add("delete " + pin.ObjId);
            // The save handler records only whether it was given a null pin.
            pins.OnMapPinSave += (collection, pin) => events.Add("save " + (pin == null));
            // The new pin is user-made and marked New, while the loaded pin keeps its default
            // state.
            var newPin = new MapPinView(new MapPin { Id = 1 }) { State = MapPinStateEnum.GeneratedByUser | MapPinStateEnum.New };
            var loadedPin = new MapPinView(new MapPin { Id = 2 });

            Assert.False(pins.Add(TestData.View("not a pin", -33, 151)));
            Assert.False(pins.Insert(0, TestData.View("not a pin", -33, 151)));
            Assert.True(pins.Add(newPin));
            // Going by the expected event list, calls given true raise no event; only the plain
            // add, delete and save are recorded.
            Assert.True(pins.Add(loadedPin, true));
            Assert.False(pins.Add(newPin));

            // Deleting the loaded pin sets its Deleted bit and keeps it in DeletedPins, but
            // deleting it a second time fails.
            Assert.True(pins.Delete(newPin));
            Assert.True(pins.Delete(loadedPin, true));
            Assert.False(pins.Delete(loadedPin));
            pins.Save();
            pins.Save(true);

            Assert.Equal(new[] { "add MapPinView 1", "delete MapPinView 1", "save True" }, events);
            // Masked test, since the state holds other bits beside Deleted.
            Assert.True((loadedPin.State & MapPinStateEnum.Deleted) == MapPinStateEnum.Deleted);
            Assert.Same(loadedPin, pins.DeletedPins.Items.Single());
            Assert.Empty(pins);
        }

        [Fact]
        public void MapCollection_IsAPlainListOfMapObjects_WithItsOwnStyle()
        {
            var a = TestData.View("a", -33, 151);
            var b = TestData.View("b", -33, 152);
            var collection = new MapCollection("plain collection");
            // Add returns the new index, while adding null through IMapCollection gives false.
            Assert.Equal(0, collection.Add(a));
            Assert.False(((IMapCollection)collection).Add(null));
            collection.Insert(0, b);
            Assert.Equal("b a", TestData.Ids(collection.Items));

            // Initialize replaces the items and drops the string, leaving a b.
            collection.Initialize(new ArrayList { a, "not a map object", b });
            Assert.Equal("a b", TestData.Ids(collection.Items));
            var copy = new MapCollection("copy");
            // The copy holds its own items, so a later removal from the source leaves it with a b.
            copy.Initialize(collection);
            collection.Remove(a);
            Assert.Equal("a b", TestData.Ids(copy.Items));

            Assert.Equal(Color.Magenta.ToArgb(), collection.Style.LinkPen.Color.ToArgb());
            var style = new MapObjectStyle();
            // SetStyle takes a factory, returns the collection, and the collection's Style is then
            // the instance that factory produced.
            Assert.Same(style, collection.SetStyle(() => style).Style);
        }

        [Fact]
        public void CollectionsLists_AddFindCountAndRemoveCollections()
        {
            // Both list types run the same checks.
            foreach (var list in new IMapCollectionsList[] { new MapCollectionsList(), new MapHashCollectionsList() })
            {
                // Three linked points give two links; the unlinked one-point collection adds one
                // object and no link, making 4 and 2.
                var route = new MapHashCollection("route", items: new List<IMapObject> { TestData.View("a", -33, 151), TestData.View("b", -33, 152), TestData.View("c", -33, 153) }) { DrawLinks = true };
                var other = new MapCollection("other", items: new List<IMapObject> { TestData.View("d", -33, 154) });
                Assert.True(list.Add(route));
                Assert.True(list.Add(other));
                Assert.Same(route, list.GetByName("route"));
                Assert.Equal(new[] { 4, 2 }, new[] { list.CountMapObjects, list.CountMapLinks });

                // Collections are removed by name or by instance, and a second removal fails.
                Assert.True(list.Remove("route"));
                Assert.False(list.ContainsKey("route"));
                Assert.True(list.Remove(other));
                Assert.False(list.Remove(other));
                Assert.Equal(0, list.Count);
            }

            // The hash list refuses a second collection under a name it already holds.
            var hashList = new MapHashCollectionsList();
            Assert.True(hashList.Add(new MapCollection("same")));
            Assert.False(hashList.Add(new MapCollection("same")));
        }
    }
}
