/*
 * Runs each printout type through Printer.getPrinter on a receipt printer (type 0) and a fiscal
 * printer (type 1), compares the text that comes out, then checks the server records that printing
 * updates. Documents, orders and lines are created on the data server with REST calls before each
 * print. drukuj snapshots the spool folder and the journal so only new output is compared. The
 * second half tests the rules printing relies on: tax letters, synchronous types, the task queue,
 * retries, the fiscal sum check, payment forms and order settings.
 */
using iPosLib;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PosPrintingHelper;
using RestSharp;
using RestTest;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;
using Settings = RestTest.Properties.Settings;
using T = RestTest.Printer.PrintoutsTypes;

namespace Tests
{
    /// <summary>
    /// RestTest printing as Form1 starts it (Printer.getPrinter(row).print), on the receipt printer
    /// (ESC/POS bytes in its spooler folder) and the fiscal printer (the stand-in's journal), with
    /// documents and lines on the data server stand-in; then the rules the printing rests on.
    /// </summary>
    public class RestTestTests
    {
        static string serwer = Environment.GetEnvironmentVariable("POS_SERVER");
        static string spool = Environment.GetEnvironmentVariable("WINSPOOL_DIR");
        /// <summary>
        /// The fiscal printer writes each command as a line to this journal; tests read only what
        /// was appended after their own snapshot.
        /// </summary>
        static string dziennik = Environment.GetEnvironmentVariable("OICFP_JOURNAL");
        static dsZamowienia ds = new dsZamowienia();
        /// <summary>
        /// BON names the receipt printer's spool folder; FISK is the fiscal printer's port, also
        /// used as its folder name.
        /// </summary>
        const string BON = "Bonowa", FISK = "COM9";

        static RestTestTests()
        {
            // Set once for the class, before any printer fetches documents or lines from the data
            // server.
            Settings.Default.SerwerDanych = serwer;
        }

        static dsZamowienia.DrukarkiZamowienRow drukarka(int typ, string nazwa)
        {
            // Port and printer name both take nazwa, so one helper builds receipt and fiscal
            // printers; Stawki maps letters to rates: A 23%, B 8%, C 5%.
            var r = ds.DrukarkiZamowien.NewDrukarkiZamowienRow();
            r.Type = typ;
            r.PrinterName = nazwa;
            r.Port = nazwa;
            r.LineLength = 40;
            r.Stawki = "A:23;B:8;C:5";
            ds.DrukarkiZamowien.AddDrukarkiZamowienRow(r);
            return r;
        }

        static string czytajDziennik()
        {
            // A missing journal counts as empty, so the first print's output is the whole file.
            return File.Exists(dziennik) ? File.ReadAllText(dziennik) : "";
        }

        /// <summary>
        /// Prints as Form1's Drukuj does and gives what came out: the new spooled bytes of the receipt
        /// printer (read in code page 852) or the journal lines the fiscal printer wrote meanwhile.
        /// </summary>
        static string drukuj(int typ, T rodzaj, IPrintable doc, string nazwa = null)
        {
            nazwa = nazwa ?? (typ == 0 ? BON : FISK);
            string folder = Path.Combine(spool, nazwa);
            Directory.CreateDirectory(folder);
            var przed = Directory.GetFiles(folder);
            string dz = czytajDziennik();
            Printer.getPrinter(drukarka(typ, nazwa)).print(rodzaj, doc);
            // The fiscal printer's output is the journal text added since the snapshot, found by
            // cutting at the old length.
            if (typ == 1)
                return czytajDziennik().Substring(dz.Length);
            // New spool files are taken in name order, joined and decoded in code page 852 so
            // Polish letters compare as text.
            var bajty = Directory.GetFiles(folder).Except(przed).OrderBy(f => f).SelectMany(File.ReadAllBytes).ToArray();
            return Encoding.GetEncoding(852).GetString(bajty);
        }

        static string nowy(string kolekcja, object o)
        {
            // A PUT on a collection creates a record, and the reply's _id is its new id.
            var req = new RestRequest("/" + kolekcja, Method.PUT);
            req.AddParameter("application/json", JsonConvert.SerializeObject(o), ParameterType.RequestBody);
            return (string)JObject.Parse(new RestClient(serwer).Execute(req).Content)["_id"];
        }

