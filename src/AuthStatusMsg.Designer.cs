namespace Retailer
{
    partial class AuthStatusMsg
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AuthStatusMsg));
            this.ReceiptStatusPicture = new System.Windows.Forms.PictureBox();
            this.AuthLable = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.ReceiptStatusPicture)).BeginInit();
            this.SuspendLayout();
            // 
            // ReceiptStatusPicture
            // 
            this.ReceiptStatusPicture.Image = global::Retailer.Properties.Resources.cross;
            resources.ApplyResources(this.ReceiptStatusPicture, "ReceiptStatusPicture");
            this.ReceiptStatusPicture.Name = "ReceiptStatusPicture";
            this.ReceiptStatusPicture.TabStop = false;
            // 
            // AuthLable
            // 
            resources.ApplyResources(this.AuthLable, "AuthLable");
            this.AuthLable.Name = "AuthLable";
            // 
            // AuthStatusMsg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.AuthLable);
            this.Controls.Add(this.ReceiptStatusPicture);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.AuthStatusMsgClosed);
            this.Load += new System.EventHandler(this.AuthStatusMsgLoad);
            this.Name = "AuthStatusMsg";
            ((System.ComponentModel.ISupportInitialize)(this.ReceiptStatusPicture)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.PictureBox ReceiptStatusPicture;
        private System.Windows.Forms.Label AuthLable;
    }
}
