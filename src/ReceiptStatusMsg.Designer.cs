namespace Retailer
{
    partial class ReceiptStatusMsg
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReceiptStatusMsg));
            this.ReceiptStatusLabel = new System.Windows.Forms.Label();
            this.ReceiptStatusPicture = new System.Windows.Forms.PictureBox();
            this.RetryButton = new System.Windows.Forms.Button();
            this.CancelButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.ReceiptStatusPicture)).BeginInit();
            this.SuspendLayout();
            // 
            // ReceiptStatusLabel
            // 
            resources.ApplyResources(this.ReceiptStatusLabel, "ReceiptStatusLabel");
            this.ReceiptStatusLabel.Name = "ReceiptStatusLabel";
            // 
            // ReceiptStatusPicture
            // 
            this.ReceiptStatusPicture.Image = global::Retailer.Properties.Resources.cross;
            resources.ApplyResources(this.ReceiptStatusPicture, "ReceiptStatusPicture");
            this.ReceiptStatusPicture.Name = "ReceiptStatusPicture";
            this.ReceiptStatusPicture.TabStop = false;
            // 
            // RetryButton
            // 
            resources.ApplyResources(this.RetryButton, "RetryButton");
            this.RetryButton.Name = "RetryButton";
            this.RetryButton.UseVisualStyleBackColor = true;
            this.RetryButton.Click += new System.EventHandler(this.RetryButton_Click);
            // 
            // CancelButton
            // 
            resources.ApplyResources(this.CancelButton, "CancelButton");
            this.CancelButton.Name = "CancelButton";
            this.CancelButton.UseVisualStyleBackColor = true;
            this.CancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // ReceiptStatusMsg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.CancelButton);
            this.Controls.Add(this.RetryButton);
            this.Controls.Add(this.ReceiptStatusPicture);
            this.Controls.Add(this.ReceiptStatusLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ReceiptStatusMsg";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ReceiptStatusForm_FormClosed);
            this.Load += new System.EventHandler(this.ReceiptStatusForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ReceiptStatusPicture)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label ReceiptStatusLabel;
        private System.Windows.Forms.PictureBox ReceiptStatusPicture;
        private System.Windows.Forms.Button RetryButton;
        private new System.Windows.Forms.Button CancelButton;
    }
}
