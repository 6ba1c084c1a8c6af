/*
 * A Prism module that, once initialized, registers InfoContentView and MainContentView for their
 * regions. Each factory resolves its view from the container when the region needs it, so Unity
 * injects the view's model.
 */
using Lansato.Launcher.Installer.Views;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;
using System;

namespace Lansato.Launcher.Installer
{
	public sealed partial class InstallerModule : IModule
	{
		private readonly IRegionManager _regionManager;

		public InstallerModule(IRegionManager regionManager)
		{
			_regionManager = regionManager ?? throw new ArgumentNullException(nameof(regionManager));
		}

		public void OnInitialized(IContainerProvider containerProvider)
		{
			_regionManager.RegisterViewWithRegion(RegionNames.InfoContent, () => containerProvider.Resolve<InfoContentView>());
			_regionManager.RegisterViewWithRegion(RegionNames.MainContent, () => containerProvider.Resolve<MainContentView>());
		}
	}
}
