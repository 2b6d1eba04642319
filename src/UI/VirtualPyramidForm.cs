using System;
using System.Windows.Forms;

namespace Retailer.UI
{
    /// <summary>
    /// While it is open the Pyramid counts as connected, so that a shopper ID can be typed into
    /// the scan dialog without the device.
    /// </summary>
    public partial class VirtualPyramidForm : Form
    {
        public static bool IsOpen { get; private set; }

        public VirtualPyramidForm()
        {
            InitializeComponent();
        }

        private void VirtualPyramidForm_Load(object sender, EventArgs e)
        {
            IsOpen = true;
        }

        private void VirtualPyramidForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            IsOpen = false;
        }
    }
}
