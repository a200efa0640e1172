using System;
using System.Collections.Generic;
using System.Windows.Media;
using LEDControl.Interfaces;
using Unity;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using Prism.Mvvm;
using Infrastructure.Events;
using Infrastructure.Interfaces;

namespace LEDControl.ViewModels
{
    /// <summary>
    /// Class for managing product LEDs, namely skull and eyes.
    /// </summary>
    public class ProductLEDsViewModel : BindableBase
    {
        #region Fields
        private IEventAggregator _events;
        private IUnityContainer _container;
        private ILoggerFacade _logger;
        /// <summary>
        /// Stays null if resolving it fails in the constructor.
        /// </summary>
        private ICurrentSettings _currentSettings;
        private bool _enabled;
        private SolidColorBrush _skullColor;
        private SolidColorBrush _eyesColor;
        private DelegateCommand _eyesSelected;
        private DelegateCommand _skullSelected;
        #endregion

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
        /// Color of the skull.
        /// </summary>
        public SolidColorBrush SkullColor
        {
            get { return _skullColor; }
            set { SetProperty(ref _skullColor, value); }

        }
        /// <summary>
        /// Color of the eyes.
        /// </summary>
        public SolidColorBrush EyesColor
        {
            get { return _eyesColor; }
            set { SetProperty(ref _eyesColor, value); }

        }
        /// <summary>
        /// Command for eyes color selection. Tied to red eyes.
        /// </summary>
        public DelegateCommand EyesSelected
        {
            get { return _eyesSelected; }
            set { SetProperty(ref _eyesSelected, value); }
        }
        /// <summary>
        /// Command for skull color selection. Tied to outer ring of skull.
        /// </summary>
        public DelegateCommand SkullSelected
        {
            get { return _skullSelected; }
            set { SetProperty(ref _skullSelected, value); }
        }
        #endregion // Properties

        /// <summary>
        /// Constructor. Initializes all needed fields.
        /// </summary>
        /// <param name="events">Pub/sub event broker.</param>
        /// <param name="container">Dependency injection container. Used to resolve the current settings.</param>
        /// <param name="logger">Handles logging.</param>
        public ProductLEDsViewModel(IUnityContainer container, IEventAggregator events, ILoggerFacade logger)
        {
            this._container = container;
            this._events = events;
            this._logger = logger;

            _enabled = true;

            _events.GetEvent<DisableAllEvent>().Subscribe(DisableControl);
            _events.GetEvent<LoadingEvent>().Subscribe(DisableControl);

            // Both lights show white until a stored setting for them is applied.
            _skullColor = new SolidColorBrush(Colors.White);
            _eyesColor = new SolidColorBrush(Colors.White);

            _eyesSelected = new DelegateCommand(this.OnEyesClick);
            _skullSelected = new DelegateCommand(this.OnSkullClick);

            // A failed resolve is only logged. The null-conditional below then yields null, and
            // the defaults remain.
            try
            {
                _currentSettings = _container.Resolve<ICurrentSettings>();
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
            // Null when resolution failed; in that case the loop is skipped.
            List<ISetting> Settings = _currentSettings?.CurrentSettings;

            if (Settings != null)
            {
                // Later entries for the same LED overwrite earlier ones.
                foreach (ISetting Current in Settings)
                {
                    UpdateColor(Current);
                }
            }

            // Subscribed after the stored list is applied, so later changes come only through this
            // event.
            _events.GetEvent<UpdateSettingEvent>().Subscribe(UpdateColor);
        }
        /// <summary>
        /// Handles enabling and disabling of controls on published events.
        /// </summary>
        /// <param name="disable">True to disable, false to enable.</param>
        private void DisableControl(bool disable)
        {
            Enabled = !disable;
        }
        /// <summary>
        /// On click, will publish event to change specified LED color.
        /// </summary>
        private void OnEyesClick()
        {
            _events.GetEvent<NewLEDSelectedEvent>().Publish(Infrastructure.Models.WMI_LED_TYPE.EYES);
        }
        /// <summary>
        /// The skull maps to the glow ring LED.
        /// </summary>
        private void OnSkullClick()
        {
            _events.GetEvent<NewLEDSelectedEvent>().Publish(Infrastructure.Models.WMI_LED_TYPE.SKULL);
        }
        /// <summary>
        /// Updates color of LEDs in ProductLEDsView by changing the SolidColorBrush value.
        /// </summary>
        /// <param name="Setting">The new setting to implement.</param>
        private void UpdateColor(ISetting Setting)
        {
            // Only the two head LEDs are handled. Front panel and power entries are ignored here
            // because ProductViewModel shows them.
            switch (Setting.LED)
            {
                case Infrastructure.Models.WMI_LED_TYPE.SKULL:
                    // A new brush is created each time, so a change notification is always raised.
                    SkullColor = new SolidColorBrush(Setting.Color);
                    break;
                case Infrastructure.Models.WMI_LED_TYPE.EYES:
                    EyesColor = new SolidColorBrush(Setting.Color);
                    break;
            }
        }
    }
}
