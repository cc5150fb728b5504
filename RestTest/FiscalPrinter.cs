/*
 * Drives a fiscal printer device through OICFiscalPrinterLib for fiscal receipts, invoices,
 * non-fiscal printouts and the daily report. initPrinter connects through startFiscal, which
 * reuses or re-creates the device object and stops retrying for a minute after a failed
 * connection. Invoices run as startInvoice, then one printInvoicLine per item, then finishInvoice
 * (or CancelInvoice), sharing CloseParameters. Receipts run as startFiscalReceipt, then
 * printFiscalLine calls adding to ficscalSum, then finishFiscal. Non-fiscal lines collect in
 * FlagsAndLines until finishPrintots sends them with FooterLines in one call.
 */
using iPosLib;
using RestTest.Properties;
using PosPrintingHelper;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Schema;

namespace RestTest
{
    class FiscalPrinter : Printer
    {
        /// <summary>
        /// Holds pairs of a flag followed by its text, appended by DodajDoNFIsk. initPrinter
        /// creates it and finishPrintots sets it to null, so lines can only be added between those
        /// two calls.
        /// </summary>
        OICFiscalPrinterLib.OICFPVariantList FlagsAndLines;
        OICFiscalPrinterLib.OICFPVariantList FooterLines;
        /// <summary>
        /// Created by startInvoice, its Total grows with each printed invoice item, and
        /// finishInvoice closes the invoice with it.
        /// </summary>
        OICFiscalPrinterLib.OICFPInvoiceCloseParameters CloseParameters;
        OICFiscalPrinterLib.OICFPInvoiceOpenParameters OpenParameters = null;
        OICFiscalPrinterLib.OICFiscalPrinter FP;
        /// <summary>
        /// Running value of the open receipt: printFiscalLine adds to it, and finishFiscal checks
        /// it against the document total.
        /// </summary>
        Decimal ficscalSum;
        /// <summary>
        /// Device timeout saved before initPrinter or the test == 1 invoice raises it, so a later
        /// initPrinter() without a timeout can restore it; 0 means nothing is saved.
        /// </summary>
        int Timeout = 0;
        /// <summary>
        /// Selects the startInvoice branch; it is set to 2 here, which takes the branch built from
        /// the InvoiceInfo data.
        /// </summary>
        int test = 2;
        /// <summary>
        /// Time of the last connection attempt that used up all its retries; MinValue means no
        /// failure has been recorded.
        /// </summary>
        DateTime LastFailedConnection = DateTime.MinValue;
        bool lastStatus = false;
        public FiscalPrinter()
        {

        }
        public FiscalPrinter(dsZamowienia.DrukarkiZamowienRow drRow)
            : base(drRow)
        {

        }
        /// <summary>
        /// Each call adds two entries, flag first, so the list keeps its flag/text pairing;
        /// FlagsAndLines must exist, i.e. initPrinter must have succeeded since the last
        /// finishPrintots.
        /// </summary>
        public void DodajDoNFIsk(string Text, int flags)
        {
            FlagsAndLines.Add(flags);
            FlagsAndLines.Add(Text);
        }
        /// <summary>
        /// The daily report is sent only after initPrinter succeeds, and the result is the
        /// device's answer to it.
        /// </summary>
        public override bool PrintFiscalDayReport()
        {
            if (!initPrinter())
            {
                return false;
            }
            FP.DailyReportEx();
            return sprawdzFiskalBlad();
        }
        public override bool initPrinter(int timeout = 0)
        {
            var starto = startFiscal();
            if (starto)
                FlagsAndLines = FP.CreateVariantList();
            ficscalSum = 0;
            // Example: with the device at 3000 ms, initPrinter(5000) stores 3000 in Timeout and
            // sets 5000; a later initPrinter() puts 3000 back.
            if (timeout > 0)
            {
                Timeout = FP.Timeout;
                FP.Timeout = timeout;
            }
            else
            {
                if (Timeout != 0)
                {
                    FP.Timeout = Timeout;
                }
            }
            return starto;
        }
        public override bool startInvoice(InvoiceInfo inv)
        {
           


            if (test == 1)
            {
                OpenParameters = FP.CreateInvoiceOpenParameters();
                // With test equal to 1, a complete invoice is opened with fixed buyer and seller
                // data, given one fixed item, and closed in this method.
                OpenParameters.PrintFlags |= 2 | 4 | 32 | 512 | 2048 | 8192 | 16384 | 32768 | 65536 | 131072;


                OpenParameters.InvoiceNumber = "FV 1234/12/2009";
                OpenParameters.BuyerTaxPayerID = "123-456-78-90";
                OpenParameters.BuyerName = "PRZYKŁAD-POL S.J.";
                OpenParameters.BuyerData.Add("PRZYKŁAD - POL S.J.");
                OpenParameters.BuyerData.Add("Jan Przykładowy, Adam Testowy");
                OpenParameters.BuyerData.Add("Przykładowa 2");
                OpenParameters.BuyerData.Add("12-345 Przykładowo");
                OpenParameters.BuyerTaxPayerIDType = OICFiscalPrinterLib.OICFPBuyerTaxPayerIDType.OICFP_BPTIT_TAXID;
                OpenParameters.PrintFlags |= 65536;

                OpenParameters.SellerName = "NOVITUS SA";

                OpenParameters.SaleDate = DateTime.Now;

                OpenParameters.PaymentTimeLimit = "14 dni od daty zakupu";

                OpenParameters.SummaryFlags = 0;

                OpenParameters.PaidText = "Konto: 12 3456 7890 1112 1314 1516 1718";

                OpenParameters.SystemNumber = "123";

                bool ret = FP.InvoiceOpen(OpenParameters);
                sprawdzFiskalBlad();
                CloseParameters = FP.CreateInvoiceCloseParameters();

                OICFiscalPrinterLib.OICFPInvoiceItem InvoiceItem = FP.CreateInvoiceItem();
                InvoiceItem.Name = "Nazwa towaru";
                InvoiceItem.Description = "Opis towaru nr ";
                InvoiceItem.Quantity = 2.3;
                InvoiceItem.QuantityUnit = "szt";
                InvoiceItem.TaxRate = "A";
                InvoiceItem.Value = 10;
                bool ret2 = FP.InvoicePrintItem(InvoiceItem);
                CloseParameters.Total += InvoiceItem.Value;


                CloseParameters.Cashier = "Kasjer 1";
                CloseParameters.Cash = 0;
                CloseParameters.FooterLines.Add("Do czasu zapłaty faktury");
                CloseParameters.FooterLines.Add("  towar jest własnością");
                CloseParameters.FooterLines.Add("       NOVITUS SA");
                // The device timeout is saved and raised to 60000 ms before the close, and it
                // stays raised until a later initPrinter() restores it.
                Timeout = FP.Timeout;
                FP.Timeout = 60000;


                bool ret3 = FP.InvoiceClose(CloseParameters);
            }
            else
                     if (test == 2)
            {
                OpenParameters = FP.CreateInvoiceOpenParameters();

                OpenParameters.SummaryFlags = 4;
                // PrintFlags is assigned rather than OR-ed here, so only this fixed value plus the
                // cash bit below is sent.
                OpenParameters.PrintFlags = 3926566;


                OpenParameters.AdditionalCopyCount = inv.copies;

                string invoiceNumber = inv.FullNumber;
                OpenParameters.InvoiceNumber = invoiceNumber;
                if (inv.payment != null)
                {
                    OpenParameters.PaymentForm = inv.payment.name;
                    if (inv.payment.date > DateTime.MinValue)
                    {
                        OpenParameters.PaymentTimeLimit = inv.payment.date.ToShortDateString();
                    }
                    if (!String.IsNullOrEmpty(inv.payment.accountNuber))
                    {
                        OpenParameters.PaidText = "Konto: " + inv.payment.accountNuber;
                    }
                    // Cash payment is found by substring on the upper-cased name; a null payment
                    // is also treated as cash and gets the same bit.
                    if (inv.payment.name.ToUpper().Contains("GOTÓWK"))
                    {
                        OpenParameters.PrintFlags |= 67108864;
                    }
                }
                else
                {
                    OpenParameters.PaymentForm = "Gotówka";
                    OpenParameters.PrintFlags |= 67108864;

                }


                //Odbiorca
                OpenParameters.BuyerTaxPayerID = inv.customer.taxid;
                OpenParameters.BuyerName = inv.customer.name;
                // Buyer address becomes two lines, "street number/local" and "zip city".
                OpenParameters.BuyerData.Add(inv.customer.address.street + " " + inv.customer.address.number + "/" + inv.customer.address.local);
                OpenParameters.BuyerData.Add(inv.customer.address.zip + " " + inv.customer.address.city);


                OpenParameters.SaleDate = inv.invoice_date;

                bool ret = FP.InvoiceOpen(OpenParameters);
                sprawdzFiskalBlad();
                CloseParameters = FP.CreateInvoiceCloseParameters();
                // Total starts at zero so that printInvoicLine can add each item's value to it.
                CloseParameters.Total = 0;
            }
            else
            {
                OpenParameters = FP.CreateInvoiceOpenParameters();
                // The invoice number is built as number/year/posid instead of FullNumber.
                string invoiceNumber = inv.number + "/" + inv.year + "/" + inv.posid;
                OpenParameters.InvoiceNumber = invoiceNumber;
                string rr = "Do rachunków: ";
                // Every linked document adds "symbol/number/shift/posid," (the symbol only when it
                // has a definition); for example a doc with symbol P, number 5, shift 2, posid 1
                // gives "Do rachunków: P/5/2/1,".
                foreach (DocInfo doc in inv.docs)
                {

                    if (doc.definition != null) rr += doc.definition.symbol + "/";
                    rr += doc.number + "/" + doc.shift + "/" + doc.posid + ",";
                }
                OpenParameters.SystemNumber = rr;
                OpenParameters.AdditionalCopyCount = 0;
                if (inv.copies != 0)
                {

                    OpenParameters.AdditionalCopyCount = inv.copies;
                }
                OpenParameters.PrintFlags |= 268435456;
                OpenParameters.PrintFlags |= 8388608;
                OpenParameters.SaleDate = inv.invoice_date;



                OpenParameters.PrintFlags |= 2097152;
                if (inv.payment != null)
                {
                    OpenParameters.PaymentForm = inv.payment.name;
                    // The payment deadline is printed only for postponed payments, and the cash
                    // bit below is set only when payment is absent or not postponed.
                    if (inv.payment.postponed)
                    {
                        OpenParameters.PaymentTimeLimit = inv.payment.date.ToShortDateString();
                    }
                }
                else
                {
                    OpenParameters.PaymentForm = "Gotówka";

                }
                OpenParameters.SummaryFlags |= 4;

                if (inv.payment == null || !inv.payment.postponed)
                    OpenParameters.PrintFlags |= 67108864;


                OpenParameters.PrintFlags |= 4194304;

                OpenParameters.PrintFlags |= 134217728;


                // A non-empty signature is printed as the seller name together with its own flag
                // bit.
                if (inv.signature != null && inv.signature != "")
                {
                    OpenParameters.SellerName = inv.signature;
                    OpenParameters.PrintFlags |= 8192;
                }

                OpenParameters.PrintFlags |= 16384;

                //Odbiorca
                OpenParameters.BuyerData.Add(inv.customer.name);
                OpenParameters.BuyerData.Add(inv.customer.address.street + " " + inv.customer.address.number + "/" + inv.customer.address.local);
                OpenParameters.BuyerData.Add(inv.customer.address.zip + " " + inv.customer.address.city);

                OpenParameters.BuyerDataAlignment = OICFiscalPrinterLib.OICFPTextAlignment.OICFP_TEXTALIGN_CENTER;


                OpenParameters.BuyerTaxPayerID = inv.customer.taxid;
                OpenParameters.BuyerTaxPayerIDType = OICFiscalPrinterLib.OICFPBuyerTaxPayerIDType.OICFP_BPTIT_TAXID;
                OpenParameters.PrintFlags |= 65536;

                bool ret = FP.InvoiceOpen(OpenParameters);

            CloseParameters = FP.CreateInvoiceCloseParameters();

            }


            // The result is LastCmdOK as left by the last device call above, whichever branch ran.
            sprawdzFiskalBlad();
            return FP.LastCmdOK;
        }