        static JObject pobierz(string kolekcja, string id)
        {
            return JObject.Parse(new RestClient(serwer).Execute(new RestRequest("/" + kolekcja + "/" + id, Method.GET)).Content);
        }

        static object linia(string doc, string artykul, string nazwa, double ilosc, decimal cena, decimal vat, bool storno = false, int kolejnosc = 0)
        {
            // value is price × quantity, e.g. 2 × 5.00 = 10.00; order_id repeats the id so one
            // helper serves both documents and orders.
            return new { document_id = doc, order_id = doc, article_id = artykul, name = nazwa, quantity = ilosc, price = cena, tax = vat, um = "szt", value = cena * (decimal)ilosc, storno = storno, serve_order = kolejnosc, storno_id = "s1" };
        }

        static DocInfo dokument(decimal total, string platnosc = null)
        {
            // fiscal_request and receipt_request ask for printing; the tests check that printing
            // clears them.
            var doc = new DocInfo { posid = "K1", number = 5, shift = "20240105", total = total, copies = 1, waiter = "Anna", waiter_number = 3, fiscal_request = true, receipt_request = true, definition = new DefinitionInfo { symbol = "PA", name = "Paragon" } };
            if (platnosc != null)
                doc.payment = new PaymentInfo { name = platnosc };
            doc._id = DocInfo.sendDocument(doc, serwer);
            // Four lines: Kawa 1 × 5, a storno Ciastko, Kawa 2 × 5 and Sok 1 × 4; leaving out the
            // storno they add up to 19, the total most tests pass.
            nowy("lines", linia(doc._id, "a1", "Kawa", 1, 5m, 23m));
            nowy("lines", linia(doc._id, "a2", "Ciastko", 1, 6m, 8m, true));
            nowy("lines", linia(doc._id, "a1", "Kawa", 2, 5m, 23m));
            nowy("lines", linia(doc._id, "a3", "Sok", 1, 4m, 5m));
            return doc;
        }

        static OrderInfo zamowienie(bool storno)
        {
            var zam = new OrderInfo { posid = "K1", shift = "20240105", doc_number = 5, waiter = "Anna", waiter_number = 3, storno = storno, EAN = "5901234123457" };
            zam._id = nowy("orders", zam);
            // serve_order 1 and 2 put the items in separate serving groups on the printed order.
            nowy("lines", linia(zam._id, "a4", "Zupa", 1, 9m, 8m, false, 1));
            nowy("lines", linia(zam._id, "a5", "Schabowy", 2, 25m, 8m, false, 2));
            return zam;
        }

        // ---- one test a printout type ----

