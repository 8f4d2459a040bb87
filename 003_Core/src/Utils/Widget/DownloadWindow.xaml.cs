using System.Windows;

namespace Core.Utils.Widget
{
    /// <summary>
    /// DownloadWindow.xaml 的交互逻辑: shows one download's file, size and progress, and closes itself
    /// with a true result once the progress reaches 100. Cancel closes it with false.
    /// </summary>
    public partial class DownloadWindow : Window, IDownloadWindow
    {
        private int _progress;

        public DownloadWindow()
        {
            InitializeComponent();
        }

        public string FileName
        {
            get { return fileNameText.Text; }
            set { fileNameText.Text = value; }
        }

        public string Size
        {
            get { return sizeText.Text; }
            set { sizeText.Text = value; }
        }

        public int Progress
        {
            get { return _progress; }
            set
            {
                _progress = value;
                progressBar.Value = value;
                if (value >= 100 && IsVisible)
                {
                    DialogResult = true;
                }
            }
        }

        public bool? ShowModel()
        {
            return ShowDialog() == true;
        }
    }
}
