/*
 * Holds three string properties with change notification and adds no validation beyond
 * NotifyModel's default.
 */
using Core.UI.Nav;
using System;

namespace Core.Model
{
    [Serializable]
    public class 投标单位信息 : NotifyModel
    {
        private string _单位名称;
        private string _信用代码;
        private string _用户类型;

        public string 单位名称
        {
            get
            {
                return _单位名称;
            }
            set
            {
                // Ordinal comparison: replacing null with an empty string, or changing only letter
                // case, raises a change notification.
                if (string.Equals(_单位名称, value, StringComparison.Ordinal))
                {
                    return;
                }

                _单位名称 = value;
                OnPropertyChanged(nameof(单位名称));
            }
        }

        public string 信用代码
        {
            get
            {
                return _信用代码;
            }
            set
            {
                if (string.Equals(_信用代码, value, StringComparison.Ordinal))
                {
                    return;
                }

                _信用代码 = value;
                OnPropertyChanged(nameof(信用代码));
            }
        }

        public string 用户类型 {
            get
            {
                return _用户类型;
            }
            set
            {
                if (string.Equals(_用户类型, value, StringComparison.Ordinal))
                {
                    return;
                }

                _用户类型 = value;
                OnPropertyChanged(nameof(用户类型));
            }
        }
    }
}
