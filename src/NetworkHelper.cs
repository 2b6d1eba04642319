/*
 * Asks Windows, through the WinINet InternetGetConnectedState call, whether any connection exists,
 * and ignores the connection-type flags it also returns.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Retailer
{
    public class NetworkHelper
    {
        [DllImport("wininet.dll")]
        private static extern bool InternetGetConnectedState(out int connectionDescription, int reservedValue);

        public static bool IsConnected()
        {
            return InternetGetConnectedState(out _, 0);
        }
    }
}
