/*
 * Prism module for this assembly. It keeps the Unity container it is given, and Initialize does
 * nothing.
 */
using Prism.Modularity;
using Unity;

namespace Infrastructure
{
    public class InfrastructureModule : IModule
    {
        private IUnityContainer _container;

        public InfrastructureModule(IUnityContainer container)
        {
            _container = container;
        }

        public void Initialize()
        { 
            
        }
        
    }
}
