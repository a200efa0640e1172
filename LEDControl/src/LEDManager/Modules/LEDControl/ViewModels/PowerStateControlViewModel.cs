using LEDControl.Interfaces;
using Prism.Mvvm;
using System;
using System.Globalization;
using Unity;
using Prism.Events;
using Prism.Commands;
using System.Windows.Media;
using Infrastructure.Events;
using Infrastructure.Models;

namespace LEDManager.Modules.LEDControl.ViewModels
{
    /// <summary>
    /// View model for the running (S0) and sleep (S3) power-state light. Each state has a swatch, a
    /// colour picker, a blink behaviour and a frequency from 0 to 1, typed as text or stepped by
    /// 0.1.
    /// </summary>
    public class PowerStateControlViewModel : BindableBase
    {
        IEventAggregator _events;
        IUnityContainer _container;
        ISettingOptions _settingOptions;
        public ISettingOptions SettingOptions { get { return _settingOptions; } set { SetProperty(ref _settingOptions, value); } }

        //======================================================================
        #region Frequency Commands & control elements.
        DelegateCommand<object> _frequencyLostFocus;
        /// <summary>
        /// All three frequency commands take a POWER_STATE as the command parameter. Null is
        /// ignored, and any other non-null value fails the unboxing cast.
        /// </summary>
        public DelegateCommand<object> FrequencyLostFocus { get { return _frequencyLostFocus; } set { SetProperty(ref _frequencyLostFocus, value); } }
        DelegateCommand<object> _frequencyIncrease;
        public DelegateCommand<object> FrequencyIncrease { get { return _frequencyIncrease; } set { SetProperty(ref _frequencyIncrease, value); } }
        DelegateCommand<object> _frequencyDecrease;
        public DelegateCommand<object> FrequencyDecrease { get { return _frequencyDecrease; } set { SetProperty(ref _frequencyDecrease, value); } }
        #endregion

        //======================================================================
        #region S0 Controls
        SolidColorBrush _s0Brush;
        public SolidColorBrush S0Brush { get { return _s0Brush; } set { SetProperty(ref _s0Brush, value); } }
        /// <summary>
        /// Reads and writes the model directly with no notification of its own. NewLed raises
        /// S0Behavior and S3Behavior after the model may have changed.
        /// </summary>
        public BLINKING_BEHAVIOR S0Behavior
        {
            get { return SettingOptions.PowerState.GetBehavior(POWER_STATE.S0); }
            set { SettingOptions.PowerState.SetBehavior(POWER_STATE.S0, value); }
        }
        string _s0Frequency;
        /// <summary>
        /// When FrequencyUpdater refuses the text, the field keeps its old value but the change is
        /// still announced. The binding then reads back the old text and the box reverts. The step
        /// buttons are re-evaluated either way. Example: "0.7" is kept, while "abc" reverts to the
        /// previous text.
        /// </summary>
        public string S0Frequency { get { return _s0Frequency; } set { if(FrequencyUpdater(POWER_STATE.S0, value)) SetProperty(ref _s0Frequency, value); else RaisePropertyChanged("S0Frequency"); EnableFrequencyButtons(POWER_STATE.S0); } }
        bool _s0FrequencyIncreaseEnabled;
        public bool S0FrequencyIncreaseEnabled { get { return _s0FrequencyIncreaseEnabled; } set { SetProperty(ref _s0FrequencyIncreaseEnabled, value); } }
        bool _s0FrequencyDecreaseEnabled;
        public bool S0FrequencyDecreaseEnabled { get { return _s0FrequencyDecreaseEnabled; } set { SetProperty(ref _s0FrequencyDecreaseEnabled, value);} }
        IColorPicker _s0ColorPicker;
        public IColorPicker S0ColorPicker { get { return _s0ColorPicker; } set { SetProperty(ref _s0ColorPicker, value); } }
        #endregion

