using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Core.Command;
using Core.Events;
using Core.Model;
using Core.Services;
using Core.Utils;
using Prism.Events;
using Prism.Ioc;
using Prism.Mvvm;

namespace BidReader.ViewModels
{
    public class DownloadViewModel : BindableBase
    {
        private IContainerProvider _containerProvider;
        private GConfig _gConfig;
        private SlnService _slnService;

        /// <summary>
        /// Rows shown in the list, one per license number that DataEventReceived has reported and
        /// not yet removed; the Add and Remove calls in DataEventReceived are marshalled to
        /// Application.Current.Dispatcher.
        /// </summary>
        ObservableCollection<DowloadInfo> _dowloadInfos = new ObservableCollection<DowloadInfo>();
        /// <summary>
        /// Resolves the shared services from the container and hooks two inputs: SlnService
        /// property changes, forwarded by SubPropertyChanged, and DataEvent messages, handled by
        /// DataEventReceived.
        /// </summary>
        private DownloadViewModel(IContainerProvider containerProvider)
        {
            _gConfig = containerProvider.Resolve<GConfig>();
            _slnService = containerProvider.Resolve<SlnService>();
            _containerProvider = containerProvider;
            _slnService.PropertyChanged += SubPropertyChanged;

            var events = _containerProvider.Resolve<IEventAggregator>();
            events.GetEvent<DataEvent>().Subscribe(DataEventReceived);
        }
        /// <summary>
        /// Re-raises each SlnService change under the same property name, so bindings to members of
        /// this view model that share that name are refreshed.
        /// </summary>
        private void SubPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RaisePropertyChanged(e.PropertyName);
        }

        /// <summary>
        /// A change is raised only when a different instance is assigned; the event handlers always
        /// reach the collection through this property, so they work on whichever instance is
        /// current.
        /// </summary>
        public ObservableCollection<DowloadInfo> dowloadInfos
        {
            get { return _dowloadInfos; }
            set
            {
                if (Equals(_dowloadInfos, value)) return;
                _dowloadInfos = value;

                OnPropertyChanged(nameof(dowloadInfos));
            }
        }

        private void DataEventReceived(string obj)
        {
            if (obj.IsUrlMatching("data://", "DownLoadProgress"))
            {
                var param = obj.ParseQueryString();
                var bidderLicenseNumber = param["bidderLicenseNumber"];
                var bidderName = param["bidderName"];
                var sectionName = param["sectionName"];
                var progress = param["progress"];
                // Set when an existing row is updated, so a new row is created only for a license
                // number not already in the list.
                bool found = false;

                // This loop reads a copy taken on the dispatcher, where Add and Remove run, so
                // events on other threads never enumerate the list while it changes.
                foreach (var item in Application.Current.Dispatcher.Invoke(() => dowloadInfos.ToList()))
                {
                    // Rows are matched by exact, case-sensitive string equality of the license
                    // number; the first match is updated and the loop stops there.
                    if (item.bidderLicenseNumber.Equals(bidderLicenseNumber))
                    {
                        item.Size = param["size"];
                        item.标段名称 = sectionName;
                        item.投标单位名称 = bidderName;
                        item.progress = progress.ToSafeInt();
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    var Info = new DowloadInfo
                    {
                        bidderLicenseNumber = bidderLicenseNumber,
                        Size = param["size"],
                        标段名称 = sectionName,
                        投标单位名称 = bidderName,
                        progress = progress.ToSafeInt()
                    };
                    // The new row is added on the dispatcher, the same thread that removes rows
                    // and takes the copies read above.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        dowloadInfos.Add(Info);
                    });
                }
            }
            if (obj.IsUrlMatching("data://", "DownBidderFinish"))
            {
                var param = obj.ParseQueryString();
                var bidderLicenseNumber = param["bidderLicenseNumber"];
                // The loop reads a copy taken on the dispatcher; Remove changes the list itself.
                foreach (var item in Application.Current.Dispatcher.Invoke(() => dowloadInfos.ToList()))
                {
                    // Only the first row with this license number is removed; the removal runs on
                    // the dispatcher while the loop walks the copy.
                    if (item.bidderLicenseNumber.Equals(bidderLicenseNumber))
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            dowloadInfos.Remove(item);
                        });
                        break;
                    }
                }
            }
        }

        private string _标段名称;
        /// <summary>
        /// Bindable values on the view model itself; each setter raises a change only when the
        /// value differs, using ordinal comparison for the strings.
        /// </summary>
        public string 标段名称
        {
            get { return _标段名称; }
            set
            {
                if (string.Equals(_标段名称, value, StringComparison.Ordinal)) return;

                _标段名称 = value;
                OnPropertyChanged(nameof(标段名称));
            }
        }
        private string _投标单位名称;
        public string 投标单位名称
        {
            get { return _投标单位名称; }
            set
            {
                if (string.Equals(_投标单位名称, value, StringComparison.Ordinal)) return;

                _投标单位名称 = value;
                OnPropertyChanged(nameof(投标单位名称));
            }
        }

        private int _progress;
        public int progress
        {
            get { return _progress; }
            set
            {
                if (_progress == value) return;
                _progress = value;
                OnPropertyChanged(nameof(progress));
            }
        }

        /// <summary>
        /// Each read of this property builds a new RelayCommand whose can-execute check always
        /// returns true.
        /// </summary>
        public RelayCommand CancleDownloadCommand => new RelayCommand(CancleDownload, () => { return true; });

        private void CancleDownload(object parameter)
        {
            var events = _containerProvider.Resolve<IEventAggregator>();
            events.GetEvent<DataEvent>().Publish($"data://cancelGetBidderInfo");
            DispatcherUtil.Delay(100);
        }
    }

    /// <summary>
    /// One row of download progress, keyed by bidderLicenseNumber; each setter raises a change only
    /// when the value actually differs, so repeated progress messages carrying equal values cause
    /// no refresh.
    /// </summary>
    public class DowloadInfo : NotifyModel
    {
        private string _标段名称;
        public string 标段名称
        {
            get { return _标段名称; }
            set
            {
                if (string.Equals(_标段名称, value, StringComparison.Ordinal)) return;

                _标段名称 = value;
                OnPropertyChanged(nameof(标段名称));
            }
        }
        private string _投标单位名称;
        public string 投标单位名称
        {
            get { return _投标单位名称; }
            set
            {
                if (string.Equals(_投标单位名称, value, StringComparison.Ordinal)) return;

                _投标单位名称 = value;
                OnPropertyChanged(nameof(投标单位名称));
            }
        }
        private string _size;
        public string Size
        {
            get { return _size; }
            set
            {
                if (string.Equals(_size, value, StringComparison.Ordinal)) return;

                _size = value;
                OnPropertyChanged(nameof(Size));
            }
        }

        private int _progress;
        public int progress
        {
            get { return _progress; }
            set
            {
                if (_progress == value) return;
                _progress = value;
                OnPropertyChanged(nameof(progress));
            }
        }

        /// <summary>
        /// DataEventReceived matches rows on this key with Equals; it starts as an empty string
        /// rather than null.
        /// </summary>
        private string _bidderLicenseNumber=string.Empty;
        public string bidderLicenseNumber
        {
            get { return _bidderLicenseNumber; }
            set
            {
                if (string.Equals(_bidderLicenseNumber, value, StringComparison.Ordinal)) return;

                _bidderLicenseNumber = value;
                OnPropertyChanged(nameof(bidderLicenseNumber));
            }
        }
    }
}
