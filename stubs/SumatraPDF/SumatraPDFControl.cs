// Stand-in for the SumatraPDF viewer control, which cannot be had here. A viewer is not rebuilt: the control
// shows the name of the loaded file, and LoadFile refuses a file that does not exist.
using System;
using System.IO;
using System.Windows.Forms;

namespace SumatraPDF
{
    /// <summary>
    /// Keeps every setting as a plain property and the loaded path as its only state; LoadFile sets
    /// Page to 1, CloseFile sets it to 0, and each repaints.
    /// </summary>
    public class SumatraPDFControl : Control
    {
        public enum DisplayModeEnum
        {
            Automatic,
            SinglePage,
            Facing,
            BookView,
            Continuous,
            ContinuousFacing,
            ContinuousBookView
        }

        public enum ZoomVirtualEnum
        {
            None,
            FitPage,
            FitWidth,
            FitContent
        }

        private string _loadedFile;

        public DisplayModeEnum DisplayMode { get; set; }

        public ZoomVirtualEnum ZoomVirtual { get; set; }

        public bool KeyAccelerators { get; set; }

        public string NamedDest { get; set; }

        public int Page { get; set; }

        public string SumatraPDFExe { get; set; }

        public string SumatraPDFPath { get; set; }

        public bool TocVisible { get; set; }

        public bool ToolBarVisible { get; set; }

        public float Zoom { get; set; }

        public void LoadFile(string fileName)
        {
            if (!File.Exists(fileName))
            {
                throw new FileNotFoundException("PDF file not found.", fileName);
            }
            _loadedFile = fileName;
            Page = 1;
            Invalidate();
        }

        public void CloseFile()
        {
            _loadedFile = null;
            Page = 0;
            Invalidate();
        }

        public void ReloadCurrentFile()
        {
            if (_loadedFile == null)
            {
                throw new InvalidOperationException("No file is loaded.");
            }
            LoadFile(_loadedFile);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_loadedFile != null)
            {
                TextRenderer.DrawText(e.Graphics, Path.GetFileName(_loadedFile), Font, ClientRectangle, ForeColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
        }
    }
}
