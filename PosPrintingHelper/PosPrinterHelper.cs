using System;
using System.Collections.Generic;
using System.Text;

namespace PosPrintingHelper
{
    /// <summary>
    /// Builds one ESC/POS printout in memory and sends it raw to the printer through the spooler.
    /// One printout at a time: startPrintotsPrepare begins it, finishPrintotsPrepare cuts and sends it.
    /// </summary>
    public static class PosPrinterHelper
    {
        const byte ESC = 0x1B;
        const byte GS = 0x1D;
        const byte LF = 0x0A;
        static List<byte> bufor = new List<byte>();
        static string drukarka = "";
        static Encoding kodowanie = Encoding.GetEncoding(852);

        static void dodaj(params byte[] b)
        {
            bufor.AddRange(b);
        }

        /// <summary>
        /// Starts a new buffer (initialize, code page 852) and tells whether the spooler can open the printer.
        /// </summary>
        public static bool startPrintotsPrepare(string printerName)
        {
            drukarka = printerName;
            bufor = new List<byte>();
            dodaj(ESC, (byte)'@');
            dodaj(ESC, (byte)'t', 18);
            IntPtr h;
            if (!RawPrinterHelper.OpenPrinter(printerName, out h, IntPtr.Zero))
            {
                System.Diagnostics.Trace.WriteLine("Nie można otworzyć drukarki " + printerName, "PosPrinterHelper");
                return false;
            }
            RawPrinterHelper.ClosePrinter(h);
            return true;
        }

        public static void setFontA() { dodaj(ESC, (byte)'M', 0); }
        public static void setFontB() { dodaj(ESC, (byte)'M', 1); }
        public static void alignLeft() { dodaj(ESC, (byte)'a', 0); }
        public static void alignCenter() { dodaj(ESC, (byte)'a', 1); }
        public static void alignRight() { dodaj(ESC, (byte)'a', 2); }
        public static void setEmphasized() { dodaj(ESC, (byte)'E', 1); }
        public static void unSetEmphasized() { dodaj(ESC, (byte)'E', 0); }
        public static void setUnderline() { dodaj(ESC, (byte)'-', 1); }
        public static void unSetUnderline() { dodaj(ESC, (byte)'-', 0); }
        public static void setReverse() { dodaj(GS, (byte)'B', 1); }
        public static void unSetReverse() { dodaj(GS, (byte)'B', 0); }
        public static void unSetDoubleStrike() { dodaj(ESC, (byte)'G', 0); }
        public static void resetSize() { dodaj(GS, (byte)'!', 0); }

        /// <summary>Width factor w and height factor h (1-8): GS ! with w-1 in the high and h-1 in the low nibble.</summary>
        public static void setSize(int w, int h)
        {
            dodaj(GS, (byte)'!', (byte)(((w - 1) << 4) | (h - 1)));
        }

        public static void printLine(string text)
        {
            dodaj(kodowanie.GetBytes(text));
            dodaj(LF);
        }

        /// <summary>GS H 2 prints the code's text below the bars (0: none); GS k type code NUL prints it.</summary>
        public static void printBarCode(int type, string code, bool withText)
        {
            dodaj(GS, (byte)'H', (byte)(withText ? 2 : 0));
            dodaj(GS, (byte)'k', (byte)type);
            dodaj(Encoding.ASCII.GetBytes(code ?? ""));
            dodaj(0);
        }

        /// <summary>
        /// Feeds, cuts (GS V 66 0) and sends the buffer raw to the printer through the spooler;
        /// false when the spooler refused it.
        /// </summary>
        public static bool finishPrintotsPrepare()
        {
            dodaj(LF, LF, LF);
            dodaj(GS, (byte)'V', 66, 0);
            return RawPrinterHelper.SendBytesToPrinter(drukarka, bufor.ToArray());
        }
    }
}
