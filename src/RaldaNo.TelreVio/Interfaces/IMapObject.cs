/*
 * Declares a drawable, selectable map object at a location. It has an image, a size rectangle, a
 * tooltip, three label texts, a style and an IgnoreSeleted flag.
 */
using System.Drawing;

using RaldaNo.TelreVio.Tools;

namespace RaldaNo.TelreVio
{
    public interface IMapObject : IMapLocation, IMapSelectable, RaldaNo.IIsSelected, System.IComparable, IMapIndexable<string>
    {

        Bitmap Image { get; }

        Rectangle ObjectSize { get; set; }

        string ToolTip { get; }

        string SuperHeader { get; }

        string Header { get; }

        string Footer { get; }

        IMapObjectStyle Style { get; }

        bool IgnoreSeleted { get; set; }

    }
}
