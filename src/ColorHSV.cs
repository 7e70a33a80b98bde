/*
 * Holds one color as hue, saturation and value doubles, with no range checks.
 */
namespace JCam2
{
    /// <summary>
    /// H：0~360度，S、V：0~1
    /// </summary>
    public class ColorHSV
    {
        public double H { get; set; }
        public double S { get; set; }
        public double V { get; set; }
    }
}
