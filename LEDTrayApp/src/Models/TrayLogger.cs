/*
 * Appends one timestamped line per message, with category and priority, to the tray app's log
 * file, creating the folder if needed.
 */
using Infrastructure.Models;
using Prism.Logging;
using System;
using System.IO;
using System.Collections.Generic;

namespace LEDTrayApp.Models
{
    public class TrayLogger : ILoggerFacade
    {
        private string _folder;
        private string _file;

        public TrayLogger()
        {
            _folder = AppPathData.GetAppFolder();
            _file = Path.Combine(_folder, AppPathData.TrayAppLogFileName);
        }

        public void Log(string message, Category category, Priority priority)
        {
            string date = DateTime.Now.ToString();
            string msg = $"[{date}][{category.ToString()}][{priority.ToString()}] {message}" + "\n";

            if (!Directory.Exists(_folder))
                Directory.CreateDirectory(_folder);

            try
            {
                // Write errors are swallowed so logging never throws into the caller; the added
                // "\n" plus the line break AppendAllLines writes leaves a blank line after each
                // entry.
                File.AppendAllLines(_file, new List<string>() {msg });
            }
            catch 
            {
            }

        }
    }
}
