/*
 * Models a review item that can form a tree through Children. It tracks whether a bookmark
 * position is required, the bookmark-setting result, the page numbers recorded per bookmark id,
 * and a check state. IsMust, 书签设置显示, IsSet and Count are computed from these values, so the
 * setters of their sources raise notifications for them too. The OnPropertyChanged override adds
 * one more link, from 书签设置结果 to 书签设置显示.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Core.Enums;

namespace Core.Model
{
    [Serializable]
    public class 评审项目 : NotifyModel
    {
        /// <summary>
        /// Excluded from JSON, so a deserialised item always has Group false.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public bool Group
        {
            get => _Group;
            set
            {
                if (_Group == value) return;
                _Group = value;
                OnPropertyChanged(P.Group);
            }
        }

        private bool _Group = false;

        /// <summary>
        /// 评审项目ID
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

        private string _ID = null;

        /// <summary>
        /// 评分项
        /// </summary>
        public string 评分项
        {
            get => _评分项;
            set
            {
                if (string.Equals(_评分项, value, StringComparison.Ordinal)) return;
                _评分项 = value;
                OnPropertyChanged(P.评分项);
            }
        }

        private string _评分项 = null;

        /// <summary>
        /// 评分子项
        /// </summary>
        public string 评分子项
        {
            get => _评分子项;
            set
            {
                if (string.Equals(_评分子项, value, StringComparison.Ordinal)) return;
                _评分子项 = value;
                OnPropertyChanged(P.评分子项);
            }
        }

        private string _评分子项 = null;

        /// <summary>
        /// 需要指定位置
        /// </summary>
        public bool specifyPosition
        {
            get => _specifyPosition;
            set
            {
                if (_specifyPosition == value) return;
                _specifyPosition = value;
                // IsMust and 书签设置显示 are both computed from this flag, so they are notified with
                // it.
                OnPropertyChanged(P.IsMust);
                OnPropertyChanged(P.书签设置显示);
                OnPropertyChanged(P.specifyPosition);
            }
        }

        private bool _specifyPosition = false;

        /// <summary>
        /// 是否必须
        /// </summary>
        public string IsMust
        {
            // Returns "是" when a position is required and "否" otherwise.
            get { return specifyPosition ? "是" : "否"; }
        }

        /// <summary>
        /// 是否设置
        /// </summary>
        public string 书签设置结果
        {
            get => _书签设置结果;
            set
            {
                if (string.Equals(_书签设置结果, value, StringComparison.Ordinal)) return;
                _书签设置结果 = value;
                OnPropertyChanged(P.书签设置显示);
                OnPropertyChanged(P.IsSet);
                OnPropertyChanged(P.书签设置结果);
            }
        }

        /// <summary>
        /// "未设置" marks that no result has been recorded; 书签设置显示 and IsSet both compare against this
        /// exact text.
        /// </summary>
        private string _书签设置结果 = "未设置";

        /// <summary>
        /// 是否设置
        /// </summary>
        public string 书签设置显示
        {
            get
            {
                // While the result is still "未设置", the display text depends on specifyPosition.
                // With the flag true it reads "必须设置评审书签"; any other result is shown as stored.
                if (书签设置结果.Equals("未设置")) return specifyPosition ? "必须设置评审书签" : "非必须设置评审书签";
                return 书签设置结果;
            }
            set
            {
                // Nothing is stored because the value is computed; the setter only notifies when
                // the given text differs from the current display.
                if (string.Equals(书签设置显示, value, StringComparison.Ordinal)) return;
                OnPropertyChanged(P.书签设置显示);
            }
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            // Any 书签设置结果 change event passing through here also raises 书签设置显示. The nested raise
            // carries a different name, so it does not enter this branch again.
            if (args.PropertyName.Equals("书签设置结果"))
            {
                this.RaisePropertyChanged("书签设置显示");
            }
            base.OnPropertyChanged(args);
        }

        /// <summary>
        /// 书签设置
        /// key:书签ID
        /// value: pageNumbers
        /// </summary>
        public Dictionary<string, List<int>> PageSetDictionary
        {
            get => _PageSetDictionary;
            set
            {

                // Dictionary does not override Equals, so only a different dictionary instance
                // notifies. Editing entries in the current one raises nothing.
                if (Equals(_PageSetDictionary, value)) return;
                _PageSetDictionary = value;
                OnPropertyChanged(P.PageSetDictionary);
            }
        }

        public bool IsSet
        {
            get
            {
                // True only for a non-null, non-empty result other than "未设置"; for example, null
                // gives false and "已设置" gives true.
                return !string.IsNullOrEmpty(书签设置结果) && 书签设置结果 != "未设置";
            }
        }

        private Dictionary<string, List<int>> _PageSetDictionary = new Dictionary<string, List<int>>();

        public bool IsCheck
        {
            get => isCheck;
            set
            {
                if (isCheck == value) return;
                isCheck = value;
                OnPropertyChanged(P.IsCheck);
                // Notifies Count on this same item. Count reflects how many of this item's
                // Children are checked, not this item's own flag.
                this.RaisePropertyChanged("Count");
            }
        }

        private bool isCheck = false;

        public int Count
        {
            get
            {
                // Null or empty Children gives 0; otherwise it counts checked children, so 3
                // children with 2 checked gives 2.
                if (Children is null || Children.Count == 0) return 0;
                return Children.Count(x => x.IsCheck);
            }
            set
            {
                // The setter stores nothing; it only notifies when the given number differs from
                // the computed count.
                if (Count == value) return;
                OnPropertyChanged(P.Count);
            }
        }
        public System.Collections.ObjectModel.ObservableCollection<评审项目> Children
        {
            get => _Children;
            set
            {
                if (Equals(_Children, value)) return;
                _Children = value;
                // Replacing the collection changes what Count counts, so Count is notified as
                // well.
                OnPropertyChanged(P.Count);
                OnPropertyChanged(P.Children);
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<评审项目> _Children = new System.Collections.ObjectModel.ObservableCollection<评审项目>();
    }
}
