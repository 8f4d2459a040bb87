/*
 * Models the interpretation of a tender file as a tree. GReaderModel holds a selected section id,
 * a runtime-only Current section and the list of sections. Each Section carries its identifying
 * text, its raw and formatted opening time, a flag for anonymous bidding and its ReaderItems. Each
 * ReaderItem describes one bidder, with download status, quotation fields (Chant) and
 * authorisation documents (BiddingDoc). GReaderModel is a plain class with no change notification,
 * while Section and ReaderItem notify through ordinal-compare setters. The JsonIgnore attributes
 * keep Current, the formatted time and the retry counter out of Newtonsoft output.
 */
using Prism.Mvvm;
using Prism.Commands;
using System.Collections.ObjectModel;
using Newtonsoft.Json;
using System;
using Core;
using Core.Enums;

namespace Core.Model.Reader
{
    /// <summary>
    /// 标书文件解读模型
    /// </summary>
    [Serializable]
    public class GReaderModel
    {
        /// <summary>
        /// 标段ID
        /// </summary>
        public string SectionId { get; set; }

        /// <summary>
        ///当前标段
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public Section Current { get; set; }

        /// <summary>
        /// 标段列表
        /// </summary>
        public ObservableCollection<Section> 标段列表 { get; set; } = new ObservableCollection<Section>();
    }

    /// <summary>
    /// 标书文件解读------标段
    /// </summary>
    public class Section : NotifyModel
    {
        /// <summary>
        /// 交易平台上的标段ID
        /// </summary>
        public string ID
        {
            get => _ID;
            set
            {
                if (string.Equals(_ID, value, StringComparison.Ordinal)) return;
                _ID = value;
                OnPropertyChanged(P.ID);
            }
        }

        /// <summary>
        /// Defaults to empty text rather than null, unlike the other strings here, so an unset ID
        /// serialises as "" and the first assignment of "" does not notify.
        /// </summary>
        private string _ID = string.Empty;

        /// <summary>
        /// 标段编号
        /// </summary>
        public string 标段编号
        {
            get => _标段编号;
            set
            {
                if (string.Equals(_标段编号, value, StringComparison.Ordinal)) return;
                _标段编号 = value;
                OnPropertyChanged(P.标段编号);
            }
        }
        private string _标段编号;

        /// <summary>
        /// 标段名称
        /// </summary>
        public string 标段名称
        {
            get => _标段名称;
            set
            {
                if (string.Equals(_标段名称, value, StringComparison.Ordinal)) return;
                _标段名称 = value;
                OnPropertyChanged(P.标段名称);
            }
        }
        private string _标段名称;

        /// <summary>
        /// 开标时间
        /// </summary>
        public string 开标时间
        {
            get => _开标时间;
            set
            {
                if (string.Equals(_开标时间, value, StringComparison.Ordinal)) return;
                _开标时间 = value;
                // The formatted time is derived from this raw value, so it is notified on every
                // real change to keep views showing the formatted text current.
                OnPropertyChanged(P.开标时间Format);
                OnPropertyChanged(P.开标时间);
            }
        }
        private string _开标时间;

        /// <summary>
        /// 开标时间
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string 开标时间Format
        {
            get
            {
                // A null raw value yields null display text instead of reaching ParseExact, which
                // does not accept null.
                if (开标时间 == null)
                {
                    return null;
                }

                // Only the exact fourteen-digit yyyyMMddHHmmss shape parses. Empty text, or a
                // value of any other length or layout, makes ParseExact throw FormatException from
                // this getter.
                DateTime dateTime = DateTime.ParseExact(开标时间, "yyyyMMddHHmmss", System.Globalization.CultureInfo.CurrentCulture);

                // Produces the date with 年, 月 and 日 after year, month and day, followed by a
                // 24-hour time with seconds.
                return string.Format("{0:yyyy年MM月dd日 HH:mm:ss}", dateTime);
            }
            // Nothing is stored because the value is computed. The setter only raises a
            // notification when the given text differs from the current formatted text.
            set
            {
                if (string.Equals(开标时间Format, value, StringComparison.Ordinal)) return;
                OnPropertyChanged(P.开标时间Format);
            }
        }

        /// <summary>
        /// 是否启用暗标
        /// </summary>
        public bool 暗标
        {
            get => _暗标;
            set
            {
                if (_暗标 == value) return;
                _暗标 = value;
                OnPropertyChanged(P.暗标);
            }
        }
        /// <summary>
        /// New sections start with anonymous bidding off.
        /// </summary>
        private bool _暗标 = false;
        /// <summary>
        /// 数据
        /// </summary>
        public ObservableCollection<ReaderItem> Items
        {
            get => m_items;
            set
            {
                // ObservableCollection does not override Equals, so this is a reference check. A
                // different collection with the same items still counts as a change and notifies.
                if (object.Equals(m_items, value)) return;
                m_items = value;
                OnPropertyChanged(P.Items);
            }
        }

