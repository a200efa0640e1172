/*
 * Maps HDD indicator settings to control-item indexes 0 to 4, with color at 1 through 3.
 */
namespace WMISettings.Models.ControlItems
{
    public static class WMIHDDControlItems
    {
        public static byte BRIGHTNESS = 0;
        public static byte COLOR_RED = 1;
        public static byte GREEN = 2;
        public static byte BLUE = 3;
        public static byte BEHAVIOR = 4;
    }
}
