/*
 * Backs a list of six LEDs, keeping for each one its setting, indicator option, colour brush and
 * the visibility of an unknown-software warning. Settings come in from the shared ICurrentSettings
 * at construction, and later through UpdateSettingEvent and UpdateAllSettingsEvent. UpdateSetting
 * routes each setting to its LED's properties by LED type. A user choice goes through the
 * UpdateSelectedLED command into the SelectedLED setter, which publishes NewLEDSelectedEvent; this
 * class also subscribes to that event and updates its own field quietly. Indicator setters publish
 * ChangeIndicatorEvent. UpdateSetting writes the indicator fields directly, so values that arrive
 * from settings are not published again.
 */
using LEDControl.Interfaces;
using Prism.Events;
using Prism.Logging;
using Unity;
using System.Windows.Media;
using System;
using Infrastructure.Models;
using Infrastructure.Events;
using Prism.Commands;
using Infrastructure.Interfaces;
using Prism.Mvvm;
using System.Windows;

namespace LEDControl.ViewModels
{
    public class LEDListViewModel : BindableBase
    {
        #region Local Variables

        private IUnityContainer _container;
        private IEventAggregator _events;
        private ILoggerFacade _logger;
        private ICurrentSettings _currentSettings;
        private WMI_LED_TYPE _selectedLED;
        private bool _enabled;
        /// <summary>
        /// The type argument is nullable because Prism's generic DelegateCommand accepts only
        /// reference types or Nullable value types as its parameter type.
        /// </summary>
        private DelegateCommand<WMI_LED_TYPE?> _updateSelectedLED;
        private ISetting _powerButton;
        private WMI_LED_INDICATOR_OPTION _powerButtonIndicator;
        private SolidColorBrush _powerButtonBrush;        
        /// <summary>
        /// Visibility.Visible is the enum's zero value, so each warning field starts out Visible
        /// until a setting with a non-software indicator collapses it.
        /// </summary>
        private Visibility _powerButtonUnknown;

        private ISetting _skull;
        private WMI_LED_INDICATOR_OPTION _skullIndicator;
        private SolidColorBrush _skullBrush;
        private Visibility _skullUnknown;

        private ISetting _eyes;
        private WMI_LED_INDICATOR_OPTION _eyesIndicator;
        private SolidColorBrush _eyesBrush;
        private Visibility _eyesUnknown;

        private ISetting _frontLED1;
        private WMI_LED_INDICATOR_OPTION _frontLED1Indicator;
        private SolidColorBrush _frontLED1Brush;
        private Visibility _frontLED1Unknown;

        private ISetting _frontLED2;
        private WMI_LED_INDICATOR_OPTION _frontLED2Indicator;
        private SolidColorBrush _frontLED2Brush;
        private Visibility _frontLED2Unknown;

        private ISetting _frontLED3;
        private WMI_LED_INDICATOR_OPTION _frontLED3Indicator;
        private SolidColorBrush _frontLED3Brush;        
        private Visibility _frontLED3Unknown;

        #endregion

        #region Public Variables

        public WMI_LED_TYPE SelectedLED
        {
            get { return _selectedLED; }
            set
            {
                // The event is published even when SetProperty found the same value. This class's
                // own handler, SelectedLEDChanged, then receives it and raises PropertyChanged
                // again, but it writes the field, so the setter is not re-entered.
                SetProperty(ref _selectedLED, value);

                _events.GetEvent<NewLEDSelectedEvent>().Publish(_selectedLED);
            }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                SetProperty(ref _enabled, value);
            }
        }

        public DelegateCommand<WMI_LED_TYPE?> UpdateSelectedLED
        {
            get { return _updateSelectedLED; }
            set
            {
                SetProperty(ref _updateSelectedLED, value);
            }
        }

        public ISetting PowerButton
        {
            get { return _powerButton; }
            set
            {
                SetProperty(ref _powerButton, value);
            }
        }

        public WMI_LED_INDICATOR_OPTION PowerButtonIndicator
        {
            get { return _powerButtonIndicator; }
            set
            {
                // Only the indicator value is published. The event payload carries no LED type,
                // and the same event type is used by all six indicator setters.
                SetProperty(ref _powerButtonIndicator, value);
                _events.GetEvent<ChangeIndicatorEvent>().Publish(_powerButtonIndicator);
            }
        }

        public string PowerButtonName
        {
            get
            {
                // Returns "Error" until UpdateSetting has assigned a power button setting, for
                // example when ICurrentSettings could not be resolved.
                if (PowerButton == null) return "Error";

                return PowerButton.LED.GetDescription();
            }
        }

