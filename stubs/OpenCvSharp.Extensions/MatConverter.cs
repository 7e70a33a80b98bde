// Stand-in for OpenCvSharp4.Extensions and OpenCvSharp4.WpfExtensions, which no registry here serves:
// only the two conversions that JCam2 calls, Bitmap.ToMat() and Mat.ToWriteableBitmap().
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace OpenCvSharp.Extensions
{
    public static class MatConverter
    {
        /// <summary>
        /// A copy of a Bitmap's pixels as a Mat of 8UC4 (B, G, R, A in each pixel).
        /// </summary>
        public static Mat ToMat(this Bitmap src)
        {
            BitmapData data = src.LockBits(new Rectangle(0, 0, src.Width, src.Height), ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            try
            {
                using (Mat view = Mat.FromPixelData(src.Height, src.Width, MatType.CV_8UC4, data.Scan0, data.Stride))
                {
                    return view.Clone();
                }
            }
            finally
            {
                src.UnlockBits(data);
            }
        }

        /// <summary>
        /// A copy of a Mat of 8UC1, 8UC3 or 8UC4 as a Gray8, Bgr24 or Bgra32 WriteableBitmap.
        /// </summary>
        public static WriteableBitmap ToWriteableBitmap(this Mat src)
        {
            MatType type = src.Type();
            System.Windows.Media.PixelFormat format;
            if (type == MatType.CV_8UC1)
            {
                format = PixelFormats.Gray8;
            }
            else if (type == MatType.CV_8UC3)
            {
                format = PixelFormats.Bgr24;
            }
            else if (type == MatType.CV_8UC4)
            {
                format = PixelFormats.Bgra32;
            }
            else
            {
                throw new NotSupportedException("Mat type " + type + " has no WriteableBitmap format");
            }

            WriteableBitmap bitmap = new WriteableBitmap(src.Width, src.Height, 96, 96, format, null);
            int step = (int)src.Step();
            bitmap.WritePixels(new Int32Rect(0, 0, src.Width, src.Height), src.Data, step * src.Height, step);
            return bitmap;
        }
    }
}
