/*
 * Each step is skipped when its dependency is null, which lets the command-line program initialize
 * this module with no views.
 */
using LEDProfiles.Interfaces;
using LEDProfiles.Models;
using LEDProfiles.Views;
using Prism.Logging;
using Prism.Modularity;
using Prism.Regions;
using Unity;
using Unity.Lifetime;

namespace LEDProfiles
{
    /// <summary>
    /// Prism module that registers the shared profiles manager and puts the Profiles view in its
    /// region.
    /// </summary>
    public class LEDProfilesModule : IModule
    {
        private IRegionManager _regionManager;
        private IUnityContainer _container;
        private ILoggerFacade _logger;

        public LEDProfilesModule(IRegionManager regionManager, IUnityContainer container, ILoggerFacade logger)
        {
            _container = container;
            _regionManager = regionManager;
            _logger = logger;
        }

        public void Initialize()
        {
            // ContainerControlledLifetimeManager makes every resolve return the same
            // ProfilesManager, so the view model and any other user share its state.
            _container?.RegisterType<IProfilesManager, ProfilesManager>(new ContainerControlledLifetimeManager());

            // Registered by type, so Prism creates ProfilesView itself when ProfilesRegion
            // appears.
            _regionManager?.RegisterViewWithRegion("ProfilesRegion", typeof(ProfilesView));
        }
    }
}