        public SolidColorBrush PowerButtonBrush
        {
            get { return _powerButtonBrush; }
            set { SetProperty(ref _powerButtonBrush, value); }
        }

        public Visibility PowerButtonUnknown
        {
            get { return _powerButtonUnknown; }
            set
            {
                SetProperty(ref _powerButtonUnknown, value);
            }
        }

        public ISetting Skull
        {
            get { return _skull; }
            set
            {
                SetProperty(ref _skull, value);
            }
        }

        public WMI_LED_INDICATOR_OPTION SkullIndicator
        {
            get { return _skullIndicator; }
            set
            {
                SetProperty(ref _skullIndicator, value);
                _events.GetEvent<ChangeIndicatorEvent>().Publish(_skullIndicator);
            }
        }

        public string SkullName
        {
            get
            {
                if (Skull == null) return "Error";

                return Skull.LED.GetDescription();
            }
        }

        public SolidColorBrush SkullBrush
        {
            get { return _skullBrush; }
            set { SetProperty(ref _skullBrush, value); }
        }

        public Visibility SkullUnknown
        {
            get { return _skullUnknown; }
            set
            {
                SetProperty(ref _skullUnknown, value);
            }
        }

        public ISetting Eyes
        {
            get { return _eyes; }
            set
            {
                SetProperty(ref _eyes, value);
            }
        }

        public WMI_LED_INDICATOR_OPTION EyesIndicator
        {
            get { return _eyesIndicator; }
            set
            {
                SetProperty(ref _eyesIndicator, value);
                _events.GetEvent<ChangeIndicatorEvent>().Publish(_eyesIndicator);
            }
        }

        public string EyesName
        {
            get
            {
                if (Eyes == null) return "Error";

                return Eyes.LED.GetDescription();
            }
        }

        public SolidColorBrush EyesBrush
        {
            get { return _eyesBrush; }
            set { SetProperty(ref _eyesBrush, value); }
        }

        public Visibility EyesUnknown
        {
            get { return _eyesUnknown; }
            set
            {
                SetProperty(ref _eyesUnknown, value);
            }
        }

        public ISetting FrontLED1
        {
            get { return _frontLED1; }
            set
            {
                SetProperty(ref _frontLED1, value);
            }
        }

        public WMI_LED_INDICATOR_OPTION FrontLED1Indicator
        {
            get { return _frontLED1Indicator; }
            set
            {
                SetProperty(ref _frontLED1Indicator, value);
                _events.GetEvent<ChangeIndicatorEvent>().Publish(_frontLED1Indicator);
            }
        }

        public string FrontLED1Name
        {
            get
            {
                if (FrontLED1 == null) return "Error";

                return FrontLED1.LED.GetDescription();
            }
        }

        public SolidColorBrush FrontLED1Brush
        {
            get { return _frontLED1Brush; }
            set { SetProperty(ref _frontLED1Brush, value); }
        }

        public Visibility FrontLED1Unknown
        {
            get { return _frontLED1Unknown; }
            set
            {
                SetProperty(ref _frontLED1Unknown, value);
            }
        }

        public ISetting FrontLED2
        {
            get { return _frontLED2; }
            set
            {
                SetProperty(ref _frontLED2, value);
            }
        }

        public WMI_LED_INDICATOR_OPTION FrontLED2Indicator
        {
            get { return _frontLED2Indicator; }
            set
            {
                SetProperty(ref _frontLED2Indicator, value);
                _events.GetEvent<ChangeIndicatorEvent>().Publish(_frontLED2Indicator);
            }
        }

        public string FrontLED2Name
        {
            get
            {
                if (FrontLED2 == null) return "Error";

                return FrontLED2.LED.GetDescription();
            }
        }

        public SolidColorBrush FrontLED2Brush
        {
            get { return _frontLED2Brush; }
            set { SetProperty(ref _frontLED2Brush, value); }
        }

        public Visibility FrontLED2Unknown
        {
            get { return _frontLED2Unknown; }
            set
            {
                SetProperty(ref _frontLED2Unknown, value);
            }
        }

        public ISetting FrontLED3
        {
            get { return _frontLED3; }
            set
            {
                SetProperty(ref _frontLED3, value);
            }
        }

