/*
 * Backs the section list dialog. It shows the shared reader model's section collection, filters it
 * by name and number substrings, and on open prepares a dated work directory and publishes a
 * bidder-info request for the chosen section. Replies arriving on DataEvent toggle the download
 * indicator and refresh the list when a projectList message arrives. They also set the current
 * solution's IsLoaded flag when the download finishes or fails.
 */
using Core;
using Core.Command;
using Core.Events;
using Core.Model;
using Core.Model.Reader;
using Core.Services;
using Core.Utils;
using Prism.Events;
using Prism.Ioc;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace BidReader.ViewModels
{
    public class ProjectListViewModel : Core.Model.NotifyModel
    {
        readonly GConfig _gConfig;
        readonly GReaderModel _gModel;
        readonly SlnService _slnService;
        readonly IContainerProvider _containerProvider;
        private ProjectListViewModel(IContainerProvider containerProvider)
        {
            _gConfig = containerProvider.Resolve<GConfig>();
            _gModel = containerProvider.Resolve<GReaderModel>();
            _slnService = containerProvider.Resolve<SlnService>();
            _containerProvider = containerProvider;





            // Starts as the same collection instance as the model's list, so model changes appear
            // directly until a query or reset replaces it with a filtered copy.
            _标段列表 = _gModel.标段列表;

            _containerProvider.Resolve<IEventAggregator>().GetEvent<DataEvent>().Subscribe(DataEventReceived);
        }



        private ObservableCollection<Section> _标段列表;
        public ObservableCollection<Section> 标段列表
        {

            get { return _标段列表; }
            set
            {
                if (Equals(_标段列表, value))
                {
                    return;
                }

                _标段列表 = value;
                RaisePropertyChanged(nameof(标段列表));
            }
        }


        private string _项目名称;
        public string 项目名称
        {
            set
            {
                if (string.Equals(_项目名称, value))
                {
                    return;
                }

                _项目名称 = value;
                // Re-raising QueryCommand makes the view fetch a new command instance alongside
                // the changed text.
                OnPropertyChanged(nameof(QueryCommand));
                OnPropertyChanged(nameof(项目名称));
            }
            get => _项目名称;
        }


        private string _项目编号;
        public string 项目编号
        {
            set
            {
                if (string.Equals(_项目编号, value))
                {
                    return;
                }

                _项目编号 = value;
                OnPropertyChanged(nameof(QueryCommand));
                OnPropertyChanged(nameof(项目编号));
            }
            get => _项目编号;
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



        public RelayCommand DownloadCommand { get => new RelayCommand(obj => { DownloadHandler(obj); }); }

        /// <summary>
        /// Shows a modal notice whose acknowledge action does nothing.
        /// </summary>
        private void DownloadHandler(Object parameter)
        {
            //加入系统模态提示框

            _slnService.Warning(() =>
            {
                return;
            }, "", "系统提示", "知道了");

        }



        /// <summary>
        /// Clears the configuration's ShowProjectList flag, then asks the service to close the
        /// dialog.
        /// </summary>
        private void ClosePrject(Object sender)
        {
            _gConfig.ShowProjectList = false;
            _slnService.CloseDialog();
        }
        public RelayCommand CloseCommond { get => new RelayCommand(obj => { ClosePrject(obj); }); }






        /// <summary>
        /// Keeps non-null sections whose name contains 项目名称 and whose number contains 项目编号, using
        /// case-sensitive Contains. An empty filter is skipped, so for example name "A" with an
        /// empty number filters by name only. The result is a new collection and does not follow
        /// later model changes.
        /// </summary>
        private void QueryHandler(Object sender)
        {

            标段列表 = new ObservableCollection<Section>(_gModel.标段列表.Where((item) =>
            {
                if (item != null)
                {
                    var result = true;
                    if (!string.IsNullOrEmpty(项目名称))
                    {
                        result = result && (item.标段名称.Contains(项目名称));
                    }
                    if (!string.IsNullOrEmpty(项目编号))
                    {
                        result = result && item.标段编号.Contains(项目编号);
                    }


                    return result;
                }
                return false;
            }));

        }


        public RelayCommand QueryCommand { get => new RelayCommand(obj => { QueryHandler(obj); }); }






        /// <summary>
        /// Restores every non-null section and clears both filter texts.
        /// </summary>
        private void ResetHandler(Object sender)
        {
            标段列表 = new ObservableCollection<Section>(_gModel.标段列表.Where((item) =>
            {
                if (item != null)
                {
                    return true;
                }
                return false;
            }));

            // Resetting the texts re-raises QueryCommand, and the filters are empty before any
            // later query runs.
            项目名称 = "";
            项目编号 = "";

        }
        public RelayCommand ResetCommand { get => new RelayCommand(obj => { ResetHandler(obj); }); }



        /// <summary>
        /// 声明当前程序的工作目录
        /// </summary>

        public RelayCommand OpenCommand { get => new RelayCommand(obj => { OpenHandler(obj); }); }

        /// <summary>
        /// Starts from the root of SlnService.ExesRoot and overwrites it with each ready fixed
        /// drive, so the last one in GetDrives order wins. For example, with C:\ and D:\ both fixed
        /// the result is D:\; with no ready fixed drive the ExesRoot root is kept.
        /// </summary>
        public string GetDrive()
        {

            string theDrive = Path.GetPathRoot(SlnService.ExesRoot);


            DriveInfo[] allDrives = DriveInfo.GetDrives();
            foreach (DriveInfo d in allDrives)
            {
                if (d.IsReady == true && d.DriveType == DriveType.Fixed)
                {
                    theDrive = d.Name.ToString();

                }

            }

            return theDrive;
        }

        /// <summary>
        /// WorkDir ends up equal to WorkRoot, a per-day folder named with yyyy-MM-dd under the
        /// chosen drive, and TEMP sits below it. A parameter that is not a Section becomes null
        /// through as, and reading .ID then throws.
        /// </summary>
        void OpenHandler(Object parameter)
        {
            _slnService.CurrentSln.WorkRoot = System.IO.Path.Combine(GetDrive(),"JALLEBEX", "Datas", DateTime.Now.ToString("yyyy-MM-dd"));
            _slnService.CurrentSln.WorkDir = System.IO.Path.Combine(this._slnService.CurrentSln.WorkRoot);
            _slnService.CurrentSln.WorkDirTemp = System.IO.Path.Combine(_slnService.CurrentSln.WorkDir, "TEMP");
            IEventAggregator ea = _containerProvider.Resolve<IEventAggregator>();
            var sectionId = (parameter as Section).ID;
            ea.GetEvent<DataEvent>().Publish("data://getBidderInfo?sectionId=" + sectionId);
        }



        private void DataEventReceived(string obj)
        {

            if (UrlUtil.IsUrlMatching(obj, "data://", "DownLoadProgress"))
            {

                ShowDownload = true;
            }
            // Assigns the field and raises the notification directly, bypassing the setter's
            // equality check so the view rebinds even when the instance is unchanged.
            if (UrlUtil.IsUrlMatching(obj, "data://", "projectList"))
            {
                //刷新列表
                _标段列表 = _gModel.标段列表;
                RaisePropertyChanged(nameof(标段列表));
                //列表初始化
                项目编号 = "";
                项目名称 = "";
            }


            if (UrlUtil.IsUrlMatching(obj, "data://", "GetBidderInfoFinish"))
            {
                // A finished bidder download hides the indicator, clears Alias in the
                // configuration and marks the current solution loaded.
                ShowDownload = false;
                _gConfig.Alias = false;
                _slnService.CurrentSln.IsLoaded = true;

            }
            if (UrlUtil.IsUrlMatching(obj, "data://", "DownLoadError"))
            {
                ShowDownload = false;

                // A failed download marks the solution unloaded before the warning is shown.
                _slnService.CurrentSln.IsLoaded = false;
                _slnService.Warning(() => { return; }, "下载标书失败!", "系统提示", "知道了");
            }

            if (UrlUtil.IsUrlMatching(obj, "data://", "DownLoadCancle"))
            {
                ShowDownload = false;
            }
        }

    }
}
