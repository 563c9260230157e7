/*
 * Shows one address as a movable map marker. Its latitude and longitude read and write straight
 * through to the wrapped address, so moving the marker changes the address object itself. Image
 * and style come from the per-type defaults registered in the static constructor, and switch to
 * the selected variants while the marker is selected. Refresh copies the full address into the
 * tooltip; it runs once at construction and must be called again after the address text changes.
 * Unless a footer was set explicitly, the footer is built from the address parts, and only while
 * the marker is selected.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using RaldaNo.TelreVio.Properties;

namespace RaldaNo.TelreVio
{
    /// <summary>MapViewAddress object</summary>
    [DebuggerDisplay("MapAddressView: {Address}")]
    public class MapAddressView : MapViewBase, IMapAddressObject, IMapMovable
    {
        #region Static

        /// <inheritdoc />
        protected const string NamePrefix = "Address ";
        /// <inheritdoc />
        protected static int m_Index;

        /// <summary>Static constructor</summary>
        static MapAddressView()
        {
            MapDefaultResources<MapAddressView>.SetDefaultImage(() => Resources.MapAddress, false, false, true);
            MapDefaultResources<MapAddressView>.SetDefaultStyle(() => new MapObjectStyle { ToolTipStyle = new MapLabelStyle(MapLabelPositionEnum.MiddleOver) });
        }
        #endregion //Static

        /// <summary>Позволено ли перемещать текущий объект с помощью курсора</summary>
        public bool AllowToMove { get; set; }
        #region State

        public IMapAddress Address { get; private set; }
        /// <inheritdoc />
        public override Bitmap Image
        {
            get
            {
                return IsSelected ? MapDefaultResources<MapAddressView>.DefaultSelectedImage : MapDefaultResources<MapAddressView>.DefaultImage;
            }
        }

        /// <inheritdoc />
        public override IMapObjectStyle Style
        {
            get
            {
                return IsSelected ? MapDefaultResources<MapAddressView>.DefaultSelectedStyle : MapDefaultResources<MapAddressView>.DefaultStyle;
            }
        }

        private string m_Footer;
        /// <inheritdoc />
        public override string Footer
        {
            get
            {
                // A footer set through the protected setter takes precedence over the generated
                // one, whether or not the marker is selected.
                if (!string.IsNullOrEmpty(m_Footer))
                    return m_Footer;

                if (IsSelected)
                {
                    // string.Join keeps its separators even for null or empty parts, so an address
                    // whose five parts all render empty still yields four spaces.
                    var footer = string.Join(" ", Address.StreetNumber, Address.StreetName, Address.StreetType, Address.Suburb, Address.Postcode);
                    // Because of those spaces, the test is IsNullOrWhiteSpace. The fallback prints
                    // coordinates, e.g. latitude -33.8688 becomes -033.8688 with the 000.#####
                    // format.
                    return !string.IsNullOrWhiteSpace(footer) ? footer : $"{Latitude:000.#####}, {Longitude:000.#####}";
                }

                return string.Empty;
            }
            protected set
            {
                m_Footer = value;
            }
        }
        /// <summary>Координаты адреса по широте</summary>
        public override double Latitude
        {
            // Both accessors delegate to the address, so any other holder of the same IMapAddress
            // instance sees the change.
            get { return Address.Latitude; }
            set { Address.Latitude = value; }
        }

        /// <summary>Координаты адреса по долготе</summary>
        public override double Longitude
        {
            get { return Address.Longitude; }
            set { Address.Longitude = value; }
        }
        #region IComparable...

        /// <summary>Compares the current object with another map object</summary>
        /// <param name="obj">An object to compare with the current IMapObject</param>
        /// <returns>true - this object lower than other</returns>
        public override int CompareTo(object obj)
        {
            var mapObject = obj as IMapAddressObject;
            // A non-address object always compares as greater, because -1 places this marker
            // first. Two address markers are ordered by their addresses' own comparison.
            return mapObject == null ? -1 : Address.CompareTo(mapObject.Address);
        }
        #endregion //IComparable...
        #endregion //State

        #region .ctor...

        /// <summary>Constructor</summary>
        public MapAddressView(IMapAddress address, bool isSelectable = true)
        {
            // A null address is replaced by an empty one, and Address has a private setter, so it
            // is never null after construction.
            if (ReferenceEquals(address, null))
                address = new MapAddress();

            Address = address;
            IsSelectable = isSelectable;

            // m_Index is static and shared by every instance of this type, so ids run "Address 1",
            // "Address 2", and so on in construction order.
            ObjId = $"{NamePrefix}{++m_Index}";
            Init();
        }

        private void Init()
        {
            ObjectSize = Rectangle.Empty;
            Refresh();
        }

        /// <inheritdoc />
        public virtual void Refresh()
        {
            ToolTip = Address.FullAddress;
        }
        #endregion //.ctor...

        /// <inheritdoc />
        public override string ToString()
        {
            // Uses the same fallback as the footer: the full address if it has visible text,
            // otherwise the formatted coordinates.
            return !string.IsNullOrWhiteSpace(Address.FullAddress) ? Address.FullAddress : $"{Latitude:000.#####}, {Longitude:000.#####}";
        }
    }
}
