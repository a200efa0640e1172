/*
 * Connects the UI to a Windows service through a WCF named-pipe channel with the ILEDColorService
 * contract, and reports whether the service is available by publishing ServiceStatusEvent with
 * true or false. The constructor builds the endpoint and tries to create the proxy at once. Fault
 * handlers on the channel and on the factory abort the broken object and call CreateProxy again,
 * so _proxy and _factory are replaced in place. Each service method forwards to the proxy, logs
 * any exception and returns null or nothing. GetWindowsServiceStatus finds the service and starts
 * it if it is not running.
 */
using Infrastructure;
using Infrastructure.Events;
using Infrastructure.Models;
using Infrastructure.Models.Service;
using Infrastructure.Service;
using Unity;
using Prism.Events;
using Prism.Logging;
using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceProcess;
using System.Threading.Tasks;
using System.Windows.Media;

namespace WMISettings.Models.Service
{
    public class WMIServiceClient : IWMIServiceClient
    {
        private ILoggerFacade _logger = null;
        private IUnityContainer _container = null;
        private IEventAggregator _events = null;
        private EndpointAddress _endpoint = null;
        /// <summary>
        /// Replaced on every reconnect and set to null by CloseConnection; each service call reads
        /// whatever proxy is current.
        /// </summary>
        private ILEDColorService _proxy = null;
        /// <summary>
        /// Kept across proxy reconnects; it is rebuilt only when it is null, that is, on first use,
        /// after FactoryFaulted or after CloseConnection.
        /// </summary>
        private IChannelFactory<ILEDColorService> _factory = null;

        /// <summary>
        /// If the service is not installed, CreateProxy publishes false and _proxy stays null, so
        /// later service calls fall into their catch blocks and return null.
        /// </summary>
        public WMIServiceClient(IUnityContainer container, ILoggerFacade logger, IEventAggregator events)
        {
            _logger = logger;
            _container = container;
            _events = events;
            _endpoint = new EndpointAddress(ServiceConstants.GetEndpoint_Color());
            CreateProxy();
        }

        private void CreateProxy()
        {
            // The check only needs the service to be installed; a stopped service passes it and a
            // proxy is still created.
            if (GetService() == null)
            {
                _events.GetEvent<ServiceStatusEvent>().Publish(false);
                _logger.Log("Windows Service not found.", Category.Warn, Priority.High);
                return;
            }

            // Only one Faulted subscription is added per factory, because a new factory is created
            // only when _factory is null.
            if (_factory == null)
            {
                // Create the network channel factory and listen for the Faulted event in case it happens.
                _factory = new ChannelFactory<ILEDColorService>(new NetNamedPipeBinding(), _endpoint);
                _factory.Faulted += FactoryFaulted;
            }

            try
            {
                // Create the proxy.
                _proxy = _factory.CreateChannel(_endpoint);
                ((ICommunicationObject)_proxy).Faulted += ProxyFaulted;
                // Creating a WCF channel does not contact the service, so true here means a proxy
                // exists, not that a call has succeeded.
                _events.GetEvent<ServiceStatusEvent>().Publish(true);
            }
            catch (Exception e)
            {
                _events.GetEvent<ServiceStatusEvent>().Publish(false);
                _logger.Log(e.ToString(), Category.Exception, Priority.High);
            }
        }

        /// <summary>
        /// Close is tried first so the channel can shut down cleanly, with Abort as the fallback;
        /// both fields are then nulled whatever the outcome.
        /// </summary>
        public void CloseConnection()
        {
            // Close the proxy and factory.
            if (_proxy != null)
            {
                try
                {
                    ((IClientChannel)_proxy).Close();
                }
                catch (Exception ex)
                {
                    _logger.Log(ex.ToString(), Category.Exception, Priority.High);

                    if (_proxy != null)
                    {
                        ((IClientChannel)_proxy).Abort();
                    }
                }
            }

            if (_factory != null)
            {
                try
                {
                    _factory.Close();
                }
                catch (Exception ex)
                {
                    _logger.Log(ex.ToString(), Category.Exception, Priority.High);

                    if (_factory != null)
                    {
                        _factory.Abort();
                    }
                }
            }

            _proxy = null;
            _factory = null;
        }

