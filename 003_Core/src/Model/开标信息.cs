/*
 * Models one entry whose input text is interpreted according to the mode in 报价方式: "Percent",
 * "Float", or anything else as free text. Text written to 显示内容 is normalised and, if it passes the
 * mode's numeric checks, copied into 列内容, divided by 100 in Percent mode. The Percent getter
 * rebuilds display text from 列内容 when it holds no text ending in %. Validate, reached through the
 * IDataErrorInfo indexer, runs DataFormatChecks on the displayed text. That check sets HasError,
 * the pass and error image visibilities and ShowHits rather than returning a message. Changing
 * 报价方式 also swaps the 提示内容 text and refreshes 显示内容.
 */
using Core.UI.Nav;
using System;
using System.Windows;

namespace Core.Model
{
    [Serializable]
    public class 开标信息 : NotifyModel
    {
        private string _ID;
        private int _序号;
        private string _报价名称;
        private string _列内容;
        private string _显示内容;
        private string _报价方式;
        /// <summary>
        /// The pass image starts hidden, and _ErrorImageVisibility takes the enum default,
        /// Visibility.Visible, so the error image shows until DataFormatChecks first runs.
        /// </summary>
        private Visibility _PassImageVisibility = Visibility.Hidden;
        private Visibility _ErrorImageVisibility;
        /// <summary>
        /// Initial 提示内容, the same text the 报价方式 setter picks for modes other than "Float" and
        /// "Percent".
        /// </summary>
        private string _提示内容 = "请输入汉字或数字！";
        private bool showHits;
        private string _Watermark;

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
        public int 序号
        {
            get
            {
                return _序号;
            }
            set
            {
                if (_序号 == value)
                {
                    return;
                }
                _序号 = value;
                OnPropertyChanged(nameof(序号));
            }
        }

        public string 报价名称
        {
            get
            {
                return _报价名称;
            }
            set
            {
                if (string.Equals(_报价名称, value, StringComparison.Ordinal))
                {
                    return;
                }

                // A null or whitespace-only name leaves Watermark unchanged; otherwise the
                // watermark becomes a fixed prompt prefix followed by the name exactly as given,
                // untrimmed.
                if (value!=null && !string.IsNullOrEmpty(value.ToString().Trim()))
                {
                    Watermark = "请输入" + value;
                }
                _报价名称 = value;
                OnPropertyChanged(nameof(报价名称));
            }
        }

        public string 列内容
        {
            get
            {
                return _列内容;
            }
            set
            {
                if (string.Equals(_列内容, value, StringComparison.Ordinal))
                {
                    return;
                }
                _列内容 = value;
                // 显示内容 is raised as well because its Percent getter derives text from _列内容.
                OnPropertyChanged(nameof(显示内容));
                OnPropertyChanged(nameof(列内容));

            }
        }

