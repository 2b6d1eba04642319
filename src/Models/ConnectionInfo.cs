using System.Net;
using Retailer.UI;

namespace Retailer.Models
{
    /// <summary>
    /// The state of the network, the Pyramid and the receipt listener, shown in the tray.
    /// </summary>
    public static class ConnectionInfo
    {
        public static bool NetworkConnected { get; set; }
        public static bool PyramidConnected { get; set; }
        public static IPAddress Address { get; set; } = IPAddress.Loopback;
        public static int Port { get; set; }

        /// <summary>
        /// The Virtual Pyramid, while it is open, stands in for the device.
        /// </summary>
        public static bool IsPyramidConnected()
        {
            return PyramidConnected || VirtualPyramidForm.IsOpen;
        }

        public static string GetPyramidConnectionStatus()
        {
            return IsPyramidConnected() ? "Connected" : "Disconnected";
        }

        public static string GetNetworkConnectionStatus()
        {
            return NetworkConnected ? "Connected" : "Disconnected";
        }

        public static void UpdateConnectionInfo()
        {
            if (Program.trayIcon == null)
            {
                return;
            }
            Program.trayIcon.Icon = IsPyramidConnected() && NetworkConnected ? Program.ActiveIcon : Program.GrayIcon;
            Program.trayIcon.Text = string.Format("solreMex - {0}:{1}", Address, Port);
            Program.pyramidMenuItem.Text = "Pyramid: " + GetPyramidConnectionStatus();
            Program.networkMenuItem.Text = "Service Connection: " + GetNetworkConnectionStatus();
        }
    }
}