        /// <summary>
        /// Starts as an empty collection, so Items is non-null until a caller assigns null.
        /// </summary>
        private ObservableCollection<ReaderItem> m_items = new ObservableCollection<ReaderItem>();
    }

    /// <summary>
    /// 标书文件解读------项
    /// </summary>
    public class ReaderItem : NotifyModel
    {
        #region Properties
        /// <summary>
        /// 投标人许可证号
        /// </summary>
        public string bidderLicenseNumber
        {
            get => _bidderLicenseNumber;
            set
            {
                if (string.Equals(_bidderLicenseNumber, value, StringComparison.Ordinal)) return;
                _bidderLicenseNumber = value;
                OnPropertyChanged(P.bidderLicenseNumber);
            }
        }
        private string _bidderLicenseNumber;

        /// <summary>
        /// 投标人名称
        /// </summary>
        public string bidderName
        {
            get => _bidderName;
            set
            {
                if (string.Equals(_bidderName, value, StringComparison.Ordinal)) return;
                _bidderName = value;
                OnPropertyChanged(P.bidderName);
            }
        }
        private string _bidderName;

        /// <summary>
        /// 投标符加密ID
        /// </summary>
        public string anonymityBidCode
        {
            get => _anonymityBidCode;
            set
            {
                if (string.Equals(_anonymityBidCode, value, StringComparison.Ordinal)) return;
                _anonymityBidCode = value;
                OnPropertyChanged(P.anonymityBidCode);
            }
        }
        private string _anonymityBidCode;

        /// <summary>
        /// url
        /// </summary>
        public string plaintextFileUrl
        {
            get => _plaintextFileUrl;
            set
            {
                if (string.Equals(_plaintextFileUrl, value, StringComparison.Ordinal)) return;
                _plaintextFileUrl = value;
                OnPropertyChanged(P.plaintextFileUrl);
            }
        }
        private string _plaintextFileUrl;

        /// <summary>
        /// 是否下载了文件
        /// </summary>
        public bool downloaded
        {
            get => _downloaded;
            set
            {
                if (_downloaded == value) return;
                _downloaded = value;
                OnPropertyChanged(P.downloaded);
            }
        }
        private bool _downloaded;

        /// <summary>
        /// 授权文件重下载次数
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public int retryDownloadTime
        {
            // Excluded from JSON, so the count returns to its initial 0 whenever an item is
            // deserialised.
            get => _retryDownloadTime;
            set
            {
                if (_retryDownloadTime == value) return;
                _retryDownloadTime = value;
                OnPropertyChanged(P.retryDownloadTime);
            }
        }
        private int _retryDownloadTime = 0;

        /// <summary>
        /// Stored as given on each item; nothing in this class links it to the ID of the Section
        /// whose Items list holds the item.
        /// </summary>
        public string sectionId
        {
            get => _sectionId;
            set
            {
                if (string.Equals(_sectionId, value, StringComparison.Ordinal)) return;
                _sectionId = value;
                OnPropertyChanged(P.sectionId);
            }
        }
        private string _sectionId;

        public string sectionName
        {
            get => _sectionName;
            set
            {
                if (string.Equals(_sectionName, value, StringComparison.Ordinal)) return;
                _sectionName = value;
                OnPropertyChanged(P.sectionName);
            }
        }
        private string _sectionName;

        /// <summary>
        /// 报价
        /// </summary>
        public ObservableCollection<Chant> Chants
        {
            get => _Chants;
            set
            {
                // Reference comparison, as with Section.Items: only assigning a different
                // collection instance notifies. Adding to or removing from the current collection
                // does not raise Chants.
                if (object.Equals(_Chants, value)) return;
                _Chants = value;
                OnPropertyChanged(P.Chants);
            }
        }

        /// <summary>
        /// Starts empty so a new bidder item has a usable quotation list without further setup.
        /// </summary>
        private ObservableCollection<Chant> _Chants = new ObservableCollection<Chant>();

        /// <summary>
        /// 授权信息
        /// </summary>
        public ObservableCollection<BiddingDoc> BiddingDocs
        {
            get => _BiddingDocs;
            set
            {
                if (object.Equals(_BiddingDocs, value)) return;
                _BiddingDocs = value;
                OnPropertyChanged(P.BiddingDocs);
            }
        }

        /// <summary>
        /// Starts empty, like Chants, so documents can be added to a new item straight away.
        /// </summary>
        private ObservableCollection<BiddingDoc> _BiddingDocs = new ObservableCollection<BiddingDoc>();
        #endregion
    }
}
