/*
 * Builds the list that HadesCurrentSettings.ResetToDefaults passes to UpdateAllSettings. Each
 * entry is resolved from the Unity container, bound to its LED with Initialize, then given a fixed
 * colour. The skull, power button and eyes use the power-state kind; the three front LEDs use HDD
 * activity, Ethernet activity and power limit. A new list is built on every call.
 */
using Infrastructure.Interfaces;
using Infrastructure.Models;
using LEDControl.Interfaces;
using Unity;
using System.Collections.Generic;
using System.Windows.Media;
using WMISettings.Interfaces;

namespace LEDControl.Models
{
    /// <summary>
    /// Factory defaults: one setting per LED type, all with the standard colour type and false
    /// passed to Initialize.
    /// </summary>
    class HadesDefaultSettings : IDefaultSettings
    {
        /// <summary>
        /// Supplies every setting object; the concrete class behind each interface depends on the
        /// container's registrations.
        /// </summary>
        IUnityContainer _container;

        public HadesDefaultSettings(IUnityContainer container)
        {
            _container = container;
        }

        public List<Infrastructure.Interfaces.ISetting> GetDefaultSettings()
        {
            List<Infrastructure.Interfaces.ISetting> defaultSettings = new List<Infrastructure.Interfaces.ISetting>();

            var SkullLed = _container.Resolve<IPowerState>();
            SkullLed.Initialize(WMI_LED_TYPE.SKULL, WMI_LED_COLOR_TYPE.RGB, false);
            SkullLed.Color = Colors.Blue;
            defaultSettings.Add(SkullLed);

            var PowerButtonLed = _container.Resolve<IPowerState>();
            PowerButtonLed.Initialize(WMI_LED_TYPE.POWER_BUTTON, WMI_LED_COLOR_TYPE.RGB, false);
            PowerButtonLed.Color = Colors.Blue;
            defaultSettings.Add(PowerButtonLed);

            var EyesLed = _container.Resolve<IPowerState>();
            EyesLed.Initialize(WMI_LED_TYPE.EYES, WMI_LED_COLOR_TYPE.RGB, false);
            EyesLed.Color = Colors.Red;
            defaultSettings.Add(EyesLed);

            // Because each front LED gets a different kind, GetLEDIndicators later fills a
            // different property for each of them.
            var FrontLed1 = _container.Resolve<IHDDActivity>();
            FrontLed1.Initialize(WMI_LED_TYPE.FRONT_LED1, WMI_LED_COLOR_TYPE.RGB, false);
            FrontLed1.Color = Colors.Red;
            defaultSettings.Add(FrontLed1);

            var FrontLed2 = _container.Resolve<IEthernetActivity>();
            FrontLed2.Initialize(WMI_LED_TYPE.FRONT_LED2, WMI_LED_COLOR_TYPE.RGB, false);
            FrontLed2.Color = Colors.Green;
            defaultSettings.Add(FrontLed2);

            var FrontLed3 = _container.Resolve<IPowerLimit>();
            FrontLed3.Initialize(WMI_LED_TYPE.FRONT_LED3, WMI_LED_COLOR_TYPE.RGB, false);
            // Only the power-limit default sets ColorOption; the others keep whatever their
            // objects start with.
            FrontLed3.ColorOption = COLOR_OPTION.SINGLE_COLOR;
            FrontLed3.Color = Colors.Yellow;
            defaultSettings.Add(FrontLed3);
            
            // UpdateAllSettings keeps or replaces each entry according to its Indicator, then
            // publishes UpdateAllSettingsEvent.
            return defaultSettings;
        }
    }
}
