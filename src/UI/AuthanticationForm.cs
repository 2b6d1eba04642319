using Retailer.Services.HttpService;
using System;
using System.Windows.Forms;

namespace Retailer.UI
{
    /// <summary>
    /// Asks for a retailer's username and password; OK only when the sign-in accepts them.
    /// </summary>
    public partial class AuthanticationForm : Form
    {
        public AuthanticationForm()
        {
            InitializeComponent();
        }

        private void OKDialogButton_Click(object sender, EventArgs e)
        {
            try
            {
                ConnectivityManager.IsRetailerValid(UserNameBox.Text, PasswordBox.Text);
                DialogResult = DialogResult.OK;
            }
            catch (Exception)
            {
                StatusLabel.Text = "Unmatched Username and Password.";
            }
        }
    }
}
