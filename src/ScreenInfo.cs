/*
 * Reports the horizontal DPI by opening a Graphics on the desktop each time the property is read.
 */
using System;
using System.Drawing;

namespace JCam2
{
    public static class ScreenInfo
    {
        /// <summary>
        /// 螢幕水平DPI
        /// </summary>
        public static float DpiX
        {
            get
            {
                // A zero handle targets the desktop, and the Graphics is disposed after the one
                // read.
                using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
                {
                    return g.DpiX;
                }
            }
        }
    }
}
