/*
 * Lays out power-state control items as four blocks of six consecutive indexes, one block per
 * state. Each block runs in the order brightness, behavior, frequency, red, green, blue.
 */
namespace WMISettings.Models.ControlItems
{
    public static class WMIPowerStateControlItems
    {
        public static byte S0_BRIGHTNESS = 0;
        public static byte S0_BEHAVIOR = 1;
        public static byte S0_FREQUENCY = 2;
        public static byte S0_COLOR_RED = 3;
        public static byte S0_GREEN = 4;
        public static byte S0_BLUE = 5;

        /// <summary>
        /// Each block starts at 6 times its position. S3 is the second block, so its items run 6 to
        /// 11 and its blue is 6 + 5 = 11.
        /// </summary>
        public static byte S3_BRIGHTNESS = 6;
        public static byte S3_BEHAVIOR = 7;
        public static byte S3_FREQUENCY = 8;
        public static byte S3_COLOR_RED = 9;
        public static byte S3_GREEN = 10;
        public static byte S3_BLUE = 11;

        public static byte READY_MODE_BRIGHTNESS = 12;
        public static byte READY_MODE_BEHAVIOR = 13;
        public static byte READY_MODE_FREQUENCY = 14;
        public static byte READY_MODE_COLOR_RED = 15;
        public static byte READY_MODE_GREEN = 16;
        public static byte READY_MODE_BLUE = 17;

        /// <summary>
        /// S5 is the fourth block, 18 to 23; 23 is the highest index used by any table here.
        /// </summary>
        public static byte S5_BRIGHTNESS = 18;
        public static byte S5_BEHAVIOR = 19;
        public static byte S5_FREQUENCY = 20;
        public static byte S5_COLOR_RED = 21;
        public static byte S5_GREEN = 22;
        public static byte S5_BLUE = 23;
    }
}
