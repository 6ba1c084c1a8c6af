/*
 * Adds an IsExternal attached property for hyperlinks. When it is true, a click opens the link's
 * page inside a LicenseView shown in an overlay instead of navigating normally, but only if an
 * internet connection is found.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Navigation;
using System.Collections.Generic;
using Lansato.Launcher.Installer.Services.Interfaces;
using Lansato.Launcher.Installer.Views;
using Lansato.Launcher.UI.Controls.Overlay;
using CommonServiceLocator;

namespace Lansato.Launcher.Installer
{
	public static class LicenseAssist
	{
		/// <summary>
		/// Views are cached per absolute URI for the process lifetime, so reopening a link reuses
		/// the already loaded page.
		/// </summary>
		private static readonly Dictionary<string, LicenseView> _viewCache = new Dictionary<string, LicenseView>();
		public static readonly DependencyProperty IsExternalProperty =
			DependencyProperty.RegisterAttached("IsExternal",
				typeof(bool),
				typeof(LicenseAssist),
				new UIPropertyMetadata(false, OnIsExternalChanged));
		 
		public static bool GetIsExternal(DependencyObject obj)
		{
			return (bool)obj.GetValue(IsExternalProperty);
		}

		public static void SetIsExternal(DependencyObject obj, bool value)
		{
			obj.SetValue(IsExternalProperty, value);
		}
		 
		/// <summary>
		/// Runs only when the value really changes, so a link is never subscribed twice; targets
		/// that are not a Hyperlink are ignored.
		/// </summary>
		private static void OnIsExternalChanged(object sender, DependencyPropertyChangedEventArgs args)
		{
			if (sender is Hyperlink h)
			{
				if ((bool)args.NewValue) h.RequestNavigate += HyperlinkRequestNavigate;
				else h.RequestNavigate -= HyperlinkRequestNavigate;
			}
		}

		private static async void HyperlinkRequestNavigate(object sender, RequestNavigateEventArgs e)
		{
			// Marked handled first so WPF does not navigate by itself, even when the connection
			// check fails and nothing is shown.
			e.Handled = true;

			if (!await ServiceLocator.Current.GetInstance<IInternetConnectionReactiveChecker>().CheckConnectionAsync())
				return;

			await OverlayHost.Show(GetOrCreateView(e.Uri.AbsoluteUri));

		}

		private static LicenseView GetOrCreateView(string uri)
		{
			if (_viewCache.TryGetValue(uri, out var view))
				return view;

			view = new LicenseView
			{
				ViewModel =
				{
					Url = uri
				}
			};

			return _viewCache[uri] = view;
		}


	}

}
