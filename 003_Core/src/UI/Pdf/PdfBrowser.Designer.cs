using System.ComponentModel;
using System.Windows.Forms;

namespace Core.UI.Pdf
{
    public partial class PdfBrowser
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        /// <summary>
        /// The SumatraPDF control.
        /// </summary>
        public SumatraPDF.SumatraPDFControl sumatraPDFControl;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PdfBrowser));
            this.sumatraPDFControl = new SumatraPDF.SumatraPDFControl();
            this.SuspendLayout();
            // 
            // sumatraPDFControl
            // 
            this.sumatraPDFControl.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.sumatraPDFControl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("sumatraPDFControl.BackgroundImage")));
            this.sumatraPDFControl.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.sumatraPDFControl.Cursor = System.Windows.Forms.Cursors.Default;
            this.sumatraPDFControl.DisplayMode = SumatraPDF.SumatraPDFControl.DisplayModeEnum.Automatic;
            this.sumatraPDFControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sumatraPDFControl.KeyAccelerators = false;
            this.sumatraPDFControl.Location = new System.Drawing.Point(0, 0);
            this.sumatraPDFControl.Name = "sumatraPDFControl";
            this.sumatraPDFControl.NamedDest = null;
            this.sumatraPDFControl.Page = 0;
            this.sumatraPDFControl.Size = new System.Drawing.Size(450, 450);
            this.sumatraPDFControl.SumatraPDFExe = "SumatraPDF.exe";
            this.sumatraPDFControl.SumatraPDFPath = null;
            this.sumatraPDFControl.TabIndex = 0;
            this.sumatraPDFControl.Text = "sumatraPDFControl";
            this.sumatraPDFControl.TocVisible = false;
            this.sumatraPDFControl.ToolBarVisible = false;
            this.sumatraPDFControl.Zoom = 0F;
            this.sumatraPDFControl.ZoomVirtual = SumatraPDF.SumatraPDFControl.ZoomVirtualEnum.None;
            // 
            // PdfBrowser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.sumatraPDFControl);
            this.Name = "PdfBrowser";
            this.Size = new System.Drawing.Size(450, 450);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
