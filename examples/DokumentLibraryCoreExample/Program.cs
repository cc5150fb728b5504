/*
 * Reads sample supplier files from the "dane" folder beside the executable into dsDokument
 * objects, prints each through Pokaz, and writes results to one output folder that every later
 * step shares. The ECOD invoice is first printed, then passed to sprawdzJednoski and written back
 * with savePCMFormat, and the saved text is echoed. The collector CSV is split into Doc_*.txt
 * files in that folder, and a Zebra label is printed with the output folder and printer name set
 * in the settings beforehand. When POS_SERVER is set, two one-line documents are sent under a
 * fresh group and read back with their lines.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using DokumentLibraryCore;
using iPosLib;

namespace DokumentLibraryCoreExample
{
    /// <summary>
    /// Example of DokumentLibraryCore: supplier files (ECOD, PC-Market, collector), a Zebra label
    /// sent to the spooler, documents for export read from the POS data server, unit mapping.
    /// Usage: DokumentLibraryCoreExample.exe [outputDir] (POS_SERVER and WINSPOOL_DIR from the
    /// environment).
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            string dane = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "dane");
            // The output folder is the first argument, or a DokumentLibraryCoreExample folder
            // under the temp path. CreateDirectory leaves an existing folder as it is, so a rerun
            // writes into the same folder.
            string wyj = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "DokumentLibraryCoreExample");
            Directory.CreateDirectory(wyj);
            Log.initLog(false, true, false, "Przyklad", 1, null);

            Console.WriteLine("== ECOD: faktura.xml");
            var ecod = new dsDokument();
            ecod.readFileECOD(Path.Combine(dane, "faktura.xml"));
            Pokaz(ecod);
            Console.WriteLine("  razem netto {0} VAT {1} brutto {2}", ecod.TotalNetAmount, ecod.TotalTaxAmount, ecod.TotalGrossAmount);
            foreach (dsDokument.TaxSummaryRow t in ecod.TaxSummary)
            {
                Console.WriteLine("  VAT {0}%: podstawa {1} podatek {2} brutto {3}", t.TaxRate, t.TaxableAmount, t.TaxAmount, t.GrossAmount);
            }

            Console.WriteLine("== PC-Market: dostawa.txt, jednostki przez " + dsKonfiguracja.getPath());
            var pcm = new dsDokument();
            pcm.readFilePCMarket(Path.Combine(dane, "dostawa.txt"));
            pcm.sprawdzJednoski();
            Pokaz(pcm);

            string zapis = Path.Combine(wyj, "faktura_pcm.txt");
            ecod.sprawdzJednoski();
            ecod.savePCMFormat(zapis, false);
            Console.WriteLine("== savePCMFormat: " + zapis);
            // The saved file is read back with code page 28592 (ISO-8859-2), the same code page
            // used for the collector files below.
            Console.WriteLine(File.ReadAllText(zapis, Encoding.GetEncoding(28592)));

            Console.WriteLine("== kolektor.csv podzielony na pliki PC-Market:");
            // The output folder is passed with a trailing directory separator. Only the files it
            // leaves there are shown next, found by the Doc_*.txt pattern.
            dsDokument.readKolektor(Path.Combine(dane, "kolektor.csv"), 0, 1, 2, 3, 4, true, false, "INW", wyj + Path.DirectorySeparatorChar, false, null);
            // GetFiles lists every matching file in the folder, including Doc_*.txt files left by
            // earlier runs into the same folder. OrderBy sorts them by full path so the listing
            // order is stable.
            foreach (string plik in Directory.GetFiles(wyj, "Doc_*.txt").OrderBy(p => p))
            {
                Console.WriteLine("-- " + plik);
                Console.WriteLine(File.ReadAllText(plik, Encoding.GetEncoding(28592)));
            }

            Console.WriteLine("== Etykieta Zebra na drukarke 'Zebra'");
            // When WINSPOOL_DIR is unset, the label is still printed, but no spool folder is
            // created and nothing is shown afterwards.
            string spool = Environment.GetEnvironmentVariable("WINSPOOL_DIR");
            if (spool != null)
            {
                Directory.CreateDirectory(Path.Combine(spool, "Zebra"));
            }
            // Both values are set on the shared Default settings object before the ZebraProcesor
            // is created and printFile is called.
            DokumentLibraryCore.Properties.Settings1.Default.ZebraTemDir = wyj;
            DokumentLibraryCore.Properties.Settings1.Default.ZebraPrinterName = "Zebra";
            bool ok = new ZebraProcesor().printFile(Path.Combine(dane, "etykieta.prn"), "5901234123464", 1.25m, "P/2024/7",
                new DateTime(2024, 4, 30), 30.00m, "SER-G", "Ser Gouda żółty|Käse aus Holland", "Białko 25 g\nTłuszcz 27 g", "mleko, sól, podpuszczka");
            Console.WriteLine("  wydrukowano: " + ok);
            if (spool != null)
            {
                // Takes the file that sorts last by name in the Zebra subfolder. It is null when
                // the folder is empty, and then nothing is printed.
                var doc = new DirectoryInfo(Path.Combine(spool, "Zebra")).GetFiles().OrderBy(f => f.Name).LastOrDefault();
                if (doc != null)
                {
                    Console.WriteLine("  " + doc.FullName + " (" + doc.Length + " bajtow):");
                    Console.WriteLine(File.ReadAllText(doc.FullName));
                }
            }

            string serwer = Environment.GetEnvironmentVariable("POS_SERVER");
            Console.WriteLine("== Dokumenty do eksportu z serwera danych " + serwer);
            if (serwer != null)
            {
                // Appending the current tick count makes the group name new on each run, so
                // documents sent by earlier runs do not share this group.
                string grupa = "przyklad" + DateTime.Now.Ticks;
                // The line value is computed as price times quantity, for example 9.50 × 2 = 19.00
                // here and 6.00 × 3 = 18.00 for the next call.
                WyslijDokument(serwer, grupa, 12, "Kawa", 2, 9.50m);
                WyslijDokument(serwer, grupa, 13, "Herbata", 3, 6.00m);
                var ipos = new dsDokument();
                ipos.getNagFromiPos(serwer, grupa, "");
                // For each header read from the server, that document's lines are fetched by its
                // TrN_ExtId into the same dsDokument's Elements, which are then printed.
                foreach (dsDokument.NaglowkiRow nag in ipos.Naglowki)
                {
                    Console.WriteLine("  {0} z {1:yyyy-MM-dd} (id {2})", nag.TrN_NumerPelny, nag.TrN_DataDok, nag.TrN_ExtId);
                    ipos.getElemFromiPos(serwer, nag.TrN_ExtId);
                    foreach (dsDokument.ElementsRow e in ipos.Elements)
                    {
                        Console.WriteLine("    {0}. {1} {2} {3} x {4} = {5}", e.Lp, e.Name, e.InvoiceQuantity, e.PackItemUnitOfMeasure, e.SellPrice, e.NetAmount);
                    }
                }
            }
        }

        /// <summary>
        /// Prints one header line and then one line per element. The widths keep the columns
        /// aligned: Lp is right-aligned in 2, Code is left-aligned in 14, Name is left-aligned in
        /// 22, quantity is right-aligned in 7 and the net price is 8 wide with two decimals.
        /// </summary>
        static void Pokaz(dsDokument d)
        {
            Console.WriteLine("  {0} ({1}) z {2:yyyy-MM-dd}, sprzedaz {3:yyyy-MM-dd}, termin {4:yyyy-MM-dd}, sprzedawca {5} NIP {6}",
                d.InvoiceNumber, d.format, d.InvoiceDate, d.SalesDate, d.InvoicePaymentDueDate, d.SellerName, d.SellerTaxID);
            foreach (dsDokument.ElementsRow e in d.Elements)
            {
                Console.WriteLine("  {0,2} {1,-14} {2,-22} {3,7} {4,-4} netto {5,8:0.00} VAT {6}% wartosc {7:0.00}",
                    e.Lp, e.Code, e.Name, e.InvoiceQuantity, e.UnitOfMeasure, e.InvoiceUnitNetPrice, e.TaxRate, e.NetAmount);
            }
        }

        // The POS itself creates these; lines have no iPosLib send call, so they go in as JSON.
        static void WyslijDokument(string serwer, string grupa, int numer, string towar, double ilosc, decimal cena)
        {
            // The shift is today's date in yyyyMMdd form, and the document comes from POS K1 under
            // the given group.
            var doc = new DocInfo { pos_group = grupa, number = numer, posid = "K1", shift = DateTime.Today.ToString("yyyyMMdd") };
            // The id that sendDocument returns becomes the line's document_id, which links the
            // line to this document. The document must therefore be sent before its line.
            string id = DocInfo.sendDocument(doc, serwer);
            // The quantity is a double and is cast to decimal before multiplying by the price. Tax
            // is 23 and the unit is "szt".
            var linia = new LineInfo { document_id = id, lp = 1, name = towar, quantity = ilosc, price = cena, value = cena * (decimal)ilosc, um = "szt", tax = 23 };
            using (var wc = new WebClient())
            {
                // Setting the JSON content type and UTF-8 makes product names with Polish letters
                // go out as UTF-8 JSON.
                wc.Headers[HttpRequestHeader.ContentType] = "application/json";
                wc.Encoding = Encoding.UTF8;
                // The server address is joined to "/lines" as given. On an error status,
                // WebClient.UploadString throws a WebException, which ends the example.
                wc.UploadString(serwer + "/lines", "PUT", linia.ToJsonString());
            }
        }
    }
}
