using Core;
using Core.Command;
using Core.Events;
using Core.Model;
using Core.Model.Reader;
using Core.Services;
using Core.Utils;
using Prism.Commands;
using Prism.Events;
using Prism.Ioc;
using Prism.Mvvm;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;

namespace BidReader.ViewModels
{
    public class PackagWindowViewModel : BindableBase
    {
        IContainerProvider _containerProvider;

        GConfig _gConfig;
        readonly SlnService _slnService;

        /// <summary>
        /// Bound to the progress list in the view; rows are added and removed only through
        /// Application.Current.Dispatcher.Invoke, because the replies that change it arrive from
        /// DataEvent handlers.
        /// </summary>
        ObservableCollection<DowloadInfo> _dowloadInfos = new ObservableCollection<DowloadInfo>();

        /// <summary>
        /// Registers Save with the application-wide composite SaveCommand, so a global save also
        /// writes this window's model; CanSave always allows it.
        /// </summary>
        PackagWindowViewModel(IContainerProvider containerProvider, IApplicationCommands applicationCommands)
        {

            _gConfig = containerProvider.Resolve<GConfig>();
            _slnService = containerProvider.Resolve<SlnService>();
            _containerProvider = containerProvider;
            // Change notifications from the shared service are re-raised here under the same
            // property name, which keeps ShowDialog and ShowBigContent bindings current when the
            // service changes them.
            _slnService.PropertyChanged += SubPropertyChanged;



            var saveCommand = new DelegateCommand(Save, CanSave);
            applicationCommands.SaveCommand.RegisterCommand(saveCommand);


            containerProvider.Resolve<IEventAggregator>().GetEvent<OauthEvent>().Subscribe(OauthEventReceived);
        }

        public ObservableCollection<DowloadInfo> dowloadInfos
        {
            get { return _dowloadInfos; }
            set
            {
                if (Equals(_dowloadInfos, value))
                {
                    return;
                }

                _dowloadInfos = value;
                // Raising DownloadCommand makes bindings re-read its getter, which builds a fresh
                // RelayCommand each time.
                OnPropertyChanged(nameof(DownloadCommand));
                OnPropertyChanged(nameof(dowloadInfos));

            }
        }


        private void OauthEventReceived(string obj)
        {
        }


        private bool CanSave()
        { 
            return true;
        }

        void Save()
        {

            // The model is serialized before the loaded check, but nothing is written unless the
            // current solution is loaded.
            var jsonData = _containerProvider.Resolve<GReaderModel>().SerializeObjectToJson_NJ();
            var slnService =  _containerProvider.Resolve<SlnService>();
            if (slnService.CurrentSln.IsLoaded)
            {
                // The archive's data.json entry is passed to TarUtil.TruncateFrom before the fresh
                // copy written to WorkDir is appended, so the archive is not left holding the old
                // entry beside the new one.
                TarUtil.TruncateFrom("data.json", slnService.CurrentSln.FullName);

                var reader_file_path = System.IO.Path.Combine(slnService.CurrentSln.WorkDir, "data.json");
                System.IO.File.WriteAllText(reader_file_path, jsonData);

                DispatcherUtil.Delay(1);
                TarUtil.Append(reader_file_path, _slnService.CurrentSln.FullName);
                DispatcherUtil.Delay(1);

                // The TEMP work directory is packed into temp.tar and appended to the archive;
                // FileSelecHandler later extracts the *.tar entries and unpacks temp.tar back into
                // WorkDirTemp, completing the round trip.
                if (System.IO.Directory.Exists(slnService.CurrentSln.WorkDirTemp))
                {
                    TarUtil.tar(slnService.CurrentSln.WorkDirTemp, System.IO.Path.Combine(slnService.CurrentSln.WorkDir, "temp.tar"));
                    DispatcherUtil.Delay(1);
                    TarUtil.Append(System.IO.Path.Combine(slnService.CurrentSln.WorkDir, "temp.tar"), _slnService.CurrentSln.FullName);
                }

                DispatcherUtil.Delay(1);

            }

        }

