namespace Retailer.UI
{
    partial class VirtualPyramidForm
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
            this.PyramidLabel = new System.Windows.Forms.Label();
            this.CloseDialogButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // PyramidLabel
            // 
            this.PyramidLabel.Location = new System.Drawing.Point(12, 12);
            this.PyramidLabel.Name = "PyramidLabel";
            this.PyramidLabel.Size = new System.Drawing.Size(280, 48);
            this.PyramidLabel.Text = "Virtual Pyramid connected. Type the shopper ID into the scan dialog and press Enter.";
            // 
            // CloseDialogButton
            // 
            this.CloseDialogButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CloseDialogButton.Location = new System.Drawing.Point(196, 66);
            this.CloseDialogButton.Name = "CloseDialogButton";
            this.CloseDialogButton.Size = new System.Drawing.Size(96, 27);
            this.CloseDialogButton.TabIndex = 0;
            this.CloseDialogButton.Text = "Disconnect";
            this.CloseDialogButton.UseVisualStyleBackColor = true;
            // 
            // VirtualPyramidForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CloseDialogButton;
            this.ClientSize = new System.Drawing.Size(304, 105);
            this.Controls.Add(this.CloseDialogButton);
            this.Controls.Add(this.PyramidLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VirtualPyramidForm";
            this.Text = "Virtual Pyramid";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.VirtualPyramidForm_FormClosed);
            this.Load += new System.EventHandler(this.VirtualPyramidForm_Load);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label PyramidLabel;
        private System.Windows.Forms.Button CloseDialogButton;
    }
}
