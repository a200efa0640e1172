/*
 * Software-control item indexes 0 to 5, in the same order as one power-state block.
 */
namespace WMISettings.Models.ControlItems
{
    public static class WMISoftwareControlItems
    {
        public static byte BRIGHTNESS = 0;
        public static byte BEHAVIOR = 1;
        public static byte FREQUENCY = 2;
        public static byte COLOR_RED = 3;
        public static byte GREEN = 4;
        public static byte BLUE = 5;
    }
}
