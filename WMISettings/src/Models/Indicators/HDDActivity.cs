/*
 * Models the hard-drive-activity indicator for one LED and keeps it in step with firmware through
 * the IWMIWrapper resolved from the container. Initialize binds the object to an LED and, when
 * this is the active indicator, pulls its colour and behaviour back from WMI. After that, setting
 * ApplySetting to true selects this indicator on the LED and pushes colour and behaviour down. The
 * Color and Behavior setters write to WMI only while _applySetting is true. ApplySetting, Color
 * and Initialize announce their changes through UpdateSettingEvent with this object as payload.
 * Every WMI call is wrapped so that a failure is logged at high priority rather than thrown.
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
using Prism.Logging;
using Infrastructure.Events;
using System.ServiceModel;
using Infrastructure.Service;
using System.ServiceProcess;

#endregion

namespace WMISettings.Models.Indicators
{
    public class HDDActivity : BindableBase, IHDDActivity, ISetting
    {

        #region fields

        IEventAggregator _aggregator;
        ILoggerFacade _logger;

        /// <summary>
        /// Stays null if resolution in the constructor fails; every use in this class sits inside a
        /// try, so the resulting exception is logged instead of propagating.
        /// </summary>
        IWMIWrapper _wmi;

        /// <summary>
        /// Starts as WMI_LED_TYPE.ERROR and is replaced by Initialize; all WMI reads and writes
        /// address this LED.
        /// </summary>
        WMI_LED_TYPE _led;
        WMI_LED_COLOR_TYPE _colorType;
        WMI_LED_INDICATOR_OPTION _indicator;

        bool _applySetting;
        Color _color;
        BASIC_BEHAVIOR _behavior;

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

        /// <summary>
        /// Fixed at SINGLE_COLOR: this indicator has no two-colour mode, unlike the power-limit
        /// one.
        /// </summary>
        public COLOR_OPTION ColorOption
        {
            get
            {
                return COLOR_OPTION.SINGLE_COLOR;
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
                // This block runs whenever true is assigned, even if the value was already true,
                // so reassigning true resends the whole setting. Assigning false sends nothing to
                // WMI.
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
                        // If selecting the indicator fails, colour and behaviour are not written
                        // and no event is published, although _applySetting has already become
                        // true.
                        return;
                    }

                    // Colour goes before behaviour; each helper logs its own failure, so one
                    // failing does not stop the other or the event.
                    SetWMIColor();
                    SetWMIBehavior();

                    // update viewmodel
                    _aggregator.GetEvent<UpdateSettingEvent>().Publish(this);
                }
            }
        }

        public BASIC_BEHAVIOR Behavior
        {
            get
            {
                return _behavior;
            }
            set
            {
                SetProperty(ref _behavior, value);
                // Unlike the Color setter, a behaviour change is written to WMI without publishing
                // UpdateSettingEvent.
                if (_applySetting)
                {
                    SetWMIBehavior();
                }
            }
        }

        public Color Color
        {
            get
            {
                return _color;
            }
            set
            {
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

        public HDDActivity(IEventAggregator aggregator, IUnityContainer container, ILoggerFacade logger)
        {
            _logger = logger;

            // set default property values
            _indicator = WMI_LED_INDICATOR_OPTION.HDD_ACTIVITY_INDICATOR;
            _led = WMI_LED_TYPE.ERROR;
            _colorType = WMI_LED_COLOR_TYPE.RGB;
            _color = Colors.Blue;
            _behavior = BASIC_BEHAVIOR.OFF_TO_ON;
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
            // Fields are assigned directly, bypassing the property setters, so nothing is written
            // to WMI and no PropertyChanged is raised here.
            _led = led;
            _colorType = colorType;
            _applySetting = applySetting;

            // update viewmodels
            if (_applySetting)
            {
                // Only the active indicator reads its stored values back from WMI; otherwise the
                // constructor defaults remain.
                GetHDDActivityControlItems();

                _aggregator.GetEvent<UpdateSettingEvent>().Publish(this);
            }
        }

        public void InitializeColor(Color NewColor)
        {
            // Sets the field only: no PropertyChanged, no WMI write and no event, even when
            // _applySetting is true.
            _color = NewColor;
        }
        #endregion

        #region private methods

        private void SetWMIBehavior()
        {
            // send setting to WMI
            try
            {
                // The enum's numeric value is sent as a single byte.
                _wmi.SetIndicatorControlOption(_led,
                                               _indicator,
                                               WMIHDDControlItems.BEHAVIOR,
                                               (Byte)Behavior);
            }
            catch (Exception e)
            {
                _logger.Log(e.ToString(), Category.Exception, Priority.High);
            }
        }

        private void SetWMIColor()
        {
            // send settings to WMI
            try
            {
                // The colour is written as three separate byte control items, red, green then
                // blue; if one call throws, the later channels are not written.
                _wmi.SetIndicatorControlOption(_led,
                                               _indicator,
                                               WMIHDDControlItems.COLOR_RED,
                                               Color.R);
                _wmi.SetIndicatorControlOption(_led,
                                               _indicator,
                                               WMIHDDControlItems.GREEN,
                                               Color.G);
                _wmi.SetIndicatorControlOption(_led,
                                               _indicator,
                                               WMIHDDControlItems.BLUE,
                                               Color.B);
            }
            catch (Exception e)
            {
                _logger.Log(e.ToString(), Category.Exception, Priority.High);
            }
        }

        private void GetHDDActivityControlItems()
        {
            // get settings from WMI
            Color? wmiColor = null;
            try
            {
                wmiColor = _wmi.GetColor(_led,
                                         _indicator,
                                         WMIHDDControlItems.COLOR_RED,
                                         WMIHDDControlItems.GREEN,
                                         WMIHDDControlItems.BLUE);
                // A null result from GetColor falls back to Blue, the constructor default.
                _color = wmiColor.HasValue ? wmiColor.Value : Colors.Blue;
            }
            catch (Exception e)
            {
                _logger.Log(e.ToString(), Category.Exception, Priority.High);
                // A failed colour read returns before the behaviour read, so _behavior keeps its
                // previous value.
                return;
            }
            try
            {
                var wmiBehavior = _wmi.GetIndicatorControlItem(_led,
                                                              _indicator,
                                                              WMIHDDControlItems.BEHAVIOR);
                // The byte read from WMI is cast straight to BASIC_BEHAVIOR; a null result falls
                // back to OFF_TO_ON.
                _behavior = (BASIC_BEHAVIOR)(wmiBehavior.HasValue ? wmiBehavior.Value : (Byte)BASIC_BEHAVIOR.OFF_TO_ON);
            }
            catch (Exception e)
            {
                _logger.Log(e.ToString(), Category.Exception, Priority.High);
            }
        }

        #endregion
    }

}
