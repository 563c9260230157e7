using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;

using RaldaNo.TelreVio.Tools;

namespace RaldaNo.TelreVio
{
    /// <summary>A set of map objects for rendering on the map as cells.</summary>
    [DebuggerDisplay("MapRegionMatrixCollection - {Count} items")]
    public class MapRegionMatrixCollection : IMapCollection, IMapMatrix
    {
        /// <summary>How far (degrees) the bottom-right corner is taken into the area: on a tile's edge it leaves the tile beyond out</summary>
        private const double TILE_EDGE_TOLERANCE = 1e-9;
        /// <summary>
        /// This is shared by all instances and used by Style whenever no style was set through
        /// SetStyle.
        /// </summary>
        private static readonly IMapObjectStyle m_DefaultStyle;

        /// <summary>Style for all MapObjects of the current collection</summary>
        private IMapObjectStyle m_Style;
        /// <summary>Сам прямоугольник на карте, в который будет помещена матрица (тайловые координаты)</summary>
        private Rectangle m_RegionArea = Rectangle.Empty;
        /// <summary>
        /// This is the lock object returned by SyncRoot when Items does not implement IList.
        /// </summary>
        private readonly object m_SyncRoot = new object();
        #region Match `IMapCollection`
        /// <summary>Имя коллекции</summary>
        public string Name { get; private set; }
        private MapArea m_RegionAreaLocation;

        /// <summary>Static constructor</summary>
        static MapRegionMatrixCollection()
        {
            // Registered once under a fixed key. It gives region collections a thin gray link pen
            // (width 0.05) and tooltips placed middle-out.
            m_DefaultStyle = MapDisposableResourceStorage.Instance.GetMapObjectStyle(
                "MapRegionMatrixCollection:DefaultStyle",
                () => new MapObjectStyle
                {
                    ToolTipStyle = new MapLabelStyle(MapLabelPositionEnum.MiddleOut),
                    LinkPen = new Pen(Color.Gray, 0.05f)
                });
        }

        /// <summary>Уникальный индентификатор текущего объекта</summary>
        public string ObjId { get { return Name; } }
        public MapPriorityEnum Priority { get; set; }

        /// <summary>Стиль для отображения объектов на карте</summary>
        public IMapObjectStyle Style { get { return m_Style ?? m_DefaultStyle; } }
        /// <inheritdoc />
        public IMapObject this[int index]
        {
            get { return Items[index]; }
            set { Items[index] = value; }
        }

        /// <inheritdoc />
        object IList.this[int index]
        {
            get { return Items[index]; }
            set
            {
                // Values that are not IMapObject are silently ignored by the non-generic indexer.
                var mapObject = value as IMapObject;
                if (mapObject != null)
                    Items[index] = mapObject;
            }
        }
        /// <summary>Количество объектов [IMapObject]</summary>
        public int Count { get { return Items.Count; } }
        /// <inheritdoc />
        public object SyncRoot { get { return (Items as IList)?.SyncRoot ?? m_SyncRoot; } }

        /// <summary>Изменяемый ли размер текущей коллекции</summary>
        public bool IsReadOnly { get { return Items.IsReadOnly; } }

        /// <inheritdoc />
        public bool IsFixedSize
        {
            get
            {
                // This reports false when Items does not implement IList.
                var list = Items as IList;
                return list != null && list.IsFixedSize;
            }
        }
        /// <inheritdoc />
        public bool IsSynchronized
        {
            get
            {
                var list = Items as IList;
                return list != null && list.IsSynchronized;
            }
        }

        /// <summary>Draw link between `MapObjects` of the current collection or not</summary>
        public bool DrawLinks { get; set; }

        /// <summary>Draw distances for each edge or not</summary>
        /// <remarks>Default: false</remarks>
        public bool DrawDistance { get; set; }

        /// <summary>
        /// Использовать ли при отрисовке этой коллекции <see cref="IMapObject"/> и их персональный стиль (<see cref="IMapObject.Style"/>)
        /// или же использовать один общий для всех объектов текущей коллекции (<see cref="Style"/>)
        /// </summary>
        public bool UsePersonalizedStyle { get; set; }

        /// <summary>Set of MapObjects - rendered in the collection</summary>
        public IList<IMapObject> Items { get; private set; } = new List<IMapObject>();
        #endregion

        /// <summary>Zoom</summary>
        public int Zoom { get; set; }

