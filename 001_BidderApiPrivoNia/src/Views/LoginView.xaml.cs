/*
 * Code-behind for the name-and-password login dialog. It sets a LoginViewModel as its data
 * context, copies each password change into the view model and swaps to the SMS login dialog on
 * request.
 */
using BidderApi.PrivoNia.ViewModels;
using Core.Services;
using Prism.Events;
using Prism.Ioc;
using Prism.Mvvm;
using System.Windows.Controls;

namespace BidderApi.PrivoNia.Views
{
    /// <summary>
    /// LoginView.xaml 的交互逻辑
    /// </summary>
    public partial class LoginView : UserControl
    {
        IContainerProvider _containerProvider;
        SlnService _slnService;
        public LoginView(IContainerProvider containerProvider)
        {
            _containerProvider = containerProvider;
            _slnService = containerProvider.Resolve<SlnService>();

            InitializeComponent();
            // The password handler below casts DataContext to LoginViewModel, so the context must
            // stay of that type.
            this.DataContext = new LoginViewModel(containerProvider);
        }

        /// <summary>
        /// The password box offers no binding, so its text is copied to the view model.
        /// </summary>
        private void PasswordBox_PasswordChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            ((LoginViewModel)this.DataContext).Password = ((PasswordBox)sender).Password;
        }

        private void SmsLogin_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            _slnService.CloseDialog();
            _slnService.AlertDialogWindow("LoginBySmsView");
        }
    }
}
