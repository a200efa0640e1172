/*
 * Registers the LED control services in the Unity container and attaches the LED views to their
 * named Prism regions. Registering services before views lets a view, when it is created, resolve
 * view models whose constructors need those services. Every call uses a null-conditional operator,
 * so a null container or region manager makes that step do nothing without raising an error.
 */
using Infrastructure.Models;
using LEDManager.Modules.LEDControl.Views;
using LEDControl.Interfaces;
using LEDControl.Models;
using LEDControl.Views;
using Prism.Logging;
using Prism.Modularity;
using Prism.Regions;
using Unity;
using Unity.Lifetime;
using Infrastructure.Interfaces;
using Prism.Events;

namespace LEDControl
{
    public class LEDControlModule : IModule
    {
        #region Local Variables

        private IRegionManager _regionManager;
        private IUnityContainer _container;
        private ILoggerFacade _logger;

        #endregion

        #region Constructors

        public LEDControlModule(IRegionManager regionManager, IUnityContainer container, ILoggerFacade logger)
        {
            _container = container;
            _regionManager = regionManager;
            _logger = logger;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Initializes the LEDControl Module.  Registers Regions for various control Views
        /// </summary>
        public void Initialize()
        {
            // ContainerControlledLifetimeManager keeps one instance per container, so every view
            // model that resolves ICurrentSettings or ISettingOptions shares the same object and
            // its state.
            _container?.RegisterType<ISettingOptions, HadesSettingOptions>(new ContainerControlledLifetimeManager());
            _container?.RegisterType<ICurrentSettings, HadesCurrentSettings>(new ContainerControlledLifetimeManager());
            // These three registrations have no lifetime manager, so Unity builds a new instance
            // on each resolve.
            _container?.RegisterType<IColorPicker, ColorPicker>();
            _container?.RegisterType<IIndicators, HadesIndicators>();
            _container?.RegisterType<IDefaultSettings, HadesDefaultSettings>();

            // RegisterViewWithRegion defers creation: Prism resolves the view type from the
            // container when a region with this name appears in the UI, so each string must match
            // a region name declared in a view.
            _regionManager?.RegisterViewWithRegion("LEDListRegion", typeof(LEDListView));
            _regionManager?.RegisterViewWithRegion("ProductLEDImagesRegion", typeof(ProductLEDsView));
            _regionManager?.RegisterViewWithRegion("ProductImageRegion", typeof(ProductView));
            _regionManager?.RegisterViewWithRegion("LEDControlRegion", typeof(LEDControlView));
            _regionManager?.RegisterViewWithRegion("PowerStateControlRegion", typeof(PowerStateControlView));
            
        }

        #endregion
    }
}
