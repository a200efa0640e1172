/*
 * Hands the colour service to the Windows service controller.
 */
using System.ServiceProcess;

namespace LEDColorService
{
    public static class Program
    {
        public static void Main()
        {
            ServiceBase.Run(new ColorWindowsService());
        }
    }
}
