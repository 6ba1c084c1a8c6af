// Stand-in for Prism's regions (Prism.Regions): a named ContentControl is filled with the view registered for its name.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Prism.Regions
{
    public interface IRegionManager
    {
        IRegionManager RegisterViewWithRegion(string regionName, Func<object> getContentDelegate);
    }

    public class RegionManager : IRegionManager
    {
        private static readonly Dictionary<string, Func<object>> _views = new Dictionary<string, Func<object>>();
        private static readonly Dictionary<string, DependencyObject> _regions = new Dictionary<string, DependencyObject>();

        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached(
            "RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(null, OnRegionNameChanged));

        public static string GetRegionName(DependencyObject obj) => (string)obj.GetValue(RegionNameProperty);

        public static void SetRegionName(DependencyObject obj, string value) => obj.SetValue(RegionNameProperty, value);

        public IRegionManager RegisterViewWithRegion(string regionName, Func<object> getContentDelegate)
        {
            // A later view for a name replaces the earlier one here; Prism keeps every view
            // registered for a region.
            _views[regionName] = getContentDelegate;
            if (_regions.TryGetValue(regionName, out var control))
                Fill(control, getContentDelegate);
            return this;
        }

        private static void OnRegionNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(e.NewValue is string name))
                return;
            _regions[name] = d;
            // Only ContentControl regions work here; Prism also adapts ItemsControl and Selector
            // regions.
            if (_views.TryGetValue(name, out var view))
                Fill(d, view);
        }

        /// <summary>
        /// Kept apart so that registering a view touches no WPF control type until a region exists.
        /// </summary>
        private static void Fill(DependencyObject region, Func<object> view)
        {
            ((ContentControl)region).Content = view();
        }
    }
}
