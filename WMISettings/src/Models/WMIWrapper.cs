/*
 * Exposes the firmware LED settings to the rest of the application. It lists the LEDs the firmware
 * reports, reads each one's indicator option and colour type, and resolves a matching setting
 * object from the container. Every firmware request goes through WMIFunctions with the private
 * WMICall as its delegate, which forwards to the service client resolved in the constructor, so
 * firmware and stored-setting access share that one client. Indicator options pass through
 * GetWMIIndicatorOption before any firmware call. Software-driven modes are told apart by the
 * setting the service has stored for the LED.
 */
using Infrastructure.Events;
using Infrastructure.Interfaces;
using Infrastructure.Models;
using Infrastructure.Service;
using Unity;
using Prism.Events;
using Prism.Logging;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceProcess;
using System.Windows.Media;
using WMISettings.Interfaces;
using WMISettings.Models.Indicators;
using WMISettings.Models.Service;

namespace WMISettings.Models
{
    public class WMIWrapper : IWMIWrapper
    {
        private IEventAggregator _events;
        private ILoggerFacade _logger;
        private IUnityContainer _container;
        private IWMIServiceClient _wmiService;

        public WMIWrapper(IEventAggregator events, ILoggerFacade logger, IUnityContainer container)
        {
            _events = events;
            _logger = logger;
            _container = container;

            try
            {
                // If resolving the client fails, the error is only logged and _wmiService stays
                // null. Every later call that uses it then gives the client's failure value.
                _wmiService = _container.Resolve<IWMIServiceClient>();                                               
            }
            catch (Exception e)
            {
                _logger.Log(e.ToString(), Category.Exception, Priority.High);
            }
        }