        private void SubPropertyChanged(Object sender, PropertyChangedEventArgs e)
        {

            this.RaisePropertyChanged(e.PropertyName);

        }

        public bool ShowDialog
        {
            get
            {
                // Stored on SlnService rather than here, so every view model bound to the service
                // sees the same value.
                return _slnService.ShowDialog;
            }

            set
            {
                if (ShowDialog == value) return;

                _slnService.ShowDialog = value;
                OnPropertyChanged(nameof(ShowDialog));
            }
        }



        public bool ShowBigContent
        {
            get
            {
                return _slnService.ShowBigContent;
            }

            set
            {
                if (ShowBigContent == value) return;

                _slnService.ShowBigContent = value;
                OnPropertyChanged(nameof(ShowBigContent));
            }
        }

        /// <summary>
        /// Stays false until FileSelecHandler has loaded a matching archive, and is reset to false
        /// at the start of each new selection.
        /// </summary>
        private bool _downloadEnabled = false;
        public bool DownloadEnabled
        {
            get { return _downloadEnabled; }
            set
            {
                if (_downloadEnabled == value)
                {
                    return;
                }
                _downloadEnabled = value;
                OnPropertyChanged(nameof(DownloadEnabled));
            }
        }

        /// <summary>
        /// Hidden while a bidder download runs; DataEventReceived shows it again on
        /// GetBidderInfoFinish and keeps it hidden on DownLoadError.
        /// </summary>
        private bool _showDownload = true;
        public bool ShowDownload
        {
            get { return _showDownload; }
            set
            {
                if (_showDownload == value)
                {
                    return;
                }
                _showDownload = value;
                OnPropertyChanged(nameof(ShowDownload));
            }
        }

        /// <summary>
        /// Checks internet connectivity first and only shows a warning when offline. Otherwise it
        /// hides the button and publishes a GetBidderInfo request carrying the configured section
        /// ID, then subscribes DataEventReceived to DataEvent for the replies.
        /// </summary>
        private void DownloadHandler(Object sender)
        {
            //判定网络
            var isNetEnabled = NetWorkUtil.IsConnectionInternet();
            if (!isNetEnabled)
            {
                _slnService.Warning(() =>
                {
                    return;
                }, "当前无法连接网络，请确认网络后再试！", "系统提示", "知道了", null);

                return;
            }


            ShowDownload = false;
            var ea = _containerProvider.Resolve<IEventAggregator>();
            ea.GetEvent<DataEvent>().Publish("data://GetBidderInfo?sectionId=" + _gConfig.ID);
            ea.GetEvent<DataEvent>().Subscribe(DataEventReceived);
        }


        private void DataEventReceived(string obj)
        {

            if (UrlUtil.IsUrlMatching(obj, "data://", "DownLoadProgress"))
            {
                var arg = UrlUtil.ParseQueryString(obj);

                var bidderLicenseNumber = arg["bidderLicenseNumber"];
                var bidderName = arg["bidderName"];
                var sectionName = arg["sectionName"];
                var progress = arg["progress"];
                var completed = arg["completed"];
                var found = false;
                // 在界面线程上取一份副本遍历，列表只在界面线程上增删
                foreach (var dowloadInfo in Application.Current.Dispatcher.Invoke(() => dowloadInfos.ToList()))
                {
                    // Rows are keyed by bidderLicenseNumber: an existing row gets size, names and
                    // progress overwritten in place, and for example progress "45" becomes 45
                    // through ToSafeInt.
                    if (dowloadInfo.bidderLicenseNumber.Equals(bidderLicenseNumber))
                    {
                        //已经有这个了，直接赋值
                        dowloadInfo.Size = arg["size"];
                        dowloadInfo.标段名称 = sectionName;
                        dowloadInfo.投标单位名称 = bidderName;
                        dowloadInfo.progress = progress.ToSafeInt();
                        found = true;
                        break;
                    }
                }

                //要不然新建一个
                if (!found)
                {
                    // The new row is built on the calling thread, and only the Add is marshalled
                    // to the UI thread.
                    var downloadItem = new DowloadInfo()
                    {
                        bidderLicenseNumber = bidderLicenseNumber,
                        Size = arg["size"],
                        标段名称 = sectionName,
                        投标单位名称 = bidderName,
                        progress = progress.ToSafeInt()
                    };

                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        dowloadInfos.Add(downloadItem);
                    });

                }



               
            }
            if (UrlUtil.IsUrlMatching(obj, "data://", "DownBidderFinish"))
            {
                var arg = UrlUtil.ParseQueryString(obj);

                var 投标单位编号 = arg["bidderLicenseNumber"];

                // Only the first row with a matching license number is removed, using a snapshot
                // taken on the UI thread so the loop does not iterate the live collection.
                foreach (var item in Application.Current.Dispatcher.Invoke(() => dowloadInfos.ToList()))
                {
                    if (item.bidderLicenseNumber.Equals(投标单位编号))
                    {
                        Application.Current.Dispatcher.Invoke(() => { dowloadInfos.Remove(item); });
                        break;
                    }
                }
            }