        /// <summary>Цвет заполнения области</summary>
        public Color FillColor { get; set; } = Color.FromArgb(50, Color.Green);

        /// <summary>Сам прямоугольник на карте, в который будет помещена матрица (тайловые координаты)</summary>
        public Rectangle RegionArea
        {
            get { return m_RegionArea; }
            set
            {
                // Setting the tile rectangle drops the geographic corners, and unhooks their
                // handlers through the RegionAreaLocation setter. RecreateRegionAreaLocation
                // rebuilds them.
                m_RegionArea = value;
                RegionAreaLocation = null;
            }
        }
        /// <summary>Матрица</summary>
        public BitArray[] RegionMatrix { get; set; }

        /// <summary>Географические координаты: [Top - Left - Bottom - Right]</summary>
        public MapArea RegionAreaLocation
        {
            get { return m_RegionAreaLocation; }
            set
            {
                // Re-assigning the same instance would unhook and hook again for nothing, so it
                // returns early.
                if (ReferenceEquals(m_RegionAreaLocation, value))
                    return;

                // Handlers on the old corners are removed first; otherwise moving them would keep
                // recomputing this region. AllowToUpdateRegionArea is fixed at construction, so
                // hooking and unhooking always agree.
                if (AllowToUpdateRegionArea && m_RegionAreaLocation != null)
                {
                    m_RegionAreaLocation.LeftTop.OnLocationChanged -= LocationChanged;
                    m_RegionAreaLocation.RightBottom.OnLocationChanged -= LocationChanged;
                }

                m_RegionAreaLocation = value;
                if (AllowToUpdateRegionArea && m_RegionAreaLocation != null)
                {
                    // From here on, moving either corner recomputes RegionArea through
                    // LocationChanged.
                    m_RegionAreaLocation.LeftTop.OnLocationChanged += LocationChanged;
                    m_RegionAreaLocation.RightBottom.OnLocationChanged += LocationChanged;
                }
            }
        }
        /// <inheritdoc cref="IMapRegionMatrix.AllowToUpdateRegionArea"/>
        public bool AllowToUpdateRegionArea { get; }

        #region .ctor...

        /// <summary>Конструктор</summary>
        /// <param name="zoom">Zoom</param>
        /// <param name="regionAreaLocation">Coordinates</param>
        /// <param name="allowToUpdateRegionArea">Следить (создать обработчик) или нет за координатами <paramref name="regionAreaLocation"/></param>
        /// <param name="name">name of the current object (if null - generated)</param>
        public MapRegionMatrixCollection(int zoom, MapArea regionAreaLocation, bool allowToUpdateRegionArea, string name = null)
        {
            // This must come before RegionAreaLocation is assigned, because that setter reads it
            // to decide whether to hook the corners.
            AllowToUpdateRegionArea = allowToUpdateRegionArea;
            Zoom = zoom;
            RegionAreaLocation = regionAreaLocation;
            // RegionArea is computed before Name, because the generated name is built from it.
            // LocationChanged writes the field directly; going through the RegionArea property
            // would reset the location to null.
            LocationChanged(); //-> RegionArea

            // A generated name looks like this: area (10,20,3,2) at zoom 5 gives
            // "ExclusionZone:10:20:3:2:5". A given name is trimmed.
            Name = string.IsNullOrEmpty(name) ? string.Format("ExclusionZone:{0}:{1}:{2}:{3}:{4}", RegionArea.X, RegionArea.Y, RegionArea.Width, RegionArea.Height, zoom) : name.Trim();
            if (allowToUpdateRegionArea)
            {
                // Every corner view shares these two location objects, so dragging a view edits
                // the region's own corners.
                var topLeft = RegionAreaLocation.LeftTop;
                var bottomRight = RegionAreaLocation.RightBottom;

                Items.Add(new MapAreaView(topLeft, bottomRight, MapAreaView.CornerEnum.TopLeft) { IsSelectable = true });
                Items.Add(new MapAreaView(topLeft, bottomRight, MapAreaView.CornerEnum.TopRight) { IsSelectable = true });
                Items.Add(new MapAreaView(topLeft, bottomRight, MapAreaView.CornerEnum.BottomRight) { IsSelectable = true });
                Items.Add(new MapAreaView(topLeft, bottomRight, MapAreaView.CornerEnum.BottomLeft) { IsSelectable = true });
                // TopLeft is added a second time so the sequence ends on the corner it started
                // from.
                Items.Add(new MapAreaView(topLeft, bottomRight, MapAreaView.CornerEnum.TopLeft) { IsSelectable = true });
            }
        }

