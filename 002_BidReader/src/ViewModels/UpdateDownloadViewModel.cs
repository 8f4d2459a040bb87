using Core;
using Core.Events;
using Core.Command;
using Core.Model;
using Core.Services;
using Core.Utils;
using Prism.Events;
using Prism.Ioc;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;

namespace BidReader.ViewModels
{
    public class UpdateDownloadViewModel : BindableBase
    {
        IContainerProvider _containerProvider;

        GConfig _gConfig;
        readonly SlnService _slnService;
        private UpdateDownloadViewModel(IContainerProvider containerProvider)
        {

            _gConfig = containerProvider.Resolve<GConfig>();
            _slnService = containerProvider.Resolve<SlnService>();
            _containerProvider = containerProvider;
            // SlnService change notifications are re-raised here under the same property names, so
            // view bindings that match the service's names refresh.
            _slnService.PropertyChanged += SubPropertyChanged;

            _containerProvider.Resolve<IEventAggregator>().GetEvent<DataEvent>().Subscribe(DataEventReceived);

        }







        private void SubPropertyChanged(Object sender, PropertyChangedEventArgs e)
        {

            this.RaisePropertyChanged(e.PropertyName);

        }

        private string _version;
        public string version
        {
            get { return _version; }
            set
            {
                if (string.Equals(_version, value))
                {
                    return;
                }

                _version = value;
                OnPropertyChanged(nameof(version));
            }
        }

        private string _notice;
        public string notice
        {
            get
            {
                return _notice;
            }
            set
            {
                if (string.Equals(_notice, value))
                {
                    return;
                }

                _notice = value;
                OnPropertyChanged(nameof(notice));
            }
        }



        private bool _forcedStatus;
        public bool forcedStatus
        {
            get { return _forcedStatus; }

            set
            {
                if (_forcedStatus == value)
                    return;
                _forcedStatus = value;
                OnPropertyChanged(nameof(forcedStatus));
            }
        }

        private string _updateAt;
        public string updateAt
        {
            get
            {
                return _updateAt;
            }
            set
            {
                if (string.Equals(_updateAt, value))
                {
                    return;
                }

                _updateAt = value;
                OnPropertyChanged(nameof(updateAt));
            }
        }

        private string _updateUrl;
        public string updateUrl
        {
            get
            {
                return _updateUrl;
            }
            set
            {
                if (string.Equals(_updateUrl, value))
                {
                    return;
                }

                _updateUrl = value;
                // Re-raising ConfirmCommond makes the view fetch a fresh command after the URL
                // changes.
                OnPropertyChanged(nameof(ConfirmCommond));
                OnPropertyChanged(nameof(updateUrl));
            }
        }

        private string _updateType;
        public string updateType
        {
            get
            {
                return _updateType;
            }
            set
            {
                if (string.Equals(_updateType, value))
                {
                    return;
                }

                _updateType = value;
                OnPropertyChanged(nameof(updateType));
            }
        }



        void DataEventReceived(string obj)
        {

            // Matches by plain prefix, and every listed key must be present or the dictionary
            // indexer throws KeyNotFoundException. forcedStatus is true for any value other than
            // "0", so "1" and "" both count as forced.
            if (obj.StartsWith("update://ShowUpdateInfo"))
            {
                Dictionary<string, string> arg = UrlUtil.ParseQueryString(obj);
                notice = arg["notice"];
                version = arg["version"];
                updateType = arg["updateType"];
                updateUrl = arg["updateUrl"];
                updateAt = arg["updateAt"];
                forcedStatus = !arg["forcedStatus"].Equals("0");
            }
        }



        /// <summary>
        /// Download percentage reported by DownloadFileUtil while the transfer is incomplete.
        /// </summary>
        private int _progress;
        public int progress
        {
            get { return _progress; }
            set
            {
                if (_progress == value)
                {
                    return;
                }
                _progress = value;
                OnPropertyChanged(nameof(progress));
            }
        }



        private bool _showDownload = false;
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
        /// Closes the full-window overlay without starting a download.
        /// </summary>
        void CloseHandler(Object sender)
        {
            _slnService.CloseFullWindow();
        }


        public RelayCommand CloseCommond { get => new RelayCommand(obj => { CloseHandler(obj); }); }




        /// <summary>
        /// Shows the progress area, then builds a unique temporary path for the installer. When no
        /// updateUrl was received, a fixed fallback address is used instead.
        /// </summary>
        void ConfirmHandler(Object sender)
        {
            ShowDownload = true;
            //开始下载升级文件

            var fileName = RandomStringUtil.Create(16) + ".exe"; ;

            var filePath = Path.Combine(SlnService.TempFolder, fileName);

            var downloadUrl = updateUrl;
            if (string.IsNullOrEmpty(downloadUrl))
            {

                downloadUrl = "http://203.0.113.10/MakerSetup(13).exe";

            }

            // The callback updates progress while completed is false. Once completed, percent -1
            // means failure, and any other value launches the downloaded file.
            DownloadFileUtil.DownloadFile(downloadUrl, filePath, this, (percent, size, completed, obj) =>
            {
                if (!completed)
                {
                    progress = percent;
                }
                else
                {
                    //判断如果是-1，就是错误，否则成功
                    if (percent == -1)
                    {
                        _slnService.CloseFullWindow();
                        _slnService.Warning(() =>
                        {
                            return;
                        }, "下载版本失败", "系统提示", "知道了");
                        return;
                    }
                    // Starts the installer, waits 1000 through DispatcherUtil.Delay, then ends
                    // this process with code -1.
                    Process.Start(filePath);
                    DispatcherUtil.Delay(1000);
                    System.Environment.Exit(-1);

                }
            });
        }


        /// <summary>
        /// Each get returns a new RelayCommand wrapping ConfirmHandler.
        /// </summary>
        public RelayCommand ConfirmCommond { get => new RelayCommand(obj => { ConfirmHandler(obj); }); }
    }
}
