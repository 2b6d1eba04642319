/*
 * Renames a Windows printer by reading its full level 2 settings, changing only the name and
 * writing them back. The printer is opened with full access, and its settings are fetched into an
 * unmanaged buffer sized by a first query. The handle and buffer are released in a finally block
 * whether the rename succeeds or not.
 */
using System;
using System.Runtime.InteropServices;

namespace Retailer.Helpers
{
    public class RenamePrinterHelper
    {
        private const int PRINTER_ALL_ACCESS = 0x000F000C;

        [StructLayout(LayoutKind.Sequential)]
        private struct PRINTER_DEFAULTS
        {
            public IntPtr pDatatype;
            public IntPtr pDevMode;
            public int DesiredAccess;
        }

        /// <summary>
        /// Fields follow the spooler's level 2 printer info order; the strings marshal as pointers
        /// to ANSI text.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct PRINTER_INFO_2
        {
            public string pServerName;
            public string pPrinterName;
            public string pShareName;
            public string pPortName;
            public string pDriverName;
            public string pComment;
            public string pLocation;
            public IntPtr pDevMode;
            public string pSepFile;
            public string pPrintProcessor;
            public string pDatatype;
            public string pParameters;
            public IntPtr pSecurityDescriptor;
            public uint Attributes;
            public uint Priority;
            public uint DefaultPriority;
            public uint StartTime;
            public uint UntilTime;
            public uint Status;
            public uint cJobs;
            public uint AveragePPM;
        }

        [DllImport("winspool.Drv", EntryPoint = "OpenPrinterA", SetLastError = true, CharSet = CharSet.Ansi)]
        private static extern bool OpenPrinter(string pPrinterName, out IntPtr phPrinter, ref PRINTER_DEFAULTS pDefault);

        [DllImport("winspool.Drv", EntryPoint = "GetPrinterA", SetLastError = true, CharSet = CharSet.Ansi)]
        private static extern bool GetPrinter(IntPtr hPrinter, int dwLevel, IntPtr pPrinter, int cbBuf, out int pcbNeeded);

        [DllImport("winspool.Drv", EntryPoint = "SetPrinterA", SetLastError = true, CharSet = CharSet.Ansi)]
        private static extern bool SetPrinter(IntPtr hPrinter, int level, IntPtr pPrinter, int command);

        /// <summary>
        /// Gives the printer a new name; false when it can't be opened or renamed.
        /// </summary>
        public static bool RenamePrinter(string oldName, string newName)
        {
            // The rename through SetPrinter needs full access on the handle; the other defaults
            // stay null.
            PRINTER_DEFAULTS defaults = new PRINTER_DEFAULTS { DesiredAccess = PRINTER_ALL_ACCESS };
            IntPtr hPrinter;
            if (!OpenPrinter(oldName, out hPrinter, ref defaults))
            {
                return false;
            }
            IntPtr buffer = IntPtr.Zero;
            try
            {
                int needed;
                // With no buffer this call only reports the size needed, which covers the
                // structure and the strings it points to.
                GetPrinter(hPrinter, 2, IntPtr.Zero, 0, out needed);
                buffer = Marshal.AllocHGlobal(needed);
                if (!GetPrinter(hPrinter, 2, buffer, needed, out needed))
                {
                    return false;
                }
                // Copies the structure into managed memory; every other setting goes back
                // unchanged.
                PRINTER_INFO_2 info = (PRINTER_INFO_2)Marshal.PtrToStructure(buffer, typeof(PRINTER_INFO_2));
                info.pPrinterName = newName;
                // Writes the structure back, with the name pointing at a new ANSI copy of newName;
                // false keeps the old string pointers from being freed, as they point into this
                // same buffer.
                Marshal.StructureToPtr(info, buffer, false);
                return SetPrinter(hPrinter, 2, buffer, 0);
            }
            finally
            {
                PhysicalPrinterHelper.ClosePrinter(hPrinter);
                if (buffer != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(buffer);
                }
            }
        }
    }
}
