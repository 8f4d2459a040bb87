/*
 * Code-behind for the project list control that only builds its markup; its Loaded handler is
 * attached but has no body.
 */
using System.Windows;
using System.Windows.Controls;

namespace BidReader.Views
{
    /// <summary>
    /// ProjectListView.xaml 的交互逻辑
    /// </summary>
    public partial class ProjectListView : System.Windows.Controls.UserControl
    {
        public ProjectListView()
        {
            InitializeComponent();
            this.Loaded += ProjectListView_Loaded;
        }

        private void ProjectListView_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
