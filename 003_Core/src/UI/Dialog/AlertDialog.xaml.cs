/*
 * Shows an alert whose text, title, button caption, icon and optional close button come from an
 * AlertDialogModel that the constructor sets as the DataContext. The model keeps the confirm and
 * cancel callbacks. Each of its two commands first asks SlnService to close the dialog and then
 * runs its own callback, so a callback always runs with this dialog already dismissed. The icon is
 * the warning image unless the alert type is success.
 */
using Core.Services;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace Core.UI.Dialog
{
    /// <summary>
    /// AlertDialog.xaml 的交互逻辑
    /// </summary>
    public partial class AlertDialog : UserControl
    {
        public AlertDialog(SlnService slnService, Action action, string msg, string title, string confirmTitle, AlertType alertType, bool hasCloseBtn = false, Action cancel = null)
        {
            InitializeComponent();

            // The view keeps no state of its own; everything the XAML binds to lives on this
            // model. When omitted, hasCloseBtn defaults to false and cancel to null.
            this.DataContext = new AlertDialogModel(slnService, action, msg, title, confirmTitle, alertType, hasCloseBtn, cancel);
        }
    }

    public class AlertDialogModel : Prism.Mvvm.BindableBase
    {
        public AlertDialogModel(SlnService slnService, Action action, string msg, string title, string confirmTitle, AlertType alertType, bool hasCloseBtn, Action cancel = null)
        {
            _slnService = slnService;
            _action = action;
            _cancel = cancel;

            Msg = msg;
            Title = title;
            ConfirmTitle = confirmTitle;

            AlertType = alertType;
            HasCloseBtn = hasCloseBtn;

            // Only success swaps the icon; every other AlertType keeps the warning image set by
            // the field initializer on imageUrl.
            if (alertType == AlertType.success)
            {
                // Relative pack URI into the Core assembly's resources; the image has to be
                // compiled there as a resource for the BitmapImage to find it.
                Uri imgOri = new Uri(@"/Core;component/Images/Common/success.png", UriKind.Relative);
                ImageUrl = new System.Windows.Media.Imaging.BitmapImage(imgOri);
            }
        }
        private SlnService _slnService;

        private Action _action;
        private Action _cancel;
        private System.Windows.Media.ImageSource imageUrl = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"/Core;component/Images/Common/warning.png", UriKind.Relative));


        private string title;
        public string Title
        {
            get => title;
            set
            {
                // Ordinal comparison, so an unchanged value, including null replaced by null,
                // raises no PropertyChanged.
                if (string.Equals(title, value, StringComparison.Ordinal))
                {
                    return;
                }

                title = value;
                OnPropertyChanged();
            }
        }

        private string confirmTitle;
        public string ConfirmTitle
        {
            get => confirmTitle;
            set
            {
                if (string.Equals(confirmTitle, value, StringComparison.Ordinal))
                {
                    return;
                }

                confirmTitle = value;
                OnPropertyChanged();
            }
        }

        private string msg;
        public string Msg
        {
            get => msg;
            set
            {
                if (string.Equals(msg, value, StringComparison.Ordinal))
                {
                    return;
                }

                msg = value;
                OnPropertyChanged();
            }
        }

        private AlertType alertType;
        public AlertType AlertType
        {
            get => alertType;
            set
            {
                if (alertType == value)
                {
                    return;
                }

                alertType = value;
                OnPropertyChanged();
            }
        }

        private bool hasCloseBtn;
        public bool HasCloseBtn
        {
            get => hasCloseBtn;
            set
            {
                if (hasCloseBtn == value)
                {
                    return;
                }
                hasCloseBtn = value;
                OnPropertyChanged();
            }
        }

        public System.Windows.Media.ImageSource ImageUrl
        {
            get => imageUrl;
            set
            {
                if (Equals(imageUrl, value))
                {
                    return;
                }

                imageUrl = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Closes through SlnService before invoking the optional cancel callback; with no cancel
        /// callback the dialog just closes.
        /// </summary>
        private void CloseHandler(object sender)
        {
            _slnService.CloseDialog();
            if (_cancel != null)
            {
                _cancel();
            }
        }

        /// <summary>
        /// Each read builds a new RelayCommand around CloseHandler, so bindings get a fresh
        /// instance rather than a shared one.
        /// </summary>
        public Command.RelayCommand CloseCommond
        {
            get
            {
                return new Command.RelayCommand(CloseHandler);
            }
        }

        private void ConfirmHandler(object sender)
        {
            // The close comes before the confirm action, so the action runs after the dialog is
            // gone; a null action leaves only the close.
            _slnService.CloseDialog();
            _action?.Invoke();
        }

        public Command.RelayCommand ConfirmCommond
        {
            get
            {
                return new Command.RelayCommand(ConfirmHandler);
            }
        }
    }
}