        public List<ISetting> GetCurrentSettings()
        {
            List<ISetting> retVal = new List<ISetting>();
            List<WMI_LED_TYPE> LEDTypes = GetLEDTypes();
            if (LEDTypes != null)
            {
                // An empty LED list is published as WMI being absent and yields no settings. A
                // missing client or a failed query also produces an empty list.
                if (LEDTypes.Count == 0)
                {
                    _events.GetEvent<WMIPresentEvent>().Publish(false);
                    return retVal;
                }
                _events.GetEvent<WMIPresentEvent>().Publish(true);
                // An LED is left out of the result when its indicator query fails or its option
                // has no case below, because setting then stays null.
                foreach (WMI_LED_TYPE led in LEDTypes)
                {
                    ISetting setting = null;
                    WMI_LED_COLOR_TYPE colorType = WMI_LED_COLOR_TYPE.ERROR;
                    // A failed colour query leaves the colour type as ERROR and does not skip the
                    // LED.
                    byte? value = WMIFunctions.QueryLEDColorType(led, WMICall);
                    if (value != null)
                    {
                        colorType = (WMI_LED_COLOR_TYPE)value;
                    }
                    var indicator = GetIndicatorOption(led);

                    if (indicator != null && indicator.HasValue)
                    {
                        switch ((WMI_LED_INDICATOR_OPTION)indicator)
                        {
                            case WMI_LED_INDICATOR_OPTION.DISABLE:
                                setting = _container?.Resolve<IDisable>();
                                break;
                            case WMI_LED_INDICATOR_OPTION.ETHERNET_INDICATOR:
                                setting = _container?.Resolve<IEthernetActivity>();
                                break;
                            case WMI_LED_INDICATOR_OPTION.HDD_ACTIVITY_INDICATOR:
                                setting = _container?.Resolve<IHDDActivity>();
                                break;
                            case WMI_LED_INDICATOR_OPTION.POWER_LIMIT_INDICATOR:
                                setting = _container?.Resolve<IPowerLimit>();
                                break;
                            case WMI_LED_INDICATOR_OPTION.POWER_STATE_INDICATOR:
                                setting = _container?.Resolve<IPowerState>();
                                break;
                            // SOFTWARE_INDICATOR is a single firmware state shared by every
                            // software-driven mode. The concrete mode is looked up in the
                            // service's stored setting for this LED.
                            case WMI_LED_INDICATOR_OPTION.SOFTWARE_INDICATOR:
                                // A CPU mode stored for the LED gives the CPU-usage setting, while
                                // any other stored mode, or none, falls to the unknown-software
                                // setting.
                                var softwareIndicator = DetermineSoftwareControlType(led);
                                switch (softwareIndicator)
                                {
                                    case WMI_LED_INDICATOR_OPTION.SOFTWARE_INDICATOR_CPU:
                                        setting = _container?.Resolve<ICPUUsage>();
                                        break;
                                    default:
                                        setting = _container?.Resolve<IUnknownSoftware>();
                                        break;
                                }
                               
                                break;
                            case WMI_LED_INDICATOR_OPTION.WIFI_INDICATOR:
                                setting = _container?.Resolve<IWiFiActivity>();
                                break;
                            default:
                                break;
                        }
                    }

                    if (setting != null)
                    {
                        // Each setting receives its LED and colour type here, and the third
                        // argument is always true on this path.
                        setting.Initialize(led, colorType, true);
                        retVal.Add(setting);
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// With no stored setting, or no client, the LED is reported through
        /// UnknownSoftwareControlFound and plain SOFTWARE_INDICATOR is returned. The caller's inner
        /// switch sends that value to the default branch.
        /// </summary>
        private WMI_LED_INDICATOR_OPTION DetermineSoftwareControlType(WMI_LED_TYPE led)
        {
            var setting = _wmiService?.GetSetting(led);
            if (setting == null)
            {
                _events.GetEvent<UnknownSoftwareControlFound>().Publish(led);
                return WMI_LED_INDICATOR_OPTION.SOFTWARE_INDICATOR;
            }
            else
                return setting.Indicator;
            
        }

        public void SaveBIOSDefaults()
        {
            // The reply byte from the firmware is discarded, so a failed save is not reported to
            // the caller.
            WMIFunctions.SaveBIOSDefaults(WMICall);
        }

        /// <summary>
        /// These members forward to the service client's stored settings and give null, or do
        /// nothing, when the client is missing.
        /// </summary>
        public Color? UpdateSoftwareControlSetting(LEDSetting setting)
        {
            return _wmiService?.UpdateSetting(setting);
        }

        public LEDSetting GetSoftwareControlSetting(WMI_LED_TYPE Led)
        {
            return _wmiService?.GetSetting(Led);
        }

        public void RemoveSoftwareControlSetting(WMI_LED_TYPE LED, WMI_LED_INDICATOR_OPTION Indicator)
        {
            _wmiService?.RemoveSetting(LED, Indicator);
        }

        public void RemoveAllSoftwareControlSettings()
        {
            _wmiService?.RemoveAllSettings();
        }

        public List<WMI_LED_TYPE> GetLEDTypes()
        {
            List<WMI_LED_TYPE> retVal = new List<WMI_LED_TYPE>();

            // The three support bytes become 24 bits, with bit 0 of the first byte as index 0, and
            // each set bit's index is cast to an LED type. For example, support bytes {0x05, 0x00,
            // 0x01} set bits 0, 2 and 16, giving LED types 0, 2 and 16. An empty reply gives an
            // empty list.
            BitArray supportedLEDArray = new BitArray(WMIFunctions.GetLEDTypes(WMICall));
            for (int i = 0; i < supportedLEDArray.Count; i++)
            {
                if (supportedLEDArray.Get(i) == true)
                {
                    retVal.Add((WMI_LED_TYPE)i);
                }
            }
            return retVal;
        }

        public WMI_LED_INDICATOR_OPTION? GetIndicatorOption(WMI_LED_TYPE Led)
        {
            return WMIFunctions.GetIndicatorOption(Led, WMICall);
        }

        /// <summary>
        /// CPU usage exists only in this application. The firmware knows it as SOFTWARE_INDICATOR, so it
        /// must be translated before any firmware call.
        /// </summary>
        public WMI_LED_INDICATOR_OPTION GetWMIIndicatorOption(WMI_LED_INDICATOR_OPTION option)
        {
            if (option == WMI_LED_INDICATOR_OPTION.SOFTWARE_INDICATOR_CPU)
                return WMI_LED_INDICATOR_OPTION.SOFTWARE_INDICATOR;
            else
                return option;
        }

        public byte? GetIndicatorControlItem(WMI_LED_TYPE Led, WMI_LED_INDICATOR_OPTION Indicator, byte Index)
        {
            // The option is translated first, so a CPU-usage option is read from the firmware's
            // SOFTWARE_INDICATOR items.
            return WMIFunctions.GetIndicatorControlItem(Led, GetWMIIndicatorOption(Indicator), Index, WMICall);
        }

        /// <summary>
        /// Reads the three channels with three separate firmware calls in red, green, blue order
        /// and returns null as soon as one fails. Alpha is fixed at 0xFF, so red 0x10, green 0x20
        /// and blue 0x30 give #FF102030.
        /// </summary>
        public Color? GetColor(WMI_LED_TYPE LED, WMI_LED_INDICATOR_OPTION Indicator, byte RedIndex, byte GreenIndex, byte BlueIndex)
        {
            byte red, green, blue;
            var redValue = GetIndicatorControlItem(LED, Indicator, RedIndex);
            if (redValue != null)
                red = redValue.Value;
            else
                return null;

            var greenValue = GetIndicatorControlItem(LED, Indicator, GreenIndex);
            if (greenValue != null)
                green = greenValue.Value;
            else
                return null;

            var blueValue = GetIndicatorControlItem(LED, Indicator, BlueIndex);
            if (blueValue != null)
                blue = blueValue.Value;
            else
                return null;

            return Color.FromArgb(0xFF, red, green, blue);
        }

        /// <summary>
        /// Both setters translate the option first, so selecting CPU usage writes
        /// SOFTWARE_INDICATOR to the firmware.
        /// </summary>
        public bool SetIndicatorOption(WMI_LED_TYPE Led, WMI_LED_INDICATOR_OPTION Indicator)
        {
            return WMIFunctions.SetIndicatorOption(Led, GetWMIIndicatorOption(Indicator), WMICall);
        }

        public bool SetIndicatorControlOption(WMI_LED_TYPE Led, WMI_LED_INDICATOR_OPTION Indicator, byte Index, byte Value)
        {
            return WMIFunctions.SetIndicatorControlOption(Led, GetWMIIndicatorOption(Indicator), Index, Value, WMICall);
        }

        public bool ServiceAvailable()
        {
            // A missing client makes the status null, which is not Running, so the answer is
            // false.
            var status = _wmiService?.GetWindowsServiceStatus();
            if (status != ServiceControllerStatus.Running)
                return false;
            else
                return true;
        }

        private byte[] WMICall(string CommandName, byte[] Parameters)
        {
            // A missing client or a failed call gives an empty reply, which WMIFunctions reads as
            // a failure.
            return _wmiService?.WMICall(CommandName, Parameters) ?? new byte[0];
        }
    }
}
