/*
 * Models one LED's software-indicator choice as a bindable item with a fixed single-colour option
 * and no user-selectable colour. Initialize records the LED, colour type and whether the choice is
 * already active. Afterwards, assigning true to ApplySetting publishes UpdateSettingEvent with
 * this object for listeners.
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

namespace WMISettings.Models.Indicators
{
    /// <summary>
    /// Unknown-software indicator: fixed static mode with no selectable colour; applying it only
    /// publishes the event and makes no WMI call.
    /// </summary>
    public class UnknownSoftware : BindableBase, WMISettings.Interfaces.IUnknownSoftware
    {
        private IEventAggregator _aggregator;
        private ILoggerFacade _logger;
        private IWMIWrapper _wmi;

        /// <summary>
        /// Both stay ERROR until Initialize assigns them.
        /// </summary>
        private WMI_LED_TYPE _led = WMI_LED_TYPE.ERROR;
        private WMI_LED_COLOR_TYPE _colorType = WMI_LED_COLOR_TYPE.ERROR;
        private WMI_LED_INDICATOR_OPTION _indicator = WMI_LED_INDICATOR_OPTION.SOFTWARE_INDICATOR;

        private bool _applySetting = false;

        public WMI_LED_TYPE LED
        {
            get { return _led; }
        }

        public WMI_LED_COLOR_TYPE ColorType
        {
            get { return _colorType; }
        }

        /// <summary>
        /// Always single colour, while Color always reports Transparent.
        /// </summary>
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
            set
            {
                // Assigning false only records the flag and publishes nothing.
                SetProperty(ref _applySetting, value);

                // If the setting is being applied, update.
                if (_applySetting)
                {
                    // This runs on every assignment of true, even when the flag was already true,
                    // so the event can go out more than once.
                    _aggregator.GetEvent<UpdateSettingEvent>().Publish(this);
                }
            }
        }

        public Color Color
        {
            // No user colour for this indicator; assignments are ignored.
            get { return Colors.Transparent; }
            set { }
        }

        public UnknownSoftware(IEventAggregator aggregator, IUnityContainer container, ILoggerFacade logger)
        {
            _logger = logger;

            // If resolution fails, the error is logged and _wmi stays null, but the object is
            // still built.
            try
            {
                _wmi = container.Resolve<IWMIWrapper>();
            }
            catch (Exception e)
            {
                _logger.Log(e.ToString(), Category.Exception, Priority.High);
            }

            _aggregator = aggregator;
        }

        /// <summary>
        /// Initialising publishes nothing, unlike the other indicators.
        /// </summary>
        public void Initialize(WMI_LED_TYPE led, WMI_LED_COLOR_TYPE colorType, bool applySetting)
        {
            // Fields are written directly, so no PropertyChanged notification is raised during
            // loading.
            _led = led;
            _colorType = colorType;
            _applySetting = applySetting;
        }
    }
}
