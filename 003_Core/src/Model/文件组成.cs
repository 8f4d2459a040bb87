/*
 * Holds one row of file data: string properties such as 投标文件组成内容, 文件名称, 文件路径 and 导入状态, a numeric
 * FileSize, an int 签章数量, a Hash, an ImportIsEnable flag and a page dictionary. Each setter
 * compares with the stored value, returns if unchanged, and otherwise stores the value and raises
 * a notification named after the property. Validate, reached through NotifyModel's IDataErrorInfo
 * indexer, inspects only 导入状态. It reports through HasError and returns an empty string.
 */
using Core.UI.Nav;
using System;
using System.Collections.Generic;

namespace Core.Model
{
    [Serializable]
    public  class 文件组成 : NotifyModel
    {
        private string _ID;
        private string 投标文件组成内容_;
        private string 类型_;
        /// <summary>
        /// 文件名称, 文件后缀名, 文件大小, 导入时间 and 签章状态 start with the same placeholder string rather than
        /// null, so bound cells show that text until assigned.
        /// </summary>
        private string 文件名称_ = "无";
        private string 文件路径_;
        private string 文件备份_;
        private string 文件后缀名_ = "无";
        private string 文件大小_ = "无";
        /// <summary>
        /// FileSize is a number kept apart from the text in 文件大小; nothing in this class keeps the
        /// two in step.
        /// </summary>
        private long _FileSize;
        private string 导入时间_ = "无";
        /// <summary>
        /// Initial 导入状态; Validate flags the row while the state still equals this exact string.
        /// </summary>
        private string 导入状态_ = "未导入";
        private string _签章状态 = "无";
        private int _签章数量;
        private string hash;
        /// <summary>
        /// Starts true, so a new row reports ImportIsEnable as true until it is set otherwise.
        /// </summary>
        private bool importIsEnable = true;
        /// <summary>
        /// Created empty for each instance, with int keys each mapping to a list of strings.
        /// Changing entries in place raises no notification; only assigning a different dictionary
        /// does.
        /// </summary>
        private Dictionary<int, List<string>> pageSetDictionary = new Dictionary<int, List<string>>();

        public string ID
        {
            get { return _ID; }
            set
            {
                if (string.Equals(_ID, value, StringComparison.Ordinal))
                {
                    return;
                }

                _ID = value;
                OnPropertyChanged(nameof(ID));
            }
        }
        public string 投标文件组成内容
        {
            get
            {
                return 投标文件组成内容_;
            }
            set
            {
                if (string.Equals(投标文件组成内容_, value, StringComparison.Ordinal))
                {
                    return;
                }

                投标文件组成内容_ = value;
                OnPropertyChanged(nameof(投标文件组成内容));
            }
        }
        public string 类型
        {
            get
            {
                return 类型_;
            }
            set
            {
                if (string.Equals(类型_, value, StringComparison.Ordinal))
                {
                    return;
                }

                类型_ = value;
                OnPropertyChanged(nameof(类型));
            }
        }

        public string 文件名称
        {
            get
            {
                return 文件名称_;
            }
            set
            {
                if (string.Equals(文件名称_, value, StringComparison.Ordinal))
                {
                    return;
                }
                文件名称_ = value;
                OnPropertyChanged(nameof(文件名称));
            }
        }

        public string 文件路径 {
            get
            {
                return 文件路径_;
            }
            set
            {
                if (string.Equals(文件路径_, value, StringComparison.Ordinal))
                {
                    return;
                }

                文件路径_ = value;
                OnPropertyChanged(nameof(文件路径));
            }
        }
        public string 文件备份
        {
            get
            {
                return 文件备份_;
            }
            set
            {
                if (string.Equals(文件备份_, value, StringComparison.Ordinal))
                {
                    return;
                }

                文件备份_ = value;
                OnPropertyChanged(nameof(文件备份));
            }
        }

        public string 文件后缀名
        {
            get
            {
                return 文件后缀名_;
            }
            set
            {
                if (string.Equals(文件后缀名_, value, StringComparison.Ordinal))
                {
                    return;
                }

                文件后缀名_ = value;
                OnPropertyChanged(nameof(文件后缀名));
            }
        }

        public string 文件大小
        {
            get
            {
                return 文件大小_;
            }
            set
            {
                if (string.Equals(文件大小_, value, StringComparison.Ordinal))
                {
                    return;
                }
                文件大小_ = value;
                OnPropertyChanged(nameof(文件大小));
            }
        }

        public long FileSize
        {
            get
            {
                return _FileSize;
            }
            set
            {
                if (_FileSize == value)
                {
                    return;
                }
                _FileSize = value;
                OnPropertyChanged(nameof(FileSize));
            }
        }

        public string 导入时间
        {
            get
            {
                return 导入时间_;
            }
            set
            {
                if (string.Equals(导入时间_, value, StringComparison.Ordinal))
                {
                    return;
                }
                导入时间_ = value;
                OnPropertyChanged(nameof(导入时间));
            }
        }

        public string 导入状态
        {
            get
            {
                return 导入状态_;
            }
            set
            {
                if (string.Equals(导入状态_, value, StringComparison.Ordinal))
                {
                    return;
                }
                导入状态_ = value;
                OnPropertyChanged(nameof(导入状态));
            }
        }
        public string 签章状态
        {
            get
            {
                return _签章状态;
            }
            set
            {
                if (string.Equals(_签章状态, value, StringComparison.Ordinal))
                {
                    return;
                }
                _签章状态 = value;
                OnPropertyChanged(nameof(签章状态));
            }
        }
        public int 签章数量
        {
            get
            {
                return _签章数量;
            }
            set
            {
                if (_签章数量 == value)
                {
                    return;
                }
                // 签章数量 starts at 0 and is set on its own; this class derives neither it nor 签章状态
                // from the other.
                _签章数量 = value;
                OnPropertyChanged(nameof(签章数量));
            }
        }
        public string Hash
        {
            get 
            {
                return hash;
            }
            set
            {
                // Ordinal comparison, so hash strings that differ only in letter case count as
                // different.
                if (string.Equals(hash, value, StringComparison.Ordinal))
                {
                    return;
                }

                hash = value;
                OnPropertyChanged(nameof(Hash));

            }
        }

        public bool ImportIsEnable
        {
            get
            {
                return importIsEnable;
            }
            set
            {
                if (importIsEnable == value)
                {
                    return;
                }
                importIsEnable = value;
                OnPropertyChanged(nameof(ImportIsEnable));
            }
        }

        public Dictionary<int, List<string>> PageSetDictionary
        {
            get 
            {
                return pageSetDictionary;
            }
            set
            {
                if (Equals(pageSetDictionary, value))
                {
                    return;
                }
                pageSetDictionary = value;
                OnPropertyChanged(nameof(PageSetDictionary));
            }
        }
        /// <summary>
        /// Only the 导入状态 column is checked. HasError becomes true when the state equals the initial
        /// string exactly (ordinal, case-sensitive) and false for any other value, so a row stays
        /// flagged until 导入状态 changes. Every column returns an empty error string.
        /// </summary>
        public override string Validate(string columnName)
        {

            if (columnName.Equals("导入状态"))
            {

                if (导入状态.Equals("未导入"))
                {
                    HasError = true;
                }
                else
                {
                    HasError = false;
                }
            }
            return string.Empty;
        }
    }
}
