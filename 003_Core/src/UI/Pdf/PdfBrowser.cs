using System.Windows.Forms;

namespace Core.UI.Pdf
{
    public partial class PdfBrowser:UserControl
    {

        public PdfBrowser()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Gets the currently-displayed page.
        /// </summary>

        public int Page { get { return this.sumatraPDFControl.Page; } }

        /// <summary>
        /// Loads the specified PDF file into the viewer.
        /// </summary>
        /// <param name="filePath">The PDF file to load.</param>
        /// <returns>True if the PDF is opened successfully.</returns>
        public bool OpenFile(string filePath,bool showToc)
        {
            // Any exception from loading the file or from setting TocVisible is logged with the
            // path and returned as false.
            try
            {

                this.sumatraPDFControl.LoadFile(filePath);
                this.sumatraPDFControl.TocVisible = showToc;

                return true;
            }
            catch
            {
                Utils.Log.Error("PdfBrowser打开文件失败：" + filePath);
                return false;
            }

        }



        public void CloseDocument()
        {

            // Errors while closing are logged and swallowed, so callers never see them.
            try
            {
                this.sumatraPDFControl.CloseFile();
            }
            catch
            {
                Utils.Log.Error("PdfBrowser关闭文件失败");
            }
        }


        
        #region 重新加载已打开的文档

        /// <summary>
        /// 重新加载已打开的文档
        /// </summary>
        /// <param name="showToc"></param>
        /// <returns></returns>
        public bool Reload(bool showToc)
        {       
            // Failures return false without logging, unlike OpenFile.
            try
            {           
                this.sumatraPDFControl.ReloadCurrentFile();
                this.sumatraPDFControl.TocVisible = showToc;

                return true;
            }
            catch
            {
                return false;
            }

        }

        #endregion

    }
}