        public override bool finishInvoice(InvoiceInfo inv)
        {
            // Whether the invoice opened and all items printed is read from LastCmdOK of the last
            // command; on failure the invoice is cancelled instead of closed.
            sprawdzFiskalBlad();
            if (FP.LastCmdOK)
            {
                // The waiter's name is printed as cashier, and the invoice description, when
                // present, becomes an extra footer line.
                CloseParameters.Cashier = inv.waiter.name;
                CloseParameters.Cash = 0;
                if (inv.description != null)
                {
                    CloseParameters.FooterLines.Add(inv.description);
                }
                // The timeout is raised for the close of a long invoice and then restored, so
                // after this the device keeps its previous value.
                int b = FP.Timeout;
                FP.Timeout = 60000;
                FP.InvoiceClose(CloseParameters);
                sprawdzFiskalBlad();
                FP.Timeout = b;
            }
            else
            {
                FP.InvoiceCancel();
                sprawdzFiskalBlad();
            }
            sprawdzFiskalBlad();
            return FP.LastCmdOK;
        }

        public override bool CancelInvoice()
        {
            FP.InvoiceCancel();
            sprawdzFiskalBlad();
            return FP.LastCmdOK;
        }
        public override bool printInvoicLine(InvoiceLineInfo line)
        {
            // Builds one invoice line; its value is added to CloseParameters.Total only when the
            // device accepted it.
            OICFiscalPrinterLib.OICFPInvoiceItem InvoiceItem = FP.CreateInvoiceItem();
            sprawdzFiskalBlad();
            // The id and a percent sign are appended unless the description already has "%" or the
            // id; for example "Service" with _id "23" becomes "Service 23%".
            if (!line.description.Contains("%") && !line.description.Contains(line._id))
                line.description += " " + line._id + "%";
            InvoiceItem.Name = line.description;
            InvoiceItem.Quantity = line.quantity;
            InvoiceItem.QuantityUnit = line.um;
            string stawka = "A";
            // The _id is parsed as a rate and looked up in the printer's Stawki table; if parsing
            // or the lookup throws, the rate symbol stays "A".
            try
            {
                var id = decimal.Parse(line._id);
                stawka = Printer.getStawkaOznaczenie(drukarkaRow.Stawki, id);
              
            }
            catch
            {

            }
            InvoiceItem.TaxRate = stawka;
            // Unit price is derived from the gross total; for example totalTax 24.60 with quantity
            // 2 gives 12.30.
            InvoiceItem.Price = line.totalTax / line.quantity;
            InvoiceItem.Value = line.totalTax;
            FP.InvoicePrintItem(InvoiceItem);
            sprawdzFiskalBlad();
            if (!FP.LastCmdOK)
            {
                return false;
            }
            CloseParameters.Total += InvoiceItem.Value;
            return true;
        }


