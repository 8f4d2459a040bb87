/*
 * Shows one bidder's documents from the opened package and opens them in a PdfBrowser. Navigation
 * supplies bidderLicenseNumber, and initPdf finds that bidder in GReaderModel.Current and fills
 * 文件组成 with the documents that match the Alias mode. OpenFile extracts a chosen document from the
 * package the first time it is needed and hands its path to Browser. The close, full and normal
 * commands write shared state in SlnService and GConfig, which MainWindowViewModel reacts to.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Core.Command;
using Core.Events;
using Core.Model;
using Core.Model.Reader;
using Core.Services;
using Core.UI.Pdf;
using Core.Utils;
using Core.ViewModel;
using Prism.Events;
using Prism.Ioc;
using Prism.Regions;

namespace BidReader.ViewModels
{
    public class MutiPdfViewModel : RegionViewModelBase
    {
        private int _SelectedIndex;
        private PdfBrowser _Browser = new PdfBrowser();
        /// <summary>
        /// The bidder found by the last successful initPdf match; OpenFile does nothing while it is
        /// null.
        /// </summary>
        private ReaderItem _item;

        private System.Collections.ObjectModel.ObservableCollection<BiddingDoc> _文件组成 =
           new System.Collections.ObjectModel.ObservableCollection<BiddingDoc>();

        public PdfBrowser Browser
        {
            get { return _Browser; }
            set
            {
                if (Equals(_Browser, value)) return;

                _Browser = value;
                RaisePropertyChanged(nameof(Browser));
            }
        }

        public int SelectedIndex
        {
            get => _SelectedIndex;
            set
            {
                if (_SelectedIndex == value) return;

                _SelectedIndex = value;
                RaisePropertyChanged(nameof(SelectedIndex));
            }
        }

        private bool _fullContent = false;

        public MutiPdfViewModel(IContainerProvider containerProvider)
            : base(containerProvider)
        {
            var config = containerProvider.Resolve<GConfig>();
            config.PropertyChanged += Config_PropertyChanged;
            var events = containerProvider.Resolve<IEventAggregator>();
            events.GetEvent<DataEvent>().Subscribe(DataEventReceived);
        }
        private void DataEventReceived(string obj)
        {
        }

        private void Config_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// SelectedIndex is reset to 0 after the list is rebuilt, so each navigation starts at the
        /// first document.
        /// </summary>
        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);
            var bidderLicenseNumber = navigationContext.Parameters["bidderLicenseNumber"];
            initPdf(bidderLicenseNumber.ToSafeString());
            SelectedIndex = 0;
        }

        #region 解密后文件
        public System.Collections.ObjectModel.ObservableCollection<BiddingDoc> 文件组成
        {
            get { return _文件组成; }
            set
            {
                if (Equals(_文件组成, value)) return;
                _文件组成 = value;
                OnPropertyChanged(nameof(文件组成));
            }
        }

        public bool FullContent
        {
            get => _fullContent;
            set
            {
                if (_fullContent == value) return;
                _fullContent = value;
                OnPropertyChanged(nameof(FullContent));
            }
        }

        /// <summary>
        /// Path example: WorkDir D:\w, SectionId S1, license L9 and filePath a\b.pdf give
        /// D:\w\S1\L9\a\b.pdf. When that file is missing, the entry S1\L9\a\b.pdf is extracted from
        /// the package named by CurrentSln.FullName into D:\w; extraction runs only when the file
        /// is not already present.
        /// </summary>
        public void OpenFile(BiddingDoc doc)
        {
            if (_item != null)
            {
                var service = _containerProvider.Resolve<SlnService>();
                var gReader = _containerProvider.Resolve<GReaderModel>();
                var decryptPath = Path.Combine(service.CurrentSln.WorkDir, gReader.SectionId, _item.bidderLicenseNumber, doc.filePath);
                // A path that resolves outside WorkDir, for example one built from a filePath of
                // ..\..\..\x.pdf, is neither extracted nor opened.
                if (!IsUnderDirectory(service.CurrentSln.WorkDir, decryptPath))
                {
                    return;
                }
                if (!File.Exists(decryptPath))
                {
                    TarUtil.ExtractToFileDirectory(service.CurrentSln.FullName, Path.Combine(gReader.SectionId, _item.bidderLicenseNumber, doc.filePath), Path.Combine(service.CurrentSln.WorkDir));
                }
                Browser.OpenFile(decryptPath, true);
            }
        }

        /// <summary>
        /// Compares full paths case-insensitively. The separator appended to the root keeps a
        /// sibling such as C:\work2 from matching the root C:\work, and an empty baseDir stands for
        /// the current directory.
        /// </summary>
        private static bool IsUnderDirectory(string baseDir, string path)
        {
            var root = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
            {
                root += Path.DirectorySeparatorChar;
            }
            var full = Path.GetFullPath(path);
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Requires GReaderModel.Current to be set, which MainWindowViewModel ensures before it
        /// builds the bidder menus. Only the first item with an equal license number is used; when
        /// none matches, _item and 文件组成 keep their previous values.
        /// </summary>
        private void initPdf(string bidderLicenseNumber)
        {
            var readerModel = _containerProvider.Resolve<GReaderModel>();
            var config = _containerProvider.Resolve<GConfig>();
            foreach (var item in readerModel.Current.Items)
            {
                if (item.bidderLicenseNumber.Equals(bidderLicenseNumber))
                {
                    _item = item;
                    文件组成 = new System.Collections.ObjectModel.ObservableCollection<BiddingDoc>(item.BiddingDocs.Where(doc =>
                    {
                        if (item != null)
                        {
                            bool visible = true;//匿名显示暗标,非匿名显示明标
                            // With GConfig.Alias true only documents whose fileSecrecyType is 暗标
                            // are kept, otherwise only 明标; a document with any other value is
                            // never listed.
                            if (!config.Alias)
                            {
                                visible = doc.fileSecrecyType == "明标";
                            }
                            else
                            {
                                visible = doc.fileSecrecyType == "暗标";
                            }
                            return visible;
                        }
                        return false;
                    }));
                    break;
                }
            }
        }

        /// <summary>
        /// Clears the temporary cache and the package path only when a package is open, but always
        /// resets IsLoaded and GConfig.Alias.
        /// </summary>
        private void CloseHandler(object sender)
        {
            var service = _containerProvider.Resolve<SlnService>();
            if (!string.IsNullOrEmpty(service.CurrentSln.FullName))
            {
                SlnService.TryClearTempCache();
                service.CurrentSln.FullName = string.Empty;
            }
            service.CurrentSln.IsLoaded = false;
            _containerProvider.Resolve<GConfig>().Alias = false;
        }
        public RelayCommand CloseCommond => new RelayCommand(CloseHandler);

        /// <summary>
        /// FullContent is set both here and on SlnService; the SlnService change is the one
        /// MainWindowViewModel turns into a layout spanning all three columns.
        /// </summary>
        private void FullHandler(object sender)
        {
            var service = _containerProvider.Resolve<SlnService>();
            FullContent = true;
            service.FullContent = true;
        }
        public RelayCommand FullCommond => new RelayCommand(FullHandler);

        /// <summary>
        /// Reverses FullHandler: MainWindowViewModel then returns the content to column 2 with span
        /// 1.
        /// </summary>
        private void NormolHandler(object sender)
        {
            var service = _containerProvider.Resolve<SlnService>();
            FullContent = false;
            service.FullContent = false;
        }
        public RelayCommand NormolCommond => new RelayCommand(NormolHandler);
        #endregion
    }
}
