namespace Retailer
{
    partial class ListenerStatusMsg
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ListenerStatusMsg));
            this.ReceiptStatusPicture = new System.Windows.Forms.PictureBox();
            this.IPLable = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.ReceiptStatusPicture)).BeginInit();
            this.SuspendLayout();
            // 
            // ReceiptStatusPicture
            // 
            this.ReceiptStatusPicture.Image = global::Retailer.Properties.Resources.check;
            resources.ApplyResources(this.ReceiptStatusPicture, "ReceiptStatusPicture");
            this.ReceiptStatusPicture.Name = "ReceiptStatusPicture";
            this.ReceiptStatusPicture.TabStop = false;
            // 
            // IPLable
            // 
            resources.ApplyResources(this.IPLable, "IPLable");
            this.IPLable.Name = "IPLable";
            // 
            // ListenerStatusMsg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.IPLable);
            this.Controls.Add(this.ReceiptStatusPicture);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ListenerStatusMsg";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ListenerStatusMsgClosed);
            this.Load += new System.EventHandler(this.ListenerStatusMsgLoad);
            ((System.ComponentModel.ISupportInitialize)(this.ReceiptStatusPicture)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.PictureBox ReceiptStatusPicture;
        private System.Windows.Forms.Label IPLable;
    }
}
