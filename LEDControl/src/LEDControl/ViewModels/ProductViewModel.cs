using System;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using Prism.Mvvm;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows;
using System.Collections.Generic;
using LEDControl.Interfaces;
using Unity;
using Infrastructure.Events;
using Infrastructure.Interfaces;

namespace LEDControl.ViewModels
{
    /// <summary>
    /// Handles the image of hades and the image and color of the front panel lights
    /// </summary>
    public class ProductViewModel : BindableBase
    {
        #region Fields
        private IEventAggregator _events;
        private IUnityContainer _container;
        private ILoggerFacade _logger;
        private ICurrentSettings _currentSettings;
        private bool _enabled;
        /// <summary>
        /// Static, so every instance shares one image, and each construction loads it again and
        /// replaces it for all of them.
        /// </summary>
        private static BitmapSource _hadesFrontPanelSource;
        private SolidColorBrush _powerButtonColor;
        private SolidColorBrush _frontLED1Color;
        private SolidColorBrush _frontLED2Color;
        private SolidColorBrush _frontLED3Color;
        private DelegateCommand _powerButtonSelected;
        private Visibility _powerButtonVisibility;
        private DelegateCommand _frontLED1Selected;
        private Visibility _frontLED1Visibility;
        private DelegateCommand _frontLED2Selected;
        private Visibility _frontLED2Visibility;
        private DelegateCommand _frontLED3Selected;
        private Visibility _frontLED3Visibility;
        private DelegateCommand<object> _mouseHover;



        #endregion // Fields

        #region Properties
        /// <summary>
        /// Handles the enabling and disabling of most controls. Doesn't apply to mouse hover.
        /// </summary>
        public bool Enabled
        {
            get { return _enabled; }
            set { SetProperty(ref _enabled, value); }
        }
        /// <summary>
        /// Image of Hades.
        /// </summary>
        public BitmapSource HadesFrontPanelSource { get { return _hadesFrontPanelSource; } }
        /// <summary>
        /// Command for power button color selection. Tied to Power Button.
        /// </summary>
        public DelegateCommand PowerButtonSelected
        {
            get { return _powerButtonSelected; }
            set { SetProperty(ref _powerButtonSelected, value); }
        }
        /// <summary>
        /// Visibility of shadow, which highlights the power button.
        /// </summary>
        public Visibility PowerButtonVisibility
        {
            get { return _powerButtonVisibility; }
            set { SetProperty(ref _powerButtonVisibility, value); }
        }
        /// <summary>
        /// Command for FrontLED1 color selection. Tied to FrontLED1.
        /// </summary>
        public DelegateCommand FrontLED1Selected
        {
            get { return _frontLED1Selected; }
            set { SetProperty(ref _frontLED1Selected, value); }
        }
        /// <summary>
        /// Visibility of shadow, which highlights FrontLED1.
        /// </summary>
        public Visibility FrontLED1Visibility
        {
            get { return _frontLED1Visibility; }
            set { SetProperty(ref _frontLED1Visibility, value); }
        }

        /// <summary>
        /// Command for FrontLED2 color selection. Tied to FrontLED2.
        /// </summary>
        public DelegateCommand FrontLED2Selected
        {
            get { return _frontLED2Selected; }
            set { SetProperty(ref _frontLED2Selected, value); }
        }
        /// <summary>
        /// Visibility of shadow, which highlights FrontLED2.
        /// </summary>
        public Visibility FrontLED2Visibility
        {
            get { return _frontLED2Visibility; }
            set { SetProperty(ref _frontLED2Visibility, value); }
        }
        /// <summary>
        /// Command for FrontLED3 color selection. Tied to FrontLED3.
        /// </summary>
        public DelegateCommand FrontLED3Selected
        {
            get { return _frontLED3Selected; }
            set { SetProperty(ref _frontLED3Selected, value); }
        }
        /// <summary>
        /// Visibility of shadow, which highlights FrontLED3.
        /// </summary>
        public Visibility FrontLED3Visibility
        {
            get { return _frontLED3Visibility; }
            set { SetProperty(ref _frontLED3Visibility, value); }
        }
        /// <summary>
        /// Command for all mouse hover events.
        /// </summary>
        public DelegateCommand<object> MouseHover
        {
            get { return _mouseHover; }
            set { SetProperty(ref _mouseHover, value); }
        }
        /// <summary>
        /// Color of the power button.
        /// </summary>
        public SolidColorBrush PowerButtonColor
        {
            get { return _powerButtonColor; }
            set { SetProperty(ref _powerButtonColor, value); }
        }

