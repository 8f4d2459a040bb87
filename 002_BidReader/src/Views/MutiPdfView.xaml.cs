using BidReader.ViewModels;
using Core.Model.Reader;
using System.Windows;
using System.Windows.Controls;

namespace BidReader.Views
{
    /// <summary>
    /// MutiPdfView.xaml 的交互逻辑
    /// </summary>
    public partial class MutiPdfView : System.Windows.Controls.UserControl
    {
        public MutiPdfView()
        {
            InitializeComponent();
            this.Loaded += MutiPdfView_Loaded;
            // The viewer is a Windows Forms control of the view model, so the host takes it here.
            // AutoWireViewModel has set the DataContext inside InitializeComponent.
            pdfBrowser.Child = (this.DataContext as MutiPdfViewModel)?.Browser;
        }

        private void MutiPdfView_Loaded(object sender, RoutedEventArgs e)
        {
            // Selecting the first tab when the view loads raises SelectionChanged, which opens the
            // first document.
            tabControl.SelectedIndex = 0;
        }

        /// <summary>
        /// Loads the bid document newly selected in the tabs into the embedded viewer. The data
        /// context must be a MutiPdfViewModel and the added item a BiddingDoc.
        /// </summary>
        private void TabControl_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            var vm = this.DataContext as MutiPdfViewModel;
            // A change that only removes items has nothing to open.
            if(e.AddedItems.Count>0)
            {
                BiddingDoc doc = e.AddedItems[0] as BiddingDoc;
                vm.OpenFile(doc);
            }
        }
    }
}