        [Fact]
        public void Fiscalreceipt_na_drukarce_fiskalnej_laczy_pozycje_i_zamyka_dokument_na_serwerze()
        {
            var doc = dokument(19m);
            string wyj = drukuj(1, T.Fiscalreceipt, doc);
            Assert.Contains("OpenReceipt", wyj);
            // Both Kawa lines are joined into one item of 3 under letter A for 23%; Sok at 5% gets
            // C, and the storno Ciastko is left out.
            Assert.Contains("ReceiptItem Kawa | A | 3 szt", wyj);
            Assert.Contains("ReceiptItem Sok | C | 1 szt", wyj);
            Assert.DoesNotContain("Ciastko", wyj);
            Assert.Contains("CloseReceipt PA/5/20240105/K1", wyj);
            // Payment type 0 with the 19.00 total is the cash form used when the document names no
            // payment.
            Assert.Contains("amount: 0||19.00|Zapłacono gotówką", wyj);
            Assert.Contains("FooterTextItem 8 3", wyj);
            Assert.Contains("FinalizeReceipt", wyj);
            Assert.DoesNotContain("BLAD", wyj);
            var zap = pobierz("docs", doc._id);
            // After printing, the document gets status 11, its fiscal count goes to 1 and its
            // request flag is cleared.
            Assert.Equal(11, (int)zap["status"]);
            Assert.Equal(1, (int)zap["fiscal_count"]);
            Assert.False((bool)zap["fiscal_request"]);
        }

        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        public void NonFiscalReceipt_drukuje_rachunek_i_liczy_wydruk_na_serwerze(int typ)
        {
            var doc = dokument(19m);
            string wyj = drukuj(typ, T.NonFiscalReceipt, doc);
            Assert.Contains("Paragon", wyj);
            Assert.Contains("PA/5/20240105/K1", wyj);
            // Commas are turned into dots so the check holds with either decimal separator.
            Assert.Contains("Kawa 2*5.00", wyj.Replace(',', '.'));
            Assert.Contains("Razem", wyj);
            if (typ == 0)
            {
                // Receipt printer output begins and ends with fixed command bytes; the fiscal
                // printer writes a non-fiscal printout line to the journal instead.
                Assert.StartsWith("\x1b@\x1bt\x12", wyj);
                Assert.EndsWith("\x1dV\x42\0", wyj);
            }
            else
                Assert.Contains("NonFiscalPrintout PA/5/20240105/K1 cashier=Anna checkout=K1", wyj);
            var zap = pobierz("docs", doc._id);
            // Non-fiscal printing counts the receipt on the server and clears its request.
            Assert.Equal(1, (int)zap["receipt_count"]);
            Assert.False((bool)zap["receipt_request"]);
        }

        [Fact]
        public void Invoice_na_drukarce_fiskalnej_drukuje_pozycje_ze_stawka_i_wiaze_dokumenty()
        {
            var doc = dokument(19m);
            var inv = new InvoiceInfo
            {
                number = 12, year = 2024, posid = "K1", copies = 1, invoice_date = new DateTime(2024, 1, 5),
                waiter = new WaiterInfo { name = "Anna" },
                customer = new CustomerInfo { name = "Firma", taxid = "5260250274", address = new AddressInfo { street = "Prosta", number = "1", local = "2", zip = "00-001", city = "Warszawa" } },
                payment = new PaymentInfo { name = "Gotówka" },
                lines = new List<InvoiceLineInfo> { new InvoiceLineInfo { _id = "8", description = "Kawa", quantity = 2, totalTax = 10.8, um = "szt" } },
                docs = new List<DocInfo> { doc }
            };
            // The line with _id 8 is printed as 2 × 5.4 = 10.8 under letter B, with 8% added to
            // its description.
            string wyj = drukuj(1, T.Invoice, inv);
            Assert.Contains("InvoiceOpen 12/2024/K1", wyj);
            Assert.Contains("buyer=5260250274 Firma payment=Gotówka", wyj);
            Assert.Contains("InvoiceItem Kawa 8% | B | 2 szt x 5.4 = 10.8", wyj.Replace(',', '.'));
            Assert.Contains("InvoiceClose total=10.8 cashier=Anna", wyj.Replace(',', '.'));
            // Printing the invoice closes each linked document and stores the invoice number on
            // it; the invoice records one print and print_doc 2.
            var zap = pobierz("docs", doc._id);
            Assert.Equal(11, (int)zap["status"]);
            Assert.Equal("12/2024/K1", (string)zap["invoice_number"]);
            var fv = pobierz("invoices", (string)zap["invoice_id"]);
            Assert.Equal(1, (int)fv["print_count"]);
            Assert.Equal(2, (int)fv["print_doc"]);
        }

        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        public void ShiftRaport_drukuje_raport_kelnera(int typ)
        {
            var rap = new FiscalReportInfo
            {
                _id = "r" + typ, shift = "20240105", report_waiter = "WSZYSCY", waiter = "Anna", posid = "K1",
                reports = new List<ShiftReport> { new ShiftReport { waiter = "Anna", total = 100, count = 4,
                    types = new List<ReportLine> { new ReportLine { name = "1", count = 2, value = 50 } },
                    definitions = new List<ReportLine>(),
                    payment = new List<ReportLine> { new ReportLine { name = "Gotówka", count = 4, value = 100, declaration = 90, diff = -10 } } } }
            };
            // The report shows each waiter's total, the per-table figures and the declared amount
            // against the counted one.
            string wyj = drukuj(typ, T.ShiftRaport, rap);
            Assert.Contains("Raport zmiany", wyj);
            Assert.Contains("Anna : 100 PLN", wyj);
            Assert.Contains("na stolik", wyj);
            Assert.Contains("deklaracja:", wyj);
        }

