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
            this.DataContext = new LoginViewModel(containerProvider);
        }
    }
}
