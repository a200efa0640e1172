using Infrastructure.Interfaces;
using Infrastructure.Models;
using LEDControl.Interfaces;
using Unity;
using WMISettings.Interfaces;

namespace LEDControl.Models
{
    /// <summary>
    /// Holds one setting object of each indicator kind for a single LED. GetLEDIndicators swaps the
    /// stored setting in for its kind.
    /// </summary>
    public class HadesIndicators : IIndicators
    {
        public ICPUUsage CPUUsage { get; set; }
        public IDisable Disable { get; set; }
        public IEthernetActivity EthernetActivity { get; set; }
        public IHDDActivity HDDActivity { get; set; }
        public IPowerLimit PowerLimit { get; set; }
        public IPowerState PowerState { get; set; }
        public IUnknownSoftware Unknown { get; set; }
        public IWiFiActivity WiFiActivity { get; set; }

        /// <summary>
        /// All eight are resolved here so that no property is null when SetLED runs.
        /// </summary>
        public HadesIndicators(IUnityContainer container)
        {
            CPUUsage = container.Resolve<ICPUUsage>();
            Disable = container.Resolve<IDisable>();
            EthernetActivity = container.Resolve<IEthernetActivity>();
            HDDActivity = container.Resolve<IHDDActivity>();
            PowerLimit = container.Resolve<IPowerLimit>();
            PowerState = container.Resolve<IPowerState>();
            Unknown = container.Resolve<IUnknownSoftware>();
            WiFiActivity = container.Resolve<IWiFiActivity>();
        }        

        /// <summary>
        /// Rebinds every kind to this LED with the standard colour type and false, overwriting any
        /// earlier Initialize call.
        /// </summary>
        public void SetLED(WMI_LED_TYPE LED)
        {
            CPUUsage.Initialize(LED, WMI_LED_COLOR_TYPE.RGB, false);
            Disable.Initialize(LED, WMI_LED_COLOR_TYPE.RGB, false);
            EthernetActivity.Initialize(LED, WMI_LED_COLOR_TYPE.RGB, false);
            HDDActivity.Initialize(LED, WMI_LED_COLOR_TYPE.RGB, false);
            PowerLimit.Initialize(LED, WMI_LED_COLOR_TYPE.RGB, false);
            PowerState.Initialize(LED, WMI_LED_COLOR_TYPE.RGB, false);
            Unknown.Initialize(LED, WMI_LED_COLOR_TYPE.RGB, false);
            WiFiActivity.Initialize(LED, WMI_LED_COLOR_TYPE.RGB, false);
        }
    }
}
