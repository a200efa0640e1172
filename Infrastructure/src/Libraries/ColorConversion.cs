using System;
using System.Globalization;
using System.Windows.Media;

namespace Infrastructure.Libraries
{
    public static class ColorConversion
    {
        /// <summary>
        /// Alpha given to colours built from text; HexStringFromColor drops alpha.
        /// </summary>
        public static int AValue = 225;

        /// <summary>
        /// Return a Color from a string in the form: #RRGGBB (hexadecimal R,G,B)
        /// The leading '#' is optional. The Alpha value is taken from AValue.
        /// </summary>
        public static Color ColorFromHexString(string HexColor)
        {
            // take off the '#' if present
            if (HexColor.StartsWith("#")) 
                HexColor = HexColor.TrimStart(new Char[] { '#' });

            // Parse out the hex Characters
            Color NewColor = new Color();

            // Needs at least six characters after the '#'; shorter text throws, and longer text
            // has the extra ignored.
            NewColor.A = (byte)AValue;
            int Value = int.Parse(HexColor.Substring(0, 2), NumberStyles.HexNumber);
            NewColor.R = Convert.ToByte(Value);

            Value = int.Parse(HexColor.Substring(2, 2), NumberStyles.HexNumber);
            NewColor.G = Convert.ToByte(Value);

            Value = int.Parse(HexColor.Substring(4, 2), NumberStyles.HexNumber);
            NewColor.B = Convert.ToByte(Value);

            return NewColor;
        }

        public static string HexStringFromColor(Color NewColor)
        {
            // No Alpha - WMI does not support it
            return string.Format("#{0}{1}{2}", NewColor.R.ToString("X2"), NewColor.G.ToString("X2"), NewColor.B.ToString("X2"));
        }

        public static Color ColorFromRGBStrings(string R, string G, string B)
        {
            Color NewColor = new Color();

            NewColor.A = (byte)AValue;
            // Values outside 0 to 255, or text that is not a number, throw; check with ValidIntRGB
            // first.
            NewColor.R = Convert.ToByte(int.Parse(R));
            NewColor.G = Convert.ToByte(int.Parse(G));
            NewColor.B = Convert.ToByte(int.Parse(B));

            return NewColor;
        }

        /// <summary>
        /// Validate that the IntValue is in the range 0 - 255
        /// </summary>
        /// <param name="IntValue">String that contains the value to validate</param>
        public static bool ValidIntRGB(string IntValue)
        {
            int Value = -1;

            if (int.TryParse(IntValue, out Value))
            {
                if (Value >= 0 && Value <= 255)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Validate that the Hex string holds three pairs of hex digits (R,G,B)
        /// </summary>
        public static bool ValidHexRGB(string HexValue)
        {
            // take off the '#' if present
            if (HexValue.StartsWith("#"))
                HexValue = HexValue.TrimStart(new Char[] { '#' });

            // R,G,B = 6 characters - 3 pairs of Characters
            if (HexValue.Length != 6)
                return false;

            // Convert each of the pairs from ASCII Hex digits to numbers
            int Value = -1;

            for (int i = 0; i <= 4; i += 2)
            {
                if (int.TryParse(HexValue.Substring(i, 2), NumberStyles.HexNumber, CultureInfo.CurrentCulture.NumberFormat, out Value))
                {
                    if (Value < 0 || Value > 255)
                        return false;
                }
                else
                    return false;
            }

            return true;
        }


        /// <summary>
        /// Allows hex digits plus a single '#' anywhere; an empty string passes.
        /// </summary>
        public static bool ValidHexChars(string Input)
        {
            bool Hash = true;

            foreach (char i in Input)
            {
                if (!Uri.IsHexDigit(i))
                {
                    if (Hash)
                    {
                        if (i != '#') return false;
                        Hash = false;
                    }
                    else
                        return false;
                }
            }
            
            return true;
        }

        /// <summary>
        /// Shifts a channel by (Intensity - 255) and clamps to 0..255; for example 200 at intensity
        /// 155 gives 100.
        /// </summary>
        public static int AdjustIntensity(int ColorValue, double Intensity)
        {
            int Integer = Convert.ToInt32(Intensity);

            if (Integer == 255)
                return ColorValue;

            Integer -= 255;

            ColorValue += Integer;
            ColorValue = (ColorValue > 255) ? 255 : ColorValue;
            ColorValue = (ColorValue < 0) ? 0 : ColorValue;

            return ColorValue;
        }

        /// <summary>
        /// Reverses a percentage scaling; for example R 50 at 25 gives 200. If any channel would
        /// exceed 255 the colour is returned unchanged.
        /// </summary>
        public static Color CalculateMaxIntensity(Color Value, int Intensity)
        {
            float Factor = (float)Intensity / 100.0f;
            float Calculated = Convert.ToInt32(Value.R) / Factor;

            // An Intensity of 0 makes the quotient infinite or NaN; infinity returns the input,
            // but NaN passes both checks and Convert.ToByte throws.
            if (Calculated > 255 || Calculated < 0)
                return Value;

            byte R = Convert.ToByte(Calculated);

            Calculated = Convert.ToInt32(Value.G) / Factor;

            if (Calculated > 255 || Calculated < 0)
                return Value;

            byte G = Convert.ToByte(Calculated);

            Calculated = Convert.ToInt32(Value.B) / Factor;

            if (Calculated > 255 || Calculated < 0)
                return Value;

            byte B = Convert.ToByte(Calculated);

            return Color.FromArgb(255, R, G, B);
        }


    }
}