            if (UrlUtil.IsUrlMatching(obj, "data://", "GetBidderInfoFinish"))
            {
                // Runs on the UI thread: it restores the button and saves the model into the
                // archive. The success dialog's button then opens the solution's LocatedDir with
                // Process.Start and ends the process with code -1.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    ShowDownload = true;
                    Save();
                    _slnService.Success(() =>
                    {
                        Process.Start(_slnService.CurrentSln.LocatedDir);
                        Environment.Exit(-1);
                    }, "标书文件下载成功，点击按钮查看文件！", "系统提示", "打开所在文件夹");
                });
            }
            if (UrlUtil.IsUrlMatching(obj, "data://", "DownLoadError"))
            {
                // The button stays hidden and acknowledging the warning ends the process, so a
                // failed download cannot be retried from this window.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    ShowDownload = false;
                    _slnService.Warning(() =>
                    {
                        Environment.Exit(-1);


                    }, "下载标书失败", "系统提示", "知道了");
                });
            }


        }


        public RelayCommand DownloadCommand { get => new RelayCommand(obj => { DownloadHandler(obj); }); }



        private string _fileName;
        public string FileName
        {
            get
            {
                return _fileName;
            }
            set
            {
                if (string.Equals(_fileName, value))
                {
                    return;
                }

                _fileName = value;
                // Also re-raises FileSelectCommond so its binding fetches a new command instance.
                OnPropertyChanged(nameof(FileSelectCommond));
                OnPropertyChanged(nameof(FileName));
            }
        }



        private bool _showHint = false;
        public bool ShowHint
        {
            get { return _showHint; }
            set
            {
                if (_showHint == value)
                {
                    return;
                }
                _showHint = value;
                OnPropertyChanged(nameof(ShowHint));
            }
        }





        /// <summary>
        /// Holds the free space of the chosen file's drive, already formatted by
        /// FileUtil.GetFileSize for display.
        /// </summary>
        private string _freeSpace;

        public string FreeSpace
        {
            get
            {
                return _freeSpace;
            }
            set
            {
                if (string.Equals(_freeSpace, value))
                {
                    return;
                }

                _freeSpace = value;
                OnPropertyChanged(nameof(FreeSpace));
            }
        }


        /// <summary>
        /// Loads a save file chosen in the dialog. It clears the shared sections, reports disk
        /// space, creates the file if needed, initialises the solution and loads data.json after a
        /// section check. It then unpacks the archived TEMP data, marks the solution loaded and
        /// enables download. Any exception marks the solution unloaded and shows the message.
        /// </summary>
        void FileSelecHandler(Object sender)
        {

            try
            {
                var saveFileDialog = new Microsoft.Win32.SaveFileDialog();

                // Set filter for file extension
                saveFileDialog.Filter = "开标保存文件 (*.8fzckbbs)|*.8fzckbbs";
                saveFileDialog.CheckFileExists = false;
                // Display SaveFileDialog by calling ShowDialog method
                var result = saveFileDialog.ShowDialog();
                // Get the selected file name
                if (result == true)
                {
                    //清空标段列表
                    var _gModel = _containerProvider.Resolve<GReaderModel>();
                    // Sections and the current selection are cleared before loading so entries
                    // from a previously opened file do not remain in the shared model.
                    _gModel.标段列表.Clear();
                    _gModel.Current = null;
                    DownloadEnabled = false;

                    FileName = saveFileDialog.FileName;
                    //获取磁盘空间
                    var diskName = System.IO.Directory.GetDirectoryRoot(FileName);
                    var size = FileUtil.GetHardDiskSpace(diskName);
                    var freesize = FileUtil.GetHardDiskFreeSpace(diskName);
                    FreeSpace = FileUtil.GetFileSize(freesize);
                    // The hint shows below ten percent free; for example, a 500 GB drive with 40
                    // GB free gives 40 < 50, so ShowHint becomes true.
                    if (freesize < size * 0.1)
                    {
                        ShowHint = true;
                    }
                    else
                    {
                        ShowHint = false;
                    }
                    // A path that does not exist yet gets a new solution file created before
                    // InitSln opens it.
                    if (!System.IO.File.Exists(FileName))
                    {
                        _slnService.CurrentSln.CreateSln(FileName);
                    }

                    _slnService.CurrentSln.InitSln(FileName);

                    TarUtil.ExtractToFileDirectory(FileName, "data.json", _slnService.CurrentSln.WorkDir);

                    var json_file_path = System.IO.Path.Combine(_slnService.CurrentSln.WorkDir, "data.json");

                    //检测json数据的标段Id和当前Id是否一致

                    if (System.IO.File.Exists(json_file_path))
                    {

                        //读取 data.json

                        var reader = System.IO.File.ReadAllText(json_file_path).DeserializeObjectFromJson_NJ<GReaderModel>();

                        // On a section mismatch the warning is shown, the solution is marked
                        // unloaded and the method returns, so DownloadEnabled stays false.
                        if (!_gConfig.ID.Equals(reader.SectionId))
                        {
                            _slnService.Warning(() =>
                            {
                                return;

                            }, "所选文件，不是当前标段的存储文件！\n请重新选择", "系统提示", "知道了");
                            _slnService.CurrentSln.IsLoaded = false;
                            return;

                        }
                        reader.CopyTo(_gModel);
                    }
                    TarUtil.ExtractToFileDirectory(FileName, "*.tar", _slnService.CurrentSln.WorkDir);




                    var temp_file_path = System.IO.Path.Combine(_slnService.CurrentSln.WorkDir, "temp.tar");

                    if (System.IO.File.Exists(temp_file_path))
                    {
                        TarUtil.untar(temp_file_path, _slnService.CurrentSln.WorkDirTemp);
                    }

                    _slnService.CurrentSln.IsLoaded = true;


                    // This runs only after data.json has been read into the model; Save appends a
                    // freshly serialized copy later.
                    TarUtil.TruncateFrom("data.json", FileName);

                    DownloadEnabled = true;


                }
            }
            catch (Exception ex)
            {
                // DownloadEnabled was already cleared at the start of the selection, so a failed
                // open leaves download disabled.
                _slnService.CurrentSln.IsLoaded = false;
                _slnService.Warning(() => { }, "所选文件无法打开：" + ex.Message + "\n请重新选择", "系统提示", "知道了");
            }



        }

        /// <summary>
        /// Publishes a cancel request for the running download and waits before saving; Save does
        /// nothing when no solution is loaded. It then clears the temp cache and ends the process
        /// with code -1.
        /// </summary>
        void ClosePrject(Object sender)
        { 
            _containerProvider.Resolve<IEventAggregator>().GetEvent<DataEvent>().Publish("data://CancelGetBidderInfo");
            DispatcherUtil.Delay(1000);
            //保存一次文件
            Save();

            SlnService.TryClearTempCache();
            DispatcherUtil.Delay(100);
            Environment.Exit(-1);
        }


        /// <summary>
        /// Each get returns a new RelayCommand wrapping the handler.
        /// </summary>
        public RelayCommand CloseCommond { get => new RelayCommand(obj => { ClosePrject(obj); }); }
        public RelayCommand FileSelectCommond { get => new RelayCommand(obj => { FileSelecHandler(obj); }); }

    }
}
