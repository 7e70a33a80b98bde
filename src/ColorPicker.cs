/*
 * Reads the color of a single screen pixel by copying it into a 1×1 bitmap and converting the GDI+
 * color into a WPF color.
 */
using System.Drawing;

namespace JCam2
{
    public static class ColorPicker
    {
        /// <summary>
        /// 取得螢幕上該點的顏色
        /// </summary>
        public static System.Windows.Media.Color PointColor(System.Windows.Point point)
        {
            using (Bitmap bitmap = new Bitmap(1, 1))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    // The coordinates are truncated to whole pixels and treated as screen
                    // coordinates, so a point at 10.9 reads pixel 10.
                    g.CopyFromScreen((int)point.X, (int)point.Y, 0, 0, new Size(1, 1), CopyPixelOperation.SourceCopy);
                }
                Color pixel = bitmap.GetPixel(0, 0);
                return System.Windows.Media.Color.FromArgb(pixel.A, pixel.R, pixel.G, pixel.B);
            }
        }
    }
}
