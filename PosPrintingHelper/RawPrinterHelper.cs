/*
 * Prints by handing bytes straight to the Windows spooler as RAW data, which reaches the printer
 * unchanged. SendFileToPrinter reads a file and calls the byte-array overload once per copy. That
 * overload copies the bytes into unmanaged memory and calls the pointer overload. The pointer
 * overload opens the printer, starts a document and a page, writes, and then closes them in
 * reverse order. Each copy is therefore a separate spooler job.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace PosPrintingHelper
{
    /// <summary>
    /// Sends raw bytes to a printer through the Windows print spooler (winspool.Drv, ANSI entry
    /// points, datatype RAW).
    /// </summary>
    public class RawPrinterHelper
    {
        /// <summary>
        /// Sequential layout with ANSI strings matches the DOC_INFO_1 structure that
        /// StartDocPrinterA expects. pOutputFile is left null, so output goes to the printer
        /// itself.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public class DOCINFOA
        {
            [MarshalAs(UnmanagedType.LPStr)] public string pDocName;
            [MarshalAs(UnmanagedType.LPStr)] public string pOutputFile;
            [MarshalAs(UnmanagedType.LPStr)] public string pDataType;
        }

        /// <summary>
        /// SetLastError lets Marshal.GetLastWin32Error report why a call returned false.
        /// </summary>
        [DllImport("winspool.Drv", EntryPoint = "OpenPrinterA", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern bool OpenPrinter([MarshalAs(UnmanagedType.LPStr)] string szPrinter, out IntPtr hPrinter, IntPtr pd);

        [DllImport("winspool.Drv", EntryPoint = "ClosePrinter", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern bool ClosePrinter(IntPtr hPrinter);

        [DllImport("winspool.Drv", EntryPoint = "StartDocPrinterA", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern bool StartDocPrinter(IntPtr hPrinter, Int32 level, [In, MarshalAs(UnmanagedType.LPStruct)] DOCINFOA di);

        [DllImport("winspool.Drv", EntryPoint = "EndDocPrinter", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern bool EndDocPrinter(IntPtr hPrinter);

        [DllImport("winspool.Drv", EntryPoint = "StartPagePrinter", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern bool StartPagePrinter(IntPtr hPrinter);

        [DllImport("winspool.Drv", EntryPoint = "EndPagePrinter", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern bool EndPagePrinter(IntPtr hPrinter);

        [DllImport("winspool.Drv", EntryPoint = "WritePrinter", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern bool WritePrinter(IntPtr hPrinter, IntPtr pBytes, Int32 dwCount, out Int32 dwWritten);

        /// <summary>
        /// Sends dwCount bytes as one RAW document; false when the printer can't be opened or a
        /// step fails.
        /// </summary>
        public static bool SendBytesToPrinter(string szPrinterName, IntPtr pBytes, Int32 dwCount)
        {
            IntPtr hPrinter;
            DOCINFOA di = new DOCINFOA();
            bool bSuccess = false;
            di.pDocName = "RAW Document";
            di.pDataType = "RAW";

            // Each closing call is reached only if its opening call succeeded, so nothing is ended
            // or closed that was never started. A failed open returns false with nothing to
            // release.
            if (OpenPrinter(szPrinterName.Normalize(), out hPrinter, IntPtr.Zero))
            {
                // Level 1 tells the spooler that di is a DOC_INFO_1.
                if (StartDocPrinter(hPrinter, 1, di))
                {
                    if (StartPagePrinter(hPrinter))
                    {
                        Int32 dwWritten;
                        // Success needs both a successful call and every byte written: sending 100
                        // bytes with only 80 accepted returns false.
                        bSuccess = WritePrinter(hPrinter, pBytes, dwCount, out dwWritten) && dwWritten == dwCount;
                        EndPagePrinter(hPrinter);
                    }
                    EndDocPrinter(hPrinter);
                }
                ClosePrinter(hPrinter);
            }
            return bSuccess;
        }

        public static bool SendBytesToPrinter(string szPrinterName, byte[] bytes)
        {
            // The unmanaged copy is freed in finally, also when sending throws.
            IntPtr pUnmanagedBytes = Marshal.AllocCoTaskMem(bytes.Length);
            try
            {
                Marshal.Copy(bytes, 0, pUnmanagedBytes, bytes.Length);
                return SendBytesToPrinter(szPrinterName, pUnmanagedBytes, bytes.Length);
            }
            finally
            {
                Marshal.FreeCoTaskMem(pUnmanagedBytes);
            }
        }

        /// <summary>
        /// Sends the file's bytes raw to the printer, once per copy; false as soon as one copy
        /// fails (the printer can't be opened).
        /// </summary>
        public static bool SendFileToPrinter(string szPrinterName, string szFileName, int copies = 1)
        {
            byte[] bytes = File.ReadAllBytes(szFileName);
            bool bSuccess = true;
            // The loop stops at the first failed copy. A copies value of 0 or less sends nothing
            // and returns true.
            for (int i = 0; i < copies && bSuccess; i++)
            {
                bSuccess = SendBytesToPrinter(szPrinterName, bytes);
            }
            return bSuccess;
        }
    }
}
