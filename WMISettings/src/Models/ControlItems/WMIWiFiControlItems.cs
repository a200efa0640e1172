/*
 * Wi-Fi indicator control-item indexes 0 to 4, laid out the same as the HDD table.
 */
namespace WMISettings.Models.ControlItems
{
    public static class WMIWiFiControlItems
    {
        public static byte BRIGHTNESS = 0;
        public static byte COLOR_RED = 1;
        public static byte GREEN = 2;
        public static byte BLUE = 3;
        public static byte BEHAVIOR = 4;
    }
}
