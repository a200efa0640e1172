/*
 * Prism logger that appends each entry to a text file in the per-user application folder. The
 * constructor fixes the folder and file path once. Each Log call builds a line of the form
 * "[time][category][priority] message", creates the folder if it is missing, and appends the line.
 */
using System;
using System.IO;
using System.Linq;
using Prism.Logging;
using Infrastructure.Models;

namespace Infrastructure.Extensions
{
    public class CustomLogger : ILoggerFacade
    {
        string _folder;
        string _file;

        public CustomLogger()
        {
            _folder = AppPathData.GetAppFolder();
            _file = Path.Combine(_folder, AppPathData.LogFileName);
        }

        public void Log(string message, Category category, Priority priority)
        {
            string date = DateTime.Now.ToString();

            string logmessage = "[" + date + "][" + category.ToString() + "][" + priority.ToString() + "] " 
                + message + "\n";


            if (!Directory.Exists(_folder))
            {
                Directory.CreateDirectory(_folder);
            }

            try
            {
                // AppendAllLines writes a line terminator after the "\n" that the message already
                // ends with, so every entry is followed by an empty line. Any write failure is
                // discarded.
                File.AppendAllLines(_file, new string[] { logmessage });
            }
            catch
            {
                // Squelch any exceptions from logger
            }
            
        }
    
    }
}
