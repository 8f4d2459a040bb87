/*
 * Shell window that CreateShell resolves when started with a sectionId; it only loads XAML.
 */
using System.Windows;

namespace BidReader.Views
{
    /// <summary>
    /// PackagWindow.xaml 的交互逻辑
    /// </summary>
    public partial class PackagWindow : Window
    {
        public PackagWindow()
        {
            InitializeComponent();
        }
    }
}
