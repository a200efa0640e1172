using Prism.Mvvm;
using LEDControl.Interfaces;
using Unity;
using Prism.Events;
using Infrastructure.Events;
using System.Windows.Media;
using System;

namespace LEDManager.Modules.LEDControl.ViewModels
{
    /// <summary>
    /// View model for the activity-light panel. It holds one swatch brush and one colour picker per
    /// light, all fed from the shared ISettingOptions, and keeps them in step through aggregated
    /// events.
    /// </summary>
    public class LEDControlViewModel : BindableBase
    {
        IEventAggregator _events;
        IUnityContainer _container;

        ISettingOptions _settingOptions;
        public ISettingOptions SettingOptions { get { return _settingOptions; } set { SetProperty(ref _settingOptions, value); } }

        /// <summary>
        /// This is a pass-through with no backing field, so it never raises its own change
        /// notification. NewLED and UpdateSelectedColorPicker raise "Selected" by hand after the
        /// selection changes.
        /// </summary>
        public Infrastructure.Models.WMI_LED_INDICATOR_OPTION Selected
        {
            get { return SettingOptions.SelectedIndicator; }
        }

        bool _enabled;
        /// <summary>
        /// Starts true. Both DisableAllEvent and LoadingEvent feed DisableControl, so a true
        /// payload disables the panel and false enables it.
        /// </summary>
        public bool Enabled
        {
            get { return _enabled; }
            set { SetProperty(ref _enabled, value); }
        }

        SolidColorBrush _cpuBrush;
        /// <summary>
        /// CPUColor is read from this brush, so setting the brush also announces CPUColor for
        /// bindings that use the Color rather than the brush.
        /// </summary>
        public SolidColorBrush CPUBrush { get { return _cpuBrush; } set { SetProperty(ref _cpuBrush, value); RaisePropertyChanged("CPUColor"); } }
        public System.Windows.Media.Color CPUColor
        {
            get
            {
                // Reads the brush's Color dependency property, so the brush must already be set.
                // UpdateBrushes sets it once SettingOptions resolves.
                return (System.Windows.Media.Color)_cpuBrush.GetValue(SolidColorBrush.ColorProperty);
            }
        }
        IColorPicker _cpuColorPicker;
        public IColorPicker CPUColorPicker { get { return _cpuColorPicker; } set { SetProperty(ref _cpuColorPicker, value); } }

        SolidColorBrush _ethernetBrush;
        public SolidColorBrush EthernetBrush { get { return _ethernetBrush; } set { SetProperty(ref _ethernetBrush, value); } }
        IColorPicker _ethernetColorPicker;
        public IColorPicker EthernetColorPicker { get { return _ethernetColorPicker; } set { SetProperty(ref _ethernetColorPicker, value); } }

        SolidColorBrush _hddBrush;
        public SolidColorBrush HDDBrush { get { return _hddBrush; } set { SetProperty(ref _hddBrush, value); } }
        IColorPicker _hddColorPicker;
        public IColorPicker HDDColorPicker { get { return _hddColorPicker; } set { SetProperty(ref _hddColorPicker, value); } }

        SolidColorBrush _powerLimitBrush;
        /// <summary>
        /// PowerLimitColor is paired with this brush the same way CPUColor is with CPUBrush, and is
        /// announced with it.
        /// </summary>
        public SolidColorBrush PowerLimitBrush { get { return _powerLimitBrush; } set { SetProperty(ref _powerLimitBrush, value); RaisePropertyChanged("PowerLimitColor"); } }
        public System.Windows.Media.Color PowerLimitColor
        {
            get
            {
                return (System.Windows.Media.Color)_powerLimitBrush.GetValue(SolidColorBrush.ColorProperty);
            }
        }
        IColorPicker _powerLimitColorPicker;
        public IColorPicker PowerLimitColorPicker { get { return _powerLimitColorPicker; } set { SetProperty(ref _powerLimitColorPicker, value); } }

        SolidColorBrush _wifiBrush;
        public SolidColorBrush WiFiBrush { get { return _wifiBrush; } set { SetProperty(ref _wifiBrush, value); } }
        IColorPicker _wifiColorPicker;
        public IColorPicker WiFiColorPicker { get { return _wifiColorPicker; } set { SetProperty(ref _wifiColorPicker, value); } }

