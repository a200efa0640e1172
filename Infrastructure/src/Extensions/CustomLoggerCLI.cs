/*
 * Console logger that prints only the message text, ignoring the category. It drops Low-priority
 * entries and swallows any failure from the console write.
 */
using System;
using Prism.Logging;

namespace Infrastructure.Extensions
{
    public class CustomLoggerCLI : ILoggerFacade
    {
        public CustomLoggerCLI()
        {

        }

        public void Log(string message, Category category, Priority priority)
        {
            if (priority != Priority.Low)
            {
                try
                {
                    Console.WriteLine(message);
                }
                catch
                {

                }
            }
        }
    }
}
