/*
 * Code-behind of the decrypt view, which only loads its XAML layout in the constructor.
 */
using System.Windows.Controls;

namespace BidReader.Views
{
    /// <summary>
    /// BidderDecryptView.xaml 的交互逻辑
    /// </summary>
    public partial class BidderDecryptView : UserControl
    {
        public BidderDecryptView()
        {
            InitializeComponent();
        }
    }
}