        public LEDControlViewModel(IUnityContainer container, IEventAggregator events)
        {
            _container = container;

            _events = events;
            _enabled = true;
            _events?.GetEvent<DisableAllEvent>().Subscribe(DisableControl);
            _events.GetEvent<LoadingEvent>().Subscribe(DisableControl);
            //==================================================================
            //  Event subscription for the updating of the LED colors.
            //==================================================================
            _events?.GetEvent<RefreshColorPickerColorsEvent>().Subscribe(UpdateBrushes);
            //==================================================================
            //  Dynamically created LEDs are only created when a new one is 
            //  selected. This ensures our event is only triggered when the
            //  specific LED associated with this control is selected.
            //==================================================================
            _events.GetEvent<NewLEDColorPickerEvent>().Subscribe(NewLED);
            //==================================================================
            //  Event subscription for the updating of the dropdown indicator.
            //  this is mainly used for updating the color control without
            //  re-rendering the entire page. The main page will create a new
            //  color picker only when that LED is new. If the LED has been
            //  selected before, it will just push that COLOR_PICKER_ID to the
            //  event.
            //==================================================================
            _events.GetEvent<NewIndicatorSelectedEvent>().Subscribe(UpdateSelectedColorPicker);

            //==================================================================
            //  Dependency Injection and setup for the main LED control.
            //==================================================================
            SettingOptions = _container?.Resolve<ISettingOptions>();
            // When no ISettingOptions can be resolved, no pickers or brushes are created.
            if (SettingOptions != null)
            {
                //==============================================================
                //  Create our color pickers for each of the LEDs.
                //==============================================================
                _cpuColorPicker = _container.Resolve<IColorPicker>();
                // Pickers go into the fields rather than the properties, and no change
                // notification is raised for them here. Each picker gets its COLOR_PICKER_ID and
                // the stored colour for its light.
                _cpuColorPicker.Initialize(global::LEDControl.Models.COLOR_PICKER_ID.CPU, SettingOptions.CPUUsage.Color);
                _ethernetColorPicker = _container.Resolve<IColorPicker>();
                _ethernetColorPicker.Initialize(global::LEDControl.Models.COLOR_PICKER_ID.ETHERNET, SettingOptions.EthernetActivity.Color);
                _hddColorPicker = _container.Resolve<IColorPicker>();
                _hddColorPicker.Initialize(global::LEDControl.Models.COLOR_PICKER_ID.HDD, SettingOptions.HDDActivity.Color);
                _powerLimitColorPicker = _container.Resolve<IColorPicker>();
                _powerLimitColorPicker.Initialize(global::LEDControl.Models.COLOR_PICKER_ID.POWER_LIMIT, SettingOptions.PowerLimit.Color);
                _wifiColorPicker = _container.Resolve<IColorPicker>();
                _wifiColorPicker.Initialize(global::LEDControl.Models.COLOR_PICKER_ID.WIFI, SettingOptions.WiFiActivity.Color);

                //==============================================================
                //  Update the color swatches with our initial colors.
                //==============================================================
                UpdateBrushes();
            }
        }

        /// <summary>
        ///     Disables or enables the user controls, e.g. while the GUI is
        /// loading up.
        /// </summary>
        /// <param name="disable"></param>
        private void DisableControl(bool disable)
        {
            // Inverts the payload, so true means disabled.
            Enabled = !disable;
        }

        /// <summary>
        ///     Event driven method. Updates the color pickers and the color
        /// swatches when a newly implemented indicator has been selected.
        /// </summary>
        private void NewLED()
        {
            // Selected is announced first, then the swatches and pickers are rebuilt from the
            // current SettingOptions values.
            RaisePropertyChanged("Selected");
            UpdateBrushes();    // Update our color swatches.
            UpdateAllColorPickers();    // Update the color pickers.
        }
        /// <summary>
        ///     Updates the swatches when new LEDs are created. This event is
        /// triggered when the custom indicator dropdown index changes. This
        /// method handles that change and updates the corresponding swatch for
        /// that implemented LED.
        /// </summary>
        private void UpdateBrushes()
        {
            if(SettingOptions != null)
            {
                // Each call creates new brush instances. Brushes compare by reference, so
                // SetProperty always sees a change and the swatches repaint even when the colour
                // is unchanged.
                CPUBrush = new SolidColorBrush(SettingOptions.CPUUsage.Color);
                EthernetBrush = new SolidColorBrush(SettingOptions.EthernetActivity.Color);
                HDDBrush = new SolidColorBrush(SettingOptions.HDDActivity.Color);
                PowerLimitBrush = new SolidColorBrush(SettingOptions.PowerLimit.Color);
                WiFiBrush = new SolidColorBrush(SettingOptions.WiFiActivity.Color);
            }
        }
        /// <summary>
        /// Pushes the stored colour back into every picker, replacing whatever each picker
        /// currently holds.
        /// </summary>
        private void UpdateAllColorPickers()
        {
            CPUColorPicker?.SetColor(SettingOptions.CPUUsage.Color);
            EthernetColorPicker?.SetColor(SettingOptions.EthernetActivity.Color);
            HDDColorPicker?.SetColor(SettingOptions.HDDActivity.Color);
            PowerLimitColorPicker?.SetColor(SettingOptions.PowerLimit.Color);
            WiFiColorPicker?.SetColor(SettingOptions.WiFiActivity.Color);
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
            // Fires off whenever a new indicator is selected.
            RaisePropertyChanged("Selected");
            // Only the picker matching the chosen indicator is resynced, so the other pickers keep
            // their current state. Indicators not listed here are ignored.
            switch (indicator)
            {
                case Infrastructure.Models.WMI_LED_INDICATOR_OPTION.ETHERNET_INDICATOR:
                    EthernetColorPicker?.SetColor(SettingOptions.EthernetActivity.Color);
                    break;
                case Infrastructure.Models.WMI_LED_INDICATOR_OPTION.HDD_ACTIVITY_INDICATOR:
                    HDDColorPicker?.SetColor(SettingOptions.HDDActivity.Color);
                    break;
                case Infrastructure.Models.WMI_LED_INDICATOR_OPTION.POWER_LIMIT_INDICATOR:
                    PowerLimitColorPicker?.SetColor(SettingOptions.PowerLimit.Color);
                    break;
                case Infrastructure.Models.WMI_LED_INDICATOR_OPTION.WIFI_INDICATOR:
                    WiFiColorPicker?.SetColor(SettingOptions.WiFiActivity.Color);
                    break;
                case Infrastructure.Models.WMI_LED_INDICATOR_OPTION.SOFTWARE_INDICATOR_CPU:
                    CPUColorPicker?.SetColor(SettingOptions.CPUUsage.Color);
                    break;
                default:
                    break;
            }
        }
    }
}
