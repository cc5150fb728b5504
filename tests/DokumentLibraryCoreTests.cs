/*
 * Exercises DokumentLibraryCore end to end. Each reader (ECOD XML, PC-Market text, collector CSV,
 * POS server documents) fills a dsDokument, and the test then checks its header fields and
 * Elements rows. Some readers are chained with savePCMFormat to show that a written file reads
 * back the same. Files go to a per-instance temporary folder, and the POS server and spooler
 * folder come from environment variables. Several tests share static state through Erp, the
 * settings singletons and configuration files saved at fixed paths, so each one writes its XML
 * before running the code that reads it.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using DokumentLibraryCore;
using iPosLib;
using Xunit;

namespace Tests
{
    public class DokumentLibraryCoreTests
    {
        /// <summary>
        /// Sample input files are looked up in a data folder beside the test assembly; ecod.xml
        /// there is the invoice several tests read.
        /// </summary>
        static readonly string Data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
        /// <summary>
        /// Base URL of the POS data server; WyslijDokument and the iPos and schema tests append
        /// collection paths such as /lines to it.
        /// </summary>
        static readonly string PosServer = Environment.GetEnvironmentVariable("POS_SERVER");
        /// <summary>
        /// xUnit creates one class instance per test, so each test gets its own folder and files
        /// with equal names never collide.
        /// </summary>
        readonly string tmp = Path.Combine(Path.GetTempPath(), "dlc_" + Guid.NewGuid().ToString("N"));

        public DokumentLibraryCoreTests()
        {
            // Invariant culture makes decimal points and short dates in asserted text independent
            // of the machine; the PC-Market test switches to pl-PL on purpose.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            Directory.CreateDirectory(tmp);
        }

        static string Spool(string printer)
        {
            // Printed output lands as files under WINSPOOL_DIR, one subfolder per printer name;
            // creating it first lets a test list it before anything prints.
            string dir = Path.Combine(Environment.GetEnvironmentVariable("WINSPOOL_DIR"), printer);
            Directory.CreateDirectory(dir);
            return dir;
        }

        // A POS document with its lines put on the data server (lines have no iPosLib send call).
        static string WyslijDokument(string grupa, int numer, params LineInfo[] linie)
        {
            // The header carries the group, number, shift, POS id and the date parts that the
            // export later reads back as the document date.
            var doc = new DocInfo { pos_group = grupa, number = numer, shift = "20240305", posid = "K1", year = 2024, month = 3, dayofmonth = 5 };
            string id = DocInfo.sendDocument(doc, PosServer);
            // sendDocument gives the new document id; an empty one means there is nothing for the
            // lines below to point to.
            Assert.False(string.IsNullOrEmpty(id));
            foreach (var l in linie)
            {
                // Each line is tied to its document through document_id before it is sent.
                l.document_id = id;
                using (var wc = new WebClient())
                {
                    wc.Headers[HttpRequestHeader.ContentType] = "application/json";
                    wc.Encoding = Encoding.UTF8;
                    // Each PUT to the lines collection creates one line, with the JSON body in
                    // UTF-8 so Polish names survive.
                    wc.UploadString(PosServer + "/lines", "PUT", l.ToJsonString());
                }
            }
            return id;
        }

        [Fact]
        public void Ecod_HeaderLinesTotalsAndTaxSummary()
        {
            var d = new dsDokument();
            d.readFilie(Path.Combine(Data, "ecod.xml"), dsSchematyImportu.TypSchematu.ECOD);
            // readFilie picks the parser from the schema type and records which format it used.
            Assert.Equal(dsDokument.Format.ECOD, d.format);
            Assert.Equal("FV/123/2024", d.InvoiceNumber);
            Assert.Equal(new DateTime(2024, 3, 19), d.InvoicePaymentDueDate);
            Assert.Equal(14, d.InvoicePaymentTerms);
            Assert.Equal("Hurtownia Łąka", d.SellerName);
            Assert.Equal(2, d.Elements.Count);
            Assert.Equal("MLK_1", d.Elements[0].Code);
            Assert.Equal(1.5m, d.Elements[1].InvoiceQuantity);
            Assert.Equal("KGM", d.Elements[1].PackItemUnitOfMeasure);
            Assert.Equal(2, d.TotalLines);
            // Summary totals are taken as written: 55.00 net plus 8.15 tax gives 63.15 gross.
            Assert.Equal(55.00m, d.TotalNetAmount);
            Assert.Equal(8.15m, d.TotalTaxAmount);
            Assert.Equal(63.15m, d.TotalGrossAmount);
            // Tax summary rows keep file order and hold rates and amounts as strings, so the 23%
            // row's gross is compared as text.
            Assert.Equal(new[] { "5", "23" }, d.TaxSummary.Select(r => r.TaxRate).ToArray());
            Assert.Equal("36.90", d.TaxSummary[1].GrossAmount);
        }

        [Fact]
        public void Ecod_BadFileReachesTheCaller()
        {
            string zly = Path.Combine(tmp, "zly.xml");
            File.WriteAllText(zly, "<Document-Invoice><Invoice-Header><InvoiceNumber>X</Invo");
            var d = new dsDokument();
            // Truncated XML must surface as InvalidDataException instead of leaving a half-filled
            // document, and the header stays unset.
            Assert.Throws<InvalidDataException>(() => d.readFileECOD(zly));
            Assert.Null(d.InvoiceNumber);

            // A well-formed file without a summary is not taken as a whole document.
            string bez = Path.Combine(tmp, "bez.xml");
            // Renaming the summary element keeps the XML well-formed but removes the totals
            // section.
            File.WriteAllText(bez, File.ReadAllText(Path.Combine(Data, "ecod.xml")).Replace("Invoice-Summary", "Brak"));
            Assert.Throws<InvalidDataException>(() => d.readFileECOD(bez));
        }

        [Fact]
        public void PcMarket_ReadGrossPriceKeepsCodeAndSaveRoundTrip()
        {
            // quantities are written with a dot, whatever the machine's culture
            Thread.CurrentThread.CurrentCulture = new CultureInfo("pl-PL");
            string plik = Path.Combine(tmp, "pz.txt");
            // The file is written in code page 28592, the encoding used for this format. A price
            // field's prefix tells its kind: n marks a net price and b a gross one.
            File.WriteAllLines(plik, new[] {
                "NrDok:PZ 15/2024", "Data:05.03.2024", "NazwaWystawcy:Piekarnia Żytnia", "NIPWystawcy:5260000000",
                "TerminPlatn:2024-03-20", "Magazyn:MAG1", "IloscLinii:2",
                "Linia:Nazwa{Chleb}Kod{5900000000011}Vat{8}Jm{szt}Ilosc{3.00}Cena{n2.50}CenaSp{b4.32}",
                "Linia:Nazwa{Ser}Kod{5900000000028}Vat{23}Jm{kg}Ilosc{1.5}Cena{b12.30}" }, Encoding.GetEncoding(28592));
            var d = new dsDokument();
            d.readFilie(plik, dsSchematyImportu.TypSchematu.PCMarket);
            Assert.Equal("PZ 15/2024", d.InvoiceNumber);
            Assert.Equal(new DateTime(2024, 3, 5), d.SalesDate);
            Assert.Equal(new DateTime(2024, 3, 20), d.InvoicePaymentDueDate);
            Assert.Equal("Piekarnia Żytnia", d.SellerName);
            Assert.Equal("MAG1", d.InvoiceMag);
            var chleb = d.Elements[0];
            Assert.Equal("5900000000011", chleb.Code);
            Assert.Equal("szt", chleb.UnitOfMeasure);
            // n2.50 is kept as the net unit price, and quantity 3 gives NetAmount 3 × 2.50 = 7.50.
            Assert.Equal(2.50m, chleb.InvoiceUnitNetPrice);
            Assert.Equal(7.50m, chleb.NetAmount);
            Assert.Equal(3m, chleb.InvoiceQuantity);
            // The gross sale price b4.32 at 8% VAT is turned into net: 4.32 / 1.08 = 4.00.
            Assert.Equal(4.00m, chleb.SellPrice);
            // The gross purchase price b12.30 at 23% VAT becomes net: 12.30 / 1.23 = 10.00.
            Assert.Equal(10.00m, d.Elements[1].InvoiceUnitNetPrice);

            string zapis = Path.Combine(tmp, "zapis.txt");
            // The saved file writes net prices with an n prefix and two decimals and puts Kod
            // before Nazwa; linie[3] is the second item line.
            d.savePCMFormat(zapis, false);
            string[] linie = File.ReadAllLines(zapis, Encoding.GetEncoding(28592));
            Assert.Equal("IloscLinii:2", linie[1]);
            Assert.Equal("Linia:Kod{5900000000028}Nazwa{Ser}Ilosc{1.50}Cena{n10.00}Vat{23}Jm{kg}", linie[3]);
            var d2 = new dsDokument();
            // Reading the saved file back gives the same quantities, so the dot-decimal format
            // round-trips under pl-PL.
            d2.readFilePCMarket(zapis);
            Assert.Equal(new[] { 3m, 1.5m }, d2.Elements.Select(e => e.InvoiceQuantity).ToArray());
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        }

        [Fact]
        public void Kolektor_SplitByDocumentNumberPricesInGrosze()
        {
            string csv = Path.Combine(tmp, "kolektor.csv");
            // The columns hold code, quantity, price in grosze, name and document number; two rows
            // share number 7 and one has 8.
            File.WriteAllLines(csv, new[] { "5900000000011,2,250,Chleb,7", "5900000000028,1.5,1230,Ser,7", "5900000000035,4,99,Woda,8" });
            string wyj = tmp + Path.DirectorySeparatorChar;
            // Column indexes 0 to 4 map code, quantity, price, name and document number. Each
            // distinct document number gets its own file, Doc_<prefix>_<number>.txt, in the output
            // folder, which is passed with a trailing separator.
            dsDokument.readKolektor(csv, 0, 1, 2, 3, 4, true, false, "INW", wyj, false, null);
            string[] pliki = Directory.GetFiles(tmp, "Doc_*.txt").Select(Path.GetFileName).OrderBy(f => f).ToArray();
            Assert.Equal(new[] { "Doc_INW_7.txt", "Doc_INW_8.txt" }, pliki);
            var d = new dsDokument();
            d.readFilePCMarket(Path.Combine(tmp, "Doc_INW_7.txt"));
            Assert.Equal(2, d.Elements.Count);
            // Prices are divided by 100: 250 becomes 2.50 and 1230 becomes 12.30.
            Assert.Equal(2.50m, d.Elements[0].InvoiceUnitNetPrice);
            Assert.Equal(12.30m, d.Elements[1].InvoiceUnitNetPrice);
            Assert.Contains("Linia:Kod{5900000000035}Nazwa{Woda}Ilosc{4.00}Cena{n0.99}", File.ReadAllText(Path.Combine(tmp, "Doc_INW_8.txt")));

            // without a document-number column the whole file is one document
            dsDokument.readKolektor(csv, 0, 1, 2, 3, -1, true, false, "INW", wyj, false, null);
            // With -1 the file name has no number suffix, and the one file holds all three rows.
            Assert.Equal(3, File.ReadAllLines(Path.Combine(tmp, "Doc_INW.txt"), Encoding.GetEncoding(28592)).Count(l => l.StartsWith("Linia:")));

            var k = new dsDokument();
            // The instance overload loads rows into this document instead of writing files, and
            // here prices stay as written: row three gives 4 × 99 = 396.
            k.readKolektor(csv, 0, 1, 2, -1, false);
            Assert.Equal(3, k.Elements.Count);
            Assert.Equal(396m, k.Elements[2].NetAmount);
        }

        [Fact]
        public void Zebra_PrintRowFillsTemplateAndSpools()
        {
            string dir = Spool("ZebraTest");
            // ZebraProcesor reads the template folder and the printer name from the shared
            // settings, so both are set before printing.
            DokumentLibraryCore.Properties.Settings1.Default.ZebraTemDir = tmp;
            DokumentLibraryCore.Properties.Settings1.Default.ZebraPrinterName = "ZebraTest";
            File.WriteAllText(Path.Combine(tmp, "wzor.prn"),
                "^XA[[NAZWA:1]]/[[NAZWA:2]]/[[NAZWA:3]]/[[NAZWA:4]]|[[MA:3]]|[[MA:2]]|[[MA:1]]|[[MA:0]]|[[MA]]|[[KOD]]|[[EAN]]|[[PARTIA]]|[[TERMIN]]|[[CENA]]|[[TAB:1]]|[[TAB:2]]|[[TAB:3]]|[[SKLAD:1]]^XZ");
            var t = new dsTowary();
            var row = t.Towary.NewTowaryRow();
            // The name holds a newline, a pipe, an equals sign and quotes, which shows how it is
            // split and which characters are replaced.
            row.Name = "Käse Żółty\nGröße|B=\"1\"";
            row.Code = "KÄ1";
            row.EAN = "5901234123457";
            row.ExtId = "P/7";
            row.Weight = 1.2346m;
            row.Price = 12.5m;
            row.Description = "Białko 20g\r\nTłuszcz 5g|Mleko, sól";
            row.Parm1 = "";
            t.Towary.AddTowaryRow(row);

            Assert.True(new ZebraProcesor().printRow(row));
            string[] pliki = Directory.GetFiles(dir);
            Assert.Single(pliki);
            // The name is split on the newline and the pipe. Polish letters lose their diacritics,
            // umlauts and ß become backslash hex escapes, and = and quotes become underscores,
            // giving B_1_. Weight 1.2346 gives 1.235, 1.23, 1.2 and 1. The description splits on
            // CRLF into TAB:1 and TAB:2, the text after its pipe goes to SKLAD:1, and TAB:3 stays
            // empty.
            Assert.Equal("^XAK\\84se Zolty/Gr\\94\\E1e/B_1_/|1.235 kg|1.23 kg|1.2 kg|1 kg|1.2346 kg|K\\8E1|5901234123457|P/7|"
                + DateTime.Today.ToShortDateString() + "|12.50|Bialko 20g|Tluszcz 5g||Mleko, sol^XZ", File.ReadAllText(pliki[0]));
            // No tmp_ files are left in the template folder once the label is spooled.
            Assert.Empty(Directory.GetFiles(tmp, "tmp_*"));

            DokumentLibraryCore.Properties.Settings1.Default.ZebraPrinterName = "NieMaTakiej";
            // An empty template path or a missing template file makes printFile return false
            // instead of throwing.
            Assert.False(new ZebraProcesor().printFile("", "1", 0, "", DateTime.Today, 0, "", "", "", ""));
            Assert.False(new ZebraProcesor().printFile(Path.Combine(tmp, "brak.prn"), "1", 0, "", DateTime.Today, 0, "", "", "", ""));
            // The printer name is cleared so other tests don't inherit it through the shared
            // settings.
            DokumentLibraryCore.Properties.Settings1.Default.ZebraPrinterName = "";
        }

        [Fact]
        public void IPos_DocumentsForExportAndTheirLines()
        {
            // A random group name keeps this test's documents apart from any others stored on the
            // same server.
            string grupa = "g12_" + Guid.NewGuid().ToString("N").Substring(0, 6);
            string id = WyslijDokument(grupa, 41,
                new LineInfo { lp = 1, name = "Kawa", quantity = 2, price = 9.5m, orginal_price = 10m, tax = 23, value = 19m, um = "szt", article_remote_id = 7 },
                new LineInfo { lp = 2, name = "Storno", quantity = 1, storno = true },
                new LineInfo { lp = 3, name = "Zero", quantity = 0 });
            var d = new dsDokument();
            // getNagFromiPos turns each document of the group into a header row and keeps the
            // server id in TrN_ExtId, which getElemFromiPos then uses to fetch the lines.
            d.getNagFromiPos(PosServer, grupa, "");
            Assert.Equal(1, d.Naglowki.Count);
            var nag = d.Naglowki[0];
            Assert.Equal(id, nag.TrN_ExtId);
            // The full number joins number, shift and POS id with slashes.
            Assert.Equal("41/20240305/K1", nag.TrN_NumerPelny);
            Assert.Equal(new DateTime(2024, 3, 5), nag.TrN_DataDok);
            d.getElemFromiPos(PosServer, nag.TrN_ExtId);
            // Storno lines and zero-quantity lines are left out, so only the first of the three
            // remains.
            Assert.Equal(1, d.Elements.Count);
            Assert.Equal("Kawa", d.Elements[0].Name);
            // OptimaId is taken from the line's article_remote_id.
            Assert.Equal(7, d.Elements[0].OptimaId);
            Assert.Equal(2m, d.Elements[0].InvoiceQuantity);
            Assert.Equal(19m, d.Elements[0].NetAmount);
        }

        [Fact]
        public void Schematy_DocumentsFilesUnknownIdAndMissingModule()
        {
            string grupa = "g16_" + Guid.NewGuid().ToString("N").Substring(0, 6);
            WyslijDokument(grupa, 1, new LineInfo { lp = 1, name = "A", quantity = 1 });
            WyslijDokument(grupa, 2, new LineInfo { lp = 1, name = "B", quantity = 1 });
            var s = new dsSchematyImportu();
            // dodaj adds one schema row. Schema 1 reads the group's documents from the server,
            // schema 2 has a kind whose module is absent, and schema 3 takes files in ECOD format.
            Action<int, int, int, string, string> dodaj = (id, rodzaj, typ, serwer, db) =>
            {
                var r = s.ImportSchemat.NewImportSchematRow();
                r.Isc_Id = id; r.Isc_Rodzaj = rodzaj; r.Isc_Typ = typ; r.Isc_Name = "S" + id; r.Isc_Serwer = serwer; r.Isc_DB = db;
                s.ImportSchemat.AddImportSchematRow(r);
            };
            dodaj(1, 1, 0, PosServer, grupa);
            dodaj(2, 6, 0, "", "");
            dodaj(3, 1, (int)dsSchematyImportu.TypSchematu.ECOD, "", "");
            // The schemas are saved where dsSchematyImportu.getPath points before they are run.
            s.WriteXml(dsSchematyImportu.getPath());
            // PP is a shared list of files to process, cleared so only the two rows below take
            // part; Stan 1 marks a file as waiting and 2 as done.
            dsPobieraniePlikow.PP.Pliki.Clear();
            var zly = dsPobieraniePlikow.PP.Pliki.NewPlikiRow();
            zly.SciezkaPliku = Path.Combine(tmp, "brak.xml");
            zly.Stan = 1;
            dsPobieraniePlikow.PP.Pliki.AddPlikiRow(zly);
            var plik = dsPobieraniePlikow.PP.Pliki.NewPlikiRow();
            plik.SciezkaPliku = Path.Combine(Data, "ecod.xml");
            plik.Stan = 1;
            dsPobieraniePlikow.PP.Pliki.AddPlikiRow(plik);

            // Both SQL connections are cleared, so the schemas run with no database attached.
            Erp.conn = null;
            Erp.remoteConn = null;
            var erp = new Erp { dokument = new dsDokument(), kontrahenci = new dsKontrahenci() };
            // Console output is captured in a StringWriter so the logged messages can be checked.
            Log.initLog(false, true, false, "test", 4, null);
            Erp.ERP = erp;
            var log = new StringWriter();
            var stary = Console.Out;
            Console.SetOut(log);
            int wynik;
            // The id list mixes a valid document schema, an unknown id, a non-numeric entry, a
            // schema with an absent module and a file schema; each bad entry is reported and the
            // rest still run.
            try { wynik = erp.uruchomSchematy("1,99,6x,2,3"); }
            finally { Console.SetOut(stary); }
            string txt = log.ToString();
            Assert.Equal(4, wynik);
            Assert.Contains("Brak schematu o id 99", txt);
            Assert.DoesNotContain("błąd podczas wykonywania zapytania", txt);
            Assert.Contains("Moduł dsKontrahenci (schemat 2, rodzaj 6) nie jest częścią tego programu", txt);
            // Exactly two entries are reported as schema errors.
            Assert.Equal(2, txt.Split('\n').Count(l => l.Contains("Błąd schematu")));
            // a file that can't be read is logged, stays waiting and doesn't stop the next one
            Assert.Contains("Błąd przetwarzania pliku " + zly.SciezkaPliku, txt);
            Assert.Equal(1, zly.Stan);
            Assert.Equal(2, plik.Stan);
            // The ECOD file processed last stays loaded in the shared document.
            Assert.Equal("FV/123/2024", erp.dokument.InvoiceNumber);
            // The file list is saved back with the new state.
            Assert.Contains("Stan>2<", File.ReadAllText(dsPobieraniePlikow.getPath()));
        }

        [Fact]
        public void MySql_ConnectsOnGivenPort()
        {
            // PolaczMySQL opens the connection on the given port and also keeps it in
            // Erp.MySQLconnection.
            var c = Erp.PolaczMySQL("127.0.0.1", int.Parse(Environment.GetEnvironmentVariable("MYSQL_PORT")),
                Environment.GetEnvironmentVariable("MYSQL_DB"), Environment.GetEnvironmentVariable("MYSQL_USER"),
                Environment.GetEnvironmentVariable("MYSQL_PASSWORD"));
            Assert.Equal(System.Data.ConnectionState.Open, c.State);
            Assert.Same(c, Erp.MySQLconnection);
            // Asking the server for @@port shows the port argument was used and not a default.
            Assert.Equal(Environment.GetEnvironmentVariable("MYSQL_PORT"), new MySql.Data.MySqlClient.MySqlCommand("SELECT @@port", c).ExecuteScalar().ToString());
            c.Close();
        }

        [Fact]
        public void SqlServer_FailsQuietly()
        {
            // Port 1 on localhost refuses the connection: PolaczSql returns false yet leaves a
            // connection object in Erp.conn.
            Assert.False(Erp.PolaczSql("127.0.0.1,1", "erp", "u", "p"));
            Assert.NotNull(Erp.conn);
            Erp.conn = null;
            // With conn cleared, PreExecquteQuery has to return without throwing.
            dsDokument.PreExecquteQuery(null, "select 1");

            // a file saved without the export flag, or no header and no selection, marks nothing
            var d = new dsDokument { TrNId = 5 };
            d.Elements.AddElementsRow(d.Elements.NewElementsRow());
            Log.initLog(false, true, false, "test", 4, null);
            var log = new StringWriter();
            var stary = Console.Out;
            Console.SetOut(log);
            try
            {
                d.savePCMFormat(Path.Combine(tmp, "bez_eksportu.txt"), false);
                // With id 0 there is nothing to mark and nothing is logged; with id 5 the attempt
                // fails for lack of a connection and logs Błąd oznaczania.
                d.setNagasExported(null, 0, "");
                Assert.DoesNotContain("Błąd oznaczania", log.ToString());
                d.setNagasExported(null, 5, "");
            }
            finally { Console.SetOut(stary); }
            Assert.Contains("Błąd oznaczania", log.ToString());
        }

        [Fact]
        public void Jednostki_HeaderRowAndHelpers()
        {
            var konf = new dsKonfiguracja();
            // Jednostki maps a unit from the file (PCE) to the ERP one (szt); KGM has no row and
            // stays as it is.
            var j = konf.Jednostki.NewJednostkiRow(); j.JM = "PCE"; j.JMErp = "szt"; konf.Jednostki.AddJednostkiRow(j);
            konf.WriteXml(dsKonfiguracja.getPath());
            var d = new dsDokument();
            d.readFileECOD(Path.Combine(Data, "ecod.xml"));
            // sprawdzJednoski applies the mapping saved just above to both unit columns of each
            // element.
            d.sprawdzJednoski();
            Assert.Equal(new[] { "szt", "KGM" }, d.Elements.Select(e => e.UnitOfMeasure).ToArray());
            Assert.Equal(new[] { "szt", "KGM" }, d.Elements.Select(e => e.PackItemUnitOfMeasure).ToArray());

            // Raising by 10% takes 2.50 to 2.75, and NetAmount is recomputed from the new price:
            // 10 × 2.75 = 27.50.
            d.ZmienCeneOProcent(10);
            Assert.Equal(2.75m, d.Elements[0].InvoiceUnitNetPrice);
            Assert.Equal(27.50m, d.Elements[0].NetAmount);

            // actuailzeCurRow copies the parsed header fields and the line count into currRow, a
            // header row not yet added to Naglowki.
            d.actuailzeCurRow();
            Assert.Equal(new DateTime(2024, 3, 5), d.currRow.TrN_DataDok);
            Assert.Equal(new DateTime(2024, 3, 19), d.currRow.PaymentDueDate);
            Assert.Equal(2, d.currRow.TrN_Lines);
            d.currRow.TrN_TrNID = 5;
            d.currRow.MAG_Symbol = "MAG1";
            d.Naglowki.AddNaglowkiRow(d.currRow);
            var n = d.Naglowki.NewNaglowkiRow(); n.TrN_TrNID = 6; n.MAG_Symbol = "MAG2"; n.TrN_DataDok = DateTime.Today; d.Naglowki.AddNaglowkiRow(n);
            // getMagazyny lists the headers' warehouse symbols in order; createDokNagFromDokList
            // builds a parenthesised list of the ids in one warehouse, here only 6.
            Assert.Equal(new[] { "MAG1", "MAG2" }, d.getMagazyny().ToArray());
            Assert.Equal("( 6 )", d.createDokNagFromDokList("MAG2"));

            var h = new dsDokument();
            h.Naglowki.AddNaglowkiRow(h.Naglowki.NewNaglowkiRow());
            h.Naglowki[0].TrN_DataDok = h.Naglowki[0].TrN_DataOpe = new DateTime(2024, 1, 1);
            // With no payment terms, the due date is set seven days after the document date.
            h.actuailzeHeader();
            Assert.Equal(new DateTime(2024, 1, 8), h.InvoicePaymentDueDate);

            Assert.Equal("A&B c", Erp.StripHTML("<p class=\"x\">A&amp;B</p> c"));
            // uruchomProgram returns the process exit code, here 3 from the shell; with the third
            // argument false it gives 0 for a program that ends normally.
            Assert.Equal(3, dsDokument.uruchomProgram("/bin/sh", "-c \"exit 3\""));
            Assert.Equal(0, dsDokument.uruchomProgram("/bin/sh", "-c \"sleep 1\"", false));
        }
    }
}
