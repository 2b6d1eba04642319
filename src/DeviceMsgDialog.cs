using System;
using System.Windows.Forms;

namespace Retailer
{
    /// <summary>
    /// "Pyramid not connected". With a receipt waiting it offers a paper receipt (Ignore); the
    /// device monitor closes it with Retry once the Pyramid is there.
    /// </summary>
    public partial class DeviceMsgDialog : Form
    {
        public static DeviceMsgDialog msgWindow = null;

        public DeviceMsgDialog(bool receiptWaiting)
        {
            InitializeComponent();
            PaperButton.Visible = receiptWaiting;
        }
    }
}
