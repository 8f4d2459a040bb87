using Prism.Ioc;
using Prism.Mvvm;
using Prism.Regions;

namespace Core.ViewModel
{
    /// <summary>
    /// Base of the view models shown in a region. The view stays the navigation target, so navigating
    /// to it again reuses it and calls OnNavigatedTo with the new parameters.
    /// </summary>
    public class RegionViewModelBase : BindableBase, INavigationAware
    {
        protected IContainerProvider _containerProvider;

        public RegionViewModelBase(IContainerProvider containerProvider)
        {
            _containerProvider = containerProvider;
        }

        public virtual void OnNavigatedTo(NavigationContext navigationContext)
        {
        }

        public virtual bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public virtual void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }
    }
}
