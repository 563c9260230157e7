/*
 * Wraps an IMapPin for display: location reads and writes go straight to the pin, while the view
 * adds selection, images, styles and labels. Init, run by the constructor and by Refresh, builds
 * ObjId from NamePrefix and the pin's Id or Code and copies the pin notes into ToolTip. Images and
 * styles are chosen by IsSelected and fall back from per-instance values to pin-type or class
 * defaults registered in the static constructor. Save and Delete move State through a small
 * persistence state machine.
 */
using System;
using System.Drawing;

namespace RaldaNo.TelreVio
{
    public class MapPinView : IMapPinObject
    {
        #region Fields

        protected const string Prefix = "MapPinView ";
        private bool m_IsSelected;
        private Bitmap m_Image;
        private Bitmap m_SelectedImage;
        private IMapObjectStyle m_Style;
        private IMapObjectStyle m_SelectedStyle;
        private string m_Footer;

        #endregion Fields

        #region IMapPinObject
        #region

        public IMapPin MapPin { get; protected set; }
        public MapPinStateEnum State { get; set; }
        protected virtual string NamePrefix
        {
            get
            {
                return Prefix;
            }
        }

        #endregion

        #region IMapLocation
        public double Latitude
        {
            get
            {
                return MapPin.Latitude;
            }
            set
            {
                MapPin.Latitude = value;
            }
        }

        public double Longitude
        {
            get
            {
                return MapPin.Longitude;
            }
            set
            {
                MapPin.Longitude = value;
            }
        }

        public bool IsLocationEmpty
        {
            get
            {
                return MapPin.IsLocationEmpty;
            }
        }
        #endregion IMapLocation

        public bool AllowToMove { get; set; }

        #region IMapSelectable

