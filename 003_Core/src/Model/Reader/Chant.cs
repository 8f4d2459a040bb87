/*
 * Holds one quotation field as a bindable record with an id, a name, a description and a type. Two
 * Chinese-named properties, 报价名称 and 显示内容, have no storage of their own and read and write
 * fieldName and fieldDesc. Because of that, the fieldName and fieldDesc setters raise
 * notifications for their alias as well as for themselves. Bindings on either name therefore stay
 * in step.
 */
using System;

using Prism.Mvvm;
using Prism.Commands;
using Core.Enums;

namespace Core.Model.Reader
{
    /// <summary>
    /// 报价
    /// </summary>
    public class Chant : NotifyModel
    {
        /// <summary>
        /// 报价项标识
        /// </summary>
        public string fieldId
        {
            get => _fieldId;
            set
            {
                if (string.Equals(_fieldId, value, StringComparison.Ordinal)) return;
                _fieldId = value;
                OnPropertyChanged(P.fieldId);
            }
        }
        private string _fieldId;

        /// <summary>
        /// 报价项名称
        /// </summary>
        public string fieldName
        {
            get => _fieldName;
            set
            {
                if (string.Equals(_fieldName, value, StringComparison.Ordinal)) return;
                _fieldName = value;
                // The alias is raised first so that a view bound to 报价名称 refreshes when the value
                // is set through fieldName directly.
                OnPropertyChanged(P.报价名称);
                OnPropertyChanged(P.fieldName);
            }
        }
        private string _fieldName;

        /// <summary>
        /// 报价项描述
        /// </summary>
        public string fieldDesc
        {
            get => _fieldDesc;
            set
            {
                if (string.Equals(_fieldDesc, value, StringComparison.Ordinal)) return;
                _fieldDesc = value;
                // Same pairing as fieldName: 显示内容 is computed from fieldDesc, so it must be
                // notified whenever fieldDesc changes.
                OnPropertyChanged(P.显示内容);
                OnPropertyChanged(P.fieldDesc);
            }
        }
        private string _fieldDesc;

        /// <summary>
        /// 报价类型
        /// </summary>
        public string fieldType
        {
            get => _fieldType;
            set
            {
                if (string.Equals(_fieldType, value, StringComparison.Ordinal)) return;
                _fieldType = value;
                OnPropertyChanged(P.fieldType);
            }
        }
        private string _fieldType;

        /// <summary>
        /// 报价名称
        /// </summary>
        public string 报价名称
        {
            // Reads and writes go through fieldName. A write here therefore triggers a 报价名称
            // notification inside the fieldName setter and then again on the next line.
            get => fieldName;
            set
            {
                if (string.Equals(报价名称, value, StringComparison.Ordinal)) return;
                fieldName = value;
                OnPropertyChanged(P.报价名称);
            }
        }

        /// <summary>
        /// 显示内容
        /// </summary>
        public string 显示内容
        {
            // Delegates to fieldDesc in the same way, so the description and 显示内容 can never
            // differ.
            get => fieldDesc;
            set
            {
                if (string.Equals(显示内容, value, StringComparison.Ordinal)) return;
                fieldDesc = value;
                OnPropertyChanged(P.显示内容);
            }
        }
    }
}
