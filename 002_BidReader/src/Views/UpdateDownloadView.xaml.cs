/*
 * Code-behind of the view that UpgradeEventReceived opens for a newer version; it only loads XAML.
 */
using System.Windows.Controls;

namespace BidReader.Views
{
    /// <summary>
    /// UpdateDownloadView.xaml 的交互逻辑
    /// </summary>
    public partial class UpdateDownloadView : UserControl
    {
        public UpdateDownloadView()
        {
            InitializeComponent();
        }
    }
}
