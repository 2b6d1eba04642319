namespace Retailer
{
    partial class SettingsForm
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsForm));
            this.UserNameLbl = new System.Windows.Forms.Label();
            this.UserNameBox = new System.Windows.Forms.TextBox();
            this.PasswordLbl = new System.Windows.Forms.Label();
            this.PasswordBox = new System.Windows.Forms.TextBox();
            this.ConnectionLbl = new System.Windows.Forms.Label();
            this.PrintPromptCheck = new System.Windows.Forms.CheckBox();
            this.ReceiptPrinterLbl = new System.Windows.Forms.Label();
            this.PrintersListBox = new System.Windows.Forms.ComboBox();
            this.SaveButton = new System.Windows.Forms.Button();
            this.PathLab1 = new System.Windows.Forms.Label();
            this.PathTextBox1 = new System.Windows.Forms.TextBox();
            this.VersionLabel1 = new System.Windows.Forms.Label();
            this.EnvLabel = new System.Windows.Forms.Label();
            this.FutureNetCheckBox = new System.Windows.Forms.CheckBox();
            this.ChooseIPLabel = new System.Windows.Forms.Label();
            this.ChooseIPCheckBox = new System.Windows.Forms.CheckBox();
            this.ChooseIPTextBox = new System.Windows.Forms.TextBox();
            this.ChooseIPLabel2 = new System.Windows.Forms.Label();
            this.ChooseIPTextBox2 = new System.Windows.Forms.TextBox();
            this.MuteLabel = new System.Windows.Forms.Label();
            this.AutoMuteCheckBox = new System.Windows.Forms.CheckBox();
            this.BuildLabel = new System.Windows.Forms.Label();
            this.SwiftPOSTextBox = new System.Windows.Forms.TextBox();
            this.SwiftPOSCheckBox = new System.Windows.Forms.CheckBox();
            this.AutoSaveTimer = new System.Windows.Forms.Timer(this.components);
            this.PrinterNameTextBox = new System.Windows.Forms.TextBox();
            this.PrinterNameCheckBox = new System.Windows.Forms.CheckBox();
            this.LearningModeCheckBox = new System.Windows.Forms.CheckBox();
            this.logoPicture = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.logoPicture)).BeginInit();
            this.SuspendLayout();
            // 
            // UserNameLbl
            // 
            this.UserNameLbl.AutoSize = true;
            this.UserNameLbl.Location = new System.Drawing.Point(33, 105);
            this.UserNameLbl.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.UserNameLbl.Name = "UserNameLbl";
            this.UserNameLbl.Size = new System.Drawing.Size(57, 13);
            this.UserNameLbl.TabIndex = 0;
            this.UserNameLbl.Text = "UserName";
            // 
            // UserNameBox
            // 
            this.UserNameBox.Location = new System.Drawing.Point(114, 104);
            this.UserNameBox.Margin = new System.Windows.Forms.Padding(2, 1, 2, 1);
            this.UserNameBox.Name = "UserNameBox";
            this.UserNameBox.Size = new System.Drawing.Size(163, 20);
            this.UserNameBox.TabIndex = 1;
            this.UserNameBox.TextChanged += new System.EventHandler(this.UserNameBox_TextChanged);
            // 
            // PasswordLbl
            // 
            this.PasswordLbl.AutoSize = true;
            this.PasswordLbl.Location = new System.Drawing.Point(33, 130);
            this.PasswordLbl.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.PasswordLbl.Name = "PasswordLbl";
            this.PasswordLbl.Size = new System.Drawing.Size(53, 13);
            this.PasswordLbl.TabIndex = 0;
            this.PasswordLbl.Text = "Password";
            // 
            // PasswordBox
            // 
            this.PasswordBox.Location = new System.Drawing.Point(114, 129);
            this.PasswordBox.Margin = new System.Windows.Forms.Padding(2, 1, 2, 1);
            this.PasswordBox.Name = "PasswordBox";
            this.PasswordBox.Size = new System.Drawing.Size(163, 20);
            this.PasswordBox.TabIndex = 1;
            this.PasswordBox.UseSystemPasswordChar = true;
            this.PasswordBox.UseWaitCursor = true;
            this.PasswordBox.TextChanged += new System.EventHandler(this.PasswordBox_TextChanged);
            // 
            // ConnectionLbl
            // 
            this.ConnectionLbl.AutoSize = true;
            this.ConnectionLbl.ForeColor = System.Drawing.Color.IndianRed;
            this.ConnectionLbl.Location = new System.Drawing.Point(33, 83);
            this.ConnectionLbl.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.ConnectionLbl.Name = "ConnectionLbl";
            this.ConnectionLbl.Size = new System.Drawing.Size(111, 13);
            this.ConnectionLbl.TabIndex = 0;
            this.ConnectionLbl.Text = "Connection undefined";
            // 
            // PrintPromptCheck
            // 
            this.PrintPromptCheck.AutoSize = true;
            this.PrintPromptCheck.Location = new System.Drawing.Point(35, 154);
            this.PrintPromptCheck.Margin = new System.Windows.Forms.Padding(2, 1, 2, 1);
            this.PrintPromptCheck.Name = "PrintPromptCheck";
            this.PrintPromptCheck.Size = new System.Drawing.Size(156, 17);
            this.PrintPromptCheck.TabIndex = 2;
            this.PrintPromptCheck.Text = "Use windows receipt printer";
            this.PrintPromptCheck.UseVisualStyleBackColor = true;
            this.PrintPromptCheck.CheckedChanged += new System.EventHandler(this.PrintPromptCheck_CheckedChanged);
            // 
            // ReceiptPrinterLbl
            // 
            this.ReceiptPrinterLbl.AutoSize = true;
            this.ReceiptPrinterLbl.Location = new System.Drawing.Point(33, 181);
            this.ReceiptPrinterLbl.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.ReceiptPrinterLbl.Name = "ReceiptPrinterLbl";
            this.ReceiptPrinterLbl.Size = new System.Drawing.Size(77, 13);
            this.ReceiptPrinterLbl.TabIndex = 3;
            this.ReceiptPrinterLbl.Text = "Receipt Printer";
            // 
            // PrintersListBox
            // 
            this.PrintersListBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.PrintersListBox.FormattingEnabled = true;
            this.PrintersListBox.Location = new System.Drawing.Point(114, 179);
            this.PrintersListBox.Margin = new System.Windows.Forms.Padding(2, 1, 2, 1);
            this.PrintersListBox.Name = "PrintersListBox";
            this.PrintersListBox.Size = new System.Drawing.Size(163, 21);
            this.PrintersListBox.TabIndex = 4;
            this.PrintersListBox.SelectedIndexChanged += new System.EventHandler(this.PrintersListBox_SelectedIndexChanged);
            // 
            // SaveButton
            // 
            this.SaveButton.Location = new System.Drawing.Point(114, 376);
            this.SaveButton.Margin = new System.Windows.Forms.Padding(2, 1, 2, 1);
            this.SaveButton.Name = "SaveButton";
            this.SaveButton.Size = new System.Drawing.Size(85, 27);
            this.SaveButton.TabIndex = 5;
            this.SaveButton.Text = "Save";
            this.SaveButton.UseVisualStyleBackColor = true;
            this.SaveButton.Click += new System.EventHandler(this.SaveButton_Click);
            // 
            // PathLab1
            // 
            this.PathLab1.AutoSize = true;
            this.PathLab1.Location = new System.Drawing.Point(52, 207);
            this.PathLab1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.PathLab1.Name = "PathLab1";
            this.PathLab1.Size = new System.Drawing.Size(107, 13);
            this.PathLab1.TabIndex = 7;
            this.PathLab1.Text = "FutureNet install path";
            this.PathLab1.Click += new System.EventHandler(this.PathLab1_Click);
            // 
            // PathTextBox1
            // 
            this.PathTextBox1.Enabled = false;
            this.PathTextBox1.HideSelection = false;
            this.PathTextBox1.Location = new System.Drawing.Point(35, 228);
            this.PathTextBox1.Margin = new System.Windows.Forms.Padding(2, 1, 2, 1);
            this.PathTextBox1.Name = "PathTextBox1";
            this.PathTextBox1.Size = new System.Drawing.Size(242, 20);
            this.PathTextBox1.TabIndex = 8;
            this.PathTextBox1.UseWaitCursor = true;
            this.PathTextBox1.TextChanged += new System.EventHandler(this.PathTextBox1_TextChanged);
            // 
            // VersionLabel1
            // 
            this.VersionLabel1.AutoSize = true;
            this.VersionLabel1.Location = new System.Drawing.Point(8, 8);
            this.VersionLabel1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.VersionLabel1.Name = "VersionLabel1";
            this.VersionLabel1.Size = new System.Drawing.Size(21, 13);
            this.VersionLabel1.TabIndex = 11;
            this.VersionLabel1.Text = "R0";
            // 
            // EnvLabel
            // 
            this.EnvLabel.AutoSize = true;
            this.EnvLabel.Location = new System.Drawing.Point(232, 83);
            this.EnvLabel.Name = "EnvLabel";
            this.EnvLabel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.EnvLabel.Size = new System.Drawing.Size(45, 13);
            this.EnvLabel.TabIndex = 12;
            this.EnvLabel.Text = "DEBUG";
            this.EnvLabel.Click += new System.EventHandler(this.EnvLabel_Click);
            // 
            // FutureNetCheckBox
            // 
            this.FutureNetCheckBox.AutoSize = true;
            this.FutureNetCheckBox.Location = new System.Drawing.Point(35, 207);
            this.FutureNetCheckBox.Name = "FutureNetCheckBox";
            this.FutureNetCheckBox.Size = new System.Drawing.Size(15, 14);
            this.FutureNetCheckBox.TabIndex = 13;
            this.FutureNetCheckBox.UseVisualStyleBackColor = true;
            this.FutureNetCheckBox.CheckedChanged += new System.EventHandler(this.FutureNetCheckBox_CheckedChanged);
            // 
            // ChooseIPLabel
            // 
            this.ChooseIPLabel.AutoSize = true;
            this.ChooseIPLabel.Location = new System.Drawing.Point(53, 257);
            this.ChooseIPLabel.Name = "ChooseIPLabel";
            this.ChooseIPLabel.Size = new System.Drawing.Size(132, 13);
            this.ChooseIPLabel.TabIndex = 14;
            this.ChooseIPLabel.Text = "Change printer IP and Port";
            // 
            // ChooseIPCheckBox
            // 
            this.ChooseIPCheckBox.AutoSize = true;
            this.ChooseIPCheckBox.Location = new System.Drawing.Point(35, 257);
            this.ChooseIPCheckBox.Name = "ChooseIPCheckBox";
            this.ChooseIPCheckBox.Size = new System.Drawing.Size(15, 14);
            this.ChooseIPCheckBox.TabIndex = 15;
            this.ChooseIPCheckBox.UseVisualStyleBackColor = true;
            this.ChooseIPCheckBox.CheckedChanged += new System.EventHandler(this.ChooseIPCheckBox_CheckedChanged);
            // 
            // ChooseIPTextBox
            // 
            this.ChooseIPTextBox.Location = new System.Drawing.Point(35, 274);
            this.ChooseIPTextBox.Name = "ChooseIPTextBox";
            this.ChooseIPTextBox.Size = new System.Drawing.Size(155, 20);
            this.ChooseIPTextBox.TabIndex = 16;
            this.ChooseIPTextBox.TextChanged += new System.EventHandler(this.ChooseIPTextBox_TextChanged);
            // 
            // ChooseIPLabel2
            // 
            this.ChooseIPLabel2.AutoSize = true;
            this.ChooseIPLabel2.Location = new System.Drawing.Point(197, 277);
            this.ChooseIPLabel2.Name = "ChooseIPLabel2";
            this.ChooseIPLabel2.Size = new System.Drawing.Size(26, 13);
            this.ChooseIPLabel2.TabIndex = 17;
            this.ChooseIPLabel2.Text = "Port";
            // 
            // ChooseIPTextBox2
            // 
            this.ChooseIPTextBox2.Location = new System.Drawing.Point(232, 274);
            this.ChooseIPTextBox2.Name = "ChooseIPTextBox2";
            this.ChooseIPTextBox2.Size = new System.Drawing.Size(45, 20);
            this.ChooseIPTextBox2.TabIndex = 18;
            this.ChooseIPTextBox2.TextChanged += new System.EventHandler(this.ChooseIPTextBox2_TextChanged);
            // 
            // MuteLabel
            // 
            this.MuteLabel.AutoSize = true;
            this.MuteLabel.Location = new System.Drawing.Point(52, 327);
            this.MuteLabel.Name = "MuteLabel";
            this.MuteLabel.Size = new System.Drawing.Size(163, 13);
            this.MuteLabel.TabIndex = 19;
            this.MuteLabel.Text = "Auto mute solremex for no actions";
            // 
            // AutoMuteCheckBox
            // 
            this.AutoMuteCheckBox.AutoSize = true;
            this.AutoMuteCheckBox.Location = new System.Drawing.Point(35, 327);
            this.AutoMuteCheckBox.Name = "AutoMuteCheckBox";
            this.AutoMuteCheckBox.Size = new System.Drawing.Size(15, 14);
            this.AutoMuteCheckBox.TabIndex = 20;
            this.AutoMuteCheckBox.UseVisualStyleBackColor = true;
            this.AutoMuteCheckBox.CheckedChanged += new System.EventHandler(this.AutoMuteCheckBox_CheckedChanged);
            // 
            // BuildLabel
            // 
            this.BuildLabel.AutoSize = true;
            this.BuildLabel.Location = new System.Drawing.Point(8, 417);
            this.BuildLabel.Name = "BuildLabel";
            this.BuildLabel.Size = new System.Drawing.Size(47, 13);
            this.BuildLabel.TabIndex = 21;
            this.BuildLabel.Text = "B0.0.0.0";
            // 
            // SwiftPOSTextBox
            // 
            this.SwiftPOSTextBox.Location = new System.Drawing.Point(199, 301);
            this.SwiftPOSTextBox.Name = "SwiftPOSTextBox";
            this.SwiftPOSTextBox.Size = new System.Drawing.Size(78, 20);
            this.SwiftPOSTextBox.TabIndex = 22;
            this.SwiftPOSTextBox.TextChanged += new System.EventHandler(this.SwiftPOSTextBox_TextChanged);
            // 
            // SwiftPOSCheckBox
            // 
            this.SwiftPOSCheckBox.AutoSize = true;
            this.SwiftPOSCheckBox.Location = new System.Drawing.Point(35, 303);
            this.SwiftPOSCheckBox.Name = "SwiftPOSCheckBox";
            this.SwiftPOSCheckBox.Size = new System.Drawing.Size(134, 17);
            this.SwiftPOSCheckBox.TabIndex = 23;
            this.SwiftPOSCheckBox.Text = "SwiftPOS partner code";
            this.SwiftPOSCheckBox.UseVisualStyleBackColor = true;
            this.SwiftPOSCheckBox.CheckedChanged += new System.EventHandler(this.SwiftPOSCheckBox_CheckedChanged);
            // 
            // AutoSaveTimer
            // 
            this.AutoSaveTimer.Interval = 1000;
            this.AutoSaveTimer.Tick += new System.EventHandler(this.AutoSaveTimer_Tick);
            // 
            // PrinterNameTextBox
            // 
            this.PrinterNameTextBox.Enabled = false;
            this.PrinterNameTextBox.Location = new System.Drawing.Point(177, 343);
            this.PrinterNameTextBox.Name = "PrinterNameTextBox";
            this.PrinterNameTextBox.Size = new System.Drawing.Size(100, 20);
            this.PrinterNameTextBox.TabIndex = 24;
            // 
            // PrinterNameCheckBox
            // 
            this.PrinterNameCheckBox.AutoSize = true;
            this.PrinterNameCheckBox.Location = new System.Drawing.Point(35, 348);
            this.PrinterNameCheckBox.Name = "PrinterNameCheckBox";
            this.PrinterNameCheckBox.Size = new System.Drawing.Size(135, 17);
            this.PrinterNameCheckBox.TabIndex = 26;
            this.PrinterNameCheckBox.Text = "Customize printer name";
            this.PrinterNameCheckBox.UseVisualStyleBackColor = true;
            this.PrinterNameCheckBox.CheckedChanged += new System.EventHandler(this.PrinterNameCheckBox_CheckedChanged);
            // 
            // LearningModeCheckBox
            // 
            this.LearningModeCheckBox.AutoSize = true;
            this.LearningModeCheckBox.Location = new System.Drawing.Point(183, 256);
            this.LearningModeCheckBox.Name = "LearningModeCheckBox";
            this.LearningModeCheckBox.Size = new System.Drawing.Size(97, 17);
            this.LearningModeCheckBox.TabIndex = 27;
            this.LearningModeCheckBox.Text = "Learning Mode";
            this.LearningModeCheckBox.UseVisualStyleBackColor = true;
            this.LearningModeCheckBox.CheckedChanged += new System.EventHandler(this.LearningModeCheckBox_CheckedChanged);
            // 
            // logoPicture
            // 
            this.logoPicture.BackColor = System.Drawing.Color.Gainsboro;
            this.logoPicture.Image = global::Retailer.Properties.Resources.main_black_logo_registered_v2_2_with_Pyramid_2x_1;
            this.logoPicture.Location = new System.Drawing.Point(46, 8);
            this.logoPicture.Margin = new System.Windows.Forms.Padding(2, 1, 2, 1);
            this.logoPicture.Name = "logoPicture";
            this.logoPicture.Size = new System.Drawing.Size(234, 67);
            this.logoPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.logoPicture.TabIndex = 6;
            this.logoPicture.TabStop = false;
            // 
            // SettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Gainsboro;
            this.ClientSize = new System.Drawing.Size(319, 433);
            this.Controls.Add(this.LearningModeCheckBox);
            this.Controls.Add(this.PrinterNameCheckBox);
            this.Controls.Add(this.PrinterNameTextBox);
            this.Controls.Add(this.SwiftPOSCheckBox);
            this.Controls.Add(this.SwiftPOSTextBox);
            this.Controls.Add(this.BuildLabel);
            this.Controls.Add(this.AutoMuteCheckBox);
            this.Controls.Add(this.MuteLabel);
            this.Controls.Add(this.ChooseIPTextBox2);
            this.Controls.Add(this.ChooseIPLabel2);
            this.Controls.Add(this.ChooseIPTextBox);
            this.Controls.Add(this.ChooseIPCheckBox);
            this.Controls.Add(this.ChooseIPLabel);
            this.Controls.Add(this.FutureNetCheckBox);
            this.Controls.Add(this.EnvLabel);
            this.Controls.Add(this.VersionLabel1);
            this.Controls.Add(this.PathTextBox1);
            this.Controls.Add(this.PathLab1);
            this.Controls.Add(this.logoPicture);
            this.Controls.Add(this.SaveButton);
            this.Controls.Add(this.PrintersListBox);
            this.Controls.Add(this.ReceiptPrinterLbl);
            this.Controls.Add(this.PrintPromptCheck);
            this.Controls.Add(this.UserNameBox);
            this.Controls.Add(this.UserNameLbl);
            this.Controls.Add(this.PasswordBox);
            this.Controls.Add(this.PasswordLbl);
            this.Controls.Add(this.ConnectionLbl);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2, 1, 2, 1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Settings (Beta)";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.SettingsForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.logoPicture)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label UserNameLbl;
        private System.Windows.Forms.TextBox UserNameBox;
        private System.Windows.Forms.Label PasswordLbl;
        private System.Windows.Forms.TextBox PasswordBox;
        private System.Windows.Forms.Label ConnectionLbl;
        private System.Windows.Forms.CheckBox PrintPromptCheck;
        private System.Windows.Forms.Label ReceiptPrinterLbl;
        private System.Windows.Forms.ComboBox PrintersListBox;
        private System.Windows.Forms.Button SaveButton;
        private System.Windows.Forms.PictureBox logoPicture;
        private System.Windows.Forms.Label PathLab1;
        private System.Windows.Forms.TextBox PathTextBox1;
        private System.Windows.Forms.Label VersionLabel1;
        private System.Windows.Forms.Label EnvLabel;
        private System.Windows.Forms.CheckBox FutureNetCheckBox;
        private System.Windows.Forms.Label ChooseIPLabel;
        private System.Windows.Forms.CheckBox ChooseIPCheckBox;
        private System.Windows.Forms.TextBox ChooseIPTextBox;
        private System.Windows.Forms.Label ChooseIPLabel2;
        private System.Windows.Forms.TextBox ChooseIPTextBox2;
        private System.Windows.Forms.Label MuteLabel;
        private System.Windows.Forms.CheckBox AutoMuteCheckBox;
        private System.Windows.Forms.Label BuildLabel;
        private System.Windows.Forms.TextBox SwiftPOSTextBox;
        private System.Windows.Forms.CheckBox SwiftPOSCheckBox;
        private System.Windows.Forms.Timer AutoSaveTimer;
        private System.Windows.Forms.TextBox PrinterNameTextBox;
        private System.Windows.Forms.CheckBox PrinterNameCheckBox;
        private System.Windows.Forms.CheckBox LearningModeCheckBox;
    }
}
