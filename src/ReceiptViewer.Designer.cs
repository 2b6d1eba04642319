namespace Retailer
{
    partial class ReceiptViewer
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
            this.JobsListBox = new System.Windows.Forms.ListBox();
            this.ReceiptTextBox = new System.Windows.Forms.TextBox();
            this.ParsedTextBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // JobsListBox
            // 
            this.JobsListBox.Location = new System.Drawing.Point(12, 12);
            this.JobsListBox.Name = "JobsListBox";
            this.JobsListBox.Size = new System.Drawing.Size(180, 420);
            this.JobsListBox.TabIndex = 0;
            this.JobsListBox.SelectedIndexChanged += new System.EventHandler(this.JobsListBox_SelectedIndexChanged);
            // 
            // ReceiptTextBox
            // 
            this.ReceiptTextBox.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 9F);
            this.ReceiptTextBox.Location = new System.Drawing.Point(204, 12);
            this.ReceiptTextBox.Multiline = true;
            this.ReceiptTextBox.Name = "ReceiptTextBox";
            this.ReceiptTextBox.ReadOnly = true;
            this.ReceiptTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.ReceiptTextBox.Size = new System.Drawing.Size(380, 300);
            this.ReceiptTextBox.TabIndex = 1;
            this.ReceiptTextBox.WordWrap = false;
            // 
            // ParsedTextBox
            // 
            this.ParsedTextBox.Location = new System.Drawing.Point(204, 320);
            this.ParsedTextBox.Multiline = true;
            this.ParsedTextBox.Name = "ParsedTextBox";
            this.ParsedTextBox.ReadOnly = true;
            this.ParsedTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.ParsedTextBox.Size = new System.Drawing.Size(380, 112);
            this.ParsedTextBox.TabIndex = 2;
            // 
            // ReceiptViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(596, 444);
            this.Controls.Add(this.ParsedTextBox);
            this.Controls.Add(this.ReceiptTextBox);
            this.Controls.Add(this.JobsListBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "ReceiptViewer";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Receipt Viewer";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ListBox JobsListBox;
        private System.Windows.Forms.TextBox ReceiptTextBox;
        private System.Windows.Forms.TextBox ParsedTextBox;
    }
}
