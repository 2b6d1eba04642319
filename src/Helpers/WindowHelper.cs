/*
 * Brings a window to the front by restoring it first, so a minimized window comes back at its
 * normal size before it is made the foreground window.
 */
using System;
using System.Runtime.InteropServices;

namespace Retailer.Helpers
{
    public class WindowHelper
    {
        private const int SW_RESTORE = 9;

        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern void SwitchToThisWindow(IntPtr hWnd, bool fAltTab);

        [DllImport("user32.dll")]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        /// <summary>
        /// Restores the window and brings it to the front.
        /// </summary>
        public static void ActivateEx(IntPtr hWnd)
        {
            ShowWindow(hWnd, SW_RESTORE);
            SetForegroundWindow(hWnd);
        }
    }
}
