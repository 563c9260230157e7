/*
 * Declares how a text label is drawn: position, alignment, colors, background brush, font and
 * border pen.
 */
using System.Drawing;

namespace RaldaNo.TelreVio
{
    public interface IMapLabelStyle
    {
        MapLabelPositionEnum Position { get; }

        StringAlignment Alignment { get; }

        Color ForeColor { get; }

        Color BackColor { get; }

        Brush BackBrush { get; }

        Font Font { get; }

        Pen BorderPen { get; }

    }
}
