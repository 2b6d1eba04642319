using System;
using System.Windows.Forms;

namespace Retailer
{
    /// <summary>
    /// Asks the shopper to scan their ID. The Pyramid types the ID into the text box and ends it
    /// with Enter, which gives OK.
    /// </summary>
    public partial class UserScanDialog : Form
    {
        public string shopperID = "";

        public UserScanDialog(int count, bool isCancelled)
        {
            InitializeComponent();
            if (isCancelled)
            {
                ScanLabel.Text = string.Format("The last ID was not accepted. Please scan again ({0} of 3 tries left).", 3 - count);
            }
        }

        private void OKDialogButton_Click(object sender, EventArgs e)
        {
            shopperID = ShopperIDBox.Text.Trim();
        }
    }
}
