namespace Retailer
{
    partial class UserScanDialog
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
            this.ScanLabel = new System.Windows.Forms.Label();
            this.ShopperIDBox = new System.Windows.Forms.TextBox();
            this.OKDialogButton = new System.Windows.Forms.Button();
            this.PaperButton = new System.Windows.Forms.Button();
            this.CancelDialogButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // ScanLabel
            // 
            this.ScanLabel.Location = new System.Drawing.Point(12, 12);
            this.ScanLabel.Name = "ScanLabel";
            this.ScanLabel.Size = new System.Drawing.Size(310, 40);
            this.ScanLabel.Text = "Please scan your shopper ID on the Pyramid.";
            // 
            // ShopperIDBox
            // 
            this.ShopperIDBox.Location = new System.Drawing.Point(12, 58);
            this.ShopperIDBox.Name = "ShopperIDBox";
            this.ShopperIDBox.Size = new System.Drawing.Size(310, 20);
            this.ShopperIDBox.TabIndex = 0;
            // 
            // OKDialogButton
            // 
            this.OKDialogButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OKDialogButton.Location = new System.Drawing.Point(12, 90);
            this.OKDialogButton.Name = "OKDialogButton";
            this.OKDialogButton.Size = new System.Drawing.Size(96, 27);
            this.OKDialogButton.TabIndex = 1;
            this.OKDialogButton.Text = "OK";
            this.OKDialogButton.UseVisualStyleBackColor = true;
            this.OKDialogButton.Click += new System.EventHandler(this.OKDialogButton_Click);
            // 
            // PaperButton
            // 
            this.PaperButton.DialogResult = System.Windows.Forms.DialogResult.Ignore;
            this.PaperButton.Location = new System.Drawing.Point(119, 90);
            this.PaperButton.Name = "PaperButton";
            this.PaperButton.Size = new System.Drawing.Size(96, 27);
            this.PaperButton.TabIndex = 2;
            this.PaperButton.Text = "Paper receipt";
            this.PaperButton.UseVisualStyleBackColor = true;
            // 
            // CancelDialogButton
            // 
            this.CancelDialogButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelDialogButton.Location = new System.Drawing.Point(226, 90);
            this.CancelDialogButton.Name = "CancelDialogButton";
            this.CancelDialogButton.Size = new System.Drawing.Size(96, 27);
            this.CancelDialogButton.TabIndex = 3;
            this.CancelDialogButton.Text = "Cancel";
            this.CancelDialogButton.UseVisualStyleBackColor = true;
            // 
            // UserScanDialog
            // 
            this.AcceptButton = this.OKDialogButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CancelDialogButton;
            this.ClientSize = new System.Drawing.Size(334, 129);
            this.Controls.Add(this.CancelDialogButton);
            this.Controls.Add(this.PaperButton);
            this.Controls.Add(this.OKDialogButton);
            this.Controls.Add(this.ShopperIDBox);
            this.Controls.Add(this.ScanLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UserScanDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Scan your shopper ID";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label ScanLabel;
        private System.Windows.Forms.TextBox ShopperIDBox;
        private System.Windows.Forms.Button OKDialogButton;
        private System.Windows.Forms.Button PaperButton;
        private System.Windows.Forms.Button CancelDialogButton;
    }
}
