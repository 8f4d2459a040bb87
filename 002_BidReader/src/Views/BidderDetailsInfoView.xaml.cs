/*
 * Code-behind that only builds the bidder details control from its XAML through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace BidReader.Views
{
    /// <summary>
    /// BidderDetailsInfoView.xaml 的交互逻辑
    /// </summary>
    public partial class BidderDetailsInfoView : UserControl
    {
        public BidderDetailsInfoView()
        {
            InitializeComponent();
        }
    }
}
