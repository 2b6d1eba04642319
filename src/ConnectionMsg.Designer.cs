namespace Retailer
{
    partial class ConnectionMsg
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectionMsg));
            this.ScannerLabel = new System.Windows.Forms.Label();
            this.ConnectionPicture = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.ConnectionPicture)).BeginInit();
            this.SuspendLayout();
            // 
            // ScannerLabel
            // 
            resources.ApplyResources(this.ScannerLabel, "ScannerLabel");
            this.ScannerLabel.Name = "ScannerLabel";
            // 
            // ConnectionPicture
            // 
            this.ConnectionPicture.Image = global::Retailer.Properties.Resources.cross;
            resources.ApplyResources(this.ConnectionPicture, "ConnectionPicture");
            this.ConnectionPicture.Name = "ConnectionPicture";
            this.ConnectionPicture.TabStop = false;
            // 
            // ConnectionMsg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.ConnectionPicture);
            this.Controls.Add(this.ScannerLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConnectionMsg";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ConnectionForm_FormClosed);
            this.Load += new System.EventHandler(this.ConnectionForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ConnectionPicture)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label ScannerLabel;
        private System.Windows.Forms.PictureBox ConnectionPicture;
    }
}