        public override void finishPrintots(string systemNumber = "", string cashier = "", string Checkout = "")
        {

            // Sends the buffered flag/text pairs and footer in one printout, then clears both
            // lists, so the next printout needs initPrinter and printFooter again.
            FP.NonFiscalPrintout200(FlagsAndLines, true, true, cashier, Checkout,systemNumber, FooterLines);
            FlagsAndLines = null;
            FooterLines = null;
        }
        public override void printFooter(string text)
        {
            // Replaces any earlier footer list with a single time-and-date line.
            FooterLines = FP.CreateVariantList();
            FooterLines.Add("Czas i data :" + DateTime.Now.ToString());
        }

        public override void printBarCode(string code, bool withText)
        {
            DodajDoNFIsk(code, 2048);
        }
        public override void printEmptyLine()
        {
            DodajDoNFIsk("", 256);
        }
        public override void printLine(string text, PrinterAlign align = PrinterAlign.Left, Fonts font = Fonts.A, PrinterStyle style = PrinterStyle.None, int weight = 1, int height = 1)
        {
            // Flags are OR-ed from font, alignment, style and size; for example font B, centered
            // and bold give 128|4|1 = 133, while left alignment and no style add nothing.
            int flag = 0;
            //czcionki
            if (font == Fonts.B)
                flag |= 128;
            //jusstowanie
            if (align == PrinterAlign.Center)
                flag |= 4;
            else
                if (align == PrinterAlign.Right) flag |= 8;
            //styl
            if (style == PrinterStyle.Bold) flag |= 1;
            else
                if (style == PrinterStyle.Reverse) flag |= 2;
            else
                if (style == PrinterStyle.UnderLine) flag |= 16;

            // Any height or weight above 1 sets the same single bit, whatever the actual value.
            if (height > 1) flag |= 32;
            if (weight > 1) flag |= 64;

            DodajDoNFIsk(text, flag);
        }
        public bool startFiscal(int proba = 1)
        {


            // With no recorded failure the difference from MinValue is huge, so up to 3 attempts
            // are allowed; within 60 s of a failure only 1 is.
            var diffseconds = (DateTime.Now - LastFailedConnection).TotalSeconds;
            var stalepr = 3;

            if (diffseconds < 60)
            {
                stalepr = 1;
            }
            // For 60 s after a failed connection, calls return false at once without touching the
            // device.
            if (!lastStatus && LastFailedConnection != DateTime.MinValue && diffseconds < 60)
            {
                return false;
            }
            else
            {
                // The existing device object is kept when its port still matches the configured
                // one: the config string for non-COM ports, or the port name for COM ports.
                if (FP != null && (FP.PortConfigString == drukarkaRow.Port || (drukarkaRow.Port.StartsWith("COM") && FP.PortName == drukarkaRow.Port)))
                {
                    if (FP.Active)
                    {
                        lastStatus = true;
                        return lastStatus;

                    }
                    try
                    {
                        FP.Active = true;
                        lastStatus = true;
                        return lastStatus;
                    }
                    catch
                    {
                        if (proba < stalepr)
                        {
                            // The retry passes the incremented attempt number; after the last
                            // attempt the failure time is recorded, which starts the 60 s block
                            // above.
                            return startFiscal(proba = (proba + 1));
                        }
                        lastStatus = false;
                        LastFailedConnection = DateTime.Now;
                        return lastStatus;
                    }
                }
                else
                {
                    try
                    {
                        if (FP == null)
                            FP = new OICFiscalPrinterLib.OICFiscalPrinterClass();
                        if (FP.Active)
                        {
                            // The device is deactivated before its port and driver are changed,
                            // and activated again after.
                            FP.Active = false;

                        }
                        // Ports starting with "COM" are set as a port name, anything else as a
                        // full configuration string.
                        if (drukarkaRow.Port.StartsWith("COM"))
                            FP.PortName = drukarkaRow.Port;
                        else
                            FP.PortConfigString = drukarkaRow.Port;

                        // An empty Driver leaves the current driver in place, and an equal one is
                        // not set again.
                        if (drukarkaRow.Driver != "")
                        {

                            if (FP.PrinterDriver != drukarkaRow.Driver)
                                FP.PrinterDriver = drukarkaRow.Driver;

                        }

                        FP.Active = true;
                        lastStatus = true;
                        return lastStatus;
                    }
                    catch
                    {
                        if (proba < stalepr)
                        {
                            return startFiscal(proba = (proba + 1));
                        }
                        lastStatus = false;
                        LastFailedConnection = DateTime.Now;
                        return lastStatus;
                    }
                }
            }
        }
        /// <summary>
        /// Returns the device's LastCmdOK for the last command, and true when no device object
        /// exists yet.
        /// </summary>
        public bool sprawdzFiskalBlad()
        {
            if (FP != null)
            {
                if (!FP.LastCmdOK)
                {
                    string error = FP.LastErrorMessage;
                    string trueError = FP.LastNativeErrorMessage;
                }


                return (FP.LastCmdOK);
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Beeps, reads the device clock into a local value and shows a text on the display; the
        /// result is true whatever the device answers.
        /// </summary>
        public override bool TestSings()
        {
            FP.Beep();
            DateTime datetime = DateTime.Now.AddDays(-4);
            FP.ReadClock(ref datetime);
            FP.DisplayText("Cześć to ja TEST ");
            return true;
        }


        public override bool printFiscalLine(string name, decimal price, double quantity, string um, string ozn)
        {
            bool ret = false;
            // Value is rounded to 2 places away from zero; for example price 1.99 times quantity
            // 1.5 is 2.985, which gives 2.99.
            decimal wartosc = Math.Round((price * (decimal)quantity), 2, MidpointRounding.AwayFromZero);
            // The name is cut to fit the line length minus 15, then the prefix and suffix from
            // settings are added, and the replacement runs last, so it can also change the prefix
            // and suffix.
            name = dsZamowienia.cleanup(name, drukarkaRow.LineLength - 15); 

            if (!String.IsNullOrEmpty(Settings.Default.FiscalAddPrefix))
            {
                name = Settings.Default.FiscalAddPrefix + name;
            }
            if (!String.IsNullOrEmpty(Settings.Default.FiscalAddSuffix))
            {
                name = name + Settings.Default.FiscalAddSuffix;
            }
            if (!String.IsNullOrEmpty(Settings.Default.FiscalReplaceFrom))
            {
                name = name.Replace(Settings.Default.FiscalReplaceFrom, Settings.Default.FiscalReplaceTo);
            }
            var towar = new OICFiscalPrinterLib.OICFPReceiptItemClass();
            towar.Name = name;
            towar.TaxRateName = ozn;
            towar.Quantity = quantity;
            towar.QuantityUnit = um;
            towar.Price = (double)price;
            OICFiscalPrinterLib.OICFPReceiptItem ritem = towar;

            // The item goes to the device as separate arguments, and the returned flag is this
            // method's result.
            ret = FP.ReceiptItem(name, ozn, price, quantity, um, wartosc);
            // The value is added even when the device rejected the item, so finishFiscal's check
            // also covers rejected lines.
            ficscalSum += wartosc;
            sprawdzFiskalBlad();
            return ret;
        }

        public override bool startFiscalReceipt()
        {
            // Clears the running value left by an aborted receipt.
            ficscalSum = 0;
            var ret = FP.OpenReceipt();
            return ret;
        }
        public override bool finishFiscal(DocInfo dok)
        {
            // fiscalSum is stored on the document before the check, so the caller sees it on
            // success and on abort.
            dok.fiscalSum = ficscalSum;
            // A difference over 0.10 aborts the receipt; for example a sum of 100.00 passes for a
            // total of 100.08 but not for 100.15.
            if (Math.Abs(ficscalSum - dok.total) > 0.1M)
            {
                FP.AbortReceipt();
                return false;
            }
            else
            {
                OICFiscalPrinterLib.OICFPReceiptSummary summary = FP.CreateReceiptSummary();
                sprawdzFiskalBlad();
                string invoiceNumber = "";
                if (dok.definition != null)
                    invoiceNumber= dok.definition.symbol + "/";
                invoiceNumber +=  dok.number + "/"+ dok.shift + "/" +dok.posid;

                summary.SystemNumber = invoiceNumber;
                summary.Amounts.Add(7, "Razem", ficscalSum, "Wartość paragonu");

                // Payment type is picked by upper-case substring in this order: a null payment or
                // "GOT" first, then "KART", then "PRZELEW", else the fallback, so a name matching
                // several goes to the earliest.
                if (dok.payment == null || dok.payment.name.ToUpper().Contains("GOT"))
                {
                    summary.Amounts.Add(0, "", ficscalSum, "Zapłacono gotówką");
                }
                else
                    if (dok.payment.name.ToUpper().Contains("KART"))
                {
                    summary.Amounts.Add(1, "zapłata", ficscalSum, "Karta kredytowa");
                }
                else
                        if (dok.payment.name.ToUpper().Contains("PRZELEW"))
                {
                    summary.Amounts.Add(4, "do zapłaty ", ficscalSum, "Przelewen");
                }
                else
                {

                    summary.Amounts.Add(14, "inna", ficscalSum, "Inna");

                }
                // The buyer tax id is printed before the receipt is closed, and only when it is
                // non-empty.
                if (!String.IsNullOrEmpty(dok.TAXID))
                {
                    FP.PrintCustomerIdentifier(OICFiscalPrinterLib.OICFPBuyerTaxPayerIDType.OICFP_BPTIT_TAXID, dok.TAXID);
                    
                }
                    summary.EndType = 3;
                bool ret = FP.CloseReceiptEx2(summary);
                sprawdzFiskalBlad();
                // A waiter number of 0 is not printed; the waiter's name is always sent as a
                // footer item.
                if (dok.waiter_number != 0)
                {
                    FP.FooterTextItem(8, dok.waiter_number.ToString());
                    sprawdzFiskalBlad();
                }
                FP.FooterTextItem(9, dok.waiter);
                sprawdzFiskalBlad();

                FP.FinalizeReceipt(0);
                sprawdzFiskalBlad();
                // The sum is reset only on this path; after an abort startFiscalReceipt resets it.
                ficscalSum = 0;

                return ret;
            }
        }

    }
}
