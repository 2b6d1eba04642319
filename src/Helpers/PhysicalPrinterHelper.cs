/*
 * Writes a file's bytes to a Windows printer as one raw spooler job. The printer handle is opened,
 * then a document and a page are started and the bytes written. Each stage is ended in reverse
 * order only if it began, and the printer handle is then closed.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Retailer.Helpers
{
    /// <summary>
    /// Sends bytes to a printer as they are, through the spooler, so that the printer's own
    /// commands (cutter, cash drawer) reach it.
    /// </summary>
    public class PhysicalPrinterHelper
    {
        /// <summary>
        /// Laid out as the spooler's level 1 document info; a null output file sends the job to the
        /// printer's own port.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public class DOCINFOA
        {
            [MarshalAs(UnmanagedType.LPStr)] public string pDocName;
            [MarshalAs(UnmanagedType.LPStr)] public string pOutputFile;
            [MarshalAs(UnmanagedType.LPStr)] public string pDataType;
        }

        [DllImport("winspool.Drv", EntryPoint = "OpenPrinterA", SetLastError = true, CharSet = CharSet.Ansi)]
        internal static extern bool OpenPrinter([MarshalAs(UnmanagedType.LPStr)] string szPrinter, out IntPtr hPrinter, IntPtr pd);

        /// <summary>
        /// Internal so that the rename helper can close the handles it opens.
        /// </summary>
        [DllImport("winspool.Drv", EntryPoint = "ClosePrinter", SetLastError = true)]
        internal static extern bool ClosePrinter(IntPtr hPrinter);

        [DllImport("winspool.Drv", EntryPoint = "StartDocPrinterA", SetLastError = true, CharSet = CharSet.Ansi)]
        private static extern bool StartDocPrinter(IntPtr hPrinter, int level, [In, MarshalAs(UnmanagedType.LPStruct)] DOCINFOA di);

        [DllImport("winspool.Drv", EntryPoint = "EndDocPrinter", SetLastError = true)]
        private static extern bool EndDocPrinter(IntPtr hPrinter);

        [DllImport("winspool.Drv", EntryPoint = "StartPagePrinter", SetLastError = true)]
        private static extern bool StartPagePrinter(IntPtr hPrinter);

        [DllImport("winspool.Drv", EntryPoint = "EndPagePrinter", SetLastError = true)]
        private static extern bool EndPagePrinter(IntPtr hPrinter);

        [DllImport("winspool.Drv", EntryPoint = "WritePrinter", SetLastError = true)]
        private static extern bool WritePrinter(IntPtr hPrinter, byte[] pBytes, int dwCount, out int dwWritten);

        /// <summary>
        /// Sends the file's bytes raw to the named printer; false when the printer can't be opened
        /// or takes fewer bytes than sent.
        /// </summary>
        public static bool SendFileToPrinter(string printerName, string filePath)
        {
            // Read before the printer is opened, so a missing file throws without leaving a handle
            // open.
            byte[] bytes = File.ReadAllBytes(filePath);
            IntPtr hPrinter;
            if (!OpenPrinter(printerName, out hPrinter, IntPtr.Zero))
            {
                return false;
            }
            int written = 0;
            // The RAW data type keeps the spooler from translating the bytes, so device commands
            // pass through unchanged.
            DOCINFOA di = new DOCINFOA { pDocName = "solreMex Receipt", pDataType = "RAW" };
            if (StartDocPrinter(hPrinter, 1, di))
            {
                if (StartPagePrinter(hPrinter))
                {
                    WritePrinter(hPrinter, bytes, bytes.Length, out written);
                    EndPagePrinter(hPrinter);
                }
                EndDocPrinter(hPrinter);
            }
            ClosePrinter(hPrinter);
            // Written stays 0 if the document or page could not start, so that case returns false;
            // an empty file returns true whenever the printer opens.
            return written == bytes.Length;
        }
    }
}
