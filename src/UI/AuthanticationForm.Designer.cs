namespace Retailer.UI
{
    partial class AuthanticationForm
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
            this.UserNameLbl = new System.Windows.Forms.Label();
            this.UserNameBox = new System.Windows.Forms.TextBox();
            this.PasswordLbl = new System.Windows.Forms.Label();
            this.PasswordBox = new System.Windows.Forms.TextBox();
            this.StatusLabel = new System.Windows.Forms.Label();
            this.OKDialogButton = new System.Windows.Forms.Button();
            this.CancelDialogButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // UserNameLbl
            // 
            this.UserNameLbl.AutoSize = true;
            this.UserNameLbl.Location = new System.Drawing.Point(12, 15);
            this.UserNameLbl.Name = "UserNameLbl";
            this.UserNameLbl.Text = "UserName";
            // 
            // UserNameBox
            // 
            this.UserNameBox.Location = new System.Drawing.Point(90, 12);
            this.UserNameBox.Name = "UserNameBox";
            this.UserNameBox.Size = new System.Drawing.Size(163, 20);
            this.UserNameBox.TabIndex = 0;
            // 
            // PasswordLbl
            // 
            this.PasswordLbl.AutoSize = true;
            this.PasswordLbl.Location = new System.Drawing.Point(12, 41);
            this.PasswordLbl.Name = "PasswordLbl";
            this.PasswordLbl.Text = "Password";
            // 
            // PasswordBox
            // 
            this.PasswordBox.Location = new System.Drawing.Point(90, 38);
            this.PasswordBox.Name = "PasswordBox";
            this.PasswordBox.Size = new System.Drawing.Size(163, 20);
            this.PasswordBox.TabIndex = 1;
            this.PasswordBox.UseSystemPasswordChar = true;
            // 
            // StatusLabel
            // 
            this.StatusLabel.ForeColor = System.Drawing.Color.IndianRed;
            this.StatusLabel.Location = new System.Drawing.Point(12, 64);
            this.StatusLabel.Name = "StatusLabel";
            this.StatusLabel.Size = new System.Drawing.Size(241, 16);
            // 
            // OKDialogButton
            // 
            this.OKDialogButton.Location = new System.Drawing.Point(72, 86);
            this.OKDialogButton.Name = "OKDialogButton";
            this.OKDialogButton.Size = new System.Drawing.Size(85, 27);
            this.OKDialogButton.TabIndex = 2;
            this.OKDialogButton.Text = "OK";
            this.OKDialogButton.UseVisualStyleBackColor = true;
            this.OKDialogButton.Click += new System.EventHandler(this.OKDialogButton_Click);
            // 
            // CancelDialogButton
            // 
            this.CancelDialogButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelDialogButton.Location = new System.Drawing.Point(168, 86);
            this.CancelDialogButton.Name = "CancelDialogButton";
            this.CancelDialogButton.Size = new System.Drawing.Size(85, 27);
            this.CancelDialogButton.TabIndex = 3;
            this.CancelDialogButton.Text = "Cancel";
            this.CancelDialogButton.UseVisualStyleBackColor = true;
            // 
            // AuthanticationForm
            // 
            this.AcceptButton = this.OKDialogButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CancelDialogButton;
            this.ClientSize = new System.Drawing.Size(265, 125);
            this.Controls.Add(this.CancelDialogButton);
            this.Controls.Add(this.OKDialogButton);
            this.Controls.Add(this.StatusLabel);
            this.Controls.Add(this.PasswordBox);
            this.Controls.Add(this.PasswordLbl);
            this.Controls.Add(this.UserNameBox);
            this.Controls.Add(this.UserNameLbl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AuthanticationForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Authentication";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label UserNameLbl;
        private System.Windows.Forms.TextBox UserNameBox;
        private System.Windows.Forms.Label PasswordLbl;
        private System.Windows.Forms.TextBox PasswordBox;
        private System.Windows.Forms.Label StatusLabel;
        private System.Windows.Forms.Button OKDialogButton;
        private System.Windows.Forms.Button CancelDialogButton;
    }
}