        /// <summary>
        /// IgnoreSeleted forces this to false, which makes Image and Style use their unselected
        /// variants whatever m_IsSelected holds.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return !IgnoreSeleted && m_IsSelected;
            }
            set
            {
                m_IsSelected = value;
            }
        }

        public bool IsSelectable { get; set; }

        public virtual string ObjId { get; protected set; }

        /// <summary>
        /// Reports every pair as equal.
        /// </summary>
        public int CompareTo(object obj)
        {
            return 0;
        }

        #endregion IMapSelectable

        #region Drawing

        public virtual Bitmap Image
        {
            get
            {
                if (!IsSelected)
                {
                    // Fallback order: personal image, then the pin type's image, then the class
                    // default.
                    return m_Image ?? MapPin.MapPinType?.Image ?? MapDefaultResources<MapPinView>.DefaultImage;
                }
                return SelectedImage;
            }
        }

        public virtual Bitmap SelectedImage
        {
            get
            {
                // Without a personal selected image, a selected bitmap is derived from the pin
                // type's image and stored under a key holding the type's Id, so all pins of one
                // type share it. Pins without a typed image use the class default.
                return m_SelectedImage ?? (MapPin?.MapPinType?.Image != null ? MapDisposableResourceStorage.Instance.GetMapImage(
                    string.Format("MapPinType:{0}:SelectedBitmap", MapPin.MapPinType.Id),
                    () => MapPin.MapPinType.Image.CreateSelectedBitmap()) : MapDefaultResources<MapPinView>.DefaultSelectedImage);
            }
        }

        public virtual IMapObjectStyle Style
        {
            get
            {
                if (!IsSelected)
                {
                    return m_Style ?? MapDefaultResources<MapPinView>.DefaultStyle;
                }
                return m_SelectedStyle ?? MapDefaultResources<MapPinView>.DefaultSelectedStyle;
            }
        }

        public bool IgnoreSeleted { get; set; }

        public Rectangle ObjectSize { get; set; }

        public string ToolTip { get; set; }

        public string SuperHeader { get; set; }

        public string Header { get; set; }

        public virtual string Footer
        {
            get
            {
                // Fallback order: explicit footer, then pin Code, then ObjId; empty strings count
                // as missing.
                if (!string.IsNullOrEmpty(m_Footer))
                {
                    return m_Footer;
                }
                if (!string.IsNullOrEmpty(MapPin.Code))
                {
                    return MapPin.Code;
                }
                return ObjId;
            }
            set
            {
                m_Footer = value;
            }
        }
        #endregion Drawing
        #endregion IMapPinObject

        #region Constructors and copy methods
        /// <summary>
        /// Registers the class defaults: pin images, plus footer labels at the top centre with a
        /// yellow background when unselected and a tan one when selected.
        /// </summary>
        static MapPinView()
        {
            MapDefaultResources<MapPinView>.SetDefaultImage(() => Properties.Resources.pin24);
            MapDefaultResources<MapPinView>.SetDefaultSelectedImage(() => Properties.Resources.pin24selected);
            MapDefaultResources<MapPinView>.SetDefaultStyle(
                () => new MapObjectStyle()
                {
                    FooterStyle = new MapLabelStyle(MapLabelPositionEnum.TopCenter)
                    {
                        BackBrush = Brushes.Yellow
                    }
                });
            MapDefaultResources<MapPinView>.SetDefaultSelectedStyle(
                () => new MapObjectStyle()
                {
                    FooterStyle = new MapLabelStyle(MapLabelPositionEnum.TopCenter)
                    {
                        BackBrush = Brushes.Tan
                    }
                });
        }

        public MapPinView(IMapPin mapPin = null, bool isSelectable = true)
        {
            // A null pin is replaced by a new MapPin, so MapPin is non-null for the members that
            // dereference it; new views start as GeneratedByLoad.
            MapPin = mapPin ?? new MapPin();
            State = MapPinStateEnum.GeneratedByLoad;
            IsSelectable = isSelectable;
            Init();
        }

        /// <summary>
        /// Chains to the parameterless constructor, so the view gets a new pin and is selectable; a
        /// null location leaves that pin's coordinates as they are.
        /// </summary>
        public MapPinView(IMapLocation latLon)
            : this()
        {
            if (latLon == null)
            {
                return;
            }

            Longitude = latLon.Longitude;
            Latitude = latLon.Latitude;
        }

        /// <summary>
        /// The style is looked up in the shared storage under the current ObjId; the method returns
        /// this for chaining.
        /// </summary>
        public MapPinView SetPersonalStyle(Func<IMapObjectStyle> createIfMissed, bool replace = false)
        {
            m_Style = MapDisposableResourceStorage.Instance.GetMapObjectStyle(ObjId, createIfMissed, replace);
            return this;
        }

        public MapPinView SetPersonalSelectedStyle(Func<IMapObjectStyle> createIfMissed, bool replace = false)
        {
            m_SelectedStyle = MapDisposableResourceStorage.Instance.GetMapObjectStyle(ObjId + "Selected", createIfMissed, replace);
            return this;
        }

        #endregion Copy Methods

        /// <summary>
        /// m_Image must be assigned first, because the factory for the selected image derives it
        /// from m_Image via CreateSelectedBitmap. Both images use keys based on ObjId, with
        /// "Selected" appended for the second one, and replace applies to both.
        /// </summary>
        public MapPinView SetPersonalBitmap(Func<Bitmap> createIfMissed, bool replace = false)
        {
            m_Image = MapDisposableResourceStorage.Instance.GetMapImage(ObjId, createIfMissed, replace);
            m_SelectedImage = MapDisposableResourceStorage.Instance.GetMapImage(ObjId + "Selected", () => m_Image.CreateSelectedBitmap(), replace);
            return this;
        }

        private void Init()
        {
            ObjectSize = Rectangle.Empty;
            // Example: Id 7 gives "MapPinView 7", and a null Id with Code "A1" gives "MapPinView
            // A1". NamePrefix is virtual, so a subclass override already applies here during base
            // construction.
            ObjId = NamePrefix + (MapPin.Id == null ? MapPin.Code : MapPin.Id.ToString());
            ToolTip = MapPin.Notes;
        }

        public virtual void Save()
        {
            // Only the masked state is examined: GeneratedByLoad becomes Readen, GeneratedByUser
            // becomes ReadyForInsert, and any other state is left unchanged.
            switch (State & MapPinStateEnum.Mask)
            {
                case MapPinStateEnum.GeneratedByLoad:
                    State = MapPinStateEnum.Readen;
                    break;

                case MapPinStateEnum.GeneratedByUser:
                    State = MapPinStateEnum.ReadyForInsert;
                    break;
            }
        }

        public virtual void Delete()
        {
            // Views whose state contains the GeneratedByLoad bits become ReadenForDelete; all
            // others become ReadyForDelete.
            if ((State & MapPinStateEnum.GeneratedByLoad) == MapPinStateEnum.GeneratedByLoad)
            {
                State = MapPinStateEnum.ReadenForDelete;
            }
            else
            {
                State = MapPinStateEnum.ReadyForDelete;
            }
        }

        public virtual void Refresh()
        {
            // Re-runs Init, which regenerates ObjId from the pin and resets ObjectSize and
            // ToolTip; images and styles already fetched under the old ObjId are kept.
            Init();
        }

        public override string ToString()
        {
            return string.Format("{0} [{1}]", MapPin, State);
        }
    }
}