        public WMI_LED_INDICATOR_OPTION FrontLED3Indicator
        {
            get { return _frontLED3Indicator; }
            set
            {
                SetProperty(ref _frontLED3Indicator, value);
                _events.GetEvent<ChangeIndicatorEvent>().Publish(_frontLED3Indicator);
            }
        }

        public string FrontLED3Name
        {
            get
            {
                if (FrontLED3 == null) return "Error";

                return FrontLED3.LED.GetDescription();
            }
        }

        public SolidColorBrush FrontLED3Brush
        {
            get { return _frontLED3Brush; }
            set { SetProperty(ref _frontLED3Brush, value); }
        }

        public Visibility FrontLED3Unknown
        {
            get { return _frontLED3Unknown; }
            set
            {
                SetProperty(ref _frontLED3Unknown, value);
            }
        }

        #endregion

        #region Constructors

        public LEDListViewModel(IUnityContainer container, IEventAggregator events, ILoggerFacade logger)
        {
            _container = container;
            _events = events;
            _logger = logger;
            // Set through the field, so no PropertyChanged is raised while the object is still
            // being constructed.
            _enabled = true;

            _updateSelectedLED = new DelegateCommand<WMI_LED_TYPE?>(UpdateLED);

            try
            {
                // If resolving fails, the exception is logged and _currentSettings stays null.
                // UpdateAllSettings and InitializeUnknownSoftwareVisibility then return early,
                // leaving every setting null and every name reading "Error".
                _currentSettings = _container.Resolve<ICurrentSettings>();
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
            // Order matters: UpdateAllSettings collapses warnings for LEDs whose indicator is not
            // software, then the next call shows warnings for those that are software controlled.
            UpdateAllSettings();
            InitializeUnknownSoftwareVisibility();

            // Subscriptions come after the initial load, so events published during construction
            // are not seen by this instance. Both events route a bool to DisableControl, where
            // true disables the list and false enables it again.
            _events.GetEvent<DisableAllEvent>().Subscribe(DisableControl);
            _events.GetEvent<LoadingEvent>().Subscribe(DisableControl);
            _events.GetEvent<UpdateSettingEvent>().Subscribe(UpdateSetting);
            _events.GetEvent<NewLEDSelectedEvent>().Subscribe(SelectedLEDChanged);
            _events.GetEvent<UpdateAllSettingsEvent>().Subscribe(UpdateAllSettings);
            _events.GetEvent<UnknownSoftwareControlFound>().Subscribe(ShowUnknownSoftware);
        }

        #endregion

        #region Private Methods
        
        /// <summary>
        /// Initializes visibility state of the unknown control ui. 
        /// This is needed since no event will be generated by initial settings.
        /// </summary>
        private void InitializeUnknownSoftwareVisibility()
        {
            // Either a missing settings service or a null settings collection leaves the warnings
            // at their initial values.
            if (_currentSettings?.CurrentSettings == null)
                return;

            foreach (var setting in _currentSettings.CurrentSettings)
            {
                if (setting.Indicator == WMI_LED_INDICATOR_OPTION.SOFTWARE_INDICATOR)
                {
                    UpdateUnknownSoftwareVisibility(setting.LED, true);
                }
            }
        }

        /// <summary>
        /// A null payload is ignored; otherwise the warning for that LED is shown.
        /// </summary>
        private void ShowUnknownSoftware(WMI_LED_TYPE? Led)
        {
            if (Led == null) return;
            UpdateUnknownSoftwareVisibility(Led.Value, true);
        }

        /// <summary>
        /// Sets the visibility on a led control to "visible" or "collapsed"
        /// </summary>
        /// <param name="Led">The LED type to control</param>
        /// <param name="Visible">Is this control visible</param>
        private void UpdateUnknownSoftwareVisibility(WMI_LED_TYPE Led, bool Visible)
        {
            // An LED type not among these six cases changes nothing. Hiding uses Collapsed rather
            // than Hidden, so the warning takes no layout space.
            switch (Led)
            {
                case WMI_LED_TYPE.POWER_BUTTON:
                    PowerButtonUnknown = Visible ? Visibility.Visible : Visibility.Collapsed;
                    break;
                case WMI_LED_TYPE.SKULL:
                    SkullUnknown = Visible ? Visibility.Visible : Visibility.Collapsed;
                    break;
                case WMI_LED_TYPE.EYES:
                    EyesUnknown = Visible ? Visibility.Visible : Visibility.Collapsed;
                    break;
                case WMI_LED_TYPE.FRONT_LED1:
                    FrontLED1Unknown = Visible ? Visibility.Visible : Visibility.Collapsed;
                    break;
                case WMI_LED_TYPE.FRONT_LED2:
                    FrontLED2Unknown = Visible ? Visibility.Visible : Visibility.Collapsed;
                    break;
                case WMI_LED_TYPE.FRONT_LED3:
                    FrontLED3Unknown = Visible ? Visibility.Visible : Visibility.Collapsed;
                    break;                
            }
        }

        private void UpdateLED(WMI_LED_TYPE? NewLED)
        {
            // The lifted comparison treats null as different from any LED, hence the separate null
            // check. For example, with SKULL selected, an EYES parameter assigns EYES and
            // publishes the event, while SKULL or null does nothing.
            if (SelectedLED != NewLED && NewLED != null)
            {
                SelectedLED = NewLED.Value;
            }
        }

        private void DisableControl(bool disable)
        {
            // Enabled is the inverse of the payload, so DisableControl(true) sets Enabled to
            // false.
            Enabled = !disable;          
        }

        private void SelectedLEDChanged(WMI_LED_TYPE NewSelectedLED)
        {
            // Assigning the field rather than the property avoids publishing NewLEDSelectedEvent
            // again from inside its own handler, which would otherwise recurse.
            _selectedLED = NewSelectedLED;
            RaisePropertyChanged(nameof(SelectedLED));
        }

        private void UpdateAllSettings()
        {
            // A null service or collection makes this a no-op.
            var settings = _currentSettings?.CurrentSettings;
            if (settings != null)
            {
                foreach (var setting in settings)
                {
                    UpdateSetting(setting);
                }
            }
        }

        private void UpdateSetting(ISetting Setting)
        {
            // A null Setting makes the switch value null, which matches no case, and the
            // visibility check below skips it too.
            switch (Setting?.LED)
            {
                case WMI_LED_TYPE.POWER_BUTTON:

                    PowerButton = Setting;
                    // The field is written and the change raised by hand, so the indicator
                    // setter's ChangeIndicatorEvent is not published for a value that only
                    // reflects the current settings.
                    _powerButtonIndicator = Setting.Indicator;
                    RaisePropertyChanged(nameof(PowerButtonIndicator));
                    // A new brush is created from the setting's colour on each update instead of
                    // modifying the existing one.
                    PowerButtonBrush = new SolidColorBrush(Setting.Color);
                    break;

                case WMI_LED_TYPE.SKULL:

                    Skull = Setting;
                    _skullIndicator = Setting.Indicator;
                    RaisePropertyChanged(nameof(SkullIndicator));
                    SkullBrush = new SolidColorBrush(Setting.Color);
                    break;

                case WMI_LED_TYPE.EYES:

                    Eyes = Setting;
                    _eyesIndicator = Setting.Indicator;
                    RaisePropertyChanged(nameof(EyesIndicator));
                    EyesBrush = new SolidColorBrush(Setting.Color);
                    break;

                case WMI_LED_TYPE.FRONT_LED1:

                    FrontLED1 = Setting;
                    _frontLED1Indicator = Setting.Indicator;
                    RaisePropertyChanged(nameof(FrontLED1Indicator));
                    FrontLED1Brush = new SolidColorBrush(Setting.Color);
                    break;

                case WMI_LED_TYPE.FRONT_LED2:

                    FrontLED2 = Setting;
                    _frontLED2Indicator = Setting.Indicator;
                    RaisePropertyChanged(nameof(FrontLED2Indicator));
                    FrontLED2Brush = new SolidColorBrush(Setting.Color);
                    break;

                case WMI_LED_TYPE.FRONT_LED3:

                    FrontLED3 = Setting;
                    _frontLED3Indicator = Setting.Indicator;
                    RaisePropertyChanged(nameof(FrontLED3Indicator));
                    FrontLED3Brush = new SolidColorBrush(Setting.Color);
                    break;
            }

            //hides unknown software control warning when it's no longer controlled by software
            if (Setting != null && Setting.Indicator != WMI_LED_INDICATOR_OPTION.SOFTWARE_INDICATOR)
            {
                // Example: a FRONT_LED2 setting whose indicator is anything other than
                // SOFTWARE_INDICATOR sets FrontLED2Unknown to Collapsed. A SOFTWARE_INDICATOR
                // setting leaves the warning as it was; only ShowUnknownSoftware or the initial
                // scan makes it visible.
                UpdateUnknownSoftwareVisibility(Setting.LED, false);
            }

        }
        #endregion
    }
}
