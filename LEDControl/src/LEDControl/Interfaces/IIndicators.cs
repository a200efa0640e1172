using WMISettings.Interfaces;
using Infrastructure.Interfaces;
using Infrastructure.Models;

namespace LEDControl.Interfaces
{
    /// <summary>
    /// One setting object per indicator kind. SetLED rebinds all eight to one LED.
    /// </summary>
    public interface IIndicators
    {        
        ICPUUsage CPUUsage { get; set; }
        IDisable Disable { get; set; }
        IEthernetActivity EthernetActivity { get; set; }
        IHDDActivity HDDActivity { get; set; }
        IPowerLimit PowerLimit { get; set; }
        IPowerState PowerState { get; set; }
        IUnknownSoftware Unknown { get; set; }
        IWiFiActivity WiFiActivity { get; set; }

        void SetLED(WMI_LED_TYPE LED);
    }
}