        /// <summary>
        /// Color of FrontLED1.
        /// </summary>
        public SolidColorBrush FrontLED1Color
        {
            get { return _frontLED1Color; }
            set { SetProperty(ref _frontLED1Color, value); }
        }

        /// <summary>
        /// Color of FrontLED2.
        /// </summary>
        public SolidColorBrush FrontLED2Color
        {
            get { return _frontLED2Color; }
            set { SetProperty(ref _frontLED2Color, value); }
        }

        /// <summary>
        /// Color of FrontLED3.
        /// </summary>
        public SolidColorBrush FrontLED3Color
        {
            get { return _frontLED3Color; }
            set { SetProperty(ref _frontLED3Color, value); }
        }
            #endregion // Properties

        /// <summary>
        /// Constructor. Initializes all needed fields.
        /// </summary>
        /// <param name="events">Pub/sub event broker.</param>
        /// <param name="container">Dependency injection container. Used to resolve the current settings.</param>
        /// <param name="logger">Handles logging.</param>
        public ProductViewModel(IUnityContainer container, IEventAggregator events, ILoggerFacade logger)
        {
            this._container = container;
            this._events = events;
            this._logger = logger;

            // Pack URI, so the image is read from the LEDControl assembly's resources rather than
            // from disk.
            _hadesFrontPanelSource = new BitmapImage(new Uri("pack://application:,,,/LEDControl;component/Assets/HadesFrontPanel.png"));

            _enabled = true;

            // Both events go to the same handler, where a true payload disables and false enables.
            _events.GetEvent<DisableAllEvent>().Subscribe(DisableControl);
            _events.GetEvent<LoadingEvent>().Subscribe(DisableControl);

            _powerButtonSelected = new DelegateCommand(this.OnPowerButtonClick);
            _frontLED1Selected = new DelegateCommand(this.OnFrontLED1Click);
            _frontLED2Selected = new DelegateCommand(this.OnFrontLED2Click);
            _frontLED3Selected = new DelegateCommand(this.OnFrontLED3Click);
            _mouseHover = new DelegateCommand<object>(this.ApplyShadow);

            // Highlight shadows stay hidden until a hover string turns one on.
            _powerButtonVisibility = Visibility.Hidden;
            _frontLED1Visibility = Visibility.Hidden;
            _frontLED2Visibility = Visibility.Hidden;
            _frontLED3Visibility = Visibility.Hidden;

            // Every light shows white until a stored setting for it is applied below.
            _powerButtonColor = new SolidColorBrush(Colors.White);
            _frontLED1Color = new SolidColorBrush(Colors.White);
            _frontLED2Color = new SolidColorBrush(Colors.White);
            _frontLED3Color = new SolidColorBrush(Colors.White);

            
            // A failed resolve is only logged, so _currentSettings stays null and the lights keep
            // their white defaults.
            try
            {
                _currentSettings = _container.Resolve<ICurrentSettings>();
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }

            // Null when resolution failed or the settings object has no list; both cases skip the
            // loop.
            List<ISetting> Settings = _currentSettings?.CurrentSettings;

            if (Settings != null)
            {
                // Applied in list order, so if two entries name the same LED, the later one wins.
                // Entries for LEDs this view does not show fall through the switch.
                foreach (ISetting Current in Settings)
                {
                    UpdateColor(Current);
                }
            }

            // Subscribed after the stored list has been applied. Later changes arrive only through
            // this event; the list is not read again.
            _events.GetEvent<UpdateSettingEvent>().Subscribe(UpdateColor);
        }

