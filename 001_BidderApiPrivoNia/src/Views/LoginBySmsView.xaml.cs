/*
 * Code-behind for the SMS login dialog. It sets a LoginBySmsViewModel built from the container as
 * its data context, and its name-login click swaps to LoginView.
 */
using BidderApi.PrivoNia.ViewModels;
using Core.Services;
using Prism.Events;
using Prism.Ioc;
using System.Windows.Controls;

namespace BidderApi.PrivoNia.Views
{
    /// <summary>
    /// LoginBySmsView.xaml 的交互逻辑
    /// </summary>
    public partial class LoginBySmsView : UserControl
    {
        IContainerProvider _containerProvider;
        SlnService _slnService;
        public LoginBySmsView(IContainerProvider containerProvider)
        {
            _containerProvider = containerProvider;
            _slnService = containerProvider.Resolve<SlnService>();

            InitializeComponent();

            this.DataContext = new LoginBySmsViewModel(containerProvider);
        }

        /// <summary>
        /// The two login views switch to each other the same way: close the current dialog, then
        /// open the other one by its view name.
        /// </summary>
        private void NameLogin_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            _slnService.CloseDialog();
            _slnService.AlertDialogWindow("LoginView");
        }
    }
}
