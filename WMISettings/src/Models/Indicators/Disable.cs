/*
 * Models the choice to switch one LED's indicator off, as a bindable item the settings UI can
 * select. Initialize must run first, since it sets which LED and colour type the item belongs to;
 * before that both are ERROR. Setting ApplySetting to true then writes the DISABLE indicator
 * option through the WMI wrapper and publishes UpdateSettingEvent with this object. The item keeps
 * no colour of its own.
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
    /// Turns the LED off; applying it sets the indicator option and publishes the change.
    /// </summary>
    public class Disable : BindableBase, WMISettings.Interfaces.IDisable
    {
        private IEventAggregator _aggregator;
        private ILoggerFacade _logger;
        private IWMIWrapper _wmi;

        /// <summary>
        /// Until Initialize runs, these stay ERROR, so an earlier ApplySetting would send ERROR as
        /// the LED to SetIndicatorOption.
        /// </summary>
        private WMI_LED_TYPE _led = WMI_LED_TYPE.ERROR;
        private WMI_LED_COLOR_TYPE _colorType = WMI_LED_COLOR_TYPE.ERROR;
        private WMI_LED_INDICATOR_OPTION _indicator = WMI_LED_INDICATOR_OPTION.DISABLE;

        private bool _applySetting = false;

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
            // Reported as disabled so the UI shows no colour choice.
            get { return COLOR_OPTION.DISABLE; }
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
                // Setting false only records the flag; no WMI call is made to undo the disable,
                // unlike CPUUsage, which removes its software setting.
                SetProperty(ref _applySetting, value);

                // If the setting is being applied, update.
                if (_applySetting)
                {
                    // If _wmi could not be resolved in the constructor it is null, so the call
                    // throws; that is caught and logged here, and no event is published.
                    try
                    {
                        _wmi.SetIndicatorOption(_led, _indicator);
                    }
                    catch (Exception ex)
                    {
                        _logger.Log(ex.ToString(), Category.Exception, Priority.High);
                        return;
                    }

                    // This runs whenever true is assigned, even if the flag was already true, so
                    // repeated assignments rewrite the option and publish again.
                    _aggregator.GetEvent<UpdateSettingEvent>().Publish(this);
                }
            }
        }

        public Color Color
        {
            get { return Colors.Transparent; }
            // Assignments are dropped, so a colour picker bound here has no effect.
            set { }
        }

        public Disable(IEventAggregator aggregator, IUnityContainer container, ILoggerFacade logger)
        {
            _logger = logger;

            // A failed resolve leaves _wmi null; the error is only logged, so construction still
            // succeeds.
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

        public void Initialize(WMI_LED_TYPE led, WMI_LED_COLOR_TYPE colorType, bool applySetting)
        {
            _led = led;
            _colorType = colorType;
            _applySetting = applySetting;

            if (_applySetting)
            {
                // A failure is logged but the event is still published, unlike the ApplySetting
                // setter, which returns early.
                try
                {
                    _wmi.SetIndicatorOption(_led, _indicator);
                }
                catch (Exception ex)
                {
                    _logger.Log(ex.ToString(), Category.Exception, Priority.High);
                }

                _aggregator.GetEvent<UpdateSettingEvent>().Publish(this);
            }
        }
    }
}
