/*
 * Holds the preview details of one imported document as a bindable record, with every value kept
 * as a string. Each setter compares the new value with the stored one using ordinal string
 * equality. It stores the value and raises a change notification only when the two differ. The
 * notification names the property through a member of P rather than a literal string, so bindings
 * see an update only on a real change.
 */
using System;
using Core.Enums;

namespace Core.Model.Reader
{
    /// <summary>
    /// 授权文件信息预览
    /// </summary>
    public class BiddingDoc : NotifyModel
    {
        /// <summary>
        /// 文件ID
        /// </summary>
        public string fileId
        {
            get => _fileId;
            set
            {
                // Ordinal comparison is case-sensitive and treats null and "" as different, so
                // setting "" on a fresh instance (field still null) raises a notification, while
                // setting null again does not.
                if (string.Equals(_fileId, value, StringComparison.Ordinal)) return;
                _fileId = value;
                OnPropertyChanged(P.fileId);
            }
        }

        /// <summary>
        /// Starts as null, like every backing field in this class, so an instance that was never
        /// filled reports null for each property rather than empty text.
        /// </summary>
        private string _fileId;

        /// <summary>
        /// 文件类型
        /// </summary>
        public string fileType
        {
            get => _fileType;
            set
            {
                if (string.Equals(_fileType, value, StringComparison.Ordinal)) return;
                _fileType = value;
                OnPropertyChanged(P.fileType);
            }
        }
        private string _fileType;

        /// <summary>
        /// 文件保密类型
        /// </summary>
        public string fileSecrecyType
        {
            get => _fileSecrecyType;
            set
            {
                if (string.Equals(_fileSecrecyType, value, StringComparison.Ordinal)) return;
                _fileSecrecyType = value;
                OnPropertyChanged(P.fileSecrecyType);
            }
        }
        private string _fileSecrecyType;

        /// <summary>
        /// 编号
        /// </summary>
        public string fileNo
        {
            get => _fileNo;
            set
            {
                if (string.Equals(_fileNo, value, StringComparison.Ordinal)) return;
                _fileNo = value;
                OnPropertyChanged(P.fileNo);
            }
        }
        private string _fileNo;

        /// <summary>
        /// 名称
        /// </summary>
        public string fileName
        {
            get => _fileName;
            set
            {
                if (string.Equals(_fileName, value, StringComparison.Ordinal)) return;
                _fileName = value;
                OnPropertyChanged(P.fileName);
            }
        }
        private string _fileName;

        /// <summary>
        /// 路径
        /// </summary>
        public string filePath
        {
            get => _filePath;
            set
            {
                if (string.Equals(_filePath, value, StringComparison.Ordinal)) return;
                _filePath = value;
                OnPropertyChanged(P.filePath);
            }
        }
        private string _filePath;

        /// <summary>
        /// HASH
        /// </summary>
        public string fileHASH
        {
            get => _fileHASH;
            set
            {
                // The hash is compared as exact text, so the same digest written in upper case and
                // then in lower case counts as a change and raises a notification.
                if (string.Equals(_fileHASH, value, StringComparison.Ordinal)) return;
                _fileHASH = value;
                OnPropertyChanged(P.fileHASH);
            }
        }
        private string _fileHASH;

        /// <summary>
        /// 大小
        /// </summary>
        public string fileSize
        {
            get => _fileSize;
            set
            {
                // Size is text, not a number, so nothing here validates or normalises it; "1024"
                // and "01024" are distinct values and switching between them notifies.
                if (string.Equals(_fileSize, value, StringComparison.Ordinal)) return;
                _fileSize = value;
                OnPropertyChanged(P.fileSize);
            }
        }
        private string _fileSize;

        /// <summary>
        /// 导入时间
        /// </summary>
        public string ImportTime
        {
            get => _ImportTime;
            set
            {
                // The import time is stored as given, with no parsing or formatting in this class,
                // so any text format is accepted unchanged.
                if (string.Equals(_ImportTime, value, StringComparison.Ordinal)) return;
                _ImportTime = value;
                OnPropertyChanged(P.ImportTime);
            }
        }
        private string _ImportTime;
        /// <summary>
        /// 签名状态
        /// </summary>
        public string SignState
        {
            get => _SignState;
            set
            {
                // Signature state is free text; the setter does not check it against any fixed set
                // of values.
                if (string.Equals(_SignState, value, StringComparison.Ordinal)) return;
                _SignState = value;
                OnPropertyChanged(P.SignState);
            }
        }
        private string _SignState;
    }
}
