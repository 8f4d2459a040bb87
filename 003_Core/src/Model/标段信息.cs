/*
 * Holds one tender section's identifying details (ID, number, name and opening time) as a
 * bindable, serialisable record. Every value is a string. Each setter raises a notification only
 * when an ordinal comparison finds a real change.
 */
using System;
using Core.Enums;

namespace Core.Model
{
    [Serializable]
    public class 标段信息 : NotifyModel
    {
        /// <summary>
        /// 标段ID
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
        /// ID defaults to empty text while the other fields start null, so assigning "" to a new
        /// instance does not notify.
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
        private string _标段编号 = null;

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
        private string _标段名称 = null;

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
                // The opening time is kept as raw text; this class has no parsing step and no
                // formatted companion property.
                OnPropertyChanged(P.开标时间);
            }
        }
        private string _开标时间 = null;
    }
}
