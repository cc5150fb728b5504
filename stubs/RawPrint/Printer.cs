// Stand-in for the RawPrint NuGet package (not served here): only IPrinter.PrintRawFile, which hands
// the file's bytes unchanged to the print spooler (winspool.Drv, RAW datatype), as RawPrinterHelper does.
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;

namespace RawPrint
{
    public interface IPrinter
    {
        void PrintRawFile(string printer, string path, string documentName, bool paused);
    }

    public class Printer : IPrinter
    {
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        class DOC_INFO_1
        {
            public string pDocName;
            public string pOutputFile;
            public string pDataType;
        }
        [DllImport("winspool.Drv", EntryPoint = "OpenPrinterA", CharSet = CharSet.Ansi, SetLastError = true)]
        static extern bool OpenPrinter(string szPrinter, out IntPtr hPrinter, IntPtr pd);
        [DllImport("winspool.Drv", EntryPoint = "ClosePrinter", SetLastError = true)]
        static extern bool ClosePrinter(IntPtr hPrinter);
        [DllImport("winspool.Drv", EntryPoint = "StartDocPrinterA", CharSet = CharSet.Ansi, SetLastError = true)]
        static extern int StartDocPrinter(IntPtr hPrinter, int level, [In] DOC_INFO_1 di);
        [DllImport("winspool.Drv", EntryPoint = "EndDocPrinter", SetLastError = true)]
        static extern bool EndDocPrinter(IntPtr hPrinter);
        [DllImport("winspool.Drv", EntryPoint = "StartPagePrinter", SetLastError = true)]
        static extern bool StartPagePrinter(IntPtr hPrinter);
        [DllImport("winspool.Drv", EntryPoint = "EndPagePrinter", SetLastError = true)]
        static extern bool EndPagePrinter(IntPtr hPrinter);
        [DllImport("winspool.Drv", EntryPoint = "WritePrinter", SetLastError = true)]
        static extern bool WritePrinter(IntPtr hPrinter, byte[] pBytes, int dwCount, out int dwWritten);

        /// <summary>
        /// Throws Win32Exception when the printer can't be opened or the document can't be written.
        /// paused is taken but the job is not held.
        /// </summary>
        public void PrintRawFile(string printer, string path, string documentName, bool paused)
        {
            byte[] bytes = File.ReadAllBytes(path);
            IntPtr h;
            if (!OpenPrinter(printer, out h, IntPtr.Zero))
                throw new Win32Exception(Marshal.GetLastWin32Error());
            try
            {
                DOC_INFO_1 di = new DOC_INFO_1 { pDocName = documentName, pDataType = "RAW" };
                int written;
                if (StartDocPrinter(h, 1, di) == 0 || !StartPagePrinter(h)
                    || !WritePrinter(h, bytes, bytes.Length, out written) || written != bytes.Length)
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                EndPagePrinter(h);
                EndDocPrinter(h);
            }
            finally
            {
                ClosePrinter(h);
            }
        }
    }
}
