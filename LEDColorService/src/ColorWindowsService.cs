/*
 * On start, builds one ColorService, serves that same instance on a named-pipe WCF endpoint and
 * then starts its load timer; on stop, halts the timer before closing the host.
 */
using System;
using System.ServiceModel;
using System.ServiceProcess;
using Infrastructure.Extensions;
using Infrastructure.Models.Service;
using Infrastructure.Service;

namespace LEDColorService
{
    /// <summary>
    /// The Windows service: serves ILEDColorService on the named pipe and drives the software
    /// indicators' colours.
    /// </summary>
    public class ColorWindowsService : ServiceBase
    {
        private ColorService _service;
        private ServiceHost _host;

        public ColorWindowsService()
        {
            ServiceName = ServiceConstants.WindowsServiceName;
        }

        protected override void OnStart(string[] args)
        {
            _service = new ColorService(new CustomLogger());
            // Passing an instance rather than a type makes WCF use this one object, which requires
            // the service's single-instance behaviour.
            _host = new ServiceHost(_service, new Uri(ServiceConstants.Uri_Color));
            _host.AddServiceEndpoint(typeof(ILEDColorService), new NetNamedPipeBinding(), ServiceConstants.WCFServiceName_Color);
            _host.Open();
            _service.Start();
        }

        protected override void OnStop()
        {
            _service.Stop();
            _host.Close();
        }
    }
}
