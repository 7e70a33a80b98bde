/*
 * Converts a WPF Color, ignoring alpha, either to HSV or to a six-digit hex code.
 */
using System;
using System.Windows.Media;

namespace JCam2
{
    public static class JColorConverter
    {
        #region RGB轉HSV
        public static ColorHSV ConvertRgbToHsv(Color color)
        {
            double r = color.R / 255.0;
            double g = color.G / 255.0;
            double b = color.B / 255.0;
            double max = Math.Max(r, Math.Max(g, b));
            // delta is the chroma; channels are scaled to 0..1 first, so S and V also fall in
            // 0..1.
            double delta = max - Math.Min(r, Math.Min(g, b));

            ColorHSV hsv = new ColorHSV();
            hsv.V = max;
            hsv.S = max == 0 ? 0 : delta / max;
            if (delta == 0)
            {
                hsv.H = 0;
            }
            else if (max == r)
            {
                // Adding 6 before the modulo keeps hue non-negative when g < b: magenta (1,0,1)
                // gives (-1+6)%6=5, so H=300.
                hsv.H = 60 * (((g - b) / delta + 6) % 6);
            }
            else if (max == g)
            {
                hsv.H = 60 * ((b - r) / delta + 2);
            }
            else
            {
                hsv.H = 60 * ((r - g) / delta + 4);
            }
            return hsv;
        }
        #endregion

        #region RGB轉HEX
        public static string ConvertRgbToHEXCode(Color color)
        {
            // X2 pads each byte to two uppercase hex digits, so (255,0,10) becomes #FF000A.
            return "#" + color.R.ToString("X2") + color.G.ToString("X2") + color.B.ToString("X2");
        }
        #endregion
    }
}
