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
        IUnityContainer _container;

        public HadesDefaultSettings(IUnityContainer container)
        {
            _container = container;
        }

        public List<Infrastructure.Interfaces.ISetting> GetDefaultSettings()
        {
            List<Infrastructure.Interfaces.ISetting> defaultSettings = new List<Infrastructure.Interfaces.ISetting>();

            var OverboostLed = _container.Resolve<IPowerState>();
            OverboostLed.Initialize(WMI_LED_TYPE.SKULL, WMI_LED_COLOR_TYPE.RGB, false);
            OverboostLed.Color = Colors.Blue;
            defaultSettings.Add(OverboostLed);

            var PowerLed = _container.Resolve<IPowerState>();
            PowerLed.Initialize(WMI_LED_TYPE.POWER_BUTTON, WMI_LED_COLOR_TYPE.RGB, false);
            PowerLed.Color = Colors.Blue;
            defaultSettings.Add(PowerLed);

            var WarningLed = _container.Resolve<IPowerState>();
            WarningLed.Initialize(WMI_LED_TYPE.EYES, WMI_LED_COLOR_TYPE.RGB, false);
            WarningLed.Color = Colors.Red;
            defaultSettings.Add(WarningLed);

            var IDELed = _container.Resolve<IHDDActivity>();
            IDELed.Initialize(WMI_LED_TYPE.FRONT_LED1, WMI_LED_COLOR_TYPE.RGB, false);
            IDELed.Color = Colors.Red;
            defaultSettings.Add(IDELed);

            var DiskLed = _container.Resolve<IEthernetActivity>();
            DiskLed.Initialize(WMI_LED_TYPE.FRONT_LED2, WMI_LED_COLOR_TYPE.RGB, false);
            DiskLed.Color = Colors.Green;
            defaultSettings.Add(DiskLed);

            var PowerStatus = _container.Resolve<IPowerLimit>();
            PowerStatus.Initialize(WMI_LED_TYPE.FRONT_LED3, WMI_LED_COLOR_TYPE.RGB, false);
            // Only the power-limit default sets ColorOption; the others keep whatever their
            // objects start with.
            PowerStatus.ColorOption = COLOR_OPTION.SINGLE_COLOR;
            PowerStatus.Color = Colors.Yellow;
            defaultSettings.Add(PowerStatus);
            
            return defaultSettings;
        }
    }
}
