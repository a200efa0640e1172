using Infrastructure.Models;
using LEDControl.Interfaces;
using LEDControl.Models;
using Prism.Events;
using Prism.Logging;
using Unity;
using WMISettings.Interfaces;
using Xunit;

namespace LEDManager.Tests
{
    public class HadesCurrentSettingsTests
    {
        private class NoLogger : ILoggerFacade
        {
            public void Log(string message, Category category, Priority priority) { }
        }

        /// <summary>
        /// The indicator models hold WPF colours, which Mono cannot load, so the indicators are
        /// held in this bare set.
        /// </summary>
        private class Indicators : IIndicators
        {
            public ICPUUsage CPUUsage { get; set; }
            public IDisable Disable { get; set; }
            public IEthernetActivity EthernetActivity { get; set; }
            public IHDDActivity HDDActivity { get; set; }
            public IPowerLimit PowerLimit { get; set; }
            public IPowerState PowerState { get; set; }
            public IUnknownSoftware Unknown { get; set; }
            public IWiFiActivity WiFiActivity { get; set; }
            public void SetLED(WMI_LED_TYPE LED) { }
        }

        [Fact]
        public void WithNoWMIWrapperALightGetsItsBareIndicators()
        {
            // No IWMIWrapper is registered, so resolving it fails and no settings are read.
            IUnityContainer container = new UnityContainer();
            container.RegisterType<IIndicators, Indicators>();
            HadesCurrentSettings settings = new HadesCurrentSettings(new EventAggregator(), container, new NoLogger());

            Assert.Null(settings.CurrentSettings);
            Assert.IsType<Indicators>(settings.GetLEDIndicators(WMI_LED_TYPE.SKULL));
        }
    }
}