        /// <summary>
        /// Handles enabling and disabling of controls on published events.
        /// </summary>
        /// <param name="disable">True to disable, false to enable.</param>
        private void DisableControl(bool disable)
        {
            // Enabled is the inverse of the payload, e.g. DisableAllEvent(true) sets Enabled to
            // false.
            Enabled = !disable;
        }

        /// <summary>
        /// Handles mouse hovers and enabling of shadow effects.
        /// </summary>
        /// <param name="Hover">String built in XAML.</param>
        private void ApplyShadow(Object Hover)
        {
            // Expects "<Light>_True" on enter and "<Light>_False" on leave. A string matching none
            // of these leaves every shadow as it was.
            if (Hover.Equals("PowerButton_True"))
            {
                PowerButtonVisibility = Visibility.Visible;
            }
            else if (Hover.Equals("PowerButton_False"))
            {
                PowerButtonVisibility = Visibility.Hidden;
            }
            else if (Hover.Equals("FrontLED1_True"))
            {
                FrontLED1Visibility = Visibility.Visible;
            }
            else if(Hover.Equals("FrontLED1_False"))
            {
                FrontLED1Visibility = Visibility.Hidden;

            }
            else if (Hover.Equals("FrontLED2_True"))
            {
                FrontLED2Visibility = Visibility.Visible;
            }
            else if (Hover.Equals("FrontLED2_False"))
            {
                FrontLED2Visibility = Visibility.Hidden;
            }
            else if (Hover.Equals("FrontLED3_True"))
            {
                FrontLED3Visibility = Visibility.Visible;
            }
            else if(Hover.Equals("FrontLED3_False"))
            {
                FrontLED3Visibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// Handles front led 1 click.
        /// </summary>
        private void OnFrontLED1Click()
        {
            // Only announces which LED was picked. This view model's colours change only when an
            // UpdateSettingEvent comes back.
            _events.GetEvent<NewLEDSelectedEvent>().Publish(Infrastructure.Models.WMI_LED_TYPE.FRONT_LED1);
        }
        /// <summary>
        /// Handles front led 2 click.
        /// </summary>
        private void OnFrontLED2Click()
        {
            _events.GetEvent<NewLEDSelectedEvent>().Publish(Infrastructure.Models.WMI_LED_TYPE.FRONT_LED2);
        }
        /// <summary>
        /// Handles front led 3 click.
        /// </summary>
        private void OnFrontLED3Click()
        {
            _events.GetEvent<NewLEDSelectedEvent>().Publish(Infrastructure.Models.WMI_LED_TYPE.FRONT_LED3);
        }
        /// <summary>
        /// Changes color picker on power button click.
        /// </summary>
        private void OnPowerButtonClick()
        {
            _events.GetEvent<NewLEDSelectedEvent>().Publish(Infrastructure.Models.WMI_LED_TYPE.POWER_BUTTON);
        }
        /// <summary>
        /// Updates color of LEDs in ProductView by changing the SolidColorBrush value.
        /// </summary>
        /// <param name="Setting">The new setting to implement.</param>
        private void UpdateColor(ISetting Setting)
        {
            // Only the power button and front LEDs are handled here. The head LEDs belong to
            // ProductLEDsViewModel and are ignored.
            switch(Setting.LED)
            {
                case Infrastructure.Models.WMI_LED_TYPE.POWER_BUTTON:
                    // A new brush is created every time, so SetProperty always sees a different
                    // reference and raises a change, even for the same colour.
                    PowerButtonColor = new SolidColorBrush(Setting.Color);
                    break;
                case Infrastructure.Models.WMI_LED_TYPE.FRONT_LED1:
                    FrontLED1Color = new SolidColorBrush(Setting.Color);
                    break;
                case Infrastructure.Models.WMI_LED_TYPE.FRONT_LED2:
                    FrontLED2Color = new SolidColorBrush(Setting.Color);
                    break;
                case Infrastructure.Models.WMI_LED_TYPE.FRONT_LED3:
                    FrontLED3Color = new SolidColorBrush(Setting.Color);
                    break;
            }
        }
    }
}
