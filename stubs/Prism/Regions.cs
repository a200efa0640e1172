// Stands in for Prism 6's Prism.Regions: views registered per region name, shown in a ContentControl
// that names the region with the attached property RegionManager.RegionName.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Unity;

namespace Prism.Regions
{
    public interface IRegionManager
    {
        IRegionManager RegisterViewWithRegion(string regionName, Type viewType);
    }

    public class RegionManager : IRegionManager
    {
        /// <summary>
        /// The program's one region manager; the attached property reads its registrations.
        /// </summary>
        private static RegionManager _current;

        private readonly IUnityContainer _container;
        private readonly Dictionary<string, Type> _views = new Dictionary<string, Type>();

        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached(
            "RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(null, OnRegionNameChanged));

        public RegionManager(IUnityContainer container)
        {
            _container = container;
            _current = this;
        }

        public IRegionManager RegisterViewWithRegion(string regionName, Type viewType)
        {
            _views[regionName] = viewType;
            return this;
        }

        public static string GetRegionName(DependencyObject element)
        {
            return (string)element.GetValue(RegionNameProperty);
        }

        public static void SetRegionName(DependencyObject element, string value)
        {
            element.SetValue(RegionNameProperty, value);
        }

        /// <summary>
        /// Puts the region's view, created through the container, into the ContentControl.
        /// </summary>
        private static void OnRegionNameChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
        {
            if (_current != null && e.NewValue is string name && _current._views.TryGetValue(name, out Type viewType))
                ((ContentControl)element).Content = _current._container.Resolve(viewType);
        }
    }
}
