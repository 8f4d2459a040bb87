/*
 * Code-behind for the navigation tree that passes mouse-wheel input on to the parent element, so
 * the wheel reaches the enclosing element instead of stopping at the tree.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Core.UI.Nav.Views
{
    /// <summary>
    /// BNavView.xaml 的交互逻辑
    /// </summary>
    public partial class BNavView : UserControl
    {
        public BNavView()
        {
            InitializeComponent();
            Loaded += BNavView_Loaded;
        }

        private void BNavView_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void TreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
        }

        private void TreeView_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (!e.Handled)
            {
                // Marking the original as handled stops the tree's own scrolling. A copy of the
                // event is then raised on the parent, from which MouseWheel bubbles upward.
                e.Handled = true;
                MouseWheelEventArgs eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
                eventArg.RoutedEvent = MouseWheelEvent;
                eventArg.Source = sender;
                (((Control)sender).Parent as UIElement)?.RaiseEvent(eventArg);
            }
        }
    }
}
