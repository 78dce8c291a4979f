/*
 * A fixed-size window that is not maximizable. It fills a docked panel with a Main_UI control and
 * passes the form itself to that control.
 */
namespace RalteVik
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Resources;
    using System.Windows.Forms;

    public class CyvaVexUIForm : Form
    {
        private IContainer components;
        private System.Windows.Forms.Panel CyvaVexUI;

        public CyvaVexUIForm()
        {
            // components stays null, so Dispose skips it and only the base form is disposed.
            this.components = null;
            this.InitializeComponent();
            // Must follow InitializeComponent, which creates CyvaVexUI; before that call the panel
            // is null.
            this.CyvaVexUI.Controls.Add(new Main_UI(this));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager manager = new ComponentResourceManager(typeof(CyvaVexUIForm));
            this.CyvaVexUI = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            this.CyvaVexUI.Dock = DockStyle.Fill;
            this.CyvaVexUI.Location = new Point(0, 0);
            this.CyvaVexUI.Name = "CyvaVexUI";
            this.CyvaVexUI.Size = new Size(797, 623);
            this.CyvaVexUI.TabIndex = 0;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(797, 623);
            this.Controls.Add(this.CyvaVexUI);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = (Icon) manager.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.Name = "CyvaVexUIForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "CyvaVexUIForm";
            this.ResumeLayout(false);
        }
    }
}
