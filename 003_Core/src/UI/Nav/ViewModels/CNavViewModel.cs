/*
 * Feeds a searchable view of the shared GConfig.Menus list, filtered by item Alias and sorted by
 * Alias. It is rebuilt whenever the shared collection or the Name search text changes. When
 * GConfig.Alias switches to true, the search is cleared and the first entry is selected, which
 * starts navigation through ItemMenu. SelectionChanged, wired to a TreeView, deselects the
 * previous entry and navigates ContentRegion to the new one.
 */
using Prism.Mvvm;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Core.UI.Nav.ViewModels
{
    public class CNavViewModel : BindableBase
    {
        public CNavViewModel(Prism.Ioc.IContainerProvider containerProvider)
        {
            _containerProvider = containerProvider;
            _gConfig = containerProvider.Resolve<Model.GConfig>();
            _gConfig.Menus.CollectionChanged += Menus_CollectionChanged;
            _gConfig.PropertyChanged += Config_PropertyChanged;
        }

        private void Config_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Reacts only to Alias turning true. The explicit RefreshMenus covers a Name that was
            // already empty, which the Name setter would skip.
            if (e.PropertyName == nameof(Model.GConfig.Alias) && _gConfig.Alias == true)
            {
                Name = "";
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

        private Prism.Ioc.IContainerProvider _containerProvider;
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
            // Builds a new collection on each call. The predicate clears IsSelected on every
            // non-null item it visits, and the result is ordered by Alias with the default string
            // comparer.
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

                    // Case-sensitive substring match on Alias only; a null or empty Name has
                    // already returned true above, so every non-null item is kept in that case.
                    flag = flag && item.Alias.Contains(Name);

                    return flag;
                }

                return false;
            }).OrderBy(q => q.Alias));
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

            // The cast expects a TreeView of ItemMenu items; a null selection skips navigation.
            _curItem = (ItemMenu)((TreeView)sender).SelectedItem;
            if (_curItem != null)
            {
                var path = _curItem.Path;
                if (path != null)
                {
                    // Updated before navigation completes, so it names the new entry even if the
                    // navigation fails.
                    _containerProvider.Resolve<Model.GConfig>().current = _curItem;
                    var regionManager = _containerProvider.Resolve<Prism.Regions.IRegionManager>();

                    var region = regionManager.Regions["ContentRegion"];

                    var parameters = new Prism.Regions.NavigationParameters(_curItem.Params);

                    regionManager.RequestNavigate("ContentRegion", path, delegate (Prism.Regions.NavigationResult nr)
                    {
                        var error = nr.Error;
                        // A failed navigation leaves the entry unloaded and unselected.
                        if (error != null) return;
                        _curItem.Loaded = true;

                        // Setting IsSelected to true also triggers ItemMenu's own navigation to
                        // the same Path.
                        _curItem.IsSelected = true;
                    }, parameters);
                }
            }
        }
    }
}
