/*
 * A WCF service contract for reading, updating and removing per-LED settings, disabling every LED,
 * and sending raw byte-array calls by function name.
 */
using System;
using System.ServiceModel;
using System.Windows.Media;
using Infrastructure.Models;

namespace Infrastructure.Service
{
    [ServiceContract]
    public interface ILEDColorService
    {
        /// <summary>
        /// The return type is nullable, so a caller may get back no Color at all.
        /// </summary>
        [OperationContract]
        Nullable<Color> UpdateSetting(LEDSetting setting);

        [OperationContract]
        LEDSetting GetSetting(WMI_LED_TYPE led);

        [OperationContract]
        void RemoveSetting(WMI_LED_TYPE led, WMI_LED_INDICATOR_OPTION indicator);

        [OperationContract]
        void RemoveAllSettings();
        
        [OperationContract]
        void DisableAll();

        [OperationContract]
        Byte[] WMICall(string FunctionName, Byte[] Parameters);
    }
}
