/*
 * Maps a usage reading to an LED color in two steps. GetCurrentIntensity places the reading into
 * one of five bands using four ascending, inclusive thresholds. GetCurrentColor then picks the
 * output for that band. In green-to-red mode it returns a fixed named color per band. Otherwise it
 * scales the caller's color down by a band percentage and leaves the top band unscaled.
 */
using System;
using System.Windows.Media;

namespace Infrastructure.Models
{
    public static class ColorUpdater
    {
        /// <summary>
        /// Inclusive upper bounds of each band. A reading of exactly 30 is still BLUE_10, 30.5 is
        /// GREEN_30, and anything above 90 is RED_100.
        /// </summary>
        static int MAX_BLUE_10 = 30;
        static int MAX_GREEN_30 = 50;
        static int MAX_YELLOW_50 = 70;
        static int MAX_ORANGE_75 = 90;

        public static COLOR_INTENSITY GetCurrentIntensity(float Usage)
        {
            COLOR_INTENSITY Intensity = COLOR_INTENSITY.ERROR;

            // A negative reading matches no band and returns ERROR.
            if (Usage >= 0)
            {
                if (Usage <= MAX_BLUE_10)
                {
                    Intensity = COLOR_INTENSITY.BLUE_10;
                }
                else if (Usage <= MAX_GREEN_30)
                {
                    Intensity = COLOR_INTENSITY.GREEN_30;
                }
                else if (Usage <= MAX_YELLOW_50)
                {
                    Intensity = COLOR_INTENSITY.YELLOW_50;
                }
                else if (Usage <= MAX_ORANGE_75)
                {
                    Intensity = COLOR_INTENSITY.ORANGE_75;
                }
                else
                {
                    Intensity = COLOR_INTENSITY.RED_100;
                }
            }

            return Intensity;
        }

        public static Color GetCurrentColor(bool GreenToRed, COLOR_INTENSITY Intensity, Color CurrentColor)
        {
            switch (Intensity)
            {
                case COLOR_INTENSITY.YELLOW_50:

                    // Without green-to-red mode the bands scale the current color as follows: 10%
                    // for BLUE_10, 25% for GREEN_30, 50% for YELLOW_50 and 75% for ORANGE_75.
                    if (!GreenToRed)
                    {
                        return AdjustColorIntensity(CurrentColor, 50);
                    }
                    else
                    {
                        return Colors.Yellow;
                    }

                case COLOR_INTENSITY.ORANGE_75:
                    if (!GreenToRed)
                    {
                        return AdjustColorIntensity(CurrentColor, 75);
                    }
                    else
                    {
                        return Colors.Orange;
                    }

                case COLOR_INTENSITY.RED_100:
                    if (!GreenToRed)
                    {
                        return CurrentColor;
                    }
                    else
                    {
                        return Colors.Red;
                    }

                case COLOR_INTENSITY.GREEN_30:
                    if (!GreenToRed)
                    {
                        return AdjustColorIntensity(CurrentColor, 25);
                    }
                    else
                    {
                        return Colors.Green;
                    }

                // ERROR and any other value share the BLUE_10 branch, so they get the lowest
                // band's output.
                default:
                case COLOR_INTENSITY.BLUE_10:
                    if (!GreenToRed)
                    {
                        return AdjustColorIntensity(CurrentColor, 10);
                    }
                    else
                    {
                        return Colors.Blue;
                    }

            }
        }

        /// <summary>
        /// Multiplies each channel by Intensity/100 and forces alpha to 255. For example, R=200 at
        /// 75 becomes 150. Convert.ToByte rounds, so 255 at 25 gives 63.75, which becomes 64.
        /// Because Intensity is at most 75 here, no channel can exceed 255.
        /// </summary>
        static private Color AdjustColorIntensity(Color Color, int Intensity)
        {
            float Factor = (float)Intensity / 100.0f;

            byte R = Convert.ToByte(Convert.ToInt32(Color.R) * Factor);
            byte G = Convert.ToByte(Convert.ToInt32(Color.G) * Factor);
            byte B = Convert.ToByte(Convert.ToInt32(Color.B) * Factor);

            return Color.FromArgb(255, R, G, B);


        }
    }
}
