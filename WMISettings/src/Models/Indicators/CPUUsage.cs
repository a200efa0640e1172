/*
 * Holds the CPU-usage indicator setting for one LED, exposes it to bound UI through BindableBase
 * change notification, and writes it to the WMI wrapper. Initialize must run after construction to
 * supply the LED and color type; until then both stay ERROR. While ApplySetting is true, changes
 * to Color or ColorOption are turned by UpdateService into one LEDSetting passed to
 * UpdateSoftwareControlSetting, and then UpdateSettingEvent is published with this instance.
 * Initialize with applySetting true reads the stored setting back rather than writing one.
 */
using Infrastructure.Events;
using Infrastructure.Interfaces;
using Infrastructure.Models;
using Infrastructure.Service;
using Unity;
using Prism.Events;
using Prism.Logging;
using Prism.Mvvm;
using System;
using System.Windows.Media;
using WMISettings.Interfaces;

namespace WMISettings.Models.Indicators
{
    public class CPUUsage : BindableBase, ICPUUsage
    {
        private IEventAggregator _aggregator;
        private ILoggerFacade _logger;
        private IWMIWrapper _wmi;

        /// <summary>
        /// Both stay ERROR until Initialize assigns them, so any WMI call made before that uses
        /// these values.
        /// </summary>
        private WMI_LED_TYPE _led = WMI_LED_TYPE.ERROR;
        private WMI_LED_COLOR_TYPE _colorType = WMI_LED_COLOR_TYPE.ERROR;
        /// <summary>
        /// Fixed for this class; there is no setter, so every WMI call here targets the CPU
        /// software indicator.
        /// </summary>
        private WMI_LED_INDICATOR_OPTION _indicator = WMI_LED_INDICATOR_OPTION.SOFTWARE_INDICATOR_CPU;

        private bool _applySetting = false;
        private Color _color = Colors.Transparent;
        /// <summary>
        /// _color only reaches the service when this is SINGLE_COLOR; with GREEN_RED, UpdateService
        /// sends no color.
        /// </summary>
        private COLOR_OPTION _colorOption = COLOR_OPTION.GREEN_RED;

        public WMI_LED_TYPE LED
        {
            get { return _led; }
        }

        public WMI_LED_COLOR_TYPE ColorType
        {
            get { return _colorType; }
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
                // Removal happens only on a true-to-false change and runs before the field
                // changes; setting false while already false does nothing.
                if (!value && _applySetting)
                {
                    _wmi.RemoveSoftwareControlSetting(_led, _indicator);
                }

                SetProperty(ref _applySetting, value);

                // Runs even if the value was already true, so assigning true again re-selects the
                // indicator and re-sends the setting.
                if (_applySetting)
                {
                    try
                    {
                        // If selecting the indicator throws, the error is logged and the return
                        // skips UpdateService and the event, although _applySetting has already
                        // become true.
                        _wmi.SetIndicatorOption(_led, _indicator);
                    }
                    catch (Exception ex)
                    {
                        _logger.Log(ex.ToString(), Category.Exception, Priority.High);
                        return;
                    }

                    UpdateService();
                    _aggregator.GetEvent<UpdateSettingEvent>().Publish(this);
                }
            }
        }

        public Color Color
        {
            get
            {
                // While GREEN_RED is active the stored _color is hidden and the picker shows blue;
                // GetLedSettings stores blue in that case as well.
                if (_colorOption == COLOR_OPTION.GREEN_RED)
                {
                    // If color change is enabled, then display blue in the control picker in the ui.
                    return Colors.Blue;
                }
                else
                {
                    return _color;
                }
            }
            set
            {
                // The new color is stored even in GREEN_RED mode, but UpdateService only sends it
                // when the option is SINGLE_COLOR.
                SetProperty(ref _color, value);

                // If the setting is being applied, update.
                if (_applySetting)
                {
                    UpdateService();
                    _aggregator.GetEvent<UpdateSettingEvent>().Publish(this);
                }
            }
        }

        public COLOR_OPTION ColorOption
        {
            get { return _colorOption; }
            set
            {
                SetProperty(ref _colorOption, value);

                // If the setting is being applied, update.
                if (_applySetting)
                {
                    UpdateService();
                    _aggregator.GetEvent<UpdateSettingEvent>().Publish(this);
                }
            }
        }

        /// <summary>
        /// If IWMIWrapper cannot be resolved, the error is logged and _wmi is left null.
        /// </summary>
        public CPUUsage(IEventAggregator aggregator, IUnityContainer container, ILoggerFacade logger)
        {
            _logger = logger;

            try
            {
                _wmi = container.Resolve<IWMIWrapper>();
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }

            _aggregator = aggregator;
        }

        /// <summary>
        /// Fields are set directly rather than through the setters, so no PropertyChanged is raised
        /// and nothing is written to WMI; only a stored setting is read.
        /// </summary>
        public void Initialize(WMI_LED_TYPE led, WMI_LED_COLOR_TYPE colorType, bool applySetting)
        {
            _led = led;
            _colorType = colorType;
            _applySetting = applySetting;

            if (_applySetting)
            {
                GetLedSettings();
                _aggregator.GetEvent<UpdateSettingEvent>().Publish(this);
            }
        }

        /// <summary>
        /// Assigns the field with no change notification and no service update, so it will not push
        /// the color even while the setting is applied.
        /// </summary>
        public void InitializeColor(Color NewColor)
        {
            _color = NewColor;
        }

        /// <summary>
        /// Update the Windows service.
        /// </summary>
        private void UpdateService()
        {
            if (!_applySetting)
            {
                return;
            }

            // Example: SINGLE_COLOR with red sends Color = red and greenToRed = false; GREEN_RED
            // sends Color = null and greenToRed = true.
            Color? color = _colorOption == COLOR_OPTION.SINGLE_COLOR ? _color : (Color?)null;
            bool greenToRed = _colorOption == COLOR_OPTION.GREEN_RED;

            var setting = new LEDSetting(_led, _indicator, greenToRed, color);
            _wmi.UpdateSoftwareControlSetting(setting);
        }

        private void GetLedSettings()
        {
            // The stored GreenToRed flag decides the option: true gives GREEN_RED with blue, false
            // gives SINGLE_COLOR with the stored color.
            LEDSetting setting = _wmi.GetSoftwareControlSetting(_led);
            if (setting.GreenToRed)
            {
                _colorOption = COLOR_OPTION.GREEN_RED;
                _color = Colors.Blue;
            }
            else
            {
                _colorOption = COLOR_OPTION.SINGLE_COLOR;
                _color = setting.Color;
            }
        }
    }
}
