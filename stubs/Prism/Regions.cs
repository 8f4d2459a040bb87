// Stand-in for Prism (Prism.Core / Prism.Wpf), which cannot be had here: the Prism.Regions members BidReader
// calls. A region is made by the adapter mapped to the element that carries RegionManager.RegionName.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using Prism.Ioc;

namespace Prism.Regions
{
    /// <summary>
    /// Regions here are plain in-memory lists with no region behaviors; setting the RegionName
    /// property builds a region through the mapped adapter and adds it to the container's region
    /// manager, and RequestNavigate runs synchronously.
    /// </summary>
    public interface IViewsCollection : IEnumerable<object>, INotifyCollectionChanged
    {
    }

    public interface IRegion
    {
        string Name { get; set; }

        IViewsCollection Views { get; }

        IViewsCollection ActiveViews { get; }

        void Add(object view);

        void Remove(object view);

        void RemoveAll();
    }

    /// <summary>
    /// Every view added is active.
    /// </summary>
    public class AllActiveRegion : IRegion
    {
        private class ViewsCollection : ObservableCollection<object>, IViewsCollection
        {
        }

        private readonly ViewsCollection _views = new ViewsCollection();

        public string Name { get; set; }

        public IViewsCollection Views => _views;

        public IViewsCollection ActiveViews => _views;

        /// <summary>
        /// A view that is already present is added again here, where Prism's region throws
        /// InvalidOperationException.
        /// </summary>
        public void Add(object view)
        {
            _views.Add(view);
        }

        /// <summary>
        /// A view that is not in the region is ignored here, where Prism's region throws
        /// ArgumentException.
        /// </summary>
        public void Remove(object view)
        {
            _views.Remove(view);
        }

        /// <summary>
        /// Views leave one by one, so adapters see a Remove for each.
        /// </summary>
        public void RemoveAll()
        {
            foreach (object view in _views.ToList())
            {
                _views.Remove(view);
            }
        }
    }

    public interface IRegionBehaviorFactory
    {
    }

    public class RegionBehaviorFactory : IRegionBehaviorFactory
    {
    }

    public interface IRegionAdapter
    {
        IRegion Initialize(object regionTarget, string regionName);
    }

    public abstract class RegionAdapterBase<T> : IRegionAdapter where T : class
    {
        /// <summary>
        /// The behavior factory is ignored, so no region behaviors are attached, unlike Prism's
        /// adapter base.
        /// </summary>
        protected RegionAdapterBase(IRegionBehaviorFactory regionBehaviorFactory)
        {
        }

        public IRegion Initialize(object regionTarget, string regionName)
        {
            IRegion region = CreateRegion();
            region.Name = regionName;
            Adapt(region, (T)regionTarget);
            return region;
        }

        protected abstract void Adapt(IRegion region, T regionTarget);

        protected abstract IRegion CreateRegion();
    }

    public class RegionAdapterMappings
    {
        private readonly Dictionary<Type, IRegionAdapter> _mappings = new Dictionary<Type, IRegionAdapter>();

        public void RegisterMapping(Type controlType, IRegionAdapter adapter)
        {
            _mappings[controlType] = adapter;
        }

        /// <summary>
        /// The adapter of the nearest mapped type in the control's class chain.
        /// </summary>
        public IRegionAdapter GetMapping(Type controlType)
        {
            for (Type type = controlType; type != null; type = type.BaseType)
            {
                IRegionAdapter adapter;
                if (_mappings.TryGetValue(type, out adapter))
                {
                    return adapter;
                }
            }
            throw new KeyNotFoundException($"No region adapter is mapped for {controlType.FullName}.");
        }
    }

    public interface IRegionCollection
    {
        IRegion this[string regionName] { get; }

        bool ContainsRegionWithName(string regionName);

        void Add(IRegion region);
    }

    public class NavigationParameters
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public NavigationParameters()
        {
        }

        /// <summary>
        /// Reads a query such as "a=1&amp;b=2", with or without its leading "?".
        /// </summary>
        public NavigationParameters(string query)
        {
            if (string.IsNullOrEmpty(query))
            {
                return;
            }
            foreach (string pair in query.TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = pair.Split(new[] { '=' }, 2);
                _values[Uri.UnescapeDataString(parts[0])] = parts.Length > 1 ? Uri.UnescapeDataString(parts[1]) : string.Empty;
            }
        }

