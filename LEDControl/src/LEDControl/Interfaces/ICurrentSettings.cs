using Infrastructure.Interfaces;
using Infrastructure.Models;
using LEDControl.Interfaces;
using System.Collections.Generic;

namespace LEDControl.Interfaces
{
    /// <summary>
    /// UpdateSetting changes only the in-memory list. UpdateAllSettings first clears the
    /// software-control settings through the wrapper.
    /// </summary>
    public interface ICurrentSettings
    {
        List<ISetting> CurrentSettings { get; }

        void DisableAll();
        void UpdateBIOSDefaults();
        ISetting GetLEDSetting(WMI_LED_TYPE LED);
        void UpdateSetting(ISetting Setting);
        void UpdateAllSettings(List<ISetting> Settings);
        IIndicators GetLEDIndicators(WMI_LED_TYPE LED);
    }
}
