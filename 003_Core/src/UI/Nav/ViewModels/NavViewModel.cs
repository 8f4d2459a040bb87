/*
 * Exposes the shared GConfig.Menus tree directly, without filtering, and navigates ContentRegion
 * when a TreeView selection changes. A successful navigation also records the entry in
 * GEditorModel.NavLoaded under its path.
 */
using Core.Command;
using Core.Model;
using Prism.Commands;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Regions;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace Core.UI.Nav.ViewModels
{
    public class NavViewModel :BindableBase
    {
        public NavViewModel(IContainerProvider containerProvider)
        {
            _containerProvider = containerProvider;
            _gConfig = _containerProvider.Resolve<GConfig>();
        }

        private global::Prism.Ioc.IContainerProvider _containerProvider;
        private GConfig _gConfig;
        private ItemMenu _curItem;


        public ObservableCollection<ItemMenu> Menus
        {
            // Reads and writes go straight to GConfig, so setting Menus replaces the collection
            // object that GConfig holds rather than its contents.
            get =>_gConfig.Menus;
            set
            {
                if (Equals(Menus, value))
                {
                    return;
                }

                _gConfig.Menus = value;
                OnPropertyChanged();
            }
        }



        public void SelectionChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (_curItem != null)
            {
                _curItem.IsSelected = false;
            }

            // The cast expects a TreeView of ItemMenu items; a null selection navigates nothing.
            _curItem = (ItemMenu) ((TreeView) sender).SelectedItem;
            if (_curItem != null)
            {
                var path = _curItem.Path;
                if (path!=null)
                {
                    // current is set before navigation completes, so it names the new entry even
                    // if the navigation fails.
                    _containerProvider.Resolve<GConfig>().current = _curItem;
                    var regionManager = _containerProvider.Resolve<IRegionManager>();

                    var region = regionManager.Regions["ContentRegion"];

                    var parameters = new NavigationParameters(_curItem.Params);
                    regionManager.RequestNavigate("ContentRegion", path, delegate(NavigationResult nr)
                    {
                        var error = nr.Error;
                        // A failed navigation leaves the entry unloaded and unselected.
                        if (error != null) return;
                        _curItem.Loaded = true;
                        // path was captured before the request, and this entry replaces any
                        // earlier one stored under the same path.
                        _containerProvider.Resolve<GEditorModel>().NavLoaded[path] = _curItem;

                        // Also triggers ItemMenu's own navigation to the same Path through its
                        // IsSelected handling.
                        _curItem.IsSelected = true;
                    },parameters);
                }
            }
        }
        
    }
}
