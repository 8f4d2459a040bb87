/*
 * Code-behind for NavView; the constructor only loads the layout defined in XAML.
 */
using System.Windows.Controls;

namespace Core.UI.Nav.Views
{
    /// <summary>
    /// NavView.xaml 的交互逻辑
    /// </summary>
    public partial class NavView : UserControl
    {
        public NavView()
        {
            InitializeComponent();
        }

        private void TreeView_SelectedItemChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<object> e)
        {
        }
    }
}