        /// <summary>Конструктор</summary>
        /// <param name="zoom">Zoom</param>
        /// <param name="regionArea">Region coordinates (Tile coordinates)</param>
        /// <param name="allowToUpdateRegionArea">Следить (создать обработчик) или нет за координатами <paramref name="regionArea"/></param>
        /// <param name="name">name of the current object (if null - generated)</param>
        public MapRegionMatrixCollection(int zoom, Rectangle regionArea, bool allowToUpdateRegionArea, string name = null)
        {
            AllowToUpdateRegionArea = allowToUpdateRegionArea;
            Zoom = zoom;
            // This sets RegionAreaLocation to null. The coordinates only exist again after
            // RecreateRegionAreaLocation below.
            RegionArea = regionArea;
            
            Name = string.IsNullOrEmpty(name) ? string.Format("ExclusionZone:{0}:{1}:{2}:{3}:{4}", RegionArea.X, RegionArea.Y, RegionArea.Width, RegionArea.Height, zoom) : name.Trim();
            // This must run before the corner views are built, since they read RegionAreaLocation.
            // It also hooks the corners when updates are allowed.
            RecreateRegionAreaLocation();
            if (allowToUpdateRegionArea)
            {
                var topLeft = RegionAreaLocation.LeftTop;
                var bottomRight = RegionAreaLocation.RightBottom;

                Items.Add(new MapAreaView(topLeft, bottomRight, MapAreaView.CornerEnum.TopLeft) { IsSelectable = true });
                Items.Add(new MapAreaView(topLeft, bottomRight, MapAreaView.CornerEnum.TopRight) { IsSelectable = true });
                Items.Add(new MapAreaView(topLeft, bottomRight, MapAreaView.CornerEnum.BottomRight) { IsSelectable = true });
                Items.Add(new MapAreaView(topLeft, bottomRight, MapAreaView.CornerEnum.BottomLeft) { IsSelectable = true });
                Items.Add(new MapAreaView(topLeft, bottomRight, MapAreaView.CornerEnum.TopLeft) { IsSelectable = true });
            }
        }

        /// <summary>Конструктор</summary>
        /// <param name="zoom">Zoom</param>
        /// <param name="regionArea">Region coordinates (Tile coordinates)</param>
        /// <param name="regionMatrix">Матрица</param>
        /// <param name="name">name of the current object (if null - generated)</param>
        public MapRegionMatrixCollection(int zoom, Rectangle regionArea, BitArray[] regionMatrix, string name = null)
        {
            // This path leaves AllowToUpdateRegionArea false and RegionAreaLocation null, and it
            // does not trim a given name.
            Name = string.IsNullOrEmpty(name) ? string.Format("Matrix:{0}:{1}:{2}:{3}:{4}", regionArea.X, regionArea.Y, regionArea.Width, regionArea.Height, zoom) : name;
            Zoom = zoom;
            RegionArea = regionArea;
            RegionMatrix = regionMatrix;
        }

        /// <summary>Установить стиль отображения</summary>
        /// <param name="createIfMissed">если стиля ещё не существует - создаёт новый</param>
        public MapRegionMatrixCollection SetStyle(Func<IMapObjectStyle> createIfMissed)
        {
            // The style is keyed by ObjId, which is Name, so collections with the same name share
            // one stored style.
            m_Style = MapDisposableResourceStorage.Instance.GetMapObjectStyle(ObjId, createIfMissed);
            return this;
        }
        #endregion //.ctor...

        #region Match `IMapCollection`
        /// <summary>Заполнить коллекцию объектов [IMapObjectCollection] значениями массива объектов [collection]</summary>
        /// <param name="coll">Список новых значений</param>
        public void Initialize(IList coll)
        {
            Items.Clear();
            // Entries that are not IMapObject are skipped. A null list throws from OfType.
            foreach (var item in coll.OfType<IMapObject>())
                Items.Add(item);
        }
        
        /// <summary>Заполнить коллекцию объектов [IMapObjectCollection] значениями списка объектов [list]</summary>
        /// <param name="coll">Список новых значений</param>
        public void Initialize(IMapCollection coll)
        {
            // A null source leaves the current items untouched.
            if (coll == null)
                return;

            Items.Clear();
            foreach (var item in coll.Items)
                Items.Add(item);
        }
        
