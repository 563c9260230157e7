/*
 * Holds tooltip text, a label style and an anchor point. ShowToolTip and HideToolTip set a flag,
 * and DrawMe paints only while that flag is set. DrawMe measures the text, places the box around
 * Position according to the style, then fills, frames and writes the text.
 */
using System;
using System.Drawing;

namespace RaldaNo.TelreVio
{
    public class MapToolTip
    {
        public String Text { get; set; }
        public IMapLabelStyle Style { get; set; }
        public Point Position { get; set; }
        public bool Showed { get; private set; }

        /// <summary>
        /// Empty text, a new MapLabelStyle and the origin.
        /// </summary>
        public MapToolTip() : this(string.Empty, new MapLabelStyle(), new Point(0, 0))
        {
        }

        public MapToolTip(String text, Point position) : this(text, new MapLabelStyle(), position)
        {
        }

        public MapToolTip(String text, IMapLabelStyle style, Point position)
        {
            Text     = text;
            Style    = style;
            Position = position;
        }

        public void ShowToolTip()
        {
            Showed = true;
        }

        public void HideToolTip()
        {
            Showed = false;
        }

        public void DrawMe(Graphics g)
        {
            if (!Showed)
            {
                return;
            }

            StringFormat strF = new StringFormat
                                {
                                    Alignment     = Style.Alignment,
                                    LineAlignment = StringAlignment.Center
                                };

            // The 150 passed in is the layout width, so longer text wraps onto more lines.
            SizeF rectSizeF = g.MeasureString(Text, Style.Font,150, strF);

            // A zero size, as with empty text, also clears Showed, so later draws are skipped
            // until ShowToolTip is called again.
            if (rectSizeF.Width == 0 || rectSizeF.Height == 0)
            {
                Showed = false;
                strF.Dispose();
                return;
            }

            rectSizeF.Width  += 2;
            rectSizeF.Height += 2;

            // Centres the box horizontally on Position. Up puts it above the point, Down below it,
            // and any other value centres it vertically. Example: a padded size of 40x20 at
            // (100,100) with Up gives x = 80 and y = 80.
            int x = Position.X - (Int32)(rectSizeF.Width  / 2);
            int y;

            switch (Style.Position)
            {
                case MapLabelPositionEnum.Up:
                    y = Position.Y - (Int32)(rectSizeF.Height);
                    break;
                case MapLabelPositionEnum.Down:
                    y = Position.Y;
                    break;
                default:
                    y = Position.Y - (Int32)(rectSizeF.Height / 2);
                    break;
            }

            // Background and border extend one pixel beyond the text rectangle on every side.
            g.FillRectangle(Style.BackBrush, x - 1, y - 1, rectSizeF.Width + 2,rectSizeF.Height + 2);
            g.DrawRectangle(Style.BorderPen, x - 1, y - 1, rectSizeF.Width + 2, rectSizeF.Height + 2);

            // Only this brush is created and disposed here; the style's brush, pen and font stay
            // owned by the style.
            using (var foreBrush = new SolidBrush(Style.ForeColor))
            {
                g.DrawString(Text, Style.Font, foreBrush, new RectangleF(x, y, rectSizeF.Width, rectSizeF.Height), strF);
            }
            strF.Dispose();
        }
    }
}
