/*
 * Code-behind that only builds the download control from its XAML through InitializeComponent.
 */
using System.Windows.Controls;

namespace BidReader.Views
{
    /// <summary>
    /// DownloadView.xaml 的交互逻辑
    /// </summary>
    public partial class DownloadView : UserControl
    {
        public DownloadView()
        {
            InitializeComponent();
        }
    }
}
