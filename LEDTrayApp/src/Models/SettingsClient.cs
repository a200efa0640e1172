/*
 * Keeps a named-pipe client connection to the color service at a fixed endpoint and keeps it
 * usable after faults. The constructor builds the factory and a proxy at once; a faulted proxy is
 * aborted and replaced from the same factory, while a faulted factory is aborted, cleared and
 * rebuilt before a new proxy is made. CloseConnection closes both and nulls them. Errors are
 * logged through the given logger rather than thrown.
 */
using Infrastructure.Models.Service;
using Infrastructure.Service;
using Prism.Logging;
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace LEDTrayApp.Models
{
    public class SettingsClient
    {
        private ILoggerFacade _logger;
        private EndpointAddress _endpoint;
        private IChannelFactory<ILEDColorService> _factory;
        private ILEDColorService _proxy;

        /// <summary>
        /// The endpoint is set once here and reused for every factory and proxy made later.
        /// </summary>
        public SettingsClient(ILoggerFacade logger)
        {
            _logger = logger;
            _endpoint = new EndpointAddress(ServiceConstants.GetEndpoint_Color());
            CreateProxy();
        }

        private void CreateProxy()
        {
            // The factory is built once and reused for later proxies; CloseConnection and
            // FactoryFaulted set it back to null so the next CreateProxy makes a new one.
            if (_factory == null)
            {
                _factory = new ChannelFactory<ILEDColorService>(new NetNamedPipeBinding(), _endpoint);
                _factory.Faulted += FactoryFaulted;
            }
            try
            {
                // If the channel cannot be made, the error is logged and _proxy keeps its earlier
                // value, which is null on the first call.
                _proxy = _factory.CreateChannel(_endpoint);
                ((ICommunicationObject)_proxy).Faulted += ProxyFaulted;
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }

        /// <summary>
        /// Close is tried first for a graceful shutdown; if it throws, Abort tears the object down
        /// at once. Both fields end up null either way.
        /// </summary>
        public void CloseConnection()
        {
            if(_proxy != null)
            {
                try
                {
                    ((IClientChannel)_proxy).Close();
                }
                catch (Exception ex)
                {
                    _logger.Log(ex.ToString(), Category.Exception, Priority.High);

                    if(_proxy != null)
                        ((IClientChannel)_proxy).Abort();
                }
            }

            if(_factory != null)
            {
                try
                {
                    ((ICommunicationObject)_factory).Close();
                }
                catch (Exception ex)
                {
                    _logger.Log(ex.ToString(), Category.Exception, Priority.High);

                    if(_factory != null)
                        _factory.Abort();
                }
            }

            _proxy = null;
            _factory = null;
        }

        /// <summary>
        /// A faulted channel can no longer carry calls, so it is aborted and a new one is made from
        /// the existing factory.
        /// </summary>
        private void ProxyFaulted(object sender, EventArgs e)
        {
            try
            {
                ((IClientChannel)_proxy).Abort();
            }
            catch(Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }

            CreateProxy();
        }

        private void FactoryFaulted(object sender, EventArgs e)
        {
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

            // An aborted factory cannot make channels, so it is cleared and CreateProxy builds a
            // new one.
            _factory = null;
            CreateProxy();
        }

        /// <summary>
        /// Any failure of the service call is logged and not rethrown, so callers get no sign that
        /// it failed.
        /// </summary>
        public void DisableAll()
        {
            try
            {
                _proxy.DisableAll();
            }
            catch(Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }
    }
}
