/*
 * Starts the program by wiring a Unity container with one event aggregator, logger and region
 * manager, then subscribing to the service-status and WMI-presence events. It then initializes
 * four modules in turn, asks the WMI wrapper for the service state, and only then resolves and
 * shows the shell. Both event handlers run on the UI thread, and the service handler keeps at most
 * one warning window open.
 */
using System.Windows;
using Infrastructure;
using Infrastructure.Events;
using Infrastructure.Extensions;
using Infrastructure.Style;
using LEDControl;
using LEDProfiles;
using Prism.Events;
using Prism.Logging;
using Prism.Regions;
using Unity;
using WMISettings;
using WMISettings.Interfaces;

namespace LEDManager
{
    /// <summary>
    /// The main program: builds the container and the modules, then shows the shell.
    /// </summary>
    public partial class App : Application
    {
        private NotificationView _serviceNotification;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            IUnityContainer container = new UnityContainer();
            IEventAggregator events = new EventAggregator();
            container.RegisterInstance<IEventAggregator>(events);
            container.RegisterInstance<ILoggerFacade>(new CustomLogger());
            container.RegisterInstance<IRegionManager>(new RegionManager(container));

            // Both are published while the first objects that use the wrapper are built, the
            // service status also from a background thread, so the windows wait for the dispatcher.
            events.GetEvent<ServiceStatusEvent>().Subscribe(running => Dispatcher.BeginInvoke(new System.Action(() => ShowServiceStatus(running))));
            events.GetEvent<WMIPresentEvent>().Subscribe(present => Dispatcher.BeginInvoke(new System.Action(() => ShowWMIPresent(present))));

            // The shell is resolved only after all four modules have initialized, so anything they
            // register with the container or region manager is in place when its regions are
            // filled.
            container.Resolve<InfrastructureModule>().Initialize();
            container.Resolve<WMISettingsModule>().Initialize();
            container.Resolve<LEDControlModule>().Initialize();
            container.Resolve<LEDProfilesModule>().Initialize();

            container.Resolve<IWMIWrapper>().ServiceAvailable();

            MainWindow = container.Resolve<Shell>();
            MainWindow.Show();
        }

        private void ShowServiceStatus(bool running)
        {
            // A running report closes any open warning, and a "not running" report opens one only
            // when none is open, so repeated reports do not stack windows.
            if (running)
            {
                _serviceNotification?.Close();
                _serviceNotification = null;
            }
            else if (_serviceNotification == null)
            {
                _serviceNotification = new NotificationView("The LED colour service is not running.");
                _serviceNotification.Show();
            }
        }

        private void ShowWMIPresent(bool present)
        {
            if (!present)
                new MessageBox_OK("Error", "The lights' firmware interface (WMI) was not found.").ShowDialog();
        }
    }
}
