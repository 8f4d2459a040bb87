/*
 * Models one node of the navigation tree: a display name, a navigation target with its query
 * parameters, child nodes, and flags for selection, load state and search visibility. Selecting a
 * node is what navigates. The OnPropertyChanged override watches IsSelected, and when it turns
 * true for a node with a Path it records the node as GConfig.current and asks Prism's region
 * manager to show Path in ContentRegion. When that navigation completes, the node is flagged
 * Loaded and stored in GEditorModel.NavLoaded under its Path. An optional predicate given at
 * construction lets RefreshError recompute HasError on demand.
 */
using System;
using System.Collections.ObjectModel;


namespace Core.UI.Nav
{
    public class ItemMenu : Model.NotifyModel
    {
        public ItemMenu(Prism.Ioc.IContainerProvider containerProvider, string name, string path = null, string args = null, Func<bool> errorAction = null)
        {
            _containerProvider = containerProvider;
            Name = name;
            Path = path;
            Params = args;
            ErrorAction = errorAction;
        }


        /// <summary>
        /// Excluded from Newtonsoft JSON; the whole property is private, so only the constructor
        /// assigns it.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        private Func<bool> ErrorAction
        {
            get => _errorAction;
            set
            {
                if (Equals(_errorAction, value))
                {
                    return;
                }

                _errorAction = value;
                OnPropertyChanged();
            }
        }

        //检测出问题时的处理
        public void RefreshError()
        {
            // Without a predicate HasError is left as it is; otherwise the predicate's result
            // replaces it.
            if (ErrorAction != null)
            {
                HasError = ErrorAction();
            }
        }

        //选中时导航到对应界面
        protected override void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs args)
        {
            // Every property change passes through here. Navigation starts only when IsSelected
            // becomes true on a node that has a Path and a container; turning it false does
            // nothing extra.
            if (args.PropertyName.Equals(nameof(IsSelected)))
            {
                if (Path!=null&&_containerProvider != null && IsSelected)
                {
                    // Dispatcher.Invoke is synchronous, so navigation is requested before
                    // base.OnPropertyChanged tells subscribers that IsSelected changed.
                    System.Windows.Application.Current.Dispatcher.Invoke(delegate
                    {

                        _containerProvider.Resolve<Core.Model.GConfig>().current = this;

                        var regionManager = _containerProvider.Resolve<Prism.Regions.IRegionManager>();

                        // If ContentRegion is not registered yet, the node is still recorded in
                        // GConfig.current but no navigation is requested.
                        if (regionManager.Regions.ContainsRegionWithName("ContentRegion"))
                        {
                            var parameters = new Prism.Regions.NavigationParameters(Params);
                            // The callback marks the node Loaded and stores it in NavLoaded keyed
                            // by Path, replacing any node stored under the same Path; it does not
                            // look at the result's Error.
                            regionManager.RequestNavigate("ContentRegion", Path, delegate (Prism.Regions.NavigationResult nr)
                            {
                                Loaded = true;
                                _containerProvider.Resolve<Core.Model.GEditorModel>().NavLoaded[Path] = this;


                            }, parameters);
                        }
                    });
                }
            }
            base.OnPropertyChanged(args);
        }



        private ObservableCollection<ItemMenu> _menus;

        /// <summary>
        /// 节点
        /// </summary>
        public ObservableCollection<ItemMenu> Menus
        {
            get => _menus;
            set
            {
                if (Equals(_menus, value))
                {
                    return;
                }

                _menus = value;
                // Order is computed from Menus, so assigning a new Menus collection also announces
                // a change of Order.
                OnPropertyChanged(nameof(Order));
                OnPropertyChanged();
            }
        }

        private string _alias;

        /// <summary>
        /// 名称
        /// </summary>
        public string Alias
        {
            get => _alias;
            set
            {
                if (string.Equals(_alias, value, StringComparison.Ordinal))
                {
                    return;
                }

                _alias = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// 排序
        /// </summary>
        public string Order
        {
            // Gives the one-based position of this node in its own Menus collection, left-padded
            // with zeros to three characters, so index 4 reads 005. A node absent from Menus gets
            // IndexOf -1, which becomes 0 and reads 000; null Menus also reads 000.
            get => Menus != null ? (Menus.IndexOf(this) + 1).ToSafeString("").PadLeft(3, '0') : "0".PadLeft(3, '0');
        }

        private string _name;

        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get => _name;
            // Name and Path have private setters, so only the constructor fills them.
            private set
            {
                if (string.Equals(_name, value, StringComparison.Ordinal))
                {
                    return;
                }

                _name = value;
                OnPropertyChanged();
            }
        }

        private string _path;

        /// <summary>
        /// 导航路径
        /// </summary>
        public string Path
        {
            get => _path;
            private set
            {
                if (string.Equals(_path, value, StringComparison.Ordinal))
                {
                    return;
                }

                _path = value;
                OnPropertyChanged();
            }
        }

        private string _params;

        /// <summary>
        /// 导航参数
        /// </summary>
        public string Params
        {
            get => _params;
            set
            {
                if (string.Equals(_params, value, StringComparison.Ordinal))
                {
                    return;
                }

                _params = value;
                OnPropertyChanged();
            }
        }

        private bool isSelected;

        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsSelected
        {
            get => isSelected;
            set
            {
                if (isSelected == value)
                {
                    return;
                }

                isSelected = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Set to true by the navigation callbacks; nothing in this class sets it back to false.
        /// </summary>
        private bool _loaded = false;

        /// <summary>
        /// 是否已加载
        /// </summary>
        public bool Loaded
        {
            get => _loaded;
            set
            {
                if (_loaded == value)
                {
                    return;
                }

                _loaded = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// 是否有子节点
        /// </summary>
        public bool HasItems { get => Items.Count > 0; }

        private bool _show = true;

        /// <summary>
        /// 查询时是否显示
        /// </summary>
        public bool Visible
        {
            get => _show;
            set
            {
                if (_show == value)
                {
                    return;
                }

                _show = value;
                OnPropertyChanged();
            }
        }

        private Prism.Ioc.IContainerProvider _containerProvider;
        private Func<bool> _errorAction;
        /// <summary>
        /// Starts as an empty collection so HasItems can read Count before any children are
        /// assigned.
        /// </summary>
        private ObservableCollection<ItemMenu> _items = new ObservableCollection<ItemMenu>();
        private Core.Model.NotifyModel _model;

        /// <summary>
        /// 菜单属性
        /// </summary>
        public Core.Model.NotifyModel Model
        {
            get => _model;
            set
            {
                if (Equals(_model, value))
                {
                    return;
                }

                _model = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// 子节点
        /// </summary>
        public ObservableCollection<ItemMenu> Items
        {
            get => _items;
            set
            {
                if (Equals(_items, value))
                {
                    return;
                }

                _items = value;
                // HasItems is only announced when the Items reference changes; adding or removing
                // children inside the same collection does not raise it.
                OnPropertyChanged(nameof(HasItems));
                OnPropertyChanged();
            }
        }
    }
}