        public string 显示内容
        {
            get
            {
                // Example: 列内容 "0.125" with no held display text gives "12.5" followed by "%",
                // because the format "0.####" drops trailing zeros. Once _显示内容 ends with %, it is
                // returned as stored.
                if (报价方式 == "Percent")
                {
                    // A stored value with no shown text yet (e.g. just loaded) is shown from 列内容;
                    // decimal.Parse throws on non-numeric 列内容.
                    if (!string.IsNullOrEmpty(_列内容) && !(_显示内容 ?? "").EndsWith("%"))
                    {
                        return (decimal.Parse(_列内容.ToString()) * 100).ToString("0.####")+"%";
                    }
                }
               
                return _显示内容;
            }
            set
            {
                if (string.Equals(_显示内容, value, StringComparison.Ordinal))
                {
                    return;
                }
                // Percent input loses trailing spaces and % signs, then its leading zeros unless
                // it is exactly "0". "007.5%" becomes "7.5", ".5%" becomes "0.5", and "00%" is
                // emptied and then set to "0".
                if (报价方式 == "Percent" && !string.IsNullOrEmpty(value))
                {
                    //去掉输入的%
                    value = value.ToString().TrimEnd(' ', '%');
                    if (!string.IsNullOrEmpty(value))
                    {
                        if (value.Length==1 && value=="0")
                        {
                        }
                        else
                        {
                            value = value.TrimStart('0');
                            if (value.StartsWith("."))
                            {
                                value = "0" + value;
                            }
                            if (string.IsNullOrEmpty(value))
                            {
                                value = "0";
                            }
                        }
                    }
                  
                }
                // Float input gets the same leading-zero handling without the % trimming: "0.25"
                // is trimmed to ".25" and then restored to "0.25".
                if (报价方式 == "Float" && !string.IsNullOrEmpty(value))
                {
                    if (value.Length == 1 && value == "0")
                    {
                    }
                    else
                    {
                        value = value.TrimStart('0');
                        if (value.StartsWith("."))
                        {
                            value = "0" + value;
                        }
                        if (string.IsNullOrEmpty(value))
                        {
                            value = "0";
                        }
                    }
                   
                }
                // In Float and Percent modes, text reaches 列内容 only if it passes IsNumeric and
                // also the mode's stricter IsNumeric overload. Otherwise _列内容 keeps its previous
                // value, while the display below still takes the new text. Percent stores the
                // value divided by 100, so "12.5" stores "0.125".
                if (Utils.ToolHelper.IsNumeric(value))
                {
                   if(报价方式 =="Percent" && Utils.ToolHelper.IsNumeric(value, 15, 4))
                    {
                        _列内容 = (Convert.ToDecimal(value) /100).ToString();
                    }
                   if(报价方式 == "Float" && Utils.ToolHelper.IsNumeric(value, 15, 6))
                    {
                        _列内容 = value;
                    }
                    // Other modes keep any numeric text of up to 100 characters verbatim.
                    if (报价方式 != "Percent" && 报价方式 != "Float" && value.Length<=100)
                    {
                        _列内容 = value;
                    }
                    
                }
                else
                {
                    //非数字情况下
                    if (报价方式 == "Percent")
                    {
                        //百分比模式下针对百分比做特殊处理
                        if (string.IsNullOrEmpty(value))
                        {
                            // In Percent mode only clearing the field clears 列内容; any other
                            // non-numeric text leaves it untouched.
                            _列内容 = value;
                        }
                    }
                    else if (报价方式 != "Float" || string.IsNullOrEmpty(value))
                    {
                        if (value.Length <= 100)
                        {
                            _列内容 = value;
                        }
                    }
                   
                }
             
                // Text over 100 characters is dropped entirely, leaving 显示内容 unchanged. In Percent
                // mode the normalised number is stored first and then stored again with a %
                // appended, so "12.5" ends as "12.5%", which the getter returns as is. This setter
                // raises no notification for 列内容.
                if (value.Length <= 100)
                {
                    _显示内容 = value;
                    OnPropertyChanged(nameof(显示内容));

                    if (报价方式 == "Percent" && !string.IsNullOrEmpty(value))
                    {
                        _显示内容 = value.ToString() + "%";
                        OnPropertyChanged(nameof(显示内容));
                    }
                }


            }
        }

        public string 报价方式
        {
            get
            {
                return _报价方式;
            }
            set
            {
                if (string.Equals(_报价方式, value, StringComparison.Ordinal))
                {
                    return;
                }
                // The 提示内容 text is picked per mode: one for "Float", one for "Percent", and the
                // default one for anything else.
                if (value == "Float")
                {
                    提示内容 = "请输入数字！";
                }
                else if (value == "Percent")
                {
                    提示内容 = "请输入小数！";
                }
                else
                {
                    提示内容 = "请输入汉字或数字！";
                }
        
                // Stored trimmed so the exact comparisons against "Percent" and "Float" elsewhere
                // can match. 显示内容 is raised because both its getter and its validation depend on
                // the mode.
                _报价方式 = value.Trim();
                OnPropertyChanged(nameof(显示内容));
                OnPropertyChanged(nameof(报价方式));

            }
        }

        public Visibility PassImageVisibility
        {
            get
            {
                return _PassImageVisibility;
            }
            set
            {
                if (_PassImageVisibility == value)
                {
                    return;
                }
                _PassImageVisibility = value;
                OnPropertyChanged(nameof(PassImageVisibility));
            }
        }

