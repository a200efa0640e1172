using Infrastructure.Service;
using Unity;
using Unity.Lifetime;
using Prism.Modularity;
using Prism.Regions;
using WMISettings.Interfaces;
using WMISettings.Models.Indicators;
using WMISettings.Models.Service;

namespace WMISettings
{
    public class WMISettingsModule : IModule
    {
        IUnityContainer _container;
        IRegionManager _regionManager;

        public WMISettingsModule(IUnityContainer container, IRegionManager regionManager)
        {
            _container = container;
            _regionManager = regionManager;            
        }

        #region IModule Members

        public void Initialize()
        {
            _container?.RegisterType<ICPUUsage, CPUUsage>();
            _container?.RegisterType<IDisable, Disable>();
            _container?.RegisterType<IEthernetActivity, EthernetActivity>();
            _container?.RegisterType<IHDDActivity, HDDActivity>();
            _container?.RegisterType<IPowerLimit, PowerLimit>();
            _container?.RegisterType<IPowerState, PowerState>();
            _container?.RegisterType<IWiFiActivity, WiFiActivity>();
            _container?.RegisterType<IUnknownSoftware, UnknownSoftware>();

#if TEST_SETTINGS
            _container?.RegisterType<Interfaces.IWMIWrapper, Models.TestWMIWrapper>(new ContainerControlledLifetimeManager());
#else
            _container?.RegisterType<Interfaces.IWMIWrapper, Models.WMIWrapper>(new ContainerControlledLifetimeManager());
#endif
            _container?.RegisterType<IWMIServiceClient, WMIServiceClient>(new ContainerControlledLifetimeManager());
        }

        #endregion
    }
}