        //======================================================================
        #region S3 Controls
        SolidColorBrush _s3Brush;
        public SolidColorBrush S3Brush { get { return _s3Brush; } set { SetProperty(ref _s3Brush, value); } }
        public BLINKING_BEHAVIOR S3Behavior
        {
            get { return SettingOptions.PowerState.GetBehavior(POWER_STATE.S3); }
            set { SettingOptions.PowerState.SetBehavior(POWER_STATE.S3, value); }
        }
        string _s3Frequency;
        /// <summary>
        /// Follows the same rule as S0Frequency, applied to S3.
        /// </summary>
        public string S3Frequency { get { return _s3Frequency; } set { if(FrequencyUpdater(POWER_STATE.S3, value)) SetProperty(ref _s3Frequency, value); else RaisePropertyChanged("S3Frequency"); EnableFrequencyButtons(POWER_STATE.S3); } }
        bool _s3FrequencyIncreaseEnabled;
        public bool S3FrequencyIncreaseEnabled { get { return _s3FrequencyIncreaseEnabled; } set { SetProperty(ref _s3FrequencyIncreaseEnabled, value); } }
        bool _s3FrequencyDecreaseEnabled;
        public bool S3FrequencyDecreaseEnabled { get { return _s3FrequencyDecreaseEnabled; } set { SetProperty(ref _s3FrequencyDecreaseEnabled, value); } }
        IColorPicker _s3ColorPicker;
        public IColorPicker S3ColorPicker { get { return _s3ColorPicker; } set { SetProperty(ref _s3ColorPicker, value); } }
        #endregion

        public PowerStateControlViewModel(IUnityContainer container, IEventAggregator events)
        {
            _container = container;
            _events = events;

            _frequencyLostFocus = new DelegateCommand<object>(FrequencyLostFocusDelegate);
            _frequencyIncrease = new DelegateCommand<object>(FrequencyIncreaseDelegate);
            _frequencyDecrease = new DelegateCommand<object>(FrequencyDecreaseDelegate);

            _events?.GetEvent<RefreshColorPickerColorsEvent>().Subscribe(UpdateBrushes);
            // These handlers read SettingOptions and the pickers without a null check, so they
            // assume the constructor resolved ISettingOptions.
            _events.GetEvent<NewLEDColorPickerEvent>().Subscribe(NewLed);
            _events.GetEvent<NewIndicatorSelectedEvent>().Subscribe(UpdateSelectedColorPicker);

            //==================================================================
            //  Dependency Injection and setup for the main LED control.
            //==================================================================
            SettingOptions = _container?.Resolve<ISettingOptions>();
            if (SettingOptions != null)
            {
                // Pickers go into the fields directly. Frequencies are loaded before the swatches,
                // so the text boxes and step buttons start from the stored values.
                _s0ColorPicker = _container.Resolve<IColorPicker>();
                _s0ColorPicker.Initialize(global::LEDControl.Models.COLOR_PICKER_ID.POWER_S0, SettingOptions.PowerState.GetColor(POWER_STATE.S0));
                _s3ColorPicker = _container.Resolve<IColorPicker>();
                _s3ColorPicker.Initialize(global::LEDControl.Models.COLOR_PICKER_ID.POWER_S3, SettingOptions.PowerState.GetColor(POWER_STATE.S3));
                SetFrequencySettings();
                UpdateBrushes();
            }
        }

