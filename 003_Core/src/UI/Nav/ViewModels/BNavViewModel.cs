/*
 * Feeds a searchable view of the shared GConfig.Menus list. Menus is rebuilt as a filtered copy
 * whenever the shared collection or the Name search text changes, matching on item Name or Order.
 * When GConfig.Alias switches to false, the search is cleared and the first entry is selected,
 * which starts navigation through ItemMenu. SelectionChanged, wired to a TreeView, deselects the
 * previous entry and navigates ContentRegion to the newly selected one.
 */
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Regions;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Core.UI.Nav.ViewModels
{
    public class BNavViewModel : BindableBase
    {
        public BNavViewModel(IContainerProvider containerProvider,Model.GConfig gConfig)
        {
            _containerProvider = containerProvider;
            // The handlers attached next keep this view model listening to this GConfig instance
            // and to the Menus collection it holds at this moment.
            _gConfig = containerProvider.Resolve<Model.GConfig>();
            _gConfig.Menus.CollectionChanged += Menus_CollectionChanged;
            _gConfig.PropertyChanged += Config_PropertyChanged;
           
        }

        private void Config_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName==nameof(Model.GConfig.Alias) && _gConfig.Alias==false)
            {
                Name = "";
                // Needed when Name was already empty, because the Name setter only refreshes on an
                // actual change.
                RefreshMenus();
                if (Menus.Count > 0)
                {
                    Menus[0].IsSelected = true;
                }
            }
        }

        private void Menus_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            RefreshMenus();
        }

        private IContainerProvider _containerProvider;
        private Model.GConfig _gConfig;
        private ItemMenu _curItem;

        private ObservableCollection<ItemMenu> menus;
        private string name;

        public string Name
        {
            get => name;
            set
            {
                if (string.Equals(name, value, StringComparison.Ordinal))
                {
                    return;
                }

                name = value;
                OnPropertyChanged();
                RefreshMenus();
            }
        }


        public void RefreshMenus()
        {
            // Each call builds a new collection from a fresh pass over GConfig.Menus. The
            // predicate also clears IsSelected on every non-null item it visits, whether or not
            // that item matches.
            Menus = new ObservableCollection<ItemMenu>(_gConfig.Menus.Where(item =>
            {
                if (item != null)
                {
                    item.IsSelected = false;
                    bool flag = true;

                    if (string.IsNullOrEmpty(Name))
                    {
                        return true;
                    }

                    // Case-sensitive substring match on Name or on the padded Order: the filter 02
                    // matches Orders such as 002, 020 and 102.
                    flag = flag && (item.Name.Contains(Name) || item.Order.ToString().PadLeft(3, '0').Contains(Name));

                    return flag;
                }

                return false;
            }));
        }


        public ObservableCollection<ItemMenu> Menus
        {
            get => menus;
            set
            {
                if (Equals(menus, value))
                {
                    return;
                }

                menus = value;
                OnPropertyChanged();
            }
        }


        public void SelectionChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
          
            if (_curItem != null)
            {
                _curItem.IsSelected = false;
            }

            // The cast expects the sender to be a TreeView whose items are ItemMenu; a cleared
            // selection gives null and nothing is navigated.
            _curItem = (ItemMenu)((TreeView)sender).SelectedItem;

            if (_curItem != null)
            {
                var path = _curItem.Path;
                if (path != null)
                {
                    // current is updated before navigation finishes, so it points at the new entry
                    // even if the navigation then fails.
                    _containerProvider.Resolve<Model.GConfig>().current = _curItem;
                    var regionManager = _containerProvider.Resolve<IRegionManager>();

                    var region = regionManager.Regions["ContentRegion"];

                    var parameters = new NavigationParameters(_curItem.Params);

                    regionManager.RequestNavigate("ContentRegion", path, delegate (NavigationResult nr)
                    {
                        var error = nr.Error;
                        // A failed navigation leaves the entry unloaded and unselected.
                        if (error != null) return;
                        _curItem.Loaded = true;

                        // Setting IsSelected to true also runs ItemMenu's own navigation to the
                        // same Path.
                        _curItem.IsSelected = true;
                    }, parameters);
                }
            }
        }
    }
}
