/*
 * Shows a busy message while a supplied action runs in the background. Once the control is loaded,
 * the action starts off the UI thread. When the action finishes, the dialog closes itself and
 * resets SlnService's ShowLoading flag. The bound LoadingDialogModel carries only the message and
 * a fixed title, and its close command closes the dialog without stopping the action that is
 * running.
 */
using Core.Services;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;

namespace Core.UI.Dialog
{
    /// <summary>
    /// LoadingDialog.xaml 的交互逻辑
    /// </summary>
    public partial class LoadingDialog : UserControl
    {
        private SlnService _slnService;
        private Action _action;

        public LoadingDialog(SlnService slnService, Action action, string msg)
        {
            InitializeComponent();

            _slnService = slnService;
            _action = action;

            // The title is a fixed string given here, not a constructor argument as in
            // AlertDialog.
            LoadingDialogModel loadingModel = new LoadingDialogModel(slnService, action, msg, "系统提示");
            this.DataContext = loadingModel;

            // Because the action starts from Loaded rather than from the constructor, it begins
            // only once the control is in the visual tree.
            Loaded += LoadingDialog_Loaded;
        }

        /// <summary>
        /// The action runs off the UI thread. The dialog is then closed and ShowLoading cleared
        /// back on the UI thread, after the action returns or throws; an error is logged. Loaded
        /// can fire again if the control is re-attached, which would run the action again.
        /// </summary>
        private void LoadingDialog_Loaded(object sender, RoutedEventArgs e)
        {
            Utils.AsyncUtil.RunAsync(() =>
            {
                try
                {
                    _action?.Invoke();
                }
                catch (Exception ex)
                {
                    Utils.Log.Error("加载失败：", ex);
                }
                // Dispatcher.Invoke is synchronous, so the background task waits here until the UI
                // thread has closed the dialog and cleared ShowLoading.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    _slnService.CloseDialog();
                    _slnService.ShowLoading = false;
                });
            });
        }

    }

    public class LoadingDialogModel : Prism.Mvvm.BindableBase
    {
        private SlnService _slnService;

        private Action _action;
        public LoadingDialogModel(SlnService slnService, Action action, string msg,string title)
        {
            _slnService = slnService;
            _action = action;
            Msg = msg;
            this.Title = title;
        }

        private string title;
        public string Title
        {
            get => title;
            set
            {
                // Ordinal comparison; setting the same text again raises no change notification.
                if (string.Equals(title, value, StringComparison.Ordinal))
                {
                    return;
                }

                title = value;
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


        /// <summary>
        /// Only closes the dialog; the action started by LoadingDialog keeps running and still
        /// calls CloseDialog when it ends.
        /// </summary>
        private void CloseHandler(object sender)
        {
            _slnService.CloseDialog();
        }

        /// <summary>
        /// A new RelayCommand is created on every read of this property.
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
