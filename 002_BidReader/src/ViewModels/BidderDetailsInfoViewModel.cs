/*
 * Exposes bidder-details state to the view by reading a shared reader model and config resolved
 * from the container. When a data event reports that bidder info has finished loading, ShowP is
 * turned back on, which writes its inverse into the config's Alias, and the view is asked to
 * re-read Has暗标.
 */
using Core;
using Core.Model;
using Core.Model.Reader;
using Core.Services;
using System.Collections.ObjectModel;
using Core.Events;
using Prism.Events;
using Prism.Ioc;
using System;
using Core.Utils;

namespace BidReader.ViewModels
{
    public class BidderDetailsInfoViewModel : NotifyModel
    {
        private GConfig _gConfig;
        private GReaderModel _gModel;
        private SlnService _slnService;
        private bool showP = true;
        private BidderDetailsInfoViewModel(IContainerProvider containerProvider)
        {
            _gConfig = containerProvider.Resolve<GConfig>();
            _gModel = containerProvider.Resolve<GReaderModel>();
            _slnService = containerProvider.Resolve<SlnService>();
            _containerProvider = containerProvider;
            // From here on, every DataEvent message published through the aggregator reaches
            // DataEventReceived.
            _containerProvider.Resolve<IEventAggregator>().GetEvent<DataEvent>().Subscribe(DataEventReceived);
        }

        private void DataEventReceived(string obj)
        {
            if(UrlUtil.IsUrlMatching(obj, "data://", "GetBidderInfoFinish"))
            {
                this.ShowP = true;
                // Has暗标 has no backing field, so the view only sees the newly loaded Current's
                // flag after this notification.
                RaisePropertyChanged("Has暗标");
            }
        }

        public ObservableCollection<Section> 标段列表 { get => _gModel.标段列表; }


        public bool ShowP
        {
            get { return showP; }
            set
            {
                if (showP == value)
                    return;
                // Alias always holds the opposite of ShowP: setting ShowP to false sets Alias to
                // true. The early return above keeps repeated equal assignments from rewriting the
                // config.
                _gConfig.Alias = !value;
                showP = value;
                OnPropertyChanged(nameof(ShowP));
            }
        }

        public bool Has暗标
        {
            // Returns false when no current item is loaded, so a null Current never throws.
            get => _gModel.Current != null && _gModel.Current.暗标;
            set
            {
                // The setter stores nothing. A differing value only raises the notification, and
                // the getter still returns the model's value.
                if (Has暗标 == value)
                    return;
                OnPropertyChanged(nameof(Has暗标));
            }
        }

        public IContainerProvider _containerProvider;
    }
}
