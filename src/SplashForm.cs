using System;
using System.Windows.Forms;

namespace Retailer
{
    /// <summary>
    /// The logo shown at start, closing itself after about two seconds.
    /// </summary>
    public partial class SplashForm : Form
    {
        public SplashForm()
        {
            InitializeComponent();
        }

        private void CloseTimer_Tick(object sender, EventArgs e)
        {
            CloseTimer.Stop();
            Close();
        }
    }
}
