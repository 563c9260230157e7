/*
 * Displays a group of locations or map objects as one marker whose position, tooltip and text all
 * come from the wrapped MapCluster. The constructors take one of three inputs: an existing
 * cluster, a list of locations, or a list of map objects. Map objects are added to the cluster one
 * at a time, each with weight 1. The coordinate setters and the tooltip setter discard their
 * values, so the marker cannot be repositioned or relabelled by assignment and always reflects the
 * cluster. Image and style are the per-type defaults, switched to the selected variants while the
 * marker is selected.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using RaldaNo.TelreVio.Properties;

namespace RaldaNo.TelreVio
{
    /// <summary>MapClusterView object</summary>
    public class MapClusterView : MapViewBase
    {
        #region Static

        /// <inheritdoc />
        protected const string NamePrefix = "Cluster ";
        /// <inheritdoc />
        protected static int m_Index;

        /// <summary>
        /// Set only by the constructors; every position and text getter reads through it.
        /// </summary>
        private MapCluster Cluster { get; set; }
        #endregion //Static

        #region State

        /// <inheritdoc />
        public override Bitmap Image
        {
            get
            {
                return IsSelected ? MapDefaultResources<MapClusterView>.DefaultSelectedImage : MapDefaultResources<MapClusterView>.DefaultImage;
            }
        }

        /// <inheritdoc />
        public override IMapObjectStyle Style
        {
            get
            {
                return IsSelected ? MapDefaultResources<MapClusterView>.DefaultSelectedStyle : MapDefaultResources<MapClusterView>.DefaultStyle;
            }
        }

        /// <summary>Координаты адреса по широте</summary>
        public override double Latitude
        {
            get { return Cluster.Latitude; }
            // Assignments are discarded; the value always comes from the cluster.
            set { }
        }

        /// <summary>Координаты адреса по долготе</summary>
        public override double Longitude
        {
            get { return Cluster.Longitude; }
            set { }
        }
        #endregion //State

        #region .ctor...

        /// <inheritdoc />
        static MapClusterView()
        {
            MapDefaultResources<MapClusterView>.SetDefaultImage(() => Resources.star, false, false, true);
            MapDefaultResources<MapClusterView>.SetDefaultStyle(() => new MapObjectStyle { ToolTipStyle = new MapLabelStyle(MapLabelPositionEnum.MiddleOver) });
        }
        /// <inheritdoc />
        public MapClusterView(MapCluster cluster, bool isSelectable = true)
        {
            Cluster = cluster;
            IsSelectable = isSelectable;

            // m_Index is a static counter shared by all cluster views, giving ids "Cluster 1",
            // "Cluster 2", and so on in creation order.
            ObjId = $"{NamePrefix}{++m_Index}";
        }

        /// <summary>Конструктор</summary>
        public MapClusterView(IList<IMapLocation> locations, bool isSelectable = true)
        {
            Cluster = new MapCluster(locations);
            IsSelectable = isSelectable;

            ObjId = $"{NamePrefix}{++m_Index}";
        }

        /// <summary>Конструктор</summary>
        public MapClusterView(IList<IMapObject> locations, bool isSelectable = true)
        {
            // locations[0] is read before any count check, so the list must hold at least one
            // object. The first object seeds the cluster and the loop adds the rest with weight 1.
            var cluster = new MapCluster(locations[0], 1);
            for (var i = 1; i < locations.Count; i++)
                cluster.AddPoint(locations[i], 1);

            Cluster = cluster;
            IsSelectable = isSelectable;

            ObjId = $"{NamePrefix}{++m_Index}";
        }
        #endregion //.ctor...

        #region Match 'IMapObject'

        /// <inheritdoc />
        public override string ToolTip
        {
            // Longitude comes before latitude in the text. For example, weight 5 at latitude 51.5,
            // longitude -0.12 gives "Cluster of 5" with "[-000.12 : 051.5]" on the next line.
            get { return $"Cluster of {Cluster.Weight}{Environment.NewLine}[{Cluster.Longitude:000.#####} : {Cluster.Latitude:000.#####}]"; }
            // Setting has no effect, since the text is rebuilt from the cluster on every read.
            protected set { }
        }
        #endregion //Match 'IMapObject'

        /// <inheritdoc />
        public override string ToString()
        {
            return $"{Cluster}";
        }
    }
}
