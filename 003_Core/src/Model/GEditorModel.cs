/*
 * Serves as the editable data model of one document: the records 项目信息, 标段信息 and 投标单位信息, the
 * collections 标段列表, 开标信息, 文件组成 and 评审项目, three integer size settings, an ID and an
 * EncryptAlgorithm string. All setters follow one pattern: compare with the stored value, return
 * if equal, otherwise store and raise a change notification naming the property. Two properties
 * are marked JsonIgnore and are skipped when the object goes through Newtonsoft.Json. The public
 * NavLoaded field is a plain field with no notification, so changes to it reach no bindings.
 */
using Core.Common;
using Core.UI.Nav;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Newtonsoft.Json;


namespace Core.Model
{
    [Serializable]
    public class GEditorModel : NotifyModel
    {
        /// <summary>
        /// Every reference-typed field is created up front, so a freshly constructed model exposes
        /// empty objects and collections instead of null until a setter replaces them.
        /// </summary>
        private ObservableCollection<标段信息> _标段列表 = new ObservableCollection<标段信息>();
        private 项目信息 _项目信息 = new 项目信息();
        private 标段信息 _标段信息 = new 标段信息();
        private 投标单位信息 _投标单位信息 = new 投标单位信息();
        private ItemsChangeObservableCollection<开标信息> _开标信息 = new ItemsChangeObservableCollection<开标信息>();
        private ItemsChangeObservableCollection<文件组成> _文件组成 = new ItemsChangeObservableCollection<文件组成>();
        private ItemsChangeObservableCollection<评审项目> _评审项目 = new ItemsChangeObservableCollection<评审项目>();
        /// <summary>
        /// Defaults used until a value is assigned: 500 here, 100 for SingleFileSize and 2 for
        /// ToubuaohanFileSize; this class does not relate the three values to one another.
        /// </summary>
        private int _MaxFileSize = 500;
        private int _SingleFileSize = 100;
        private string _id;
        /// <summary>
        /// Holds the string "SM4" until replaced; the setter compares ordinally, so a differently
        /// cased name counts as a new value.
        /// </summary>
        private string _EncryptAlgorithm = "SM4";
        private int _ToubuaohanFileSize = 2;
        private bool _DataNeedUpdate;

        /// <summary>
        /// Excluded from JSON, so after a round trip through Newtonsoft.Json this list holds only
        /// what the constructor or later code assigns.
        /// </summary>
        [JsonIgnore]
        public ObservableCollection<标段信息> 标段列表 { 
            get { return _标段列表; }
            set
            {
                if(Equals(_标段列表, value))
                {
                    return;
                }
                _标段列表 = value;
                OnPropertyChanged(nameof(标段列表));
            }
        }
        /// <summary>
        /// Public field without change notification; it is not marked JsonIgnore, so
        /// Newtonsoft.Json includes it by default when serializing.
        /// </summary>
        public Dictionary<string, ItemMenu> NavLoaded = new Dictionary<string, ItemMenu>();

        public 项目信息 项目信息
        {
            get
            {
                return _项目信息;
            }
            set
            {
                // object.Equals dispatches to the type's own Equals if it overrides one; otherwise
                // only the same instance counts as unchanged.
                if (Equals(_项目信息, value))
                {
                    return;
                }
                _项目信息 = value;
                OnPropertyChanged(nameof(项目信息));
            }
        }

        public 标段信息 标段信息 {
            get { return _标段信息; }
            set
            {
                if (Equals(_标段信息, value))
                {
                    return;
                }
                _标段信息 = value;
                OnPropertyChanged(nameof(标段信息));
            }
        }

        public 投标单位信息 投标单位信息 { 
            get
            {
                return _投标单位信息;
            }
            set
            {
                if (Equals(_投标单位信息, value))
                {
                    return;
                }
                _投标单位信息 = value;
                OnPropertyChanged(nameof(投标单位信息));
            }
        }

        public ItemsChangeObservableCollection<开标信息> 开标信息
        {
            get
            {
                return _开标信息;
            }
            set
            {
                // Replacing the whole collection notifies here; adding or removing items raises
                // the collection's own events instead, not this property's.
                if (Equals(_开标信息, value))
                {
                    return;
                }
                _开标信息 = value;
                OnPropertyChanged(nameof(开标信息));
            }
        }

        public ItemsChangeObservableCollection<文件组成> 文件组成
        {
            get
            {
                return _文件组成;
            }
            set
            {
                if (Equals(_文件组成, value))
                {
                    return;
                }
                _文件组成 = value;
                OnPropertyChanged(nameof(文件组成));
            }
        }

        public ItemsChangeObservableCollection<评审项目> 评审项目
        {
            get
            {
                return _评审项目;
            }
            set
            {
                if (Equals(_评审项目, value))
                {
                    return;
                }
                _评审项目 = value;
                OnPropertyChanged(nameof(评审项目));
            }
        }

        public int MaxFileSize
        {
            get
            {
                return _MaxFileSize;
            }
            set
            {
                if (_MaxFileSize == value)
                {
                    return;
                }
                _MaxFileSize = value;
                OnPropertyChanged(nameof(MaxFileSize));
            }
        }

        public int SingleFileSize
        {
            get
            {
                return _SingleFileSize;
            }
            set
            {
                if (_SingleFileSize == value)
                {
                    return;
                }
                _SingleFileSize = value;
                OnPropertyChanged(nameof(SingleFileSize));
            }
        }

        public string ID {
            get { return _id; }
            set
            {
                if (string.Equals(_id, value, StringComparison.Ordinal))
                {
                    return;
                }

                _id = value;
                OnPropertyChanged(nameof(ID));
            }
        }
        public string EncryptAlgorithm
        {
            get { return _EncryptAlgorithm; }
            set
            {
                if (string.Equals(_EncryptAlgorithm, value, StringComparison.Ordinal))
                {
                    return;
                }

                _EncryptAlgorithm = value;
                OnPropertyChanged(nameof(EncryptAlgorithm));
            }
        }

        public int ToubuaohanFileSize
        {
            get
            {
                return _ToubuaohanFileSize;
            }
            set
            {
                if (_ToubuaohanFileSize == value)
                {
                    return;
                }
                _ToubuaohanFileSize = value;
                OnPropertyChanged(nameof(ToubuaohanFileSize));
            }
        }

        /// <summary>
        /// Kept out of JSON, so a deserialized model starts with the default false here.
        /// </summary>
        [JsonIgnore]
        public bool DataNeedUpdate
        {
            get
            {
                return _DataNeedUpdate;
            }
            set
            {
                if (_DataNeedUpdate == value)
                {
                    return;
                }
                _DataNeedUpdate = value;
                OnPropertyChanged(nameof(DataNeedUpdate));
            }
        }
    }
}
