using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using RaldaNo.TelreVio;

// The library keeps its default images and styles in static caches: the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace RaldaNo.TelreVio.Tests
{
    /// <summary>A pin type as the caller's database hands it in</summary>
    internal class TestPinType : IMapPinType
    {
        public long? Id { get; set; }

        public string Code { get; set; }

        public string Description { get; set; }

        public Bitmap Image { get; set; }
    }

    /// <summary>A caller's map object that can be highlighted</summary>
    internal class HighlightableView : MapView, IMapHighlightable
    {
        public bool IsHighlighted { get; set; }

        /// <summary>
        /// Every highlightable view sits at (-33, 151) with empty text fields.
        /// </summary>
        public HighlightableView(string objId) : base(objId, -33, 151, "", "", "", "")
        {
        }
    }

    internal static class TestData
    {
        public static MapView View(string objId, double latitude, double longitude)
        {
            return new MapView(objId, latitude, longitude, "", "", "", "");
        }

        /// <summary>The ObjIds in order: xunit takes map objects as equal, since their CompareTo answers 0</summary>
        public static string Ids(IEnumerable<IMapObject> objects)
        {
            return string.Join(" ", objects.Select(mapObject => mapObject.ObjId));
        }

        /// <summary>The square from (-33, 151) to (-34, 152), clockwise from its north-west corner</summary>
        public static List<IMapLocation> Square()
        {
            return new List<IMapLocation>
            {
                new MapLocation(-33, 151), new MapLocation(-33, 152), new MapLocation(-34, 152), new MapLocation(-34, 151),
            };
        }

        /// <summary>Runs the action in a new application domain, where no static constructor has run yet</summary>
        public static T RunInFreshDomain<T>(CrossAppDomainDelegate action)
        {
            // The new domain takes the current setup, so it can load the same test and library
            // assemblies.
            var domain = AppDomain.CreateDomain("fresh", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                // The action reports through SetData("result"). If it stores nothing and T is a
                // value type, the cast throws a NullReferenceException.
                domain.DoCallBack(action);
                return (T)domain.GetData("result");
            }
            finally
            {
                // Unloading in finally drops the domain's statics even when the action throws.
                AppDomain.Unload(domain);
            }
        }
    }
}
