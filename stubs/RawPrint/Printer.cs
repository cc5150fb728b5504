// Stand-in for the RawPrint NuGet package (not served here): only IPrinter.PrintRawFile, which hands
// the file's bytes unchanged to the print spooler (RAW datatype) through RawPrinterHelper.
using System.ComponentModel;
using PosPrintingHelper;

namespace RawPrint
{
    public interface IPrinter
    {
        void PrintRawFile(string printer, string path, string documentName, bool paused);
    }

    public class Printer : IPrinter
    {
        /// <summary>
        /// Throws Win32Exception when the spooler refuses the printer or the document. documentName
        /// and paused are taken but not used.
        /// </summary>
        public void PrintRawFile(string printer, string path, string documentName, bool paused)
        {
            if (!RawPrinterHelper.SendFileToPrinter(printer, path, 1))
                throw new Win32Exception("Drukarka " + printer + " odrzuciła wydruk " + documentName);
        }
    }
}
