/*
 * Models the power-limit indicator for one LED, mirroring firmware state through the IWMIWrapper
 * taken from the container. Its distinguishing state is _colorOption: in GREEN_RED mode no RGB
 * colour is written and Color reads as Green, while in SINGLE_COLOR mode the stored RGB colour is
 * pushed as three byte control items. Initialize binds the LED and, for the active indicator,
 * reads colour and colour option back from WMI. ApplySetting true selects the indicator and writes
 * option then colour. Setters reach WMI only while _applySetting is true, and each of them then
 * publishes UpdateSettingEvent carrying this object.
 */
#region usings

using System;
using System.Linq;
using Prism.Events;

using Prism.Mvvm;
using WMISettings.Interfaces;
using WMISettings.Models.ControlItems;

using Infrastructure.Models;
using System.Windows.Media;
using Infrastructure.Interfaces;
using Unity;
using Infrastructure.Events;
using Prism.Logging;
using System.ServiceModel;
using Infrastructure.Service;
using System.ServiceProcess;

#endregion

namespace WMISettings.Models.Indicators
{
    public class PowerLimit : BindableBase, IPowerLimit, ISetting
    {
        #region fields

        IEventAggregator _aggregator;
        ILoggerFacade _logger;

        IWMIWrapper _wmi;

        WMI_LED_TYPE _led;
        WMI_LED_COLOR_TYPE _colorType;
        WMI_LED_INDICATOR_OPTION _indicator;

        bool _applySetting;
        Color _color;
        /// <summary>
        /// Defaults to GREEN_RED, so a fresh instance sends no RGB colour until the option changes.
        /// </summary>
        COLOR_OPTION _colorOption;


        #endregion

        #region properties

        public WMI_LED_TYPE LED
        {
            get
            {
                return _led;
            }
        }

        public WMI_LED_COLOR_TYPE ColorType
        {
            get
            {
                return _colorType;
            }
        }

        public COLOR_OPTION ColorOption
        {
            get
            {
                return _colorOption;
            }
            set
            {
                SetProperty(ref _colorOption, value);
                if (_applySetting)
                {
                    // The option is written before the colour so that WMI is in single-colour mode
                    // when the RGB values arrive; switching to GREEN_RED writes only the option.
                    SetWMIColorOption();
                    if (_colorOption == COLOR_OPTION.SINGLE_COLOR)
                    {
                        SetWMIColor();
                    }

                    _aggregator.GetEvent<UpdateSettingEvent>().Publish(this);
                }
            }
        }


        public WMI_LED_INDICATOR_OPTION Indicator
        {
            get
            {
                return _indicator;
            }
        }

        public bool ApplySetting
        {
            get
            {
                return _applySetting;
            }
            set
            {
                SetProperty(ref _applySetting, value);
                // Runs on every assignment of true, even when already true, so reassigning resends
                // option and colour; false sends nothing.
                if (_applySetting)
                {
                    // send setting to WMI
                    try
                    {
                        _wmi.SetIndicatorOption(_led, _indicator);
                    }
                    catch (Exception e)
                    {
                        _logger.Log(e.ToString(), Category.Exception, Priority.High);
                        // A failed indicator selection skips the option and colour writes and the
                        // event, while _applySetting stays true.
                        return;
                    }

                    SetWMIColorOption();
                    // SetWMIColor returns at once in GREEN_RED mode, so in that case only the
                    // option reaches WMI here.
                    SetWMIColor();

                    // update viewmodel
                    _aggregator.GetEvent<UpdateSettingEvent>().Publish(this);
                }
            }
        }

        public Color Color
        {
            get
            {
                // In GREEN_RED mode the getter reports Green whatever _color holds; the stored
                // colour is kept and reappears after switching to SINGLE_COLOR.
                if (_colorOption != COLOR_OPTION.GREEN_RED)
                {
                    return _color;
                }
                else
                {
                    return Colors.Green;
                }              
            }
            set
            {
                // The value is stored in every mode, but SetWMIColor sends nothing while the
                // option is GREEN_RED; the event is still published.
                SetProperty(ref _color, value);
                if (_applySetting)
                {
                    SetWMIColor();
                    _aggregator.GetEvent<UpdateSettingEvent>().Publish(this);
                }
            }
        }
        #endregion

        #region constructor

