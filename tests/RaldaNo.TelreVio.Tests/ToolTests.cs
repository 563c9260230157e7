/*
 * Checks the supporting tools. These are the shared disposable resource storage and when it
 * disposes, per-type default resources falling back to base types, tool tip drawing, and line
 * clipping and intersection. They also include window settings saved to a file, address layout
 * reading, the address cache, holding an image against Dispose, and design mode found through a
 * parent's site. Storage, defaults and cache are shared statics, so each test uses its own keys
 * and the storage kill runs in a fresh application domain.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using RaldaNo.TelreVio.Tools;
using Xunit;

namespace RaldaNo.TelreVio.Tests
{
    public class ToolTests
    {
        /// <summary>
        /// Registers no defaults of its own, so lookups for it fall back to the base view types.
        /// </summary>
        private class PlainView : MapView
        {
        }

        /// <summary>
        /// Records Dispose so the tests can see when the storage disposes a style it held.
        /// </summary>
        private class DisposableStyle : MapObjectStyle, IDisposable
        {
            public bool IsDisposed { get; private set; }

            public void Dispose()
            {
                IsDisposed = true;
            }
        }

        /// <summary>The site a designer gives a control it edits</summary>
        private class DesignSite : ISite
        {
            public IComponent Component { get; set; }

            public IContainer Container => null;

            public bool DesignMode => true;

            public string Name { get; set; }

            public object GetService(Type serviceType)
            {
                return null;
            }
        }

        [Fact]
        public void MapDisposableResourceStorage_CreatesWhenMissing_ReplacesAndDisposes()
        {
            var storage = MapDisposableResourceStorage.Instance;
            var first = new Bitmap(2, 2);
            // The factory runs only for a missing key: the second call returns the first bitmap
            // and never stores its own.
            Assert.Same(first, storage.GetMapImage("storage image", () => first));
            Assert.Same(first, storage.GetMapImage("storage image", () => new Bitmap(3, 3)));
            // Without a factory, a missing key answers null.
            Assert.Null(storage.GetMapImage("missing image"));

            var second = new Bitmap(3, 3);
            // The replace flag stores the new bitmap and disposes the old one, so reading its
            // Width throws as a disposed GDI+ bitmap does.
            Assert.Same(second, storage.GetMapImage("storage image", () => second, true));
            Assert.Throws<ArgumentException>(() => first.Width);
            Assert.Throws<ArgumentNullException>(() => storage.Add("storage style", (IMapObjectStyle)null));

            var style = new DisposableStyle();
            storage.Add("storage style", style);
            // Re-adding the same instance leaves it undisposed; only a different instance under
            // the key disposes the old one.
            storage.Add("storage style", style);
            Assert.False(style.IsDisposed);
            storage.Add("storage style", new MapObjectStyle());
            Assert.True(style.IsDisposed);
        }

        [Fact]
        public void MapDisposableResourceStorage_KillInstance_DisposesEverythingItHeld()
        {
            // KillInstance disposes everything the storage holds, so it runs where it cannot touch
            // resources other tests stored; afterwards Instance is a new, empty storage.
            Assert.True(TestData.RunInFreshDomain<bool>(() =>
            {
                var storage = MapDisposableResourceStorage.Instance;
                var style = (DisposableStyle)storage.GetMapObjectStyle("killed style", () => new DisposableStyle());
                MapDisposableResourceStorage.KillInstance();
                AppDomain.CurrentDomain.SetData("result", style.IsDisposed && MapDisposableResourceStorage.Instance != storage
                    && MapDisposableResourceStorage.Instance.GetMapObjectStyle("killed style") == null);
            }));
        }

        [Fact]
        public void MapDefaultResources_TypeWithoutItsOwnDefaults_UsesItsBaseTypes()
        {
            var baseImage = new MapView().Image;
            // After UseDefaultImage and UseDefaultStyle, PlainView's defaults are the very
            // instances of its base types.
            MapDefaultResources<PlainView>.UseDefaultImage();
            MapDefaultResources<PlainView>.UseDefaultStyle();
            Assert.Same(baseImage, MapDefaultResources<PlainView>.DefaultImage);
            Assert.Same(MapDefaultResources<MapViewBase>.DefaultSelectedImage, MapDefaultResources<PlainView>.DefaultSelectedImage);
            Assert.Same(MapDefaultResources<MapViewBase>.DefaultStyle, MapDefaultResources<PlainView>.DefaultStyle);

            var own = new Bitmap(5, 5);
            // The flag builds a separate selected image from the given one; its first pixel is
            // red, though the new 5 × 5 bitmap started transparent.
            MapDefaultResources<PlainView>.SetDefaultImage(() => own, createDefaultSelectedImage: true);
            Assert.Same(own, MapDefaultResources<PlainView>.GetDefaultImage());
            Assert.NotSame(own, MapDefaultResources<PlainView>.GetDefaultSelectedImage());
            Assert.Equal(Color.Red.ToArgb(), MapDefaultResources<PlainView>.DefaultSelectedImage.GetPixel(0, 0).ToArgb());

            var label = new MapLabelStyle(MapLabelPositionEnum.Down) { ForeColor = Color.Blue };
            // Clone gives a new label style with equal position, colour, font and back brush.
            var clone = (MapLabelStyle)label.Clone();
            Assert.NotSame(label, clone);
            Assert.Equal(new object[] { MapLabelPositionEnum.Down, Color.Blue, label.Font, label.BackBrush }, new object[] { clone.Position, clone.ForeColor, clone.Font, clone.BackBrush });
        }

        [Fact]
        public void MapToolTip_DrawsOnlyWhenShown()
        {
            using (var bitmap = new Bitmap(200, 100))
            using (var graphics = Graphics.FromImage(bitmap))
            {
                var toolTip = new MapToolTip("Hello", new Point(100, 50));
                // A fresh bitmap is fully transparent, so the alpha at the tip's point stays 0
                // until ShowToolTip lets DrawMe paint.
                toolTip.DrawMe(graphics);
                Assert.Equal(0, bitmap.GetPixel(100, 50).A);

                toolTip.ShowToolTip();
                toolTip.DrawMe(graphics);
                Assert.NotEqual(0, bitmap.GetPixel(100, 50).A);

                toolTip.HideToolTip();
                Assert.False(toolTip.Showed);
            }
        }

        [Fact]
        public void MapLine_ClipsToARectangle_AndFindsIntersections()
        {
            // A horizontal line past both sides is cut at x = 0 and x = 200, the right edge being
            // Left + Width.
            var across = new MapLine(new Point(-10, 50), new Point(210, 50));
            Assert.True(across.IntersectWith(new Rectangle(0, 0, 200, 100)));
            Assert.Equal(new[] { new Point(0, 50), new Point(200, 50) }, new[] { across.ClippedLine.Start, across.ClippedLine.Finish });

            // A line from inside to above keeps its start and is cut at y = 0, so only the finish
            // is flagged as clipped.
            var backwards = new MapLine(new Point(100, 50), new Point(100, -50));
            Assert.True(backwards.IntersectWith(new Rectangle(0, 0, 200, 100)));
            Assert.Equal(new[] { new Point(100, 50), new Point(100, 0) }, new[] { backwards.ClippedLine.Start, backwards.ClippedLine.Finish });
            Assert.False(backwards.HasClippedStart);
            Assert.True(backwards.HasClippedFinish);

            // A start on the top edge of the rectangle at 10, 10 stays put, and the finish is cut
            // at 10 + 100 = 110.
            var fromTopEdge = new MapLine(new Point(100, 10), new Point(100, 200));
            Assert.True(fromTopEdge.IntersectWith(new Rectangle(10, 10, 200, 100)));
            Assert.Equal(new[] { new Point(100, 10), new Point(100, 110) }, new[] { fromTopEdge.ClippedLine.Start, fromTopEdge.ClippedLine.Finish });

            // A line wholly left of the rectangle misses it; the square's diagonals meet at 5, 5,
            // while parallel lines never intersect.
            Assert.False(new MapLine(new Point(-10, -10), new Point(-5, 300)).IntersectWith(new Rectangle(0, 0, 200, 100)));
            Assert.Equal(new Point(5, 5), new MapLine(new Point(0, 0), new Point(10, 10)).GetIntersectionPoint(new Point(0, 10), new Point(10, 0)));
            Assert.True(MapLine.IsIntersecting(new Point(0, 0), new Point(10, 10), new Point(0, 10), new Point(10, 0)));
            Assert.False(MapLine.IsIntersecting(new Point(0, 0), new Point(10, 0), new Point(0, 5), new Point(10, 5)));
        }

        [Fact]
        public void MapWindowSettings_SavesTheWindowAndMapArea_AndReadsThemBack()
        {
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            try
            {
                var settings = new MapWindowSettings(file);
                // No file exists yet, so there is nothing to read.
                Assert.False(settings.HasValue);
                settings.MapRect = new MapArea(new MapLocation(-33, 151), new MapLocation(-34, 152));
                using (var form = new Form { StartPosition = FormStartPosition.Manual, Bounds = new Rectangle(10, 20, 300, 200) })
                {
                    // Save writes the form's bounds and window state together with MapRect.
                    settings.Save(form);
                }

                var loaded = new MapWindowSettings(file);
                Assert.True(loaded.HasValue);
                Assert.Equal(new Rectangle(10, 20, 300, 200), loaded.Bounds);
                Assert.Equal(FormWindowState.Normal, loaded.WindowState);
                Assert.Equal(new[] { -33.0, 151, -34, 152 }, new[] { loaded.MapRect.Top, loaded.MapRect.Left, loaded.MapRect.Bottom, loaded.MapRect.Right });

                // A file that is not settings XML reads as having no value rather than throwing.
                File.WriteAllText(file, "not settings");
                Assert.False(new MapWindowSettings(file).HasValue);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void MapControlLayoutHelper_ReadsWrittenLayouts_AndRefusesBrokenOnes()
        {
            var resolved = MapControlLayoutHelper.DefaultResolvedAddressLayout();
            // The resolved layout is built once and the same instance returned on every call.
            Assert.Same(resolved, MapControlLayoutHelper.DefaultResolvedAddressLayout());
            // ReadLayout parses the serialised JSON back into the items, rows and widths checked
            // below.
            var read = MapControlLayoutHelper.ReadLayout(new MapJSonSerializer<MapAddressEditControlLayout>().Serialize(resolved));
            Assert.True(read.ShowLocation);
            Assert.Equal(new[] { "StreetNumber", "StreetName", "StreetType", "Suburb", "State", "Postcode" }, read.Items.ConvertAll(item => item.Name));
            Assert.Equal(new[] { 1, 1, 26, 80, 1 }, new[] { read.Items[3].Row, read.Items[3].IsMandatory, read.Rows[2].Value, read.Items[1].Width.Value, read.Items[1].Width.InPercentage });

            var search = MapControlLayoutHelper.ReadLayout(new MapJSonSerializer<MapAddressEditControlLayout>().Serialize(MapControlLayoutHelper.DefaultSearchAddressLayout()));
            Assert.False(search.ShowLocation);
            Assert.Equal(52, search.Rows[0].Value);
            Assert.Equal(new[] { "NSW", "VIC", "ACT", "TAS" }, search.Items[2].PredefinedValues);

            // Empty and malformed text both give null instead of an exception.
            Assert.Null(MapControlLayoutHelper.ReadLayout(""));
            Assert.Null(MapControlLayoutHelper.ReadLayout("{ broken"));
        }

        [Fact]
        public void MapAddressCache_FindsSavedAddressesByLocation()
        {
            // The cache is a shared Instance, so the test clears it at the end.
            var cache = MapAddressCache<MapAddress>.Instance;
            var address = new MapAddress { StreetName = "George", Latitude = -33.86, Longitude = 151.2 };
            cache.SaveToCache(address);
            Assert.Same(address, cache.TryGetFromCache(new MapLocation(-33.86, 151.2)));
            // Lookup matches the saved coordinates; 0.01 of latitude away finds nothing.
            Assert.Null(cache.TryGetFromCache(new MapLocation(-33.87, 151.2)));
            cache.ClearCache();
            Assert.Null(cache.TryGetFromCache(new MapLocation(-33.86, 151.2)));
        }

        [Fact]
        public void MapImage_Hold_KeepsDisposeFromFreeingTheImage()
        {
            var picture = new MapImage { Image = new Bitmap(2, 2) };
            // While held, Dispose leaves the image usable; after Release the next Dispose frees it
            // and clears Image.
            picture.Hold();
            picture.Dispose();
            Assert.False(picture.IsDisposed);
            Assert.Equal(2, picture.Image.Width);

            picture.Release();
            picture.Dispose();
            Assert.True(picture.IsDisposed);
            Assert.Null(picture.Image);
        }

        [Fact]
        public void IsInDesignMode_OnlyUnderADesignersSite()
        {
            var parent = new Control();
            var child = new Control { Parent = parent };
            // The child has no site of its own; a design-mode site on its parent is enough to make
            // it report design mode.
            Assert.False(child.IsInDesignMode());
            parent.Site = new DesignSite { Component = parent };
            Assert.True(child.IsInDesignMode());
        }
    }
}
