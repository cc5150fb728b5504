// Stand-in for the fiscal printer's driver library (OICFiscalPrinterLib, a COM device driver): only the
// types and members that FiscalPrinter and Novitus call. The "device" keeps its state (active, receipt or
// invoice open, clock), refuses a command given out of order (LastCmdOK false, LastErrorMessage), and
// writes every command and printed line to the journal file named by $OICFP_JOURNAL.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace OICFiscalPrinterLib
{
    public enum OICFPBuyerTaxPayerIDType { OICFP_BPTIT_TAXID = 0 }
    public enum OICFPTextAlignment { OICFP_TEXTALIGN_LEFT = 0, OICFP_TEXTALIGN_CENTER = 1, OICFP_TEXTALIGN_RIGHT = 2 }

    /// <summary>List of variants (numbers and texts) as the driver passes them.</summary>
    public class OICFPVariantList : List<object> { }

    public class OICFPInvoiceOpenParameters
    {
        public int PrintFlags { get; set; }
        public int SummaryFlags { get; set; }
        public int AdditionalCopyCount { get; set; }
        public string InvoiceNumber { get; set; }
        public string BuyerTaxPayerID { get; set; }
        public OICFPBuyerTaxPayerIDType BuyerTaxPayerIDType { get; set; }
        public string BuyerName { get; set; }
        public OICFPVariantList BuyerData { get; } = new OICFPVariantList();
        public OICFPTextAlignment BuyerDataAlignment { get; set; }
        public string SellerName { get; set; }
        public DateTime SaleDate { get; set; }
        public string PaymentForm { get; set; }
        public string PaymentTimeLimit { get; set; }
        public string PaidText { get; set; }
        public string SystemNumber { get; set; }
    }

    public class OICFPInvoiceCloseParameters
    {
        public double Total { get; set; }
        public double Cash { get; set; }
        public string Cashier { get; set; }
        public OICFPVariantList FooterLines { get; } = new OICFPVariantList();
    }

    public class OICFPInvoiceItem
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public double Quantity { get; set; }
        public string QuantityUnit { get; set; }
        public string TaxRate { get; set; }
        public double Price { get; set; }
        public double Value { get; set; }
    }

    public interface OICFPReceiptItem
    {
        string Name { get; set; }
        string TaxRateName { get; set; }
        double Quantity { get; set; }
        string QuantityUnit { get; set; }
        double Price { get; set; }
    }

    public class OICFPReceiptItemClass : OICFPReceiptItem
    {
        public string Name { get; set; }
        public string TaxRateName { get; set; }
        public double Quantity { get; set; }
        public string QuantityUnit { get; set; }
        public double Price { get; set; }
    }

    /// <summary>Payments of a receipt: kind, name, amount and text, kept as journal lines.</summary>
    public class OICFPReceiptAmounts : List<string>
    {
        public void Add(int type, string name, decimal value, string text)
        {
            Add(type + "|" + name + "|" + value.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + "|" + text);
        }
    }

    public class OICFPReceiptSummary
    {
        public string SystemNumber { get; set; }
        public int EndType { get; set; }
        public OICFPReceiptAmounts Amounts { get; } = new OICFPReceiptAmounts();
    }

    public interface IOICFiscalPrinter
    {
        string PortName { get; set; }
        string PortConfigString { get; set; }
        bool Active { get; set; }
        bool Refresh();
        void Beep();
        void ReadClock(ref DateTime time);
        void DisplayText(string text);
    }

    public interface OICFiscalPrinter : IOICFiscalPrinter
    {
        string PrinterDriver { get; set; }
        int Timeout { get; set; }
        bool LastCmdOK { get; }
        string LastErrorMessage { get; }
        string LastNativeErrorMessage { get; }
        OICFPVariantList CreateVariantList();
        OICFPInvoiceOpenParameters CreateInvoiceOpenParameters();
        OICFPInvoiceCloseParameters CreateInvoiceCloseParameters();
        OICFPInvoiceItem CreateInvoiceItem();
        OICFPReceiptSummary CreateReceiptSummary();
        bool InvoiceOpen(OICFPInvoiceOpenParameters p);
        bool InvoicePrintItem(OICFPInvoiceItem item);
        bool InvoiceClose(OICFPInvoiceCloseParameters p);
        bool InvoiceCancel();
        bool OpenReceipt();
        bool ReceiptItem(string name, string taxRate, decimal price, double quantity, string unit, decimal value);
        bool AbortReceipt();
        bool PrintCustomerIdentifier(OICFPBuyerTaxPayerIDType type, string id);
        bool CloseReceiptEx2(OICFPReceiptSummary summary);
        bool FooterTextItem(int type, string text);
        bool FinalizeReceipt(int option);
        bool NonFiscalPrintout200(OICFPVariantList flagsAndLines, bool header, bool footer, string cashier, string checkout, string systemNumber, OICFPVariantList footerLines);
        bool DailyReportEx();
    }

    public class OICFiscalPrinterClass : OICFiscalPrinter
    {
        enum Stan { Brak, Paragon, Stopka, Faktura }
        Stan stan = Stan.Brak;
        bool active;

        public string PortName { get; set; }
        public string PortConfigString { get; set; }
        public string PrinterDriver { get; set; } = "";
        public int Timeout { get; set; } = 10000;
        public bool LastCmdOK { get; private set; } = true;
        public string LastErrorMessage { get; private set; } = "";
        public string LastNativeErrorMessage { get { return LastErrorMessage; } }

        /// <summary>Activation opens the port: it throws when no port is set, as the driver does.</summary>
        public bool Active
        {
            get { return active; }
            set
            {
                string port = String.IsNullOrEmpty(PortName) ? PortConfigString : PortName;
                if (value && String.IsNullOrEmpty(port))
                    throw new InvalidOperationException("Brak portu drukarki");
                if (value != active)
                    Dziennik(value ? "Active " + port : "Inactive");
                active = value;
            }
        }

        void Dziennik(string tekst)
        {
            string plik = Environment.GetEnvironmentVariable("OICFP_JOURNAL");
            if (String.IsNullOrEmpty(plik))
                return;
            string port = String.IsNullOrEmpty(PortName) ? PortConfigString : PortName;
            File.AppendAllText(plik, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " [" + port + "] " + tekst + "\n", new UTF8Encoding(false));
        }

        /// <summary>Checks that the device is active and in one of the given states, then journals the command.</summary>
        bool Komenda(string tekst, params Stan[] dozwolone)
        {
            LastCmdOK = active && (dozwolone.Length == 0 || Array.IndexOf(dozwolone, stan) >= 0);
            LastErrorMessage = LastCmdOK ? "" : (!active ? "Drukarka nieaktywna" : "Komenda poza kolejnością (stan " + stan + ")");
            Dziennik(LastCmdOK ? tekst : "BLAD " + tekst + ": " + LastErrorMessage);
            return LastCmdOK;
        }

        bool Przejdz(bool ok, Stan nowy)
        {
            if (ok)
                stan = nowy;
            return ok;
        }

        void Linie(OICFPVariantList lista, string prefiks)
        {
            if (lista != null)
                foreach (object o in lista)
                    Dziennik(prefiks + o);
        }

        public OICFPVariantList CreateVariantList() { return new OICFPVariantList(); }
        public OICFPInvoiceOpenParameters CreateInvoiceOpenParameters() { return new OICFPInvoiceOpenParameters(); }
        public OICFPInvoiceCloseParameters CreateInvoiceCloseParameters() { return new OICFPInvoiceCloseParameters(); }
        public OICFPInvoiceItem CreateInvoiceItem() { return new OICFPInvoiceItem(); }
        public OICFPReceiptSummary CreateReceiptSummary() { return new OICFPReceiptSummary(); }

        public bool Refresh() { return Komenda("Refresh"); }
        public void Beep() { Komenda("Beep"); }
        public void DisplayText(string text) { Komenda("DisplayText " + text); }
        public void ReadClock(ref DateTime time)
        {
            if (Komenda("ReadClock"))
            {
                // the device clock runs with the host's
                time = DateTime.Now;
                Dziennik("Clock " + time.ToString("yyyy-MM-dd HH:mm:ss"));
            }
        }

        public bool InvoiceOpen(OICFPInvoiceOpenParameters p)
        {
            if (!Przejdz(Komenda("InvoiceOpen " + p.InvoiceNumber + " flags=" + p.PrintFlags + " buyer=" + p.BuyerTaxPayerID + " " + p.BuyerName + " payment=" + p.PaymentForm + " copies=" + p.AdditionalCopyCount, Stan.Brak), Stan.Faktura))
                return false;
            Linie(p.BuyerData, "  buyer: ");
            return true;
        }
        public bool InvoicePrintItem(OICFPInvoiceItem i)
        {
            return Komenda("InvoiceItem " + i.Name + " | " + i.TaxRate + " | " + i.Quantity + " " + i.QuantityUnit + " x " + i.Price + " = " + i.Value, Stan.Faktura);
        }
        public bool InvoiceClose(OICFPInvoiceCloseParameters p)
        {
            if (!Przejdz(Komenda("InvoiceClose total=" + p.Total + " cashier=" + p.Cashier, Stan.Faktura), Stan.Brak))
                return false;
            Linie(p.FooterLines, "  footer: ");
            return true;
        }
        public bool InvoiceCancel() { return Przejdz(Komenda("InvoiceCancel", Stan.Faktura), Stan.Brak); }

        public bool OpenReceipt() { return Przejdz(Komenda("OpenReceipt", Stan.Brak), Stan.Paragon); }
        public bool ReceiptItem(string name, string taxRate, decimal price, double quantity, string unit, decimal value)
        {
            return Komenda("ReceiptItem " + name + " | " + taxRate + " | " + quantity + " " + unit + " x " + price + " = " + value, Stan.Paragon);
        }
        public bool AbortReceipt() { return Przejdz(Komenda("AbortReceipt", Stan.Paragon), Stan.Brak); }
        public bool PrintCustomerIdentifier(OICFPBuyerTaxPayerIDType type, string id) { return Komenda("CustomerIdentifier " + type + " " + id, Stan.Paragon); }
        public bool CloseReceiptEx2(OICFPReceiptSummary s)
        {
            if (!Przejdz(Komenda("CloseReceipt " + s.SystemNumber + " end=" + s.EndType, Stan.Paragon), Stan.Stopka))
                return false;
            foreach (string a in s.Amounts)
                Dziennik("  amount: " + a);
            return true;
        }
        public bool FooterTextItem(int type, string text) { return Komenda("FooterTextItem " + type + " " + text, Stan.Stopka); }
        public bool FinalizeReceipt(int option) { return Przejdz(Komenda("FinalizeReceipt " + option, Stan.Stopka), Stan.Brak); }

        public bool NonFiscalPrintout200(OICFPVariantList flagsAndLines, bool header, bool footer, string cashier, string checkout, string systemNumber, OICFPVariantList footerLines)
        {
            if (!Komenda("NonFiscalPrintout " + systemNumber + " cashier=" + cashier + " checkout=" + checkout, Stan.Brak))
                return false;
            if (flagsAndLines != null)
                for (int i = 0; i + 1 < flagsAndLines.Count; i += 2)
                    Dziennik("  [" + flagsAndLines[i] + "] " + flagsAndLines[i + 1]);
            Linie(footerLines, "  footer: ");
            return true;
        }
        public bool DailyReportEx() { return Komenda("DailyReport", Stan.Brak); }
    }
}