        /// <inheritdoc />
        public IEnumerator GetEnumerator()
        {
            return Items.GetEnumerator();
        }

        /// <summary>Удалить все [IMapObject] из текущей коллекции [IMapObjectCollection]</summary>
        public void Clear()
        {
            Items.Clear();
        }

        /// <inheritdoc />
        public bool Add(IMapObject item)
        {
            // The item is always appended and the call always returns true. Duplicates and null
            // are not rejected.
            Items.Add(item);
            return true;
        }

        /// <inheritdoc />
        public int Add(object value)
        {
            var mapObject = value as IMapObject;
            if (mapObject != null)
            {
                Items.Add(mapObject);
                return Items.Count - 1;
            }

            // -1 tells IList callers that the value was not added, because it is not an
            // IMapObject.
            return -1;
        }

        /// <inheritdoc />
        public void Insert(int index, object value)
        {
            var item = value as IMapObject;
            if (item != null)
                Items.Insert(index, item);
        }

        /// <inheritdoc />
        public void Remove(object value)
        {
            var mapObject = value as IMapObject;
            if (mapObject != null)
                Items.Remove(mapObject);
        }

        /// <inheritdoc />
        public void RemoveAt(int index)
        {
            Items.RemoveAt(index);
        }

        /// <inheritdoc />
        public bool Contains(object value)
        {
            // A value that is not an IMapObject is looked up as null.
            return Items.Contains(value as IMapObject);
        }

        /// <inheritdoc />
        public int IndexOf(object value)
        {
            return Items.IndexOf(value as IMapObject);
        }

        /// <inheritdoc />
        public void CopyTo(Array array, int index)
        {
            (Items as IList)?.CopyTo(array, index);
        }
        #endregion //Match `IMapCollection`

        #region Locations
        /// <summary>Изменились географические координаты текущего объекта</summary>
        private void LocationChanged()
        {
            var locations = RegionAreaLocation.Duplicate();
            int topTileY, leftTileX;
            MapTools.WorldToTilePos(locations.Top, locations.Left, Zoom, out topTileY, out leftTileX);
            int bottomTileY, rightTileX;
            // The bottom edge is nudged north and the right edge west by the tolerance. A corner
            // lying exactly on a tile boundary then maps to the tile inside, not to the next one.
            MapTools.WorldToTilePos(locations.Bottom + TILE_EDGE_TOLERANCE, locations.Right - TILE_EDGE_TOLERANCE, Zoom, out bottomTileY, out rightTileX);
            // Both edge tiles are included. For example, left tile 10 and right tile 12 give width
            // 12 - 10 + 1 = 3.
            m_RegionArea = new Rectangle(leftTileX, topTileY, rightTileX - leftTileX + 1, bottomTileY - topTileY + 1);
        }
        #endregion //Locations

        #region DistanceCollection
        /// <inheritdoc />
        public MapRouteInfo GetRealDistance(IMapLocation fromPos, IMapLocation toPos)
        {
            return null;
        }

        /// <inheritdoc />
        public MapRouteInfo GetTotalDistance(bool recalculate = false, int startIdx = -1, int stopIdx = -1)
        {
            return null;
        }

        /// <inheritdoc />
        public void AddRealDistance(IMapLocation fromPos, IMapLocation toPos, MapRouteInfo value)
        {
        }
        #endregion

        #region Private methods
        /// <summary>Пересоздать значения <see cref="RegionAreaLocation"/> если изменилась координата <see cref="RegionArea"/></summary>
        public void RecreateRegionAreaLocation()
        {
            double lat, lng;
            // Tile (X, Y) gives the area's top-left edge.
            MapTools.TileToWorldPos(RegionArea.Y, RegionArea.X, Zoom, out lat, out lng);
            var mapLocation = new MapLocation(lat, lng);
            // X + Width and Y + Height is the first tile past the area, whose top-left is the
            // area's bottom-right edge. For example, X = 10 and Width = 3 gives tile 13.
            // LocationChanged's tolerance maps that back to tile 12.
            MapTools.TileToWorldPos(RegionArea.Y + RegionArea.Height, RegionArea.X + RegionArea.Width, Zoom, out lat, out lng);
            // This is assigned through the property, so the old corners are unhooked and the new
            // ones hooked when updates are allowed.
            RegionAreaLocation = new MapArea(mapLocation, new MapLocation(lat, lng));
        }
        #endregion //Private methods
    }
}
