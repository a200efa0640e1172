/*
 * Supplies the storage locations used by the app. These are a per-user local folder and a
 * machine-wide common folder, built from system known folders on each call. It also fixes the
 * names of the log files, the profiles folder and the CPU software-control settings file.
 */
using System;
using System.IO;

namespace Infrastructure.Models
{
    public static class AppPathData
    {
        public static string GetAppFolder()
        {
            string AppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            return Path.Combine(AppData, "LED Manager for Intel NUC");
        }

        public static string GetCommonAppFolder()
        {
            string AppData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            return Path.Combine(AppData, @"Intel Corporation\LED Manager for Intel(R) NUC");
        }

        /// <summary>
        /// These names are public, writable statics, so any assignment changes every path built
        /// from them afterwards.
        /// </summary>
        public static string LogFileName = "Log.txt";
        public static string TrayAppLogFileName = "TrayLog.txt";

        public static string ProfilesFolderName = "Profiles";

        public static string SoftwareControlSettingsFileName_CPU = "SoftwareControlSettings_CPU.xml";
    
    }
}
