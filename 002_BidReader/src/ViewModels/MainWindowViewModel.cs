using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows.Input;
using Core.Command;
using Core.Events;
using Core.Model;
using Core.Model.Reader;
using Core.Services;
using Core.UI.Nav;
using Core.Utils;
using Microsoft.Win32;
using Prism.Commands;
using Prism.Events;
using Prism.Ioc;
using Prism.Mvvm;

namespace BidReader.ViewModels
{
    public class MainWindowViewModel : BindableBase
    {
        private readonly SlnService _slnService;
        private readonly GConfig _gConfig;
        private readonly IContainerProvider _containerProvider;
        private IApplicationCommands _applicationCommands;

        protected override void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(args);
        }

        public IApplicationCommands ApplicationCommands
        {
            get { return _applicationCommands; }
            set
            {
                if (Equals(_applicationCommands, value)) return;
                _applicationCommands = value;

                OnPropertyChanged(nameof(ApplicationCommands));
            }
        }

        private string _title = "电子投标文件制作系统";

        public string Title
        {
            get { return _title; }
            set
            {
                if (string.Equals(_title, value, StringComparison.Ordinal)) return;

                SetProperty(ref _title, value);
            }
        }

        /// <summary>
        /// SlnService.Version is filled from the static Version, which the static initializers have
        /// already read from the ini file before any instance is built.
        /// </summary>
        private MainWindowViewModel(IContainerProvider containerProvider,
            SlnService slnService,
            IApplicationCommands applicationCommands)
        {
            SlnService.Version = Version;
            _containerProvider = containerProvider;
            _slnService = slnService;
            _gConfig = _containerProvider.Resolve<GConfig>();
            ApplicationCommands = applicationCommands;

            // Opens a package chosen in a file dialog; the string parameter is not used. When a
            // package is accepted, GReaderModel and GConfig.Menus describe it and
            // CurrentSln.IsLoaded becomes true; a rejected package shows a warning and leaves
            // Menus empty.
            var openDocCommand = new DelegateCommand<string>((path) =>
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.Filter = "保存文件|*.8fzckbbs";
                if (openFileDialog.ShowDialog() == true)
                {
                    var _path = openFileDialog.FileName;
                    // The package path is stored in CurrentSln.FullName before anything is read;
                    // MutiPdfViewModel.OpenFile later extracts the individual documents from this
                    // same file.
                    slnService.CurrentSln.FullName = _path;//记忆文件位置
                    var _model = _containerProvider.Resolve<GReaderModel>();
                    var extractFile = Path.Combine(slnService.CurrentSln.WorkDir, "data.json");
                    // What the previous package left is dropped, so a package without data.json is
                    // rejected below instead of showing the previous bidders.
                    FileUtil.FileDelete(extractFile, 5);
                    // Clearing Current makes the null check below decide whether the package is
                    // valid: Current becomes non-null again only if the new data.json supplies it
                    // or names a section that exists.
                    _model.Current = null;
                    // Only the data.json entry is extracted here, into the work directory; the
                    // bidder documents stay inside the package until they are opened.
                    TarUtil.ExtractToFileDirectory(_path, "data.json", _slnService.CurrentSln.WorkDir);
                    if (File.Exists(extractFile))
                    {
                        // The deserialized model is copied onto the GReaderModel resolved from the
                        // container instead of replacing _model; MutiPdfViewModel resolves
                        // GReaderModel the same way to find a bidder's documents.
                        ObjectCopyUtil.CopyTo(File.ReadAllText(extractFile).DeserializeObjectFromJson_NJ<Core.Model.Reader.GReaderModel>(), _model);
                        if (_model.Current == null)//切换时需要重新匹配起来
                        {
                            // The first section whose ID equals SectionId becomes Current; with no
                            // match Current stays null and the package is rejected below.
                            foreach (var section in _model.标段列表)
                            {
                                if (section.ID.Equals(_model.SectionId))
                                {
                                    _model.Current = section;
                                    break;
                                }
                            }
                        }
                    }
                    // Menus is cleared before the checks, so a rejected package never leaves
                    // behind menu entries from the package opened before it.
                    _gConfig.Menus.Clear();
                    if (_model.Current == null)
                    {
                        slnService.Warning(() => { }, "此文件未下载完成，请选择正确的下载文件！", "系统提示", "知道了", null);
                        return;
                    }
                    // With an empty Items list no menu is built and no event is published, yet the
                    // solution is still marked loaded below.
                    if (_model.Current.Items.Count > 0)
                    {
                        for (int i = 0; i < _model.Current.Items.Count; i++)
                        {
                            var item = _model.Current.Items[i];
                            // A single bidder not marked downloaded rejects the whole package,
                            // and the entries already added for earlier bidders are removed.
                            if (!item.downloaded)
                            {
                                _gConfig.Menus.Clear();
                                slnService.Warning(() => { }, "此文件未下载完成，请选择正确的下载文件！", "系统提示", "知道了", null);
                                return;
                            }
                            // Each entry carries the view name MutiPdfView and the parameter
                            // bidderLicenseNumber=..., the key that MutiPdfViewModel.OnNavigatedTo
                            // reads back. Every entry shares GConfig.Menus as its Menus list and
                            // takes anonymityBidCode as its Alias.
                            var menu = new ItemMenu(_containerProvider, item.bidderName, "MutiPdfView", $"bidderLicenseNumber={item.bidderLicenseNumber}", null);
                            menu.Menus = _gConfig.Menus;
                            menu.Alias = item.anonymityBidCode;
                            _gConfig.Menus.Add(menu);
                        }
                        // Index 0 exists here because Items was non-empty and each iteration
                        // either added an entry or returned. Example: three downloaded bidders
                        // give three entries, and the first one is marked loaded and selected.
                        _gConfig.Menus[0].Loaded = true;
                        _gConfig.Menus[0].IsSelected = true;
                        var _events = containerProvider.Resolve<IEventAggregator>();
                        _gConfig.RaiseChanged("Alias");
                        _events.GetEvent<DataEvent>().Publish("data://GetBidderInfoFinish");
                    }
                    slnService.CurrentSln.IsLoaded = true;

                }
            }, (path) =>
            {
                return true;
            });
            applicationCommands.OpenCommand.RegisterCommand(openDocCommand);

