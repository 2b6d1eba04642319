using System.Net.Sockets;

namespace Retailer.Helpers
{
    public static class SocketExtensions
    {
        /// <summary>
        /// True until the peer closes: a closed socket polls readable with nothing to read.
        /// </summary>
        public static bool IsConnected(this Socket socket)
        {
            try
            {
                return !(socket.Poll(1000, SelectMode.SelectRead) && socket.Available == 0);
            }
            catch (SocketException)
            {
                return false;
            }
        }
    }
}
