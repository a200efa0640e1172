/*
 * Fixed names for the main application, its executable and process, the display name, the service
 * name, and the tray app's name and executable.
 */
namespace Infrastructure.Models
{
    public static class Constants
    {
        public static string MAIN_APP_NAME = "LED Manager for Intel NUC";
        public static string MAIN_APP_EXE = "LEDManagerForIntelNUC.exe";
        public static string MAIN_APP_PROCESS_NAME = "LEDManagerForIntelNUC";

        public static string APP_DISPLAY_NAME = "LED Manager for Intel® NUC";
        public static string SERVICE_NAME = "LED Manager for Intel(R) NUC Service";
        public static string TRAY_APP_NAME = "LED Tray App";
        public static string TRAY_APP_EXE = "LEDManagerTrayApp.Exe";
    }
}
