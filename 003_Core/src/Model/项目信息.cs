/*
 * Holds a project's ID, number and name as a bindable, serialisable record of strings. Each setter
 * compares the new value with the stored one by ordinal equality. It notifies only when the value
 * actually changes.
 */
using System;
using Core.Enums;

namespace Core.Model
{
    [Serializable]
    public class 项目信息 : NotifyModel
    {
        /// <summary>
        /// 项目ID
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
        /// Every field here starts null, so the first assignment of "" counts as a change and
        /// raises a notification.
        /// </summary>
        private string _ID = null;

        /// <summary>
        /// 项目编号
        /// </summary>
        public string 项目编号
        {
            get => _项目编号;
            set
            {
                if (string.Equals(_项目编号, value, StringComparison.Ordinal)) return;
                _项目编号 = value;
                OnPropertyChanged(P.项目编号);
            }
        }
        private string _项目编号 = null;

        /// <summary>
        /// 项目名称
        /// </summary>
        public string 项目名称
        {
            get => _项目名称;
            set
            {
                if (string.Equals(_项目名称, value, StringComparison.Ordinal)) return;
                _项目名称 = value;
                OnPropertyChanged(P.项目名称);
            }
        }
        private string _项目名称 = null;
    }
}
