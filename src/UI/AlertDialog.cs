using System.Windows.Forms;

namespace Retailer.UI
{
    /// <summary>
    /// Shows an error text with OK.
    /// </summary>
    public partial class AlertDialog : Form
    {
        public AlertDialog(string message)
        {
            InitializeComponent();
            MessageTextBox.Text = message;
        }
    }
}