        /// <summary>
        ///     Event driven method. Updates the color pickers and the color
        /// swatches when a newly implemented indicator has been selected.
        /// </summary>
        private void NewLed()
        {
            // Resyncs pickers, swatches, frequency text and buttons from the model. It then
            // announces both behaviours, which have no notification of their own.
            UpdateColorPickers();
            UpdateBrushes();
            SetFrequencySettings();
            RaisePropertyChanged("S0Behavior");
            RaisePropertyChanged("S3Behavior");
        }
        private void UpdateColorPickers()
        {
            S0ColorPicker.SetColor(SettingOptions.PowerState.GetColor(POWER_STATE.S0));
            S3ColorPicker.SetColor(SettingOptions.PowerState.GetColor(POWER_STATE.S3));
        }
        private void UpdateBrushes()
        {
            S0Brush = new SolidColorBrush(SettingOptions.PowerState.GetColor(POWER_STATE.S0));
            S3Brush = new SolidColorBrush(SettingOptions.PowerState.GetColor(POWER_STATE.S3));
        }
        /// <summary>
        ///     Updates the color picker when the indicator selection dropdown
        /// index changes. In cases where the LED has not yet been implemented,
        /// we will not perform the function. This is done to preserve the
        /// same color picker state between when an LED was implemented
        /// previously.
        /// </summary>
        /// <param name="indicator"></param>
        private void UpdateSelectedColorPicker(Infrastructure.Models.WMI_LED_INDICATOR_OPTION indicator)
        {
            switch (indicator)
            {
                // Both pickers are resynced here. Every other indicator leaves this view model
                // untouched.
                case Infrastructure.Models.WMI_LED_INDICATOR_OPTION.POWER_STATE_INDICATOR:
                    S0ColorPicker.SetColor(SettingOptions.PowerState.GetColor(POWER_STATE.S0));
                    S3ColorPicker.SetColor(SettingOptions.PowerState.GetColor(POWER_STATE.S3));
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Resets and enables the frequency buttons based upon the working 
        /// setting value.
        /// </summary>
        private void SetFrequencySettings()
        {
            // Goes through the S0Frequency setter, so the text is checked by FrequencyUpdater like
            // typed input. The value equals the stored one, so the model is not rewritten.
            S0Frequency = SettingOptions.PowerState.GetFrequency(POWER_STATE.S0).ToString(CultureInfo.InvariantCulture);
            EnableFrequencyButtons(POWER_STATE.S0);
            S3Frequency = SettingOptions.PowerState.GetFrequency(POWER_STATE.S3).ToString(CultureInfo.InvariantCulture);
            EnableFrequencyButtons(POWER_STATE.S3);
        }
        /// <summary>
        /// Enables or disables the frequency adjustment buttons so that users
        /// cannot adjust the setting beyond the desired range.
        /// </summary>
        /// <param name="State"></param>
        private void EnableFrequencyButtons(POWER_STATE State)
        {
            switch (State)
            {
                case POWER_STATE.S0:
                    // Increase stays on while the value is below 1.0, and decrease while it is
                    // above 0.0. Example: at 1.0 only increase is off, at 0.0 only decrease is
                    // off, and at 0.5 both are on.
                    S0FrequencyIncreaseEnabled = SettingOptions.PowerState.GetFrequency(POWER_STATE.S0) < 1.0 ? true : false;
                    S0FrequencyDecreaseEnabled = SettingOptions.PowerState.GetFrequency(POWER_STATE.S0) > 0.0 ? true : false;
                    break;
                case POWER_STATE.S3:
                    S3FrequencyIncreaseEnabled = SettingOptions.PowerState.GetFrequency(POWER_STATE.S3) < 1.0 ? true : false;
                    S3FrequencyDecreaseEnabled = SettingOptions.PowerState.GetFrequency(POWER_STATE.S3) > 0.0 ? true : false;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Based upon the current value, this method will round it down to 
        /// the nearest value. Primarily, this function checks for where the 
        /// number is (x.1 - x.9). This will cover cases where someone enters
        /// value, exits the textbox, then these cases where the value may not
        /// end on a desired place. E.G. x.131 will place the value to x.1.
        /// </summary>
        /// <param name="State"></param>
        private void FrequencyLostFocusDelegate(object State)
        {
            // Rewrites the text from the stored model value. Text the model never received, such
            // as "0.", is replaced by the last value that was stored.
            if (State == null)
                return;

            switch ((POWER_STATE)State)
            {
                case POWER_STATE.S0:
                    S0Frequency = SettingOptions.PowerState.GetFrequency((POWER_STATE)State).ToString(CultureInfo.InvariantCulture);
                    break;
                case POWER_STATE.S3:
                    S3Frequency = SettingOptions.PowerState.GetFrequency((POWER_STATE)State).ToString(CultureInfo.InvariantCulture);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Increases the frequency state value by x.1 on every valid call.
        /// An upper limit of 1.0 cannot be passed.
        /// </summary>
        /// <param name="State"></param>
        private void FrequencyIncreaseDelegate(object State)
        {
            if (State == null)
                return;
            // Steps from the stored value, not from the text, so partially typed text such as "0."
            // has no effect on the step.
            double Frequency = SettingOptions.PowerState.GetFrequency((POWER_STATE)State);
            Frequency = Frequency + 0.1;

            // The step is applied only when the result stays within 0 to 1; otherwise nothing
            // changes. Example: 0.4 becomes 0.5, while at 1.0 the result 1.1 is refused.
            if (Frequency <= 1.0 && Frequency >= 0.0)
            {
                // After storing, the text is rebuilt from the model so the box shows the saved
                // value.
                SettingOptions.PowerState.SetFrequency((POWER_STATE)State, Frequency);
                switch ((POWER_STATE)State)
                {
                    case POWER_STATE.S0:
                        S0Frequency = SettingOptions.PowerState.GetFrequency((POWER_STATE)State).ToString(CultureInfo.InvariantCulture);
                        break;
                    case POWER_STATE.S3:
                        S3Frequency = SettingOptions.PowerState.GetFrequency((POWER_STATE)State).ToString(CultureInfo.InvariantCulture);
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Decreases the frequency state value by x.1 on every valid call.
        /// An lower limit of 0.0 cannot be passed.
        /// </summary>
        /// <param name="State"></param>
        private void FrequencyDecreaseDelegate(object State)
        {
            if (State == null)
                return;
            double Frequency = SettingOptions.PowerState.GetFrequency((POWER_STATE)State);
            Frequency = Frequency - 0.1;

            // Example: 0.3 becomes 0.2, while at 0.0 the result -0.1 is refused and nothing
            // changes.
            if (Frequency <= 1.0 && Frequency >= 0.0)
            {
                SettingOptions.PowerState.SetFrequency((POWER_STATE)State, Frequency);
                switch ((POWER_STATE)State)
                {
                    case POWER_STATE.S0:
                        S0Frequency = SettingOptions.PowerState.GetFrequency((POWER_STATE)State).ToString(CultureInfo.InvariantCulture);
                        break;
                    case POWER_STATE.S3:
                        S3Frequency = SettingOptions.PowerState.GetFrequency((POWER_STATE)State).ToString(CultureInfo.InvariantCulture);
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Called when someone changes the textbox value. It checks to make 
        /// sure that the proposed value is acceptable before updating the 
        /// underlying model.
        /// </summary>
        /// <param name="State"></param>
        /// <param name="Value"></param>
        /// <returns></returns>
        private bool FrequencyUpdater(POWER_STATE State, string Value)
        {
            // Input from the textbox is going to be in the range of x.xxx on most
            // allowed cases. We will validate whether or not the input is allowed.
            // If it is not allowed, return false so the caller can reset the input
            // value.

            // Check if less then three characters and not empty entry.
            if (Value.Length > 3 || Value.Length <= 0)
                return false;

            // Attempt to convert to a double.
            double Frequency;
            // The length check above allows at most three characters, which fits "0.5", "1.0",
            // ".5" or "1" but refuses "0.25". Only digits and dots pass this loop, so signs,
            // spaces and exponents are refused before parsing.
            foreach (var V in Value)
            {
                if (Char.IsNumber(V) == false && V != '.')
                    return false;
            }
            // -1 lies outside the range, so text that fails to parse, such as a lone "." or "..",
            // falls through to the refusal below.
            Frequency = -1.0;

            try
            {
                Frequency = Convert.ToDouble(Value, CultureInfo.InvariantCulture);
            }
            catch (Exception) { }

            // Example: "0.7" is accepted, while "2" and "1.5" parse but lie outside 0 to 1 and are
            // refused.
            if (Frequency >= 0.0 && Frequency <= 1.0)
            {
                if (Value[Value.Length - 1] != '.')  // Allow for the entry of a "." to get into the range entry.
                {
                    // Typing "0", then "0.", then "0.6" keeps every step in the box. Only "0" and
                    // "0.6" reach the model, and only when they differ from the stored value.
                    if (Frequency != SettingOptions.PowerState.GetFrequency(State))  // Make sure new the value is not the same as the old one.
                        SettingOptions.PowerState.SetFrequency(State, Frequency);
                }
                return true;
            }
            return false;
        }
    }
}
