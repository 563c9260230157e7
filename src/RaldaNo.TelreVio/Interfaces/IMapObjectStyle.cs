/*
 * Groups the label styles for super header, header, footer and tooltip with the pen used for
 * links.
 */
using System.Drawing;

namespace RaldaNo.TelreVio
{
    public interface IMapObjectStyle
    {
        IMapLabelStyle SuperHeaderStyle { get; set; }

        IMapLabelStyle HeaderStyle { get; set; }

        IMapLabelStyle FooterStyle { get; set; }

        IMapLabelStyle ToolTipStyle { get; set; }

        Pen LinkPen { get; set; }

    }
}
