// Stand-in for Prism.Unity's PrismApplication: builds the Unity container, the shell and the modules at start-up.
using System.Windows;
using CommonServiceLocator;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;

namespace Prism.Unity
{
    /// <summary>
    /// Besides the container itself, only the region manager is registered at start-up; Prism's
    /// PrismApplication also registers its other required services, such as the event aggregator.
    /// </summary>
    public abstract class PrismApplication : Application
    {
        public IContainerExtension Container { get; private set; }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            var container = new UnityContainerExtension();
            Container = container;
            container.RegisterInstance<IContainerExtension>(container);
            container.RegisterInstance<IContainerProvider>(container);
            container.RegisterInstance<IContainerRegistry>(container);
            container.RegisterSingleton<IRegionManager, RegionManager>();
            RegisterTypes(container);
            ServiceLocator.SetLocatorProvider(() => container);

            var catalog = new ModuleCatalog();
            ConfigureModuleCatalog(catalog);
            var shell = CreateShell();
            if (shell != null)
                MainWindow = shell;
            new ModuleManager(container, catalog).Run();
            OnInitialized();
        }

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected virtual void ConfigureModuleCatalog(IModuleCatalog moduleCatalog)
        {
        }

        protected abstract Window CreateShell();

        protected virtual void OnInitialized()
        {
            MainWindow?.Show();
        }
    }
}