        [Fact]
        public void FiscalDayReport_wysyla_raport_dobowy()
        {
            string wyj = drukuj(1, T.FiscalDayReport, null);
            Assert.Contains("DailyReport", wyj);
            Assert.DoesNotContain("BLAD", wyj);
            // A fiscal printer with an empty port can't send the report, so the call gives false.
            Assert.False(new FiscalPrinter(drukarka(1, "")).PrintFiscalDayReport());
        }

        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        public void Order_drukuje_zamowienie_i_oznacza_je_na_serwerze(int typ)
        {
            var zam = zamowienie(false);
            string wyj = drukuj(typ, T.Order, zam);
            // The order refers to its receipt by number, shift and POS id; status 11 and
            // print_count 1 mark it as printed.
            Assert.Contains("do rachunku :5/20240105/K1", wyj);
            Assert.Contains("ZAMOWIENIE", wyj);
            Assert.Contains("1   x Zupa", wyj);
            Assert.Contains("2   x Schabowy", wyj);
            Assert.Contains("5901234123457", wyj);
            var zap = pobierz("orders", zam._id);
            Assert.Equal(11, (int)zap["status"]);
            Assert.Equal(1, (int)zap["print_count"]);
        }

        [Theory]
        [InlineData(0, "\x1dH\u0002\x1dk\u00025901234123457\0")]
        [InlineData(1, "[2048] 5901234123457")]
        public void ItemInfo_drukuje_nazwe_kod_kreskowy_i_cene(int typ, string kod)
        {
            var item = new ItemPrintInfo { article = new ArticleInfo { _id = "a" + typ, name = "Kawa", price = 5m, remote_id = 7, ean = new List<string> { "5901234123457" } } };
            string wyj = drukuj(typ, T.ItemInfo, item);
            Assert.Contains("Kawa", wyj);
            // The receipt printer sends the EAN as barcode command bytes, and the fiscal printer
            // as a numbered barcode line in its journal.
            Assert.Contains(kod, wyj);
            Assert.Contains("5 PLN", wyj);
        }

        [Theory]
        [InlineData(0, "\x1d!\x12" + "FontB|NONE|2|3")]
        [InlineData(1, "[224] FontB|NONE|2|3")]
        public void Test_drukuje_probke_czcionek(int typ, string linia)
        {
            string wyj = drukuj(typ, T.Test, null);
            Assert.Contains("Cześć to ja TEST", wyj);
            Assert.Contains(linia, wyj);
            if (typ == 1)
            {
                // The fiscal test also beeps and reads the clock.
                Assert.Contains("Beep", wyj);
                Assert.Contains("Clock ", wyj);
            }
        }

        // ---- rules ----

        [Fact]
        public void Stawka_litera_z_listy_ostatnia_pasujaca_domyslnie_A()
        {
            // Letters come from semicolon-separated letter:rate pairs. 8 finds B, 7 finds nothing
            // and falls back to A, a malformed pair is skipped, the last of two pairs for 5 (C)
            // wins, and an empty list gives A.
            Assert.Equal("B", Printer.getStawkaOznaczenie("A:23;B:8;C:5", 8));
            Assert.Equal("A", Printer.getStawkaOznaczenie("A:23;B:8", 7));
            Assert.Equal("C", Printer.getStawkaOznaczenie("zle;B:5;C:5", 5));
            Assert.Equal("A", Printer.getStawkaOznaczenie("", 23));
        }

