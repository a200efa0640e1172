/*
 * Stands in for the firmware wrapper and answers every call with a fixed reply. GetCurrentSettings
 * takes its LEDs from GetLEDTypes, which decodes a constant support mask the same way the live
 * wrapper decodes the firmware's mask. It then wraps each LED in a Power State setting resolved
 * from the container. Setters report success without acting, colour and control-item reads return
 * null, and no state is kept between calls.
 */
using Infrastructure.Interfaces;
using Infrastructure.Models;
using Infrastructure.Service;
using Unity;
using Prism.Events;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ServiceProcess;
using System.Windows.Media;
using WMISettings.Interfaces;
using WMISettings.Models.Indicators;
using WMISettings.Models.Service;

namespace WMISettings.Models
{
    /// <summary>
    /// Stub used under TEST_SETTINGS builds, so no firmware or background service is needed.
    /// Every LED is reported as Power State, with no colour.
    /// </summary>
    public class TestWMIWrapper : IWMIWrapper
    {
        private IEventAggregator _aggregator;
        private IUnityContainer _container;


        public TestWMIWrapper(IEventAggregator aggregator, IUnityContainer container)
        {
            _container = container;
            _aggregator = aggregator;
        }

        public List<ISetting> GetCurrentSettings()
        {
            List<WMI_LED_TYPE> LEDTypes = GetLEDTypes();
            List<ISetting> retVal = new List<ISetting>();

            if (LEDTypes != null)
            {
                foreach (WMI_LED_TYPE led in LEDTypes)
                {
                    IPowerState setting = _container.Resolve<IPowerState>();
                    // ERROR is the colour type the live wrapper keeps when a colour query fails.
                    setting.Initialize(led, WMI_LED_COLOR_TYPE.ERROR, false);
                    setting.ApplySetting = true;
                    retVal.Add(setting);
                }
            }
            return retVal;
        }

        public List<WMI_LED_TYPE> GetLEDTypes()
        {
            List<WMI_LED_TYPE> retVal = new List<WMI_LED_TYPE>();
            // This is a fixed reply whose mask byte 0x7D has bits 0 and 2 to 6 set. That yields
            // LED types 0, 2, 3, 4, 5 and 6.
            byte[] result = new byte[] { 0x00, 0x7D, 0x00, 0x00 };
            // Byte 0 of the fixed reply is NO_ERROR, so this branch always runs, matching the
            // status check in WMIFunctions.GetLEDTypes.
            if (result.Length != 0 && result[0] == WMIFunctions.NO_ERROR)
            {
                byte[] supportedLEDs = new byte[3];
                Array.Copy(result, 1, supportedLEDs, 0, 3);
                // BitArray numbers bits from the least significant bit of byte 0 onward, so bit i
                // maps to LED type i across all 24 bits.
                BitArray supportedLEDArray = new BitArray(supportedLEDs);
                // Three bytes give a Count of 24, so the loop checks LED types 0 to 23.
                for (int i = 0; i < supportedLEDArray.Count; i++)
                {
                    if (supportedLEDArray.Get(i) == true)
                    {
                        retVal.Add((WMI_LED_TYPE)i);
                    }
                }
            }
            return retVal;
        }

        public WMI_LED_INDICATOR_OPTION? GetIndicatorOption(WMI_LED_TYPE Led)
        {
            // The Led argument is ignored, and every LED reports the Ethernet indicator.
            return WMI_LED_INDICATOR_OPTION.ETHERNET_INDICATOR;
        }

        public bool SetIndicatorOption(WMI_LED_TYPE Led, WMI_LED_INDICATOR_OPTION Indicator)
        {
            return true;
        }

        public bool SetIndicatorControlOption(WMI_LED_TYPE LED, WMI_LED_INDICATOR_OPTION Indicator, byte Index, byte Value)
        {
            return true;
        }

        public byte? GetIndicatorControlItem(WMI_LED_TYPE LED, WMI_LED_INDICATOR_OPTION Indicator, byte Index)
        {
            return null;
        }

        public Color? GetColor(WMI_LED_TYPE Led, WMI_LED_INDICATOR_OPTION Indicator, byte RedIndex, byte GreenIndex, byte BlueIndex)
        {
            // Null is what the live GetColor returns when a channel read fails, so callers see no
            // colour.
            return null;
        }

        public Color? UpdateSoftwareControlSetting(LEDSetting setting)
        {
            // The setting's own colour is echoed back, where the live wrapper returns the
            // service's reply.
            return setting.Color;
        }

        public LEDSetting GetSoftwareControlSetting(WMI_LED_TYPE Led)
        {
            // A new CPU software setting is built on each call, so the Remove methods below have
            // nothing stored to clear.
            return new LEDSetting(Led, WMI_LED_INDICATOR_OPTION.SOFTWARE_INDICATOR_CPU, true, null);
        }

        public void RemoveSoftwareControlSetting(WMI_LED_TYPE LED, WMI_LED_INDICATOR_OPTION Indicator)
        {
            
        }

        public void RemoveAllSoftwareControlSettings()
        {
            
        }

        public bool ServiceAvailable()
        {
            // Callers never see the service as stopped.
            return true;
        }

        public void SaveBIOSDefaults()
        {
        }
    }
}
