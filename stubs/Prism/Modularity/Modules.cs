// Stand-in for Prism's modularity (Prism.Modularity): a catalog of module types, initialized in the order added.
using System;
using System.Collections.Generic;
using Prism.Ioc;

namespace Prism.Modularity
{
    public interface IModule
    {
        void RegisterTypes(IContainerRegistry containerRegistry);
        void OnInitialized(IContainerProvider containerProvider);
    }

    public interface IModuleCatalog
    {
        IReadOnlyList<Type> Modules { get; }
        IModuleCatalog AddModule<T>() where T : IModule;
    }

    public class ModuleCatalog : IModuleCatalog
    {
        private readonly List<Type> _modules = new List<Type>();

        public IReadOnlyList<Type> Modules => _modules;

        public IModuleCatalog AddModule<T>() where T : IModule
        {
            _modules.Add(typeof(T));
            return this;
        }
    }

    public class ModuleManager
    {
        private readonly IContainerExtension _container;
        private readonly IModuleCatalog _catalog;

        public ModuleManager(IContainerExtension container, IModuleCatalog catalog)
        {
            _container = container;
            _catalog = catalog;
        }

        /// <summary>
        /// Each module is built by the container, then registers its types and is initialized,
        /// before the next one in the catalog.
        /// </summary>
        public void Run()
        {
            foreach (var type in _catalog.Modules)
            {
                var module = (IModule)_container.Resolve(type);
                module.RegisterTypes(_container);
                module.OnInitialized(_container);
            }
        }
    }
}
