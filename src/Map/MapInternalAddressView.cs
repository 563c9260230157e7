/*
 * Shows an address on the map with one class-wide style, registered once in the static constructor
 * with an empty footer label style, and ignores any base style. The footer shows the address
 * probability while unselected and the tooltip while selected; Refresh sets that tooltip from the
 * address text.
 */
namespace RaldaNo.TelreVio
{
    public class MapInternalAddressView : MapAddressView
    {
        public override IMapObjectStyle Style
        {
            get
            {
                return MapDefaultResources<MapInternalAddressView>.DefaultStyle;
            }
        }

        public override string Footer
        {
            get
            {
                if (!IsSelected)
                {
                    return Address.Probability.ToString();
                }
                return ToolTip;
            }
        }

        static MapInternalAddressView()
        {
            MapDefaultResources<MapInternalAddressView>.SetDefaultStyle(
                () => new MapObjectStyle()
                {
                    FooterStyle = new MapLabelStyle()
                }
            );
        }

        public MapInternalAddressView(IMapAddress address, bool isSelectable = true)
            : base(address, isSelectable)
        {
        }

        public override void Refresh()
        {
            ToolTip = Address.ToString();
        }
    }
}
