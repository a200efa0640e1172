// Stands in for Prism 6's Prism.Regions: the region manager interface.
using System;

namespace Prism.Regions
{
    public interface IRegionManager
    {
        IRegionManager RegisterViewWithRegion(string regionName, Type viewType);
    }
}
