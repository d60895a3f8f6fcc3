/*
 * Declares a dialog holding one WebBrowser docked to fill it; wbMain is public, so a caller can
 * load content into it before showing the dialog, which opens centred on its parent.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace WebServiceCall
{
    /// <summary>
    /// Shows the XML form of a web method's result in a browser that fills the window.
    /// </summary>
    public class frmViewXML : Form
    {
        public WebBrowser wbMain;

        IContainer components = null;
        public frmViewXML()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.wbMain = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // wbMain
            // 
            this.wbMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wbMain.Name = "wbMain";
            this.wbMain.TabIndex = 0;
            // 
            // frmViewXML
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(492, 498);
            this.Controls.Add(this.wbMain);
            this.Name = "frmViewXML";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "View as XML";
            this.ResumeLayout(false);
        }
    }
}
