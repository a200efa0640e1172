using System;
using System.Windows.Media;
using Infrastructure.Libraries;

namespace LEDProfiles.Models.XML
{
    /// <summary>
    /// Serialized colour; new files write only HexColorCode, while R, G and B are read only when
    /// the hex code is absent.
    /// </summary>
    public class ColorXML
    {
        public string HexColorCode { get; set; }
        public string R { get; set; }
        public string G { get; set; }
        public string B { get; set; }

        public ColorXML()
        {

        }

        /// <summary>
        /// Creates a ColorXML object from the Color object passed in.
        /// </summary>
        /// <param name="color"></param>
        public ColorXML(Color color)
        {
            // Only the hex code is set, so R, G and B stay null and are left out of the written
            // XML.
            HexColorCode = ColorConversion.HexStringFromColor(color);
        }

        /// <summary>
        /// Converts the ColorXML object to a Color object. Since XML
        /// doesn't support storing colors, the color is stored in its
        /// individual parts.
        /// </summary>
        /// <returns></returns>
        public Color ConvertToColor()
        {
            // Backwards compatibility: older versions stored the color as separate R, G and B values
            if (HexColorCode != null)
            {
                return ColorConversion.ColorFromHexString(HexColorCode);
            }
            if (R != null && G != null && B != null)
            {
                // Each part must parse as 0 to 255; for example "300" makes Convert.ToByte throw
                // an OverflowException.
                return Color.FromArgb(255, Convert.ToByte(int.Parse(R)), Convert.ToByte(int.Parse(G)), Convert.ToByte(int.Parse(B)));
            }
            // A colour with no stored parts comes back as Transparent rather than failing.
            return Colors.Transparent;
        }
    }
}
