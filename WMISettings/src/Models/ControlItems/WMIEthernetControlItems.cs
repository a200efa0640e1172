/*
 * Maps Ethernet indicator settings to control-item indexes 0 to 5, with red, green and blue at 2
 * through 4.
 */
namespace WMISettings.Models.ControlItems
{
    public static class WMIEthernetControlItems
    {
        public static byte TYPE = 0;
        public static byte BRIGHTNESS = 1;
        public static byte COLOR_RED = 2;
        public static byte GREEN = 3;
        public static byte BLUE = 4;
        public static byte BEHAVIOR = 5;
    }
}
