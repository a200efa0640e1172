/*
 * Builds a fresh Unity container with an event aggregator and a console logger, initializes the
 * WMI settings, LED control and profiles modules without a region manager, then runs one action:
 * /disable turns every light off through ICurrentSettings, and /profile applies the named profile
 * through IProfilesManager. Any other argument list prints the usage text and returns 1; success
 * returns 0.
 */
using System;
using System.Linq;
using Infrastructure.Extensions;
using LEDControl;
using LEDControl.Interfaces;
using LEDProfiles;
using LEDProfiles.Interfaces;
using Prism.Events;
using Prism.Logging;
using Unity;
using WMISettings;

namespace LEDManagerCLI
{
    /// <summary>
    /// Command-line program the tray runs: /disable, or /profile NAME (the name may arrive as
    /// several words).
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            IUnityContainer container = new UnityContainer();
            ILoggerFacade logger = new CustomLoggerCLI();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance<ILoggerFacade>(logger);

            // No views here, so the modules get no region manager.
            new WMISettingsModule(container, null).Initialize();
            new LEDControlModule(null, container, logger).Initialize();
            // This registers IProfilesManager, which the /profile branch resolves below.
            new LEDProfilesModule(null, container, logger).Initialize();

            // Extra arguments after /disable fall through to the usage message, as does /profile
            // with no name.
            if (args.Length == 1 && args[0] == "/disable")
            {
                container.Resolve<ICurrentSettings>().DisableAll();
            }
            else if (args.Length > 1 && args[0] == "/profile")
            {
                // Words after /profile are joined by single spaces, so /profile Gaming night
                // applies "Gaming night".
                container.Resolve<IProfilesManager>().ApplyProfileSettings(string.Join(" ", args.Skip(1)));
            }
            else
            {
                Console.WriteLine("Usage: LEDManagerCLI /disable | /profile NAME");
                return 1;
            }

            return 0;
        }
    }
}
