/*
 * Holds application-wide state shared through bindings: the ItemMenu tree in Menus, the start-up
 * Args, the Token, ID and AppId strings, two flags and a current ItemMenu. Every setter returns
 * early when the new value equals the stored one; otherwise it stores the value and raises a
 * change notification under the property's own name, so bindings refresh only on real changes.
 * resetMenus walks a menu tree depth-first and clears each item's Loaded, Model and IsSelected
 * state.
 */
using Core.UI.Nav;
using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace Core.Model
{
    public class GConfig : NotifyModel
    {
        /// <summary>
        /// Starts as an empty collection rather than null, so bindings and a call like
        /// resetMenus(Menus) can enumerate it before anything is assigned.
        /// </summary>
        private ObservableCollection<ItemMenu> menus = new ObservableCollection<ItemMenu>();
        private string[] args;
        private string token;
        private string id;
        private bool alias;
        private ItemMenu _current;
        private bool showProjectList;
        private string appId;

        public ObservableCollection<ItemMenu> Menus
        {
            get { return menus; }
            set
            {
                // ObservableCollection does not override Equals, so this compares references:
                // assigning a different collection with the same items still notifies.
                if (Equals(menus, value))
                {
                    return;
                }
                menus = value;
                OnPropertyChanged(nameof(Menus));
            }
        }

        public string[] Args
        {
            get { return args; }
            set
            {
                // Arrays compare by reference, so a new array with identical contents is still
                // treated as a change and raises the notification.
                if (Equals(args, value))
                {
                    return;
                }
                args = value;
                OnPropertyChanged(nameof(Args));
            }
        }


        public string Token
        {
            get { return token; }
            set
            {
                // Ordinal comparison: a value differing only in letter case counts as a change,
                // and null and an empty string are different values.
                if (string.Equals(token, value, StringComparison.Ordinal))
                {
                    return;
                }

                token = value;
                OnPropertyChanged(nameof(Token));
            }
        }

        public string ID
        {
            get { return id; }
            set
            {
                if (string.Equals(id, value, StringComparison.Ordinal))
                {
                    return;
                }

                id = value;
                OnPropertyChanged(nameof(ID));
            }
        }

        public bool Alias
        {
            get { return alias; }
            set
            {
                if (alias == value)
                {
                    return;
                }
                alias = value;
                OnPropertyChanged(nameof(Alias));
            }
        }

        public ItemMenu current
        {
            get { return _current; }
            set
            {
                if (Equals(_current, value))
                {
                    return;
                }
                _current = value;
                OnPropertyChanged(nameof(current));

            }
        }
        public bool ShowProjectList
        {
            get { return showProjectList; }
            set
            {
                if (showProjectList == value)
                {
                    return;
                }
                showProjectList = value;
                OnPropertyChanged(nameof(ShowProjectList));
            }
        }

        public string AppId
        {
            get { return appId; }
            set
            {
                if (string.Equals(appId, value, StringComparison.Ordinal))
                {
                    return;
                }
                appId = value;
                OnPropertyChanged(nameof(AppId));
            }
        }
        /// <summary>
        /// Recurses into vm.Items whenever HasItems is true, so recursion depth equals the tree's
        /// nesting depth. The parameter shadows the Menus property, so only the collection passed
        /// in is reset, not necessarily the one stored on this object.
        /// </summary>
        public void resetMenus(ObservableCollection<ItemMenu> Menus )
        {

            foreach (var vm in Menus)
            {

                vm.Loaded = false;
                vm.Model = null;
                vm.IsSelected = false;

                if (vm.HasItems)
                {
                    resetMenus(vm.Items);
                }
            }
        }

    }

}
