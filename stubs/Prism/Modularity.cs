// Stands in for Prism 6's Prism.Modularity: the module interface.
namespace Prism.Modularity
{
    public interface IModule
    {
        void Initialize();
    }
}
