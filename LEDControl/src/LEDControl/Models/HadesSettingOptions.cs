using Prism.Events;
using Prism.Mvvm;
using Prism.Logging;

using LEDControl.Interfaces;
using Infrastructure.Events;
using Infrastructure.Models;
using Unity;
using System;
using System.Windows.Media;
using Infrastructure.Interfaces;
using WMISettings.Interfaces;

namespace LEDControl.Models
{    
    /// <summary>
    /// Option state for the LED currently selected: which indicator it uses, which power state is
    /// being coloured, and one setting object per indicator kind.
    /// </summary>
    public class HadesSettingOptions : BindableBase, ISettingOptions
    {
        IUnityContainer _container;
        IEventAggregator _events;
        ILoggerFacade _logger;

        ICurrentSettings _currentSettings;

        WMI_LED_TYPE _led;
        WMI_LED_INDICATOR_OPTION _selectedIndicator;
        POWER_STATE _selectedPowerState;

        ICPUUsage _cpuUsage;
        IDisable _disable;
        IUnknownSoftware _unknown;
        IEthernetActivity _ethernetActivity;
        IHDDActivity _hddActivity;
        IPowerLimit _powerLimit;
        IPowerState _powerState;
        IWiFiActivity _wifiActivity;

        public WMI_LED_INDICATOR_OPTION SelectedIndicator
        {
            set
            {
                // ApplySetting is updated and the event is published even when SetProperty finds
                // the value unchanged.
                SetProperty(ref _selectedIndicator, value);
                UpdateSelectedIndicator();
                _events.GetEvent<NewIndicatorSelectedEvent>().Publish(_selectedIndicator);
            }
            get { return _selectedIndicator; }
        }

        public POWER_STATE SelectedPowerState
        {
            set { SetProperty(ref _selectedPowerState, value); }
            get { return _selectedPowerState; }
        }

        public ICPUUsage CPUUsage
        {
            set { SetProperty(ref _cpuUsage, value); }
            get { return _cpuUsage; }
        }

        public IEthernetActivity EthernetActivity
        {
            set { SetProperty(ref _ethernetActivity, value); }
            get { return _ethernetActivity; }
        }

        public IHDDActivity HDDActivity
        {
            set { SetProperty(ref _hddActivity, value); }
            get { return _hddActivity; }
        }

        public IPowerLimit PowerLimit
        {
            set { SetProperty(ref _powerLimit, value); }
            get { return _powerLimit; }
        }

        public IPowerState PowerState
        {
            set { SetProperty(ref _powerState, value); }
            get { return _powerState; }
        }

        public IWiFiActivity WiFiActivity
        {
            set { SetProperty(ref _wifiActivity, value); }
            get { return _wifiActivity; }
        }

