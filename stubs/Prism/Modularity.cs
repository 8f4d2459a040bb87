// Stand-in for Prism (Prism.Core / Prism.Wpf), which cannot be had here: the Prism.Modularity members BidReader
// calls.
using System;
using System.Collections.Generic;
using Prism.Ioc;

namespace Prism.Modularity
{
    public interface IModule
    {
        void OnInitialized(IContainerProvider containerProvider);
    }

    public class ModuleCatalog
    {
        public List<Type> Modules { get; } = new List<Type>();

        public ModuleCatalog AddModule<T>() where T : IModule
        {
            Modules.Add(typeof(T));
            return this;
        }
    }
}
