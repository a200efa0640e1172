using Infrastructure.Models;
using WMISettings.Interfaces;

namespace LEDControl.Interfaces
{
    /// <summary>
    /// The disable and unknown-software options are not exposed here. HadesSettingOptions keeps
    /// them private.
    /// </summary>
    public interface ISettingOptions
    {
        WMI_LED_INDICATOR_OPTION SelectedIndicator { get; set; }
        POWER_STATE SelectedPowerState { get; set; }

        IPowerState PowerState { get; set; }
        IHDDActivity HDDActivity { get; set; }
        IWiFiActivity WiFiActivity { get; set; }
        IEthernetActivity EthernetActivity { get; set; }
        IPowerLimit PowerLimit { get; set; }
        ICPUUsage CPUUsage { get; set; }
    }
}