        public HadesSettingOptions(IUnityContainer container, IEventAggregator events, ILoggerFacade logger)
        {
            _container = container;
            _events = events;
            _logger = logger;
            // default(POWER_STATE) is the state that UpdateColor treats as "colour every indicator kind".
            SelectedPowerState = default(POWER_STATE);  

            _events.GetEvent<NewLEDSelectedEvent>().Subscribe(NewLEDSelected);
            _events.GetEvent<ChangeIndicatorEvent>().Subscribe(UpdateIndicator);
            _events.GetEvent<UpdateAllSettingsEvent>().Subscribe(UpdateProfile);
            _events.GetEvent<ColorChangeEvent>().Subscribe(UpdateColor);

            // If resolution fails, _currentSettings stays null.
            try
            {
                _currentSettings = _container.Resolve<ICurrentSettings>();
            }
            catch(Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
            // _led still holds its default enum value here, because no NewLEDSelectedEvent has
            // arrived yet.
            InitializeIndicatorOptions();
        }                

        private void UpdateIndicator(WMI_LED_INDICATOR_OPTION NewIndicator)
        {
            SelectedIndicator = NewIndicator;            
        }

        private void UpdateProfile()
        {
            InitializeIndicatorOptions();
            _events.GetEvent<NewLEDColorPickerEvent>().Publish();
        }

        /// <summary>
        /// Writes _selectedIndicator directly so that the setter's side effects do not run, then
        /// raises the change itself. If the LED has no setting, the previous indicator is kept.
        /// </summary>
        private void InitializeIndicatorOptions()
        {
            ISetting current = _currentSettings?.GetLEDSetting(_led);
           
            if (current != null)
            {
                _selectedIndicator = current.Indicator;
            }

            IIndicators indicators = _currentSettings?.GetLEDIndicators(_led);
            // These go through the properties to notify bindings. _disable and _unknown have no
            // public property, so they are assigned directly.
            CPUUsage = indicators.CPUUsage ;
            _disable = indicators.Disable;
            _unknown = indicators.Unknown;
            EthernetActivity = indicators.EthernetActivity;
            HDDActivity = indicators.HDDActivity;
            PowerLimit = indicators.PowerLimit;
            PowerState = indicators.PowerState;
            WiFiActivity = indicators.WiFiActivity;
            
            // A disabled LED's colour is not copied into the other kinds. For any other indicator,
            // every kind starts with the current colour.
            if(_selectedIndicator != WMI_LED_INDICATOR_OPTION.DISABLE)
            {
                // GetCurrentSetting returns null for an indicator value outside its switch.
                Color CurrentColor = GetCurrentSetting().Color;
                InitializeAllColors(CurrentColor);
            }

            RaisePropertyChanged("SelectedIndicator");
        }

        /// <summary>
        /// _disable and _unknown take no colour.
        /// </summary>
        private void InitializeAllColors(Color NewColor)
        {
            CPUUsage.InitializeColor(NewColor);
            EthernetActivity.InitializeColor(NewColor);
            HDDActivity.InitializeColor(NewColor);
            PowerLimit.InitializeColor(NewColor);
            PowerState.InitializeColor(NewColor);
            WiFiActivity.InitializeColor(NewColor);
        }        

        private void UpdateAllColors(Color NewColor)
        {
            CPUUsage.Color = NewColor;
            EthernetActivity.Color = NewColor;
            HDDActivity.Color = NewColor;
            PowerLimit.Color = NewColor;
            PowerState.SetColor(default(POWER_STATE), NewColor);
            WiFiActivity.Color = NewColor;
        }

        /// <summary>
        /// Only a power-state indicator with a state other than default(POWER_STATE) colours that single state.
        /// Otherwise every kind gets the colour, with PowerState taking it on its default(POWER_STATE) slot.
        /// </summary>
        public void UpdateColor(Color NewColor)
        {
            if (_selectedIndicator == WMI_LED_INDICATOR_OPTION.POWER_STATE_INDICATOR && SelectedPowerState != default(POWER_STATE))
            {
                PowerState.SetColor(SelectedPowerState, NewColor);
            }
            else
            {
                UpdateAllColors(NewColor);
            }

            _events?.GetEvent<RefreshColorPickerColorsEvent>().Publish();
        }

        private void NewLEDSelected(WMI_LED_TYPE NewId)
        {
            // This must be set before InitializeIndicatorOptions, which reads _led.
            _led = NewId;

            InitializeIndicatorOptions();
            _events.GetEvent<RefreshColorPickerColorsEvent>().Publish();
            _events.GetEvent<NewLEDColorPickerEvent>().Publish();
        }

        /// <summary>
        /// At most one kind ends up with ApplySetting true. If no Indicator matches, all are false.
        /// </summary>
        private void UpdateSelectedIndicator()
        {
            CPUUsage.ApplySetting = _selectedIndicator == CPUUsage.Indicator ? true : false;
            EthernetActivity.ApplySetting = _selectedIndicator == EthernetActivity.Indicator ? true : false;
            HDDActivity.ApplySetting = _selectedIndicator == HDDActivity.Indicator ? true : false;
            PowerLimit.ApplySetting = _selectedIndicator == PowerLimit.Indicator ? true : false;
            PowerState.ApplySetting = _selectedIndicator == PowerState.Indicator ? true : false;
            WiFiActivity.ApplySetting = _selectedIndicator == WiFiActivity.Indicator ? true : false;
            _disable.ApplySetting = _selectedIndicator == _disable.Indicator ? true : false;
            _unknown.ApplySetting = _selectedIndicator == _unknown.Indicator ? true : false;
        }

        private ISetting GetCurrentSetting()
        {
            switch(_selectedIndicator)
            {
                case WMI_LED_INDICATOR_OPTION.SOFTWARE_INDICATOR_CPU:
                    return CPUUsage;
                case WMI_LED_INDICATOR_OPTION.ETHERNET_INDICATOR:
                    return EthernetActivity;
                case WMI_LED_INDICATOR_OPTION.HDD_ACTIVITY_INDICATOR:
                    return HDDActivity;
                case WMI_LED_INDICATOR_OPTION.POWER_LIMIT_INDICATOR:
                    return PowerLimit;
                case WMI_LED_INDICATOR_OPTION.POWER_STATE_INDICATOR:
                    return PowerState;
                case WMI_LED_INDICATOR_OPTION.WIFI_INDICATOR:
                    return WiFiActivity;
                case WMI_LED_INDICATOR_OPTION.DISABLE:
                    return _disable;
                case WMI_LED_INDICATOR_OPTION.SOFTWARE_INDICATOR:
                    return _unknown;
                default:
                    return null;
            }
        }
    }
}
