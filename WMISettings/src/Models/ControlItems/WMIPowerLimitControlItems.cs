/*
 * Maps power-limit indicator settings to control-item indexes 0 to 4, with color at 2 through 4.
 */
namespace WMISettings.Models.ControlItems
{
    public static class WMIPowerLimitControlItems
    {
        public static byte INDICATION = 0;
        public static byte BRIGHTNESS = 1;
        public static byte COLOR_RED = 2;
        public static byte GREEN = 3;
        public static byte BLUE = 4;
    }
}
