using System.Drawing;

namespace RaldaNo.TelreVio
{
    /// <summary>Makes the default images of map objects</summary>
    public static class BitmapTools
    {
        /// <summary>A small filled marker with a dark border</summary>
        public static Bitmap CreateDefaultBitmap(int width, int height)
        {
            var bitmap = new Bitmap(width, height);
            using (var g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.RoyalBlue);
                g.DrawRectangle(Pens.Black, 0, 0, width - 1, height - 1);
            }
            return bitmap;
        }

        /// <summary>A copy of the image framed in red, for the selected state</summary>
        public static Bitmap CreateSelectedBitmap(this Bitmap image)
        {
            var bitmap = new Bitmap(image);
            using (var g = Graphics.FromImage(bitmap))
            {
                g.DrawRectangle(Pens.Red, 0, 0, bitmap.Width - 1, bitmap.Height - 1);
            }
            return bitmap;
        }
    }
}
