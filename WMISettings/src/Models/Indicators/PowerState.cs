/*
 * Models the power-state indicator for one LED, which, unlike the other indicators, keeps separate
 * settings per system power state in a list of PowerStateSetting entries, each with colour,
 * blinking behaviour and frequency. The constructor seeds entries for S0 and S3; Initialize binds
 * the LED and, for the active indicator, rebuilds the list by querying WMI for those two states.
 * Per-state getters and setters locate an entry by its POWER_STATE with a linear search and, while
 * _applySetting is true, write just the changed value and publish UpdateSettingEvent. ApplySetting
 * true selects the indicator and then writes every field of every entry. Frequency is stored as a
 * double and exchanged with WMI as a byte scaled by WMI_FREQUENCY_SCALE.
 */
#region usings

using System;
using System.Linq;
using System.Collections.Generic;
using Prism.Events;

using Prism.Mvvm;
using WMISettings.Interfaces;
using WMISettings.Models.ControlItems;

using System.Windows.Media;
using Infrastructure.Models;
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
    public class PowerState : BindableBase, IPowerState, ISetting
    {
        #region fields

        IEventAggregator _aggregator;
        ILoggerFacade _logger;

        IWMIWrapper _wmi;

        WMI_LED_TYPE _led;
        WMI_LED_COLOR_TYPE _colorType;
        WMI_LED_INDICATOR_OPTION _indicator;

        bool _applySetting;

        /// <summary>
        /// Holds one entry per state, S0 and S3 as built in this class; GetState returns the first
        /// match, so a later entry with the same state is never reached.
        /// </summary>
        List<PowerStateSetting> _states;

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
        /// Fixed at SINGLE_COLOR; each state carries its own RGB colour.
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

        /// <summary>
        /// The single-colour view of this indicator maps to the S0 entry; with no S0 entry the
        /// getter returns Transparent via GetColor.
        /// </summary>
        public Color Color
        {
            get
            {
                return GetColor(POWER_STATE.S0);
            }
            set
            {
                // Stores the colour on the S0 entry; with no such entry this does nothing.
                SetColor(POWER_STATE.S0, value);
                if (_applySetting)
                {
                    PowerStateSetting state = GetState(POWER_STATE.S0);
                    // A missing S0 entry skips both the WMI write and the event.
                    if (state != null)
                    {
                        WMISetColor(state);
                        _aggregator.GetEvent<UpdateSettingEvent>().Publish(this);
                    }
                }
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
                // Runs on every assignment of true, so reassigning true resends all states; false
                // sends nothing.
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
                        // A failed selection skips every state write and the event while
                        // _applySetting remains true.
                        return;
                    }

                    // Each entry is written colour, behaviour then frequency; the helpers log
                    // their own failures, so one failing write does not stop the rest.
                    WMISetAllStates();

                    // update viewmodel
                    _aggregator.GetEvent<UpdateSettingEvent>().Publish(this);
                }
            }
        }

        /// <summary>
        /// The setter swaps the whole list and raises PropertyChanged; GetPowerStateControlItems
        /// replaces the field directly and raises none.
        /// </summary>
        public List<PowerStateSetting> States
        {
            get
            {
                return _states;
            }
            set
            {
                SetProperty(ref _states, value);
            }
        }
        #endregion

        #region constructor

        public PowerState(IEventAggregator aggregator, IUnityContainer container, ILoggerFacade logger)
        {
            _logger = logger;

            // set default property values
            _indicator = WMI_LED_INDICATOR_OPTION.POWER_STATE_INDICATOR;
            _led = WMI_LED_TYPE.ERROR;
            _colorType = WMI_LED_COLOR_TYPE.RGB;
            _applySetting = false;
            // Default entries: S0 solid blue and S3 breathing blue, both at frequency 1, which WMI
            // receives as 10 after scaling.
            _states = new List<PowerStateSetting>();
            _states.Add(new PowerStateSetting(POWER_STATE.S0, Colors.Blue, BLINKING_BEHAVIOR.SOLID, 1));
            _states.Add(new PowerStateSetting(POWER_STATE.S3, Colors.Blue, BLINKING_BEHAVIOR.BREATHING, 1));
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
                               bool currentSetting)
        {
            _led = led;
            _colorType = colorType;
            // Fields are assigned directly, so nothing is written to WMI here; for the active
            // indicator the list is rebuilt from WMI before the event is published.
            _applySetting = currentSetting;

            // update viewmodels
            if (_applySetting)
            {
                GetPowerStateControlItems();

                _aggregator.GetEvent<UpdateSettingEvent>().Publish(this);
            }
        }

        public void InitializeColor(Color NewColor)
        {
            // Changes, in place, only entries whose State is S0, with no WMI write or
            // notification.
            foreach (PowerStateSetting state in _states)
            {
                if (state.State == POWER_STATE.S0)
                {
                    state.Color = NewColor;
                }
            }
        }
        #endregion

        #region private methods

        private void GetPowerStateControlItems()
        {
            // A new list replaces the old one, so references taken from States earlier keep
            // pointing at the previous entries.
            _states = new List<PowerStateSetting>();
            _states.Add(QueryPowerState(POWER_STATE.S0));
            _states.Add(QueryPowerState(POWER_STATE.S3));
        }

        /// <summary>
        /// Gathers the five control-item ids for the requested state, reads behaviour, frequency
        /// and colour, and builds a new PowerStateSetting; a state not listed in the switch yields
        /// null before any WMI call.
        /// </summary>
        private PowerStateSetting QueryPowerState(POWER_STATE State)
        {
            // select appropriate get options control items
            Byte behaviorControlItem = 0;
            Byte frequencyControlItem = 0;
            Byte colorControlItemRed = 0;
            Byte colorControlItemGreen = 0;
            Byte colorControlItemBlue = 0;

            // READY_MODE and S5 have control items here, but only S0 and S3 are queried. The WMI
            // setters handle only S0 and S3.
            switch (State)
            {
                // Each state has its own five control items: behaviour, frequency, and red, green
                // and blue.
                case POWER_STATE.S0:
                    behaviorControlItem = WMIPowerStateControlItems.S0_BEHAVIOR;
                    frequencyControlItem = WMIPowerStateControlItems.S0_FREQUENCY;
                    colorControlItemRed = WMIPowerStateControlItems.S0_COLOR_RED;
                    colorControlItemGreen = WMIPowerStateControlItems.S0_GREEN;
                    colorControlItemBlue = WMIPowerStateControlItems.S0_BLUE;
                    break;
                case POWER_STATE.S3:
                    behaviorControlItem = WMIPowerStateControlItems.S3_BEHAVIOR;
                    frequencyControlItem = WMIPowerStateControlItems.S3_FREQUENCY;
                    colorControlItemRed = WMIPowerStateControlItems.S3_COLOR_RED;
                    colorControlItemGreen = WMIPowerStateControlItems.S3_GREEN;
                    colorControlItemBlue = WMIPowerStateControlItems.S3_BLUE;
                    break;
                case POWER_STATE.READY_MODE:
                    behaviorControlItem = WMIPowerStateControlItems.READY_MODE_BEHAVIOR;
                    frequencyControlItem = WMIPowerStateControlItems.READY_MODE_FREQUENCY;
                    colorControlItemRed = WMIPowerStateControlItems.READY_MODE_COLOR_RED;
                    colorControlItemGreen = WMIPowerStateControlItems.READY_MODE_GREEN;
                    colorControlItemBlue = WMIPowerStateControlItems.READY_MODE_BLUE;
                    break;
                case POWER_STATE.S5:
                    behaviorControlItem = WMIPowerStateControlItems.S5_BEHAVIOR;
                    frequencyControlItem = WMIPowerStateControlItems.S5_FREQUENCY;
                    colorControlItemRed = WMIPowerStateControlItems.S5_COLOR_RED;
                    colorControlItemGreen = WMIPowerStateControlItems.S5_GREEN;
                    colorControlItemBlue = WMIPowerStateControlItems.S5_BLUE;
                    break;
                default:
                    return null;
            }

            // get settings from WMI
            BLINKING_BEHAVIOR behavior;
            // The behaviour and frequency reads are not inside a try, so an exception from them
            // leaves this method and Initialize; only the colour read is caught.
            Byte? wmiBehavior = _wmi.GetIndicatorControlItem(_led,
                                                             _indicator,
                                                             behaviorControlItem);
            // A null byte falls back to SOLID; otherwise the byte is cast straight to
            // BLINKING_BEHAVIOR.
            behavior = (BLINKING_BEHAVIOR)(wmiBehavior.HasValue ? wmiBehavior.Value : (Byte)BLINKING_BEHAVIOR.SOLID);
            var wmiFrequency = _wmi.GetIndicatorControlItem(_led,
                                                            _indicator,
                                                            frequencyControlItem);
            // The byte is divided by WMI_FREQUENCY_SCALE, so 15 becomes 1.5; a null result gives
            // 1.
            double frequency = wmiFrequency.HasValue ? Convert.ToDouble(wmiFrequency) / PowerStateSetting.WMI_FREQUENCY_SCALE : 1;
            Color? color = null;
            try
            {
                color = _wmi.GetColor(_led,
                                      _indicator,
                                      colorControlItemRed,
                                      colorControlItemGreen,
                                      colorControlItemBlue);
            }
            catch (Exception e)
            {
                _logger.Log(e.ToString(), Category.Exception, Priority.High);
            }
            // A failed or null colour read falls back to Blue while behaviour and frequency keep
            // their WMI values.
            Color wmiColor = color.HasValue ? color.Value : Colors.Blue;

            // construct an instance of a PowerStateSetting to return
            return new PowerStateSetting(State, wmiColor, behavior, frequency);
        }



        /// <summary>
        /// Covers whatever entries the list holds; the per-field helpers act only on S0 and S3 and
        /// skip other states without logging.
        /// </summary>
        private void WMISetAllStates()
        {
            foreach (PowerStateSetting state in _states)
            {
                WMISetColor(state);
                WMISetBehavior(state);
                WMISetFrequency(state);
            }
        }

        private void WMISetFrequency(PowerStateSetting State)
        {
            switch (State.State)
            {
                case POWER_STATE.S0:
                    // send setting to WMI
                    try
                    {
                        // Example: 1.5 times 10 gives 15; a fraction left after scaling is
                        // truncated by the byte cast, so 0.25 gives 2.5 and then 2.
                        _wmi.SetIndicatorControlOption(_led,
                                                       _indicator,
                                                       WMIPowerStateControlItems.S0_FREQUENCY,
                                                       (Byte)(State.Frequency * PowerStateSetting.WMI_FREQUENCY_SCALE));
                    }
                    catch (Exception e)
                    {
                        _logger.Log(e.ToString(), Category.Exception, Priority.High);
                    }
                    break;
                // S3 uses its own frequency control item; any other state writes nothing.
                case POWER_STATE.S3:

                    // send setting to WMI
                    try
                    {
                        _wmi.SetIndicatorControlOption(_led,
                                                       _indicator,
                                                       WMIPowerStateControlItems.S3_FREQUENCY,
                                                       (Byte)(State.Frequency * PowerStateSetting.WMI_FREQUENCY_SCALE));
                    }
                    catch (Exception e)
                    {
                        _logger.Log(e.ToString(), Category.Exception, Priority.High);
                    }
                    break;
            }
        }

        /// <summary>
        /// Writes three byte control items for the entry's state; states other than S0 and S3 fall
        /// through the switch with nothing sent.
        /// </summary>
        private void WMISetColor(PowerStateSetting State)
        {
            switch (State.State)
            {
                case POWER_STATE.S0:

                    // send settings to WMI
                    try
                    {
                        // A throw on red or green leaves the later channels unwritten for this
                        // state.
                        _wmi.SetIndicatorControlOption(_led,
                                                       _indicator,
                                                       WMIPowerStateControlItems.S0_COLOR_RED,
                                                       State.Color.R);
                        _wmi.SetIndicatorControlOption(_led,
                                                       _indicator,
                                                       WMIPowerStateControlItems.S0_GREEN,
                                                       State.Color.G);
                        _wmi.SetIndicatorControlOption(_led,
                                                       _indicator,
                                                       WMIPowerStateControlItems.S0_BLUE,
                                                       State.Color.B);
                    }
                    catch (Exception e)
                    {
                        _logger.Log(e.ToString(), Category.Exception, Priority.High);
                    }
                    break;
                case POWER_STATE.S3:

                    // send settings to WMI
                    try
                    {
                        _wmi.SetIndicatorControlOption(_led,
                                                       _indicator,
                                                       WMIPowerStateControlItems.S3_COLOR_RED,
                                                       State.Color.R);
                        _wmi.SetIndicatorControlOption(_led,
                                                       _indicator,
                                                       WMIPowerStateControlItems.S3_GREEN,
                                                       State.Color.G);
                        _wmi.SetIndicatorControlOption(_led,
                                                       _indicator,
                                                       WMIPowerStateControlItems.S3_BLUE,
                                                       State.Color.B);
                    }
                    catch (Exception e)
                    {
                        _logger.Log(e.ToString(), Category.Exception, Priority.High);
                    }
                    break;
            }
        }

        private void WMISetBehavior(PowerStateSetting State)
        {
            switch (State.State)
            {
                case POWER_STATE.S0:
                    // send setting to WMI
                    try
                    {
                        // The enum's numeric value is sent as a single byte.
                        _wmi.SetIndicatorControlOption(_led,
                                                       _indicator,
                                                       WMIPowerStateControlItems.S0_BEHAVIOR,
                                                       (Byte)State.Behavior);
                    }
                    catch (Exception e)
                    {
                        _logger.Log(e.ToString(), Category.Exception, Priority.High);
                    }
                    break;
                case POWER_STATE.S3:
                    // send setting to WMI
                    try
                    {
                        _wmi.SetIndicatorControlOption(_led,
                                                       _indicator,
                                                       WMIPowerStateControlItems.S3_BEHAVIOR,
                                                       (Byte)State.Behavior);
                    }
                    catch (Exception e)
                    {
                        _logger.Log(e.ToString(), Category.Exception, Priority.High);
                    }
                    break;
            }
        }

        /// <summary>
        /// Linear search by state; returns null when no entry matches, which every caller in this
        /// class checks.
        /// </summary>
        private PowerStateSetting GetState(POWER_STATE state)
        {
            foreach (PowerStateSetting matchingState in _states)
            {
                if (matchingState.State == state)
                {
                    return matchingState;
                }
            }

            return null;
        }

        #endregion

        #region IPowerState methods

        /// <summary>
        /// Ignores a state with no entry; otherwise the entry changes and, while applying, only its
        /// behaviour control item is rewritten.
        /// </summary>
        public void SetBehavior(POWER_STATE state, BLINKING_BEHAVIOR behavior)
        {
            var foundState = GetState(state);
            if (foundState != null)
            {
                // The entry is always updated; the WMI write and event follow only while applying.
                foundState.Behavior = behavior;
                // update viewmodel if necessary
                if (_applySetting)
                {
                    WMISetBehavior(foundState);
                    _aggregator.GetEvent<UpdateSettingEvent>().Publish(this);
                }
            }
        }

        public BLINKING_BEHAVIOR GetBehavior(POWER_STATE state)
        {
            var foundState = GetState(state);
            if (foundState != null)
            {
                return foundState.Behavior;
            }

            // For an absent state: SOLID here, -1 for frequency, Transparent for colour. SetColor
            // returns false.
            return BLINKING_BEHAVIOR.SOLID;
        }

        /// <summary>
        /// Accepts any double; the value reaches WMI only through the byte cast in WMISetFrequency,
        /// so any part finer than 0.1 is dropped.
        /// </summary>
        public void SetFrequency(POWER_STATE state, Double frequency)
        {
            var foundState = GetState(state);
            if (foundState != null)
            {
                // Stored unscaled; WMISetFrequency multiplies by WMI_FREQUENCY_SCALE when sending.
                foundState.Frequency = frequency;
                // update viewmodel if necessary
                if (_applySetting)
                {
                    WMISetFrequency(foundState);
                    _aggregator.GetEvent<UpdateSettingEvent>().Publish(this);
                }
            }
        }

        public Double GetFrequency(POWER_STATE state)
        {
            var foundState = GetState(state);
            if (foundState != null)
            {
                return foundState.Frequency;
            }

            return -1;
        }

        /// <summary>
        /// Reads the stored entry, not WMI; because setters store values without writing them while
        /// not applying, this can differ from firmware.
        /// </summary>
        public Color GetColor(POWER_STATE state)
        {
            var foundState = GetState(state);
            if (foundState != null)
            {
                return foundState.Color;
            }

            return Colors.Transparent;
        }

        /// <summary>
        /// Returns whether an entry for the state exists; the colour is kept on the entry even when
        /// not applying and is sent later when ApplySetting becomes true.
        /// </summary>
        public bool SetColor(POWER_STATE state, Color color)
        {
            var foundState = GetState(state);
            if (foundState != null)
            {
                foundState.Color = color;
                if (_applySetting)
                {
                    WMISetColor(foundState);

                    _aggregator.GetEvent<UpdateSettingEvent>().Publish(this);
                }

                return true;
            }

            return false;
        }
        #endregion

    }

    /// <summary>
    /// Holds one power state's colour, behaviour and frequency; its setters assign fields without
    /// raising PropertyChanged, even though it derives from BindableBase.
    /// </summary>
    public class PowerStateSetting : BindableBase
    {
        #region fields
        /// <summary>
        /// Factor between the stored frequency and the byte exchanged with WMI: a stored 1 travels
        /// as 10 and a byte 25 reads back as 2.5. It is a public mutable static, shared by reads
        /// and writes across every instance.
        /// </summary>
        public static Double WMI_FREQUENCY_SCALE = 10.0;

        POWER_STATE _state;
        BLINKING_BEHAVIOR _behavior;
        Double _frequency;
        Color _color;
        #endregion

        #region properties

        /// <summary>
        /// Fixed at construction; the parameterless constructor leaves it at the enum's default
        /// value.
        /// </summary>
        public POWER_STATE State
        {
            get
            {
                return _state;
            }
        }

        public BLINKING_BEHAVIOR Behavior
        {
            get
            {
                return _behavior;
            }
            set
            {
                _behavior = value;
            }
        }

        public Double Frequency
        {
            get
            {
                return _frequency;
            }
            set
            {
                _frequency = value;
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
                _color = value;
            }
        }

        #endregion

        #region constructors
        public PowerStateSetting(POWER_STATE state, Color color, BLINKING_BEHAVIOR behavior, Double frequency)
        {
            _state = state;
            _color = color;
            _behavior = behavior;
            _frequency = frequency;
        }

        /// <summary>
        /// Leaves every field at its default: zero-valued state, behaviour and frequency, and a
        /// Color with all channels 0.
        /// </summary>
        public PowerStateSetting()
        {

        }
        #endregion
    }
}
