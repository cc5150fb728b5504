/*
 * Adapts the Printer base class to a POS receipt printer by turning each call into static
 * PosPrinterHelper commands. The printer is picked by name from the order-printer row given to the
 * constructor and prepared in initPrinter, then lines are printed one by one, and finishPrintots
 * ends the job. Each printLine sets font, alignment, style and size, prints, and then puts all of
 * them back to their defaults, so no formatting carries over to the next line.
 */
using System;
using System.Drawing.Printing;

namespace RestTest
{
    class ReceiptPrinter : Printer
    {
        public ReceiptPrinter(dsZamowienia.DrukarkiZamowienRow drRow)
        {
            drukarkaRow = drRow;
        }

        
        /// <summary>
        /// The timeout is not used; the result is whatever the helper returns when preparing the
        /// printer named in the row.
        /// </summary>
        public override bool initPrinter(int timeout = 0)
        {
            return PosPrintingHelper.PosPrinterHelper.startPrintotsPrepare(drukarkaRow.PrinterName);
        }


        /// <summary>
        /// The system number, cashier and checkout passed in are ignored; only the helper's
        /// finishing call runs.
        /// </summary>
        public override void finishPrintots(string systemNumber = "", string cashier = "", string Checkout = "")
        {
            PosPrintingHelper.PosPrinterHelper.finishPrintotsPrepare();
        }

        public override void printLine(string text, PrinterAlign align = PrinterAlign.Left, Fonts font = Fonts.A, PrinterStyle style = PrinterStyle.None, int weight = 1, int height = 1)
        {
            if (font == Fonts.A)
            {
                PosPrintingHelper.PosPrinterHelper.setFontA();  
            }
            else
            {
                PosPrintingHelper.PosPrinterHelper.setFontB();  
            }

            // Alignment values other than Left, Center and Right send no command and keep the left
            // alignment restored after the previous line.
            if (align == PrinterAlign.Left)
            {
                PosPrintingHelper.PosPrinterHelper.alignLeft();  
            }
            else if (align == PrinterAlign.Center)
            {
                PosPrintingHelper.PosPrinterHelper.alignCenter();  
            }
            else if (align == PrinterAlign.Right)
            {
                PosPrintingHelper.PosPrinterHelper.alignRight();  
            }

            if (style == PrinterStyle.Bold)
            {
                PosPrintingHelper.PosPrinterHelper.setEmphasized();    
            }
            else if (style == PrinterStyle.Reverse)
            {
                PosPrintingHelper.PosPrinterHelper.setReverse();
            }
            else if (style == PrinterStyle.UnderLine)
            {
                PosPrintingHelper.PosPrinterHelper.setUnderline();
            }

            // Size is reset first, and setSize is sent only when weight or height is above 1; for
            // example 2 and 1 makes the text wider, while 1 and 1 leaves it at normal size.
            PosPrintingHelper.PosPrinterHelper.resetSize();


            if (weight > 1 || height > 1)
            {
                PosPrintingHelper.PosPrinterHelper.setSize(weight, height);
            }

            PosPrintingHelper.PosPrinterHelper.printLine(text);

            PosPrintingHelper.PosPrinterHelper.resetSize();
            PosPrintingHelper.PosPrinterHelper.unSetUnderline();
            PosPrintingHelper.PosPrinterHelper.unSetReverse();
            PosPrintingHelper.PosPrinterHelper.unSetDoubleStrike();
            PosPrintingHelper.PosPrinterHelper.unSetEmphasized();
            PosPrintingHelper.PosPrinterHelper.alignLeft();  
            PosPrintingHelper.PosPrinterHelper.setFontA();  
        }

        public override void printEmptyLine()
        {
            printLine(" ");
        }

        public override void printBarCode(string code, bool withText)
        {
            PosPrintingHelper.PosPrinterHelper.printBarCode(2, code, withText);  
        }

        public override void printFooter(string text)
        {
            printLine(text, PrinterAlign.Center, Fonts.B, PrinterStyle.None, 1, 1);
        }   

    }
}
