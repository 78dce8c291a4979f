namespace RalteVik
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Resources;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    public class CyvaVexUIForm : Form
    {
        private IContainer components;
        private System.Windows.Forms.Panel CyvaVexUI;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CyvaVexUIForm()
        {
            this.components = null;
            this.InitializeComponent();
            this.CyvaVexUI.Controls.Add((System.Windows.Forms.Control)new Main_UI(this));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            ComponentResourceManager manager = new ComponentResourceManager(typeof(CyvaVexUIForm));
            this.CyvaVexUI = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            this.CyvaVexUI.Dock = DockStyle.Fill;
            this.CyvaVexUI.Location = new Point(0, 0);
            this.CyvaVexUI.Name = "CyvaVexUI";
            this.CyvaVexUI.Size = new Size(0x31d, 0x26f);
            this.CyvaVexUI.TabIndex = 0;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(0x31d, 0x26f);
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
