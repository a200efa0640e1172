/*
 * Checks that the command-line logger writes medium-priority messages to standard output and drops
 * low-priority ones, by capturing Console.Out.
 */
using System;
using System.IO;
using Infrastructure.Extensions;
using Prism.Logging;
using Xunit;

namespace LEDManager.Tests
{
    public class CustomLoggerCLITests
    {
        [Fact]
        public void TheConsoleShowsEveryMessageButLowPriorityOnes()
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            // Console.Out is global, so the old writer is put back in finally even if logging
            // throws.
            Console.SetOut(output);
            try
            {
                CustomLoggerCLI logger = new CustomLoggerCLI();
                logger.Log("hidden", Category.Debug, Priority.Low);
                logger.Log("Profile not found: Work", Category.Debug, Priority.Medium);
            }
            finally
            {
                Console.SetOut(console);
            }

            // Only the medium message appears, followed by one line ending, so the logger writes
            // the bare text with no category or priority.
            Assert.Equal("Profile not found: Work" + Environment.NewLine, output.ToString());
        }
    }
}