        /// <summary>
        /// A faulted WCF channel cannot be reused, so it is aborted and a new proxy is created from
        /// the existing factory; CreateProxy publishes true again if that works.
        /// </summary>
        private void ProxyFaulted(object sender, EventArgs e)
        {
            _events.GetEvent<ServiceStatusEvent>().Publish(false);

            try
            {
                ((IClientChannel)_proxy).Abort();
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }

            CreateProxy();
        }

        /// <summary>
        /// Discards the factory as well as the proxy, and setting _factory to null makes
        /// CreateProxy build a new one with its own Faulted handler.
        /// </summary>
        private void FactoryFaulted(object sender, EventArgs e)
        {
            _events.GetEvent<ServiceStatusEvent>().Publish(false);

            try
            {
                ((IClientChannel)_proxy).Abort();
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }

            try
            {
                _factory.Abort();
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }

            _factory = null;

            // Reconnect.
            CreateProxy();
        }

        /// <summary>
        /// Returns null if the service is not installed. The status is read right after any Start,
        /// so a service that was just started may report StartPending.
        /// </summary>
        public ServiceControllerStatus? GetWindowsServiceStatus()
        {
            ServiceController controller = GetService();
            if (controller == null)
            {
                _logger.Log("Windows Service not found: " + Constants.SERVICE_NAME + ".", Category.Warn, Priority.High);
                return null;
            }

            if (controller.Status != ServiceControllerStatus.Running && controller.Status != ServiceControllerStatus.StartPending)
            {
                _events.GetEvent<ServiceStatusEvent>().Publish(false);
                try
                {
                    controller.Start();
                }
                catch (Exception ex)
                {
                    _logger.Log("Error starting Windows service: " + ex.ToString(), Category.Exception, Priority.High);
                }
            }

            // Runs whenever the service is found, including when it is already running, and
            // publishes true once it reports Running.
            Task.Run(() =>
            {
                // WaitForStatus with no timeout blocks this background task until the service
                // reaches Running.
                controller.WaitForStatus(ServiceControllerStatus.Running);
                _events.GetEvent<ServiceStatusEvent>().Publish(true);
            });

            return controller.Status;
        }

        private ServiceController GetService()
        {
            // Matches the exact service name with ordinal string equality, returning null when no
            // installed service has it.
            return ServiceController.GetServices().FirstOrDefault(s => s.ServiceName == ServiceConstants.WindowsServiceName);
        }

        /// <summary>
        /// Returns null when the call fails, so callers cannot tell a failed call from a null
        /// reply.
        /// </summary>
        public Color? UpdateSetting(LEDSetting setting)
        {
            try
            {
                return _proxy.UpdateSetting(setting);
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
                return null;
            }
        }

        /// <summary>
        /// Errors are logged and swallowed, so the caller gets no sign that the removal failed.
        /// </summary>
        public void RemoveSetting(WMI_LED_TYPE led, WMI_LED_INDICATOR_OPTION indicator)
        {
            try
            {
                _proxy.RemoveSetting(led, indicator);
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }

        /// <summary>
        /// Errors are logged and swallowed, as in RemoveSetting.
        /// </summary>
        public void RemoveAllSettings()
        {
            try
            {
                _proxy.RemoveAllSettings();
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }

        /// <summary>
        /// Returns null when the call fails.
        /// </summary>
        public LEDSetting GetSetting(WMI_LED_TYPE led)
        {
            try
            {
                return _proxy.GetSetting(led);
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
                return null;
            }
        }

        /// <summary>
        /// The function name and the bytes pass to the service unchanged; null is returned when the
        /// call fails.
        /// </summary>
        public byte[] WMICall(string FunctionName, byte[] Parameters)
        {
            try
            {
                return _proxy.WMICall(FunctionName, Parameters);
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
                return null;
            }
        }
    }
}
