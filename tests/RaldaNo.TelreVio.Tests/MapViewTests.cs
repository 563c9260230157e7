/*
 * Checks the map object view types through their public surface. It covers the labels each
 * constructor fills and the default image and style a view shows before and after selection. It
 * covers the personal resources kept in the shared disposable storage under the view's ObjId, and
 * the derived values of pin, sign post, address, cluster and area views. Defaults come from the
 * static MapDefaultResources<T> caches and resources from the single
 * MapDisposableResourceStorage.Instance, so state set here persists for later tests in the same
 * process.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Xunit;

namespace RaldaNo.TelreVio.Tests
{
    public class MapViewTests
    {
        [Fact]
        public void MapView_CarriesItsLabels_SwitchesToSelectedDefaults_AndDublicatesPersonalResources()
        {
            // The constructor takes the ObjId, then latitude, longitude, tool tip, header, footer
            // and super header, in the order the next assertion reads them back.
            var view = new MapView("view job", -33.5, 151.25, "tip", "head", "foot", "super");
            Assert.Equal(new object[] { -33.5, 151.25, "tip", "head", "foot", "super" },
                new object[] { view.Latitude, view.Longitude, view.ToolTip, view.Header, view.Footer, view.SuperHeader });
            // A plain MapView with no personal image or style shows the defaults registered for
            // MapViewBase, not a set of its own.
            Assert.Same(MapDefaultResources<MapViewBase>.DefaultImage, view.Image);
            Assert.Same(MapDefaultResources<MapViewBase>.DefaultStyle, view.Style);

            // Selecting swaps in the selected default, a different instance from the unselected
            // image.
            view.IsSelected = true;
            Assert.Same(MapDefaultResources<MapViewBase>.DefaultSelectedImage, view.Image);
            Assert.NotSame(MapDefaultResources<MapViewBase>.DefaultImage, view.Image);
            // With IgnoreSeleted on, IsSelected reads false even though it was set true just
            // before.
            view.IgnoreSeleted = true;
            Assert.False(view.IsSelected);

            var style = new MapObjectStyle();
            var image = new Bitmap(3, 3);
            // Both setters return the view, so they chain; each factory's result is stored in the
            // shared storage under the ObjId, which is why lookups by "view job" return these same
            // instances.
            view.SetPersonalStyle(() => style).SetPersonalBitmap(() => image);
            Assert.Same(image, MapDisposableResourceStorage.Instance.GetMapImage("view job"));
            Assert.Same(style, MapDisposableResourceStorage.Instance.GetMapObjectStyle("view job"));

            // The copy keeps ObjId, coordinates and labels and points at the same image and style
            // instances.
            var copy = view.Dublicate();
            Assert.Equal(new object[] { "view job", -33.5, 151.25, "tip", "head", "foot", "super", image, style },
                new object[] { copy.ObjId, copy.Latitude, copy.Longitude, copy.ToolTip, copy.Header, copy.Footer, copy.SuperHeader, copy.Image, copy.Style });
        }

        [Fact]
        public void MapPinView_TakesIdsAndImagesFromItsPin_AndMovesStateOnSaveAndDelete()
        {
            // ObjId is "MapPinView " plus the pin's Id, Footer is its Code and ToolTip its Notes.
            var pin = new MapPin { Id = 7, Code = "P7", Notes = "note", Latitude = -33, Longitude = 151 };
            var view = new MapPinView(pin);
            Assert.Equal(new[] { "MapPinView 7", "P7", "note" }, new[] { view.ObjId, view.Footer, view.ToolTip });
            // Without a Code the footer falls back to the ObjId text; without an Id the ObjId is
            // built from the Code instead.
            Assert.Equal("MapPinView 8", new MapPinView(new MapPin { Id = 8 }).Footer);
            Assert.Equal("MapPinView C9", new MapPinView(new MapPin { Code = "C9" }).ObjId);

            Assert.NotNull(view.Image);
            Assert.Same(MapDefaultResources<MapPinView>.DefaultImage, view.Image);
            view.IsSelected = true;
            Assert.Same(MapDefaultResources<MapPinView>.DefaultSelectedImage, view.Image);
            Assert.NotSame(MapDefaultResources<MapPinView>.DefaultImage, view.Image);

            var typeImage = new Bitmap(4, 4);
            // The type is assigned after the view was made and still changes what the view shows.
            pin.MapPinType = new TestPinType { Id = 99, Image = typeImage };
            // While selected, the view shows an image that differs from the type's own and is the
            // same instance on a second read; once unselected it shows the type's image itself.
            var selectedTypeImage = view.Image;
            Assert.NotSame(typeImage, selectedTypeImage);
            Assert.Same(selectedTypeImage, view.Image);
            view.IsSelected = false;
            Assert.Same(typeImage, view.Image);

            // A loaded pin starts as GeneratedByLoad; Save moves it to Readen and Delete then to
            // ReadenForDelete.
            Assert.Equal(MapPinStateEnum.GeneratedByLoad, view.State);
            view.Save();
            Assert.Equal(MapPinStateEnum.Readen, view.State);
            view.Delete();
            Assert.Equal(MapPinStateEnum.ReadenForDelete, view.State);

            // A pin marked GeneratedByUser takes the other path: ReadyForInsert on Save, then
            // ReadyForDelete.
            var userPin = new MapPinView(new MapPin { Code = "U" }) { State = MapPinStateEnum.GeneratedByUser };
            userPin.Save();
            Assert.Equal(MapPinStateEnum.ReadyForInsert, userPin.State);
            userPin.Delete();
            Assert.Equal(MapPinStateEnum.ReadyForDelete, userPin.State);
        }

        [Fact]
        public void MapSignPostView_ShowsItsCoordinates_InTheArrowStyledCollection()
        {
            // The latitude is padded to three integer digits after its sign, so -33.5 prints as
            // -033.5 while 151.25 stays as is.
            var post = new MapSignPostView(-33.5, 151.25, "tip");
            Assert.Equal(new[] { "SignPost -033.5, 151.25", "-033.5, 151.25", "tip" }, new[] { post.ObjId, post.Footer, post.ToolTip });
            Assert.False(post.IsSelectable);
            Assert.Same(MapDefaultResources<MapSignPostView>.DefaultStyle, post.Style);

            var posts = new MapSignPostCollection();
            // Adding returns true, and the collection carries a personalised brown link pen two
            // units wide at MidHigh priority.
            Assert.True(posts.Add(post));
            Assert.Equal(Color.Brown.ToArgb(), posts.Style.LinkPen.Color.ToArgb());
            Assert.Equal(2, posts.Style.LinkPen.Width);
            Assert.True(posts.UsePersonalizedStyle);
            Assert.Equal(MapPriorityEnum.MidHigh, posts.Priority);
        }

        [Fact]
        public void MapSignPostView_HasThePinImage_InAProcessThatMadeNoPinViewBefore()
        {
            // In a fresh domain no MapPinView has been made and its statics have not run, yet the
            // sign post must still get the pin's default image rather than null.
            Assert.True(TestData.RunInFreshDomain<bool>(() =>
            {
                var post = new MapSignPostView(-33.5, 151.25, "tip");
                // The answer travels back through the domain's "result" slot, which
                // RunInFreshDomain reads.
                AppDomain.CurrentDomain.SetData("result", post.Image != null && post.Image == MapDefaultResources<MapPinView>.DefaultImage);
            }));
        }

        [Fact]
        public void MapAddressView_ShowsTheAddress_AndMovesIt()
        {
            var address = new MapAddress
            {
                StreetNumber = "12", StreetName = "George", StreetType = "St", Suburb = "Sydney", Postcode = "2000",
                Latitude = -33.86, Longitude = 151.2, Probability = 75,
            };
            var view = new MapAddressView(address);
            // The tool tip joins number, street name, type, suburb and postcode with single
            // spaces; the footer stays empty until selection.
            Assert.Equal("12 George St Sydney 2000", view.ToolTip);
            Assert.Equal("", view.Footer);
            Assert.Same(MapDefaultResources<MapAddressView>.DefaultImage, view.Image);
            view.IsSelected = true;
            Assert.Equal("12 George St Sydney 2000", view.Footer);
            Assert.Same(MapDefaultResources<MapAddressView>.DefaultSelectedImage, view.Image);

            // Moving the view writes into the wrapped address object itself.
            view.Latitude = -33.9;
            view.Longitude = 151.3;
            Assert.Equal(new[] { -33.9, 151.3 }, new[] { address.Latitude, address.Longitude });

            // With no address, the footer and ToString fall back to the padded coordinates.
            var empty = new MapAddressView(null) { IsSelected = true, Latitude = -33.5, Longitude = 151.25 };
            Assert.Equal("-033.5, 151.25", empty.Footer);
            Assert.Equal("-033.5, 151.25", empty.ToString());

            // The internal view shows the Probability as its footer until selected, then the
            // address text.
            var guess = new MapInternalAddressView(address);
            Assert.Equal(new[] { "75", "12 George St Sydney 2000" }, new[] { guess.Footer, guess.ToolTip });
            guess.IsSelected = true;
            Assert.Equal("12 George St Sydney 2000", guess.Footer);
        }

        [Fact]
        public void MapClusterView_StandsAtTheWeightedCentreOfItsLocations()
        {
            // Plain locations weigh equally: (-33 + -35) / 2 = -34 and (151 + 149) / 2 = 150; the
            // tool tip lists longitude before the padded latitude.
            var locations = new MapClusterView(new List<IMapLocation> { new MapLocation(-33, 151), new MapLocation(-35, 149) });
            Assert.Equal(new[] { -34.0, 150.0 }, new[] { locations.Latitude, locations.Longitude });
            Assert.Equal("Cluster of 2" + Environment.NewLine + "[150 : -034]", locations.ToolTip);

            // Map objects average the same way: (-30 - 32 - 34) / 3 = -32 and (150 + 146 + 148) /
            // 3 = 148.
            var objects = new MapClusterView(new List<IMapObject> { TestData.View("a", -30, 150), TestData.View("b", -32, 146), TestData.View("c", -34, 148) });
            Assert.Equal(new[] { -32.0, 148.0 }, new[] { objects.Latitude, objects.Longitude });

            // Weight 3 at (-30, 150) plus weight 1 at (-34, 146) gives (-90 - 34) / 4 = -31 and
            // (450 + 146) / 4 = 149, and a count of 4 from the weights.
            var cluster = new MapCluster(new MapLocation(-30, 150), 3);
            cluster.AddPoint(new MapLocation(-34, 146), 1);
            var weighted = new MapClusterView(cluster);
            Assert.Equal(new[] { -31.0, 149.0 }, new[] { weighted.Latitude, weighted.Longitude });
            Assert.StartsWith("Cluster of 4", weighted.ToolTip);
            Assert.Equal("Cluster of 4: -031, 149", weighted.ToString());

            Assert.NotNull(weighted.Image);
            Assert.Same(MapDefaultResources<MapClusterView>.DefaultImage, weighted.Image);
            weighted.IsSelected = true;
            Assert.Same(MapDefaultResources<MapClusterView>.DefaultSelectedImage, weighted.Image);
        }

        [Fact]
        public void MapAreaView_EachCornerReadsAndMovesItsOwnCorner()
        {
            // All four corner views share these two objects, each reading one coordinate of
            // topLeft and one of bottomRight.
            var topLeft = new MapLocation(-33, 150);
            var bottomRight = new MapLocation(-34, 151);
            var corners = Enum.GetValues(typeof(MapAreaView.CornerEnum)).Cast<MapAreaView.CornerEnum>()
                .ToDictionary(corner => corner, corner => new MapAreaView(topLeft, bottomRight, corner) { IsSelectable = true });
            Assert.Equal(new[] { -33.0, 150.0 }, new[] { corners[MapAreaView.CornerEnum.TopLeft].Latitude, corners[MapAreaView.CornerEnum.TopLeft].Longitude });
            Assert.Equal(new[] { -33.0, 151.0 }, new[] { corners[MapAreaView.CornerEnum.TopRight].Latitude, corners[MapAreaView.CornerEnum.TopRight].Longitude });
            Assert.Equal(new[] { -34.0, 151.0 }, new[] { corners[MapAreaView.CornerEnum.BottomRight].Latitude, corners[MapAreaView.CornerEnum.BottomRight].Longitude });
            Assert.Equal(new[] { -34.0, 150.0 }, new[] { corners[MapAreaView.CornerEnum.BottomLeft].Latitude, corners[MapAreaView.CornerEnum.BottomLeft].Longitude });

            // TopRight moves topLeft.Latitude and bottomRight.Longitude; BottomLeft moves
            // bottomRight.Latitude and topLeft.Longitude.
            corners[MapAreaView.CornerEnum.TopRight].Latitude = -32.5;
            corners[MapAreaView.CornerEnum.TopRight].Longitude = 151.5;
            corners[MapAreaView.CornerEnum.BottomLeft].Latitude = -34.5;
            corners[MapAreaView.CornerEnum.BottomLeft].Longitude = 149.5;
            Assert.Equal(new[] { -32.5, 149.5, -34.5, 151.5 }, new[] { topLeft.Latitude, topLeft.Longitude, bottomRight.Latitude, bottomRight.Longitude });

            // Being selectable is not enough: AllowToMove turns true only once the corner is
            // selected.
            Assert.False(corners[MapAreaView.CornerEnum.TopLeft].AllowToMove);
            corners[MapAreaView.CornerEnum.TopLeft].IsSelected = true;
            Assert.True(corners[MapAreaView.CornerEnum.TopLeft].AllowToMove);
        }

        [Fact]
        public void TDToolStripMenuItem_ShowsItsMapObject_AndHandsTheClickOn()
        {
            var view = new MapView("menu view", -33.5, 151.25, "", "", "", "");
            object sender = null;
            var item = new TDToolStripMenuItem(view, (s, e) => sender = s);
            // The text is the type name, ObjId and padded coordinates, and the item shows the
            // view's own image instance.
            Assert.Equal("MapView menu view: -033.5, 151.25", item.Text);
            Assert.Same(view.Image, item.Image);

            item.PerformClick();
            Assert.Same(item, sender);
            // A null map object and null handler are accepted, leaving the item without an image.
            Assert.Null(new TDToolStripMenuItem(null, null).Image);
        }
    }
}
