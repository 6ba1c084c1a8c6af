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
        private static readonly Dictionary<string, ContentControl> _regions = new Dictionary<string, ContentControl>();

        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached(
            "RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(null, OnRegionNameChanged));

        public static string GetRegionName(DependencyObject obj) => (string)obj.GetValue(RegionNameProperty);

        public static void SetRegionName(DependencyObject obj, string value) => obj.SetValue(RegionNameProperty, value);

        public IRegionManager RegisterViewWithRegion(string regionName, Func<object> getContentDelegate)
        {
            _views[regionName] = getContentDelegate;
            if (_regions.TryGetValue(regionName, out var control))
                control.Content = getContentDelegate();
            return this;
        }

        private static void OnRegionNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is ContentControl control) || !(e.NewValue is string name))
                return;
            _regions[name] = control;
            if (_views.TryGetValue(name, out var view))
                control.Content = view();
        }
    }
}