        public PowerLimit(IEventAggregator aggregator, IUnityContainer container, ILoggerFacade logger)
        {
            _logger = logger;

            // set default property values
            _indicator = WMI_LED_INDICATOR_OPTION.POWER_LIMIT_INDICATOR;
            _led = WMI_LED_TYPE.ERROR;
            _colorType = WMI_LED_COLOR_TYPE.RGB;
            _color = Colors.Transparent;
            _colorOption = COLOR_OPTION.GREEN_RED;
            _applySetting = false;
            _aggregator = aggregator;

            try
            {
                // attempt to resolve the WMI wrapper
                _wmi = container.Resolve<IWMIWrapper>();
            }
            catch (Exception e)
            {
                _logger.Log(e.ToString(), Category.Exception, Priority.High);
            }
        }

        #endregion

        #region IIndicator methods

        public void Initialize(WMI_LED_TYPE led,
                               WMI_LED_COLOR_TYPE colorType,
                               bool applySetting)
        {
            _led = led;
            _colorType = colorType;
            // Fields are set directly, so no WMI write or PropertyChanged happens here; for the
            // active indicator the stored values are read back before the event is published.
            _applySetting = applySetting;

            // update viewmodels
            if (_applySetting)
            {
                GetPowerLimitControlItems();

                _aggregator.GetEvent<UpdateSettingEvent>().Publish(this);
            }
        }

        public void InitializeColor(Color NewColor)
        {
            // Field only: no notification and no WMI write, even while applying.
            _color = NewColor;
        }
        #endregion

        #region private methods

        private void GetPowerLimitControlItems()
        {
            // get settings from WMI
            Color? wmiColor = null;
            try
            {
                wmiColor = _wmi.GetColor(_led,
                                         _indicator,
                                         WMIPowerLimitControlItems.COLOR_RED,
                                         WMIPowerLimitControlItems.GREEN,
                                         WMIPowerLimitControlItems.BLUE);
            }
            catch (Exception e)
            {
                _logger.Log(e.ToString(), Category.Exception, Priority.High);
                // A failed colour read returns before the option read, leaving both _color and
                // _colorOption as they were.
                return;
            }
            // A null colour falls back to Blue; this line is reached only after a read that did
            // not throw.
            _color = wmiColor.HasValue ? wmiColor.Value : Colors.Blue;
            try
            {
                var wmiIndication = _wmi.GetIndicatorControlItem(_led,
                                                              _indicator,
                                                              WMIPowerLimitControlItems.INDICATION);
                // The INDICATION byte is cast straight to COLOR_OPTION, so the enum's numbering
                // has to match what WMI stores; null falls back to GREEN_RED.
                _colorOption = (COLOR_OPTION)(wmiIndication.HasValue ? wmiIndication.Value : (Byte)COLOR_OPTION.GREEN_RED);
            }
            catch (Exception e)
            {
                _logger.Log(e.ToString(), Category.Exception, Priority.High);
            }
        }

        private void SetWMIColorOption()
        {
            // send setting to WMI
            try
            {
                _wmi.SetIndicatorControlOption(_led,
                                                _indicator,
                                                WMIPowerLimitControlItems.INDICATION,
                                                (Byte)ColorOption);
            }
            catch (Exception e)
            {
                _logger.Log(e.ToString(), Category.Exception, Priority.High);
            }
        }

        private void SetWMIColor()
        {
            // Guard reached from every caller: in GREEN_RED mode the RGB control items are left
            // untouched.
            if (ColorOption == COLOR_OPTION.GREEN_RED)
            {
                return;
            }
            // send setting to WMI
            try
            {
                // Red, green and blue go as three calls; a throw part way through leaves the later
                // channels unwritten.
                _wmi.SetIndicatorControlOption(_led,
                                               _indicator,
                                               WMIPowerLimitControlItems.COLOR_RED,
                                               Color.R);
                _wmi.SetIndicatorControlOption(_led,
                                               _indicator,
                                               WMIPowerLimitControlItems.GREEN,
                                               Color.G);
                _wmi.SetIndicatorControlOption(_led,
                                               _indicator,
                                               WMIPowerLimitControlItems.BLUE,
                                               Color.B);
            }
            catch (Exception e)
            {
                _logger.Log(e.ToString(), Category.Exception, Priority.High);
            }
        }

        #endregion
    }
}
