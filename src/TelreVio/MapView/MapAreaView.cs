/*
 * Represents one corner handle of a rectangular area. The handle keeps references to the area's
 * top-left and bottom-right locations and, according to Corner, reads its position from those two
 * shared objects and writes it back into them. Top corners use TopLeft's latitude and bottom
 * corners use BottomRight's; left corners use TopLeft's longitude and right corners use
 * BottomRight's. Moving one handle therefore shifts both edges that meet at its corner. Every
 * handle built on the same pair of locations sees the change, as with the handles
 * MapRegionMatrixCollection adds for its area.
 */
using RaldaNo.TelreVio.Tools;

namespace RaldaNo.TelreVio
{
    /// <summary>MapAreaView object</summary>
    public class MapAreaView : MapViewBase, IMapMovable
    {
        private const string PREFIX = "MapAreaView ";

        /// <summary>Угол, за который должен быть перехвачен курсор</summary>
        public enum CornerEnum
        {
            TopLeft,
            TopRight,
            BottomRight,
            BottomLeft,
        }
        /// <summary>Угол, за который должен быть перехвачен курсор</summary>
        public CornerEnum Corner { get; private set; }
        /// <summary>Левый верхний угол области</summary>
        public IMapLocation TopLeft { get; private set; }
        /// <summary>Правый нижний угол области</summary>
        public IMapLocation BottomRight { get; private set; }

        #region State

        /// <summary>Координаты адреса по долготе</summary>
        public override double Longitude
        {
            get
            {
                // Right-side corners take BottomRight's longitude and left-side corners take
                // TopLeft's. For example, BottomLeft combines TopLeft.Longitude with
                // BottomRight.Latitude.
                switch (Corner)
                {
                    case CornerEnum.TopRight:
                    case CornerEnum.BottomRight:
                        return BottomRight.Longitude;
                    case CornerEnum.TopLeft:
                    case CornerEnum.BottomLeft:
                    default:
                        return TopLeft.Longitude;
                }
            }
            set
            {
                // Writes mirror the getter, so a value set here reads back unchanged for the same
                // corner.
                if (Corner == CornerEnum.TopLeft || Corner == CornerEnum.BottomLeft)
                    TopLeft.Longitude = value;
                else
                    BottomRight.Longitude = value;
            }
        }

        /// <summary>Координаты адреса по широте</summary>
        public override double Latitude
        {
            get
            {
                // Only the top corners read TopLeft's latitude; both bottom corners fall to the
                // default branch and read BottomRight's.
                switch (Corner)
                {
                    case CornerEnum.TopLeft:
                    case CornerEnum.TopRight:
                        return TopLeft.Latitude;
                    default:
                        return BottomRight.Latitude;
                }
            }
            set
            {
                if (Corner == CornerEnum.TopLeft || Corner == CornerEnum.TopRight)
                    TopLeft.Latitude = value;
                else
                    BottomRight.Latitude = value;
            }
        }
        #endregion //State

        /// <inheritdoc />
        public bool AllowToMove => IsSelectable && IsSelected;

        /// <summary>Static constructor</summary>
        static MapAreaView()
        {
            MapDefaultResources<MapAreaView>.SetDefaultImage(() => BitmapTools.CreateDefaultBitmap(4, 4), false, false, true);
        }

        /// <summary>Constructor</summary>
        public MapAreaView(IMapLocation topLeft, IMapLocation bottomRight, CornerEnum corner)
        {
            TopLeft = topLeft;
            BottomRight = bottomRight;
            Corner = corner;
            // The id captures the position at construction and is not refreshed when the corner is
            // moved later.
            ObjId = $"{PREFIX}: [{Latitude:000.#####}, {Longitude:000.#####}] ({Corner})";
        }
    }
}
