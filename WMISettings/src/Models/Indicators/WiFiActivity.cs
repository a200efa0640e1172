/*
 * Models an LED's Wi-Fi activity indicator as a bindable setting whose color is written through
 * IWMIWrapper, which is resolved from the Unity container at construction. Initialize binds the
 * LED and color type and, when the setting is applied, reads the current color back. While the
 * setting is applied, turning it on or changing Color writes the red, green and blue control items
 * and publishes UpdateSettingEvent. Exceptions from wrapper calls are logged, not rethrown.
 */
using Infrastructure.Events;
using Infrastructure.Interfaces;
using Infrastructure.Models;
using Unity;
using Prism.Events;
using Prism.Logging;
using Prism.Mvvm;
using System;
using System.Windows.Media;
using WMISettings.Interfaces;
using WMISettings.Models.ControlItems;

namespace WMISettings.Models.Indicators
{
    public class WiFiActivity : BindableBase, IWiFiActivity
    {
        private IEventAggregator _aggregator;
        private ILoggerFacade _logger;
        private IWMIWrapper _wmi;
        private WMI_LED_TYPE _led;
        private WMI_LED_COLOR_TYPE _colorType;
        private WMI_LED_INDICATOR_OPTION _indicator;
        private bool _applySetting;
        private Color _color;

        public WMI_LED_TYPE LED
        {
            get { return _led; }
        }
        public WMI_LED_COLOR_TYPE ColorType
        {
            get { return _colorType; }
        }
        public COLOR_OPTION ColorOption
        {
            get { return COLOR_OPTION.SINGLE_COLOR; }
        }
        public WMI_LED_INDICATOR_OPTION Indicator
        {
            get { return _indicator; }
        }
        public bool ApplySetting
        {
            get { return _applySetting; }
            // Setting true, even when it is already true, selects the Wi-Fi indicator, writes the
            // current color and publishes. Setting false only stores the flag.
            set
            {
                SetProperty(ref _applySetting, value);
                if (_applySetting == true)
                {
                    try
                    {
                        _wmi.SetIndicatorOption(_led, _indicator);
                    }
                    catch(Exception e)
                    {
                        _logger.Log(e.ToString(), Category.Exception, Priority.High);
                    }
                    SetWMIColor();
                    _aggregator.GetEvent<UpdateSettingEvent>().Publish(this);
                }
            }
        }
        public Color Color
        {
            get { return _color; }
            // The color is always stored. It is written and published only while applied;
            // otherwise it is written when ApplySetting later turns true.
            set
            {
                SetProperty(ref _color, value);
                if (_applySetting == true)
                {
                    SetWMIColor();
                    _aggregator.GetEvent<UpdateSettingEvent>().Publish(this);
                }
            }
        }

        /// <summary>
        /// Defaults are the Wi-Fi indicator on the power button, RGB, blue and not applied. If
        /// resolving the wrapper fails, _wmi stays null and later wrapper calls throw inside their
        /// try blocks and are logged.
        /// </summary>
        public WiFiActivity(IEventAggregator aggregator, IUnityContainer container, ILoggerFacade logger)
        {
            _logger = logger;
            _indicator = WMI_LED_INDICATOR_OPTION.WIFI_INDICATOR;
            _led = WMI_LED_TYPE.POWER_BUTTON;
            _colorType = WMI_LED_COLOR_TYPE.RGB;
            _color = Colors.Blue;
            _applySetting = false;
            _aggregator = aggregator;

            try
            {
                _wmi = container.Resolve<IWMIWrapper>();
            }
            catch(Exception e)
            {
                _logger.Log(e.ToString(), Category.Exception, Priority.High);
            }
        }
        /// <summary>
        /// Assigns fields directly, bypassing the ApplySetting setter, so nothing is written. When
        /// applied, it reads the color and publishes instead.
        /// </summary>
        public void Initialize(WMI_LED_TYPE led, WMI_LED_COLOR_TYPE colorType, bool applySetting)
        {
            _led = led;
            _colorType = colorType;
            _applySetting = applySetting;

            if (_applySetting == true)
            {
                GetWiFiActivityControlItems();
                _aggregator.GetEvent<UpdateSettingEvent>().Publish(this);
            }
        }

        public void InitializeColor(Color NewColor)
        {
            _color = NewColor;
        }

        /// <summary>
        /// Writes the channels as three separate calls; a throw skips the remaining ones. For
        /// example, Colors.Blue writes 0, 0 and 255 to items 1, 2 and 3.
        /// </summary>
        private void SetWMIColor()
        {
            try
            {
                _wmi.SetIndicatorControlOption(_led, _indicator, WMIWiFiControlItems.COLOR_RED, Color.R);
                _wmi.SetIndicatorControlOption(_led, _indicator, WMIWiFiControlItems.GREEN, Color.G);
                _wmi.SetIndicatorControlOption(_led, _indicator, WMIWiFiControlItems.BLUE, Color.B);
            }
            catch (Exception e)
            {
                _logger.Log(e.ToString(), Category.Exception, Priority.High);
            }
        }
        /// <summary>
        /// A null result or an exception falls back to Colors.Blue. The field is set directly, so
        /// no change notification is raised.
        /// </summary>
        private void GetWiFiActivityControlItems()
        {
            Color? wmi_color = null;
            try
            {
                wmi_color = _wmi.GetColor(_led, _indicator, WMIWiFiControlItems.COLOR_RED,
                    WMIWiFiControlItems.GREEN, WMIWiFiControlItems.BLUE);
            }
            catch(Exception e)
            {
                _logger.Log(e.ToString(), Category.Exception, Priority.High);
            }
            _color = wmi_color ?? Colors.Blue;
        }
    }
}
