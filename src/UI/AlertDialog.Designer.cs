namespace Retailer.UI
{
    partial class AlertDialog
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
            this.MessageTextBox = new System.Windows.Forms.TextBox();
            this.OKDialogButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // MessageTextBox
            // 
            this.MessageTextBox.Location = new System.Drawing.Point(12, 12);
            this.MessageTextBox.Multiline = true;
            this.MessageTextBox.Name = "MessageTextBox";
            this.MessageTextBox.ReadOnly = true;
            this.MessageTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.MessageTextBox.Size = new System.Drawing.Size(360, 120);
            this.MessageTextBox.TabStop = false;
            // 
            // OKDialogButton
            // 
            this.OKDialogButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OKDialogButton.Location = new System.Drawing.Point(276, 142);
            this.OKDialogButton.Name = "OKDialogButton";
            this.OKDialogButton.Size = new System.Drawing.Size(96, 27);
            this.OKDialogButton.TabIndex = 0;
            this.OKDialogButton.Text = "OK";
            this.OKDialogButton.UseVisualStyleBackColor = true;
            this.OKDialogButton.Click += new System.EventHandler((sender, e) => this.Close());
            // 
            // AlertDialog
            // 
            this.AcceptButton = this.OKDialogButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 181);
            this.Controls.Add(this.OKDialogButton);
            this.Controls.Add(this.MessageTextBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AlertDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Error";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TextBox MessageTextBox;
        private System.Windows.Forms.Button OKDialogButton;
    }
}