        [Fact]
        public void PrintSynchronously_i_CanPrint_wstrzymuja_zajety_typ()
        {
            // PrintSynchronouslyTypes and Printers are static, so both are restored in finally for
            // the other tests.
            string stare = Printer.PrintSynchronouslyTypes;
            var zajeta = new FiscalPrinter(drukarka(1, "COM-zajeta")) { IsWorking = true };
            try
            {
                // With "1" listed, only that printer type prints synchronously. CanPrint turns
                // false for it once a working printer of that type is registered, while the other
                // type stays printable. Dropping the type from the list, or emptying it, lets it
                // print again.
                Printer.PrintSynchronouslyTypes = "1";
                Assert.True(Printer.PrintSynchronously(Printer.PrinterTypes.Novitus));
                Assert.False(Printer.PrintSynchronously(Printer.PrinterTypes.BonowaTxt));
                Assert.True(Printer.CanPrint(Printer.PrinterTypes.Novitus));
                Printer.Printers.Add("COM-zajeta", zajeta);
                Assert.False(Printer.CanPrint(Printer.PrinterTypes.Novitus));
                Assert.True(Printer.CanPrint(Printer.PrinterTypes.BonowaTxt));
                Printer.PrintSynchronouslyTypes = "0,2";
                Assert.True(Printer.CanPrint(Printer.PrinterTypes.Novitus));
                Printer.PrintSynchronouslyTypes = "";
                Assert.True(Printer.CanPrint(Printer.PrinterTypes.Novitus));
            }
            finally
            {
                Printer.Printers.Remove("COM-zajeta");
                Printer.PrintSynchronouslyTypes = stare;
            }
        }

        [Fact]
        public void Zadanie_powtorzone_nie_trafia_do_kolejki()
        {
            // A busy printer queues jobs, and a job equal in type and document id to one already
            // queued is dropped, so four calls leave three.
            var p = new ReceiptPrinter(drukarka(0, "zajeta")) { IsWorking = true };
            var doc = new DocInfo { _id = "x1" };
            p.print(T.NonFiscalReceipt, doc);
            p.print(T.NonFiscalReceipt, doc);
            p.print(T.Fiscalreceipt, doc);
            p.print(T.NonFiscalReceipt, new DocInfo { _id = "x2" });
            Assert.Equal(3, p.TaskQueue.Count);
        }

        [Fact]
        public void Drukarka_ktorej_nie_da_sie_otworzyc_cztery_proby_i_zadanie_odpada()
        {
            // startPrintotsPrepare fails for a printer with no spool folder and succeeds once the
            // folder exists.
            Assert.False(PosPrinterHelper.startPrintotsPrepare("brak-drukarki"));
            Directory.CreateDirectory(Path.Combine(spool, BON));
            Assert.True(PosPrinterHelper.startPrintotsPrepare(BON));
            var p = Printer.getPrinter(drukarka(0, "brak-drukarki"));
            var zad = new Printer.PrinterTask(T.Test, null);
            // A job on a printer that can't be opened is tried four times, then dropped; the
            // printer ends idle and no folder is made for it.
            p.print(zad);
            Assert.Equal(4, zad.trial);
            Assert.Empty(p.TaskQueue);
            Assert.False(p.IsWorking);
            Assert.False(Directory.Exists(Path.Combine(spool, "brak-drukarki")));
        }

        [Fact]
        public void Suma_fiskalna_rozna_o_ponad_10_groszy_przerywa_paragon()
        {
            // The lines add up to 19.00. A total of 19.11 differs by 0.11, over the 0.10 limit, so
            // the receipt is aborted and the document stays at status 0; 19.10 differs by exactly
            // 0.10 and the receipt closes.
            var zly = dokument(19.11m);
            string wyj = drukuj(1, T.Fiscalreceipt, zly, "COM-suma");
            Assert.Contains("AbortReceipt", wyj);
            Assert.DoesNotContain("CloseReceipt", wyj);
            // fiscalSum holds the sum of the printed items.
            Assert.Equal(19m, zly.fiscalSum);
            Assert.Equal(0, (int)pobierz("docs", zly._id)["status"]);

            var dobry = dokument(19.10m);
            wyj = drukuj(1, T.Fiscalreceipt, dobry, "COM-suma");
            Assert.Contains("CloseReceipt", wyj);
            Assert.Equal(11, (int)pobierz("docs", dobry._id)["status"]);
        }

