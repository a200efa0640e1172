/*
 * Declares the calls that setting models use to read and write LED indicator options and their
 * numbered control items. It also covers reading a color from three item indexes and managing
 * software-control LEDSetting entries. Nullable returns let a read come back with no value.
 */
using Infrastructure.Interfaces;
using Infrastructure.Models;
using Infrastructure.Service;
using System.Collections.Generic;
using System.Windows.Media;

namespace WMISettings.Interfaces
{
    public interface IWMIWrapper
    {
        List<ISetting> GetCurrentSettings();

        List<WMI_LED_TYPE> GetLEDTypes();
        WMI_LED_INDICATOR_OPTION? GetIndicatorOption(WMI_LED_TYPE Led);
        bool SetIndicatorOption(WMI_LED_TYPE Led, WMI_LED_INDICATOR_OPTION Indicator);
        bool SetIndicatorControlOption(WMI_LED_TYPE LED, WMI_LED_INDICATOR_OPTION Indicator, byte Index, byte Value);

        void SaveBIOSDefaults();

        byte? GetIndicatorControlItem(WMI_LED_TYPE LED, WMI_LED_INDICATOR_OPTION Indicator, byte Index);

        /// <summary>
        /// Red, green and blue indexes are passed separately because each indicator's table puts
        /// them at different positions. For example, Ethernet uses 2, 3 and 4, and Wi-Fi uses 1, 2
        /// and 3.
        /// </summary>
        Color? GetColor(WMI_LED_TYPE Led, WMI_LED_INDICATOR_OPTION Indicator, byte RedIndex, byte GreenIndex, byte BlueIndex);

        Color? UpdateSoftwareControlSetting(LEDSetting Setting);
        void RemoveSoftwareControlSetting(WMI_LED_TYPE LED, WMI_LED_INDICATOR_OPTION Indicator);
        void RemoveAllSoftwareControlSettings();
        LEDSetting GetSoftwareControlSetting(WMI_LED_TYPE Led);

        bool ServiceAvailable();
    }
}
