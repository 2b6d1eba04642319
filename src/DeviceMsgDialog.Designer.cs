namespace Retailer
{
    partial class DeviceMsgDialog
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
            this.DevicePicture = new System.Windows.Forms.PictureBox();
            this.DeviceLabel = new System.Windows.Forms.Label();
            this.PaperButton = new System.Windows.Forms.Button();
            this.CancelDialogButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.DevicePicture)).BeginInit();
            this.SuspendLayout();
            // 
            // DevicePicture
            // 
            this.DevicePicture.Image = global::Retailer.Properties.Resources.cross;
            this.DevicePicture.Location = new System.Drawing.Point(12, 12);
            this.DevicePicture.Name = "DevicePicture";
            this.DevicePicture.Size = new System.Drawing.Size(48, 48);
            this.DevicePicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.DevicePicture.TabStop = false;
            // 
            // DeviceLabel
            // 
            this.DeviceLabel.Location = new System.Drawing.Point(70, 12);
            this.DeviceLabel.Name = "DeviceLabel";
            this.DeviceLabel.Size = new System.Drawing.Size(240, 48);
            this.DeviceLabel.Text = "Pyramid not connected. Please connect the Pyramid.";
            this.DeviceLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PaperButton
            // 
            this.PaperButton.DialogResult = System.Windows.Forms.DialogResult.Ignore;
            this.PaperButton.Location = new System.Drawing.Point(104, 72);
            this.PaperButton.Name = "PaperButton";
            this.PaperButton.Size = new System.Drawing.Size(100, 27);
            this.PaperButton.TabIndex = 0;
            this.PaperButton.Text = "Paper receipt";
            this.PaperButton.UseVisualStyleBackColor = true;
            // 
            // CancelDialogButton
            // 
            this.CancelDialogButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelDialogButton.Location = new System.Drawing.Point(210, 72);
            this.CancelDialogButton.Name = "CancelDialogButton";
            this.CancelDialogButton.Size = new System.Drawing.Size(100, 27);
            this.CancelDialogButton.TabIndex = 1;
            this.CancelDialogButton.Text = "Cancel";
            this.CancelDialogButton.UseVisualStyleBackColor = true;
            // 
            // DeviceMsgDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CancelDialogButton;
            this.ClientSize = new System.Drawing.Size(322, 111);
            this.Controls.Add(this.CancelDialogButton);
            this.Controls.Add(this.PaperButton);
            this.Controls.Add(this.DeviceLabel);
            this.Controls.Add(this.DevicePicture);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DeviceMsgDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "solreMex";
            ((System.ComponentModel.ISupportInitialize)(this.DevicePicture)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.PictureBox DevicePicture;
        private System.Windows.Forms.Label DeviceLabel;
        private System.Windows.Forms.Button PaperButton;
        private System.Windows.Forms.Button CancelDialogButton;
    }
}