        [Theory]
        [InlineData("Karta VISA", "amount: 1|zapłata|19.00|Karta kredytowa")]
        [InlineData("Przelew 7 dni", "amount: 4|do zapłaty |19.00|Przelewen")]
        [InlineData("Bon", "amount: 14|inna|19.00|Inna")]
        [InlineData("gotówka", "amount: 0||19.00|Zapłacono gotówką")]
        public void Forma_platnosci_wybrana_po_nazwie(string platnosc, string kwota)
        {
            // The payment form is picked from the payment name: "Karta VISA" gives type 1,
            // "Przelew 7 dni" 4 and "Bon" 14, while lower-case "gotówka" still gives cash, 0.
            string wyj = drukuj(1, T.Fiscalreceipt, dokument(19m, platnosc));
            Assert.Contains(kwota, wyj);
        }

        [Fact]
        public void Zamowienie_zwrot_kolejnosc_wydania_i_kelner_wedlug_ustawien()
        {
            // The order layout settings are shared, so finally sets all four back to true, the
            // state the other order tests expect.
            var s = Settings.Default;
            try
            {
                s.ZamKelnerNumer = false;
                s.ZamOpisStpka = false;
                string wyj = drukuj(0, T.Order, zamowienie(true));
                Assert.Contains("ZWROT", wyj);
                Assert.DoesNotContain("ZAMOWIENIE", wyj);
                // A returned order is headed ZWROT and each line is marked [-] and **ZWROT**;
                // serving groups are printed in order, each with a separator before it.
                Assert.Contains("[-]1  **ZWROT**Zupa", wyj);
                Assert.True(wyj.IndexOf("---- 1 ---") < wyj.IndexOf("Zupa") && wyj.IndexOf("Zupa") < wyj.IndexOf("---- 2 ---") && wyj.IndexOf("---- 2 ---") < wyj.IndexOf("Schabowy"));
                // With the waiter number off, only the name follows "Kelner: ."; with the footer
                // setting off, no print time appears.
                Assert.Contains("Kelner: .Anna", wyj);
                Assert.DoesNotContain("Czas wydruku", wyj);
                s.ZamKolejnosc = false;
                s.ZamKelnerNazwa = false;
                // With grouping and the waiter name off, neither group separators nor a waiter
                // line appear.
                wyj = drukuj(0, T.Order, zamowienie(false));
                Assert.DoesNotContain("---- 1 ---", wyj);
                Assert.DoesNotContain("Kelner", wyj);
            }
            finally
            {
                s.ZamKelnerNumer = s.ZamOpisStpka = s.ZamKolejnosc = s.ZamKelnerNazwa = true;
            }
        }

        [Fact]
        public void Pozycja_faktury_dostaje_stawke_w_nazwie_raz()
        {
            // The invoice is driven step by step on the fiscal printer: init, start, lines,
            // cancel.
            var fp = new FiscalPrinter(drukarka(1, "COM-fv"));
            var inv = new InvoiceInfo { number = 1, year = 2024, posid = "K1", customer = new CustomerInfo { address = new AddressInfo() }, lines = new List<InvoiceLineInfo>() };
            Assert.True(fp.initPrinter());
            Assert.True(fp.startInvoice(inv));
            var linia = new InvoiceLineInfo { _id = "5", description = "Sok", quantity = 1, totalTax = 4, um = "szt" };
            Assert.True(fp.printInvoicLine(linia));
            Assert.True(fp.printInvoicLine(linia));
            // Printing a line adds its rate to the description only once, so a second print still
            // leaves Sok 5%.
            Assert.Equal("Sok 5%", linia.description);
            var bez = new InvoiceLineInfo { _id = "x", description = "Usługa 23%", quantity = 1, totalTax = 10, um = "szt" };
            string dz = czytajDziennik();
            // A description already ending in a rate gets nothing added, and the line goes out
            // under letter A.
            Assert.True(fp.printInvoicLine(bez));
            Assert.Contains("InvoiceItem Usługa 23% | A |", czytajDziennik().Substring(dz.Length));
            // The invoice is cancelled instead of closed.
            Assert.True(fp.CancelInvoice());
        }
    }
}