        public object this[string key]
        {
            get
            {
                object value;
                return _values.TryGetValue(key, out value) ? value : null;
            }
        }
    }

    public class NavigationContext
    {
        public NavigationContext(NavigationParameters parameters)
        {
            Parameters = parameters ?? new NavigationParameters();
        }

        public NavigationParameters Parameters { get; private set; }
    }

    public class NavigationResult
    {
        public string Error { get; set; }

        public bool? Result { get; set; }
    }

    public interface INavigationAware
    {
        void OnNavigatedTo(NavigationContext navigationContext);

        bool IsNavigationTarget(NavigationContext navigationContext);

        void OnNavigatedFrom(NavigationContext navigationContext);
    }

    public interface IRegionManager
    {
        IRegionCollection Regions { get; }

        void RequestNavigate(string regionName, string source, Action<NavigationResult> navigationCallback);

        void RequestNavigate(string regionName, string source, Action<NavigationResult> navigationCallback, NavigationParameters navigationParameters);
    }

    public class RegionManager : IRegionManager
    {
        private class RegionCollection : IRegionCollection
        {
            private readonly Dictionary<string, IRegion> _regions = new Dictionary<string, IRegion>();

            public IRegion this[string regionName]
            {
                get
                {
                    IRegion region;
                    if (!_regions.TryGetValue(regionName, out region))
                    {
                        throw new KeyNotFoundException($"The region '{regionName}' does not exist.");
                    }
                    return region;
                }
            }

            public bool ContainsRegionWithName(string regionName)
            {
                return _regions.ContainsKey(regionName);
            }

            public void Add(IRegion region)
            {
                // A region whose name is already held replaces the old one here, where Prism
                // throws ArgumentException.
                _regions[region.Name] = region;
            }
        }

        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached(
            "RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(null, OnRegionNameChanged));

        public static string GetRegionName(DependencyObject obj)
        {
            return (string)obj.GetValue(RegionNameProperty);
        }

        public static void SetRegionName(DependencyObject obj, string value)
        {
            obj.SetValue(RegionNameProperty, value);
        }

        private static void OnRegionNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            IContainerProvider container = ContainerLocator.Container;
            IRegionAdapter adapter = container.Resolve<RegionAdapterMappings>().GetMapping(d.GetType());
            container.Resolve<IRegionManager>().Regions.Add(adapter.Initialize(d, (string)e.NewValue));
        }

        private readonly IContainerProvider _container;

        public RegionManager(IContainerProvider container)
        {
            _container = container;
        }

        public IRegionCollection Regions { get; } = new RegionCollection();

        public void RequestNavigate(string regionName, string source, Action<NavigationResult> navigationCallback)
        {
            RequestNavigate(regionName, source, navigationCallback, null);
        }

        /// <summary>
        /// Reuses a view of that name already in the region that (or whose DataContext) says it is the
        /// target, else resolves the registered view and adds it; then calls OnNavigatedTo and the
        /// callback.
        /// </summary>
        public void RequestNavigate(string regionName, string source, Action<NavigationResult> navigationCallback, NavigationParameters navigationParameters)
        {
            NavigationContext context = new NavigationContext(navigationParameters);
            NavigationResult result = new NavigationResult { Result = true };
            try
            {
                IRegion region = Regions[regionName];
                // Only a view that, or whose DataContext, implements INavigationAware and accepts
                // is reused; Prism also reuses a matching view that implements neither.
                object view = region.Views.FirstOrDefault(v => v.GetType().Name == source
                    && NavigationAware(v).Any(n => n.IsNavigationTarget(context)));
                if (view == null)
                {
                    view = _container.Resolve(typeof(object), source);
                    region.Add(view);
                }
                // No OnNavigatedFrom call is made on views already in the region, where Prism
                // makes one on the active views first.
                foreach (INavigationAware aware in NavigationAware(view))
                {
                    aware.OnNavigatedTo(context);
                }
            }
            catch (Exception ex)
            {
                result = new NavigationResult { Result = false, Error = ex.Message };
            }
            navigationCallback?.Invoke(result);
        }

        private static IEnumerable<INavigationAware> NavigationAware(object view)
        {
            if (view is INavigationAware aware)
            {
                yield return aware;
            }
            if ((view as FrameworkElement)?.DataContext is INavigationAware dataContext)
            {
                yield return dataContext;
            }
        }
    }
}
