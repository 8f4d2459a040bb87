// Stand-in for Prism (Prism.Core / Prism.Wpf), which cannot be had here: the application start BidReader
// overrides.
using System.Collections.Generic;
using System.Windows;
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;

namespace Prism
{
    /// <summary>
    /// Creates the container, registers the event aggregator and the regions, lets the program register
    /// its types, region adapters and modules, creates the shell, initialises the modules, then shows the
    /// shell.
    /// </summary>
    public abstract class PrismApplication : Application
    {
        /// <summary>
        /// Modules are kept here for the life of the program, so that what they subscribe stays alive.
        /// </summary>
        private readonly List<IModule> _modules = new List<IModule>();

        protected IContainerProvider Container => ContainerLocator.Container;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            ReflectionContainer container = new ReflectionContainer();
            ContainerLocator.Container = container;
            container.RegisterSingleton<IEventAggregator, EventAggregator>();
            container.RegisterSingleton<IRegionManager, RegionManager>();
            container.RegisterSingleton<IRegionBehaviorFactory, RegionBehaviorFactory>();
            container.RegisterSingleton<RegionAdapterMappings>();
            RegisterTypes(container);
            ConfigureRegionAdapterMappings(container.Resolve<RegionAdapterMappings>());
            ModuleCatalog moduleCatalog = new ModuleCatalog();
            ConfigureModuleCatalog(moduleCatalog);
            MainWindow = CreateShell();
            foreach (var moduleType in moduleCatalog.Modules)
            {
                IModule module = (IModule)container.Resolve(moduleType);
                _modules.Add(module);
                module.OnInitialized(container);
            }
            OnInitialized();
        }

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected abstract Window CreateShell();

        protected virtual void ConfigureRegionAdapterMappings(RegionAdapterMappings regionAdapterMappings)
        {
        }

        protected virtual void ConfigureModuleCatalog(ModuleCatalog moduleCatalog)
        {
        }

        /// <summary>
        /// Runs once the modules are initialised; shows the shell.
        /// </summary>
        protected virtual void OnInitialized()
        {
            MainWindow?.Show();
        }
    }
}
