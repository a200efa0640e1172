/*
 * Declares a client that reports a Windows service status and stores, fetches and removes
 * LEDSetting entries. It also passes raw byte-array calls by function name.
 */
using Infrastructure.Models;
using Infrastructure.Service;
using System.ServiceProcess;
using System.Windows.Media;

namespace WMISettings.Models.Service
{
    public interface IWMIServiceClient
    {
        ServiceControllerStatus? GetWindowsServiceStatus();

        void CloseConnection();
        Color? UpdateSetting(LEDSetting setting);

        void RemoveSetting(WMI_LED_TYPE led, WMI_LED_INDICATOR_OPTION indicator);
        void RemoveAllSettings();
        LEDSetting GetSetting(WMI_LED_TYPE led);

        byte[] WMICall(string FunctionName, byte[] Parameters);
    }
}