        public Visibility ErrorImageVisibility
        {
            get
            {
                return _ErrorImageVisibility;
            }
            set
            {
                if (_ErrorImageVisibility == value)
                {
                    return;
                }
                _ErrorImageVisibility = value;
                OnPropertyChanged(nameof(ErrorImageVisibility));
            }
        }
        [Newtonsoft.Json.JsonIgnore]
        public string 提示内容
        {
            get
            {
                return _提示内容;
            }
            set
            {
                if (string.Equals(_提示内容, value, StringComparison.Ordinal))
                {
                    return;
                }

                _提示内容 = value;
                OnPropertyChanged(nameof(提示内容));
            }
        }
        public bool ShowHits
        {
            get
            {
                return showHits;
            }
            set
            {
                if (showHits == value)
                {
                    return;
                }
                showHits = value;
                OnPropertyChanged(nameof(ShowHits));
            }
        }

        public string Watermark
        {
            get { return _Watermark; }
            set
            {
                if (string.Equals(_Watermark, value, StringComparison.Ordinal))
                {
                    return;
                }

                _Watermark = value;
                OnPropertyChanged(nameof(Watermark));
            }
        }

        /// <summary>
        /// Only the 显示内容 column triggers checks, and they run on the getter's result, so in Percent
        /// mode the derived text ending in % is what gets validated. The empty return means
        /// outcomes travel through HasError and the visibility flags.
        /// </summary>
        public override string Validate(string columnName)
        {
          
            if (columnName.Equals("显示内容"))
            {
                DataFormatChecks(显示内容);
            }

            return string.Empty;
        }
  
        /// <summary>
        /// Empty text marks an error. Percent text is stripped of trailing % and spaces. Float and
        /// Percent text must then pass IsNumeric and the mode's stricter overload, (15, 6) for
        /// Float and (15, 4) for Percent, while any other mode passes. Every branch sets the pass
        /// and error images to opposite states.
        /// </summary>
        void DataFormatChecks(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                PassImageVisibility = Visibility.Collapsed;
                ErrorImageVisibility = Visibility.Visible;
                HasError = true;
            }
            else
            {
                if (报价方式 == "Percent" && !string.IsNullOrEmpty(value))
                {
                    //去掉输入的%
                    value = value.ToString().TrimEnd(' ', '%');

                }
                if (报价方式 == "Float" || 报价方式 == "Percent")
                {
                    if (Utils.ToolHelper.IsNumeric(value))
                    {
                        if (报价方式 == "Float")
                        {
                            if (Utils.ToolHelper.IsNumeric(value, 15,6))
                            {
                                PassImageVisibility = Visibility.Visible;
                                ErrorImageVisibility = Visibility.Collapsed;
                                HasError = false;
                            }
                            else
                            {
                                PassImageVisibility = Visibility.Collapsed;
                                ErrorImageVisibility = Visibility.Visible;
                                HasError = true;
                            }
                        }
                        if (报价方式 == "Percent")
                        {
                            if (Utils.ToolHelper.IsNumeric(value, 15,4))
                            {
                                PassImageVisibility = Visibility.Visible;
                                ErrorImageVisibility = Visibility.Collapsed;
                                HasError = false;
                            }
                            else
                            {
                                PassImageVisibility = Visibility.Collapsed;
                                ErrorImageVisibility = Visibility.Visible;
                                HasError = true;
                            }
                        }
                     
                    }
                    else
                    {
                        PassImageVisibility = Visibility.Collapsed;
                        ErrorImageVisibility = Visibility.Visible;
                        HasError = true;
                    }
                }
              
                else
                {
                    PassImageVisibility = Visibility.Visible;
                    ErrorImageVisibility = Visibility.Collapsed;
                    HasError = false;
                }
            }

            // ShowHits follows the error image only for non-empty text; empty input, including
            // Percent input reduced to nothing by the % trimming, never shows the hint.
            if (string.IsNullOrEmpty(value))
            {
                ShowHits = false;
            }
            else
            {
                ShowHits = ErrorImageVisibility == Visibility.Visible ? true : false;
            }
            
        }
    }
}
