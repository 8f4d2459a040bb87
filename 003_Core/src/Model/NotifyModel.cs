/*
 * Base for every model in these files: it combines Prism's BindableBase change notification with
 * IDataErrorInfo and routes each per-column lookup through the overridable Validate.
 */
using Prism.Mvvm;
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using Newtonsoft.Json;

namespace Core.Model
{
    public class NotifyModel : BindableBase, IDataErrorInfo
    {

        public NotifyModel()
        {

        }

        /// <summary>
        /// Uses the caller's member name when none is given, so a property setter can call it with
        /// no arguments.
        /// </summary>
        public void RaiseChanged([CallerMemberName] string propertyName = null)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Subclasses set it from Validate to report a row error.
        /// </summary>
        virtual public bool HasError
        {
            get { return hasError; }
            set
            {
                if (hasError == value)
                {
                    return;
                }
                hasError = value;
                RaisePropertyChanged(nameof(HasError));
            }
        }
        [JsonIgnore]
        public string Error
        {
            get { return error; }
            set
            {
                if (string.Equals(error,value, StringComparison.Ordinal))
                {
                    return;
                }
                error = value;
                OnPropertyChanged(nameof(Error));
            }
        }
        private bool hasError = false;
        private string error;
        /// <summary>
        /// WPF's IDataErrorInfo lookup arrives here. The subclasses in this code override Validate
        /// to update HasError and related flags while still returning an empty string, so the
        /// binding itself sees no error text.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                return Validate(columnName);
            }
        }

        /// <summary>
        /// Default: every column reports no error.
        /// </summary>
        virtual public string Validate(string columnName)
        {    
            return String.Empty;
        }
    }
}