            // Changes from all three sources pass through SubPropertyChanged; the CurrentSln
            // handler is attached to the solution object that is current at construction.
            CurrentSln.PropertyChanged += SubPropertyChanged;
            _slnService.PropertyChanged += SubPropertyChanged;
            _gConfig.PropertyChanged += SubPropertyChanged;

            var events = _containerProvider.Resolve<IEventAggregator>();
            events.GetEvent<OauthEvent>().Subscribe(OauthEventReceived);
            events.GetEvent<DataEvent>().Subscribe(DataEventReceived);
        }

        /// <summary>
        /// Static initializers run in text order, so Ini, the executing assembly's path with its
        /// extension changed to ini, is set before Version reads from it through IniUtil.Get.
        /// </summary>
        static string Ini = Path.ChangeExtension(Assembly.GetExecutingAssembly().Location, "ini");
        public static string Version = IniUtil.Get(Ini, "Version", "");

        /// <summary>
        /// FullContent switches the content area between column 0 spanning 3 columns and column 2
        /// spanning 1. Every property name, FullContent included, is then re-raised, so bindings to
        /// same-named properties such as IsLoaded or ShowDialog re-read the shared state. Example:
        /// SlnService.FullContent turning true moves the content to column 0 with span 3.
        /// </summary>
        private void SubPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("FullContent"))
            {
                if (_slnService.FullContent)
                {
                    ContentColumn = 0;
                    ContentColumnSpan = 3;
                }
                else
                {
                    ContentColumn = 2;
                    ContentColumnSpan = 1;
                }
            }
            RaisePropertyChanged(e.PropertyName);
        }

        public SolutionModel CurrentSln => _slnService.CurrentSln;
        /// <summary>
        /// Has no setter or notification of its own; it refreshes only through a forwarded IsLoaded
        /// change.
        /// </summary>
        public bool IsLoaded => _slnService.CurrentSln.IsLoaded;

        #region 状态量

        /// <summary>
        /// These flags are stored in SlnService or GConfig, so the value is shared with every other
        /// holder of those services; each setter compares against the stored value before writing.
        /// </summary>
        public bool ShowDialog
        {
            get { return _slnService.ShowDialog; }
            set
            {
                if (ShowDialog == value) return;
                _slnService.ShowDialog = value;
                OnPropertyChanged(nameof(ShowDialog));
            }
        }

        public bool ShowBigContent
        {
            get { return _slnService.ShowBigContent; }
            set
            {
                if (ShowBigContent == value) return;
                _slnService.ShowBigContent = value;
                OnPropertyChanged(nameof(ShowBigContent));
            }
        }

        public bool ShowProjectList
        {
            get { return _gConfig.ShowProjectList; }
            set
            {
                if (ShowProjectList == value) return;
                _gConfig.ShowProjectList = value;
                OnPropertyChanged(nameof(ShowProjectList));
            }
        }
        #endregion

        #region 命令
        /// <summary>
        /// Each read builds a new command that can always execute.
        /// </summary>
        public RelayCommand LoginCommand => new RelayCommand(Login, () => { return true; });
        /// <summary>
        /// Guards Login against re-entry; the finally block clears it on every exit, including the
        /// early return when there is no connection.
        /// </summary>
        bool Loginging;
        private void Login(object parameter)
        {
            if (Loginging) return;
            Loginging = true;
            try
            {
                // Without a network connection, no login dialog is opened.
                if (!NetWorkUtil.IsConnectionInternet())
                {
                    _slnService.Warning(() => { }, "当前无法连接网络，请确认网络后再试！", "系统提示", "知道了", null);
                    return;
                }
                var events = _containerProvider.Resolve<IEventAggregator>();
                events.GetEvent<OauthEvent>().Publish("oauth://Login");
            }
            finally
            {
                Loginging = false;
            }
        }
        private void DataEventReceived(string obj)
        {
            if (obj.IsUrlMatching("data://", "projectList"))
            {
                ShowProjectList = true;
            }
        }

        private void OauthEventReceived(string obj)
        {
            var events = _containerProvider.Resolve<IEventAggregator>();
            if (obj.IsUrlMatching("oauth://", "setToken"))
            {
                var param = obj.ParseQueryString();
                var token = param["token"];
                events.GetEvent<DataEvent>().Publish($"data://getSectionListToday?token={token}");
            }
        }

        private string _notices = "版本号：V1.0.0      技术支持单位：示例软件科技有限公司   24小时服务电话：400 000 0000";

        public string Notices
        {
            get { return _notices; }
            set
            {
                if (string.Equals(_notices, value, StringComparison.Ordinal)) return;

                _notices = value;
                OnPropertyChanged(nameof(Notices));
            }
        }

        /// <summary>
        /// Built from the static Version on each read; no change is ever raised for it.
        /// </summary>
        public string VersionStr => $"版本号:{Version}";
        #endregion

        #region 解密投标文件
        /// <summary>
        /// Asks SlnService to show BidderDecryptView through FullWindow, passing false.
        /// </summary>
        private void DecryptHandler(object sender)
        {
            _slnService.FullWindow("BidderDecryptView", false);
        }

        public RelayCommand DecryptCommand => new RelayCommand(DecryptHandler);
        #endregion

        #region 悬浮兼容
        /// <summary>
        /// Both airspace flags are stored in SlnService, so their values are shared with other view
        /// models that read the service.
        /// </summary>
        public bool FixAirspace
        {
            get { return _slnService.FixAirspace; }
            set
            {
                if (FixAirspace == value) return;
                _slnService.FixAirspace = value;
                OnPropertyChanged(nameof(FixAirspace));
            }
        }

        public bool BigContentFixAirspace
        {
            get { return _slnService.BigContentFixAirspace; }
            set
            {
                if (BigContentFixAirspace == value) return;
                _slnService.BigContentFixAirspace = value;
                OnPropertyChanged(nameof(BigContentFixAirspace));
            }
        }
        #endregion

        #region 布局相关
        /// <summary>
        /// The defaults match the layout that SubPropertyChanged sets when FullContent is off:
        /// column 2, span 1.
        /// </summary>
        int _ContentColumn = 2;
        public int ContentColumn
        {
            get { return _ContentColumn; }
            set
            {
                if (_ContentColumn == value) return;
                _ContentColumn = value;
                OnPropertyChanged(nameof(ContentColumn));
            }
        }

        int _ContentColumnSpan = 1;
        public int ContentColumnSpan
        {
            get { return _ContentColumnSpan; }
            set
            {
                if (_ContentColumnSpan == value) return;
                _ContentColumnSpan = value;
                OnPropertyChanged(nameof(ContentColumnSpan));
            }
        }
        #endregion
    }
}
