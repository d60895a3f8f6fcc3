/*
 * Declares a dialog whose one docked, multiline, read-only textbox is public, so a caller fills it
 * before showing the dialog; the layout is built in the constructor and the component container is
 * disposed with the form.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace WebServiceCall
{
    /// <summary>
    /// Shows the final result of a web method call in a read-only textbox that fills the window.
    /// </summary>
    public class frmMaximizeResult : Form
    {
        public TextBox txtFinalResult;

        IContainer components = null;
        public frmMaximizeResult()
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
            this.txtFinalResult = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // txtFinalResult
            // 
            this.txtFinalResult.BackColor = System.Drawing.SystemColors.Info;
            this.txtFinalResult.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtFinalResult.Multiline = true;
            this.txtFinalResult.Name = "txtFinalResult";
            this.txtFinalResult.ReadOnly = true;
            this.txtFinalResult.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtFinalResult.TabIndex = 0;
            // 
            // frmMaximizeResult
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(492, 498);
            this.Controls.Add(this.txtFinalResult);
            this.Name = "frmMaximizeResult";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Final Result";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
