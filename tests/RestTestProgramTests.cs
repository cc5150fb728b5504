/*
 * Drives RestTest the way its main window does. Form1 is opened and clicked, while the fiscal
 * printer check, PDF printing and ERP jobs are called directly. Printed output is checked as new
 * files in a per-printer spooler folder, and fiscal commands through the journal file named by
 * OICFP_JOURNAL. Settings and the printers file are written before the window or job reads them.
 */
using DokumentLibraryCore;
using RestTest;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Settings = RestTest.Properties.Settings;

namespace Tests
{
    /// <summary>
    /// The RestTest jobs started from the main window: the window itself, the fiscal printer check,
    /// PDF printing and the ERP connection.
    /// </summary>
    public class RestTestProgramTests
    {
        static string serwer = Environment.GetEnvironmentVariable("POS_SERVER");
        static string spool = Environment.GetEnvironmentVariable("WINSPOOL_DIR");

        /// <summary>
        /// Lists what is already spooled for a printer, creating its folder first, so a test can
        /// compare before and after a print.
        /// </summary>
        static string[] wydruki(string drukarka)
        {
            Directory.CreateDirectory(Path.Combine(spool, drukarka));
            return Directory.GetFiles(Path.Combine(spool, drukarka));
        }

        [Fact]
        public void Form1_opens_with_the_printers_file_and_prints_from_Drukuj()
        {
            Settings.Default.SerwerDanych = serwer;
            var ds = new dsZamowienia();
            var r = ds.DrukarkiZamowien.NewDrukarkiZamowienRow();
            r.Type = 0;
            r.PrinterName = "Okno";
            r.Stawki = "A:23";
            ds.DrukarkiZamowien.AddDrukarkiZamowienRow(r);
            // Form1 takes its printer list from plikDrukarek, so the file is written before the
            // window is created.
            Form1.plikDrukarek = Path.Combine(Path.GetTempPath(), "dsZamowienia-okno.xml");
            ds.WriteXml(Form1.plikDrukarek);
            var przed = wydruki("Okno");

            using (var okno = new Form1())
            {
                okno.Show();
                // DoEvents lets the shown window finish loading before its controls are read.
                Application.DoEvents();
                var przyciski = okno.Controls.OfType<Button>().Select(b => b.Text).ToArray();
                // The button order is part of the check, so adding or moving a button changes this
                // list.
                Assert.Equal(new[] { "GUS", "Waga", "Novitus", "PDF", "ERP", "Zapisz drukarki", "Drukuj" }, przyciski);
                // Choosing the Test printout and pressing Drukuj should send exactly one job to
                // the printer named Okno.
                okno.Controls.OfType<ListBox>().Single().SelectedItem = Printer.PrintoutsTypes.Test;
                okno.Controls.OfType<Button>().Single(b => b.Text == "Drukuj").PerformClick();
                okno.Close();
            }

            string nowy = Assert.Single(wydruki("Okno").Except(przed));
            // Only the first two bytes are compared: the fixed command the spooled output starts
            // with.
            Assert.Equal(new byte[] { 0x1B, (byte)'@' }, File.ReadAllBytes(nowy).Take(2).ToArray());
        }

        [Fact]
        public void Novitus_beeps_reads_the_clock_into_a_message_box_and_displays_text()
        {
            string dziennik = Environment.GetEnvironmentVariable("OICFP_JOURNAL");
            int przed = File.Exists(dziennik) ? File.ReadAllLines(dziennik).Length : 0;
            // Novitus.print waits on a message box, so this WinForms timer closes every open form
            // each 200 ms and counts them, letting the call return.
            var zegar = new Timer { Interval = 200 };
            int zamkniete = 0;
            zegar.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                {
                    f.Close();
                    zamkniete++;
                }
            };
            zegar.Start();
            Novitus.print("TCP/IP 127.0.0.1");
            zegar.Stop();

            // One close means exactly one window, the clock message box, was shown.
            Assert.Equal(1, zamkniete);
            // Only journal lines appended during this test are checked.
            string[] linie = File.ReadAllLines(dziennik).Skip(przed).ToArray();
            Assert.Contains(linie, l => l.Contains("Beep"));
            Assert.Contains(linie, l => l.Contains("ReadClock"));
            Assert.Contains(linie, l => l.Contains("DisplayText Witaj iPos"));
        }

        [Fact]
        public void PrintPDF_sends_the_file_unchanged_to_the_spooler()
        {
            string pdf = Path.Combine(Path.GetTempPath(), "proba.pdf");
            File.WriteAllText(pdf, "%PDF-1.4\n1 0 obj<<>>endobj\n%%EOF\n");
            var przed = wydruki("PdfDrukarka");

            Printer.printPDF(pdf, "PdfDrukarka");

            string nowy = Assert.Single(wydruki("PdfDrukarka").Except(przed));
            // The spooled file must match the PDF byte for byte, and an unknown printer name must
            // throw.
            Assert.Equal(File.ReadAllBytes(pdf), File.ReadAllBytes(nowy));
            Assert.ThrowsAny<Exception>(() => Printer.printPDF(pdf, "BrakDrukarki"));
        }

        [Fact]
        public void NastERP_connects_with_the_saved_settings_and_runs_the_typed_schemas()
        {
            string grupa = "erp" + Guid.NewGuid().ToString("N").Substring(0, 6);
            iPosLib.DocInfo.sendDocument(new iPosLib.DocInfo { pos_group = grupa, number = 1, shift = "20240105", posid = "K1" }, serwer);
            var s = new dsSchematyImportu();
            var sch = s.ImportSchemat.NewImportSchematRow();
            sch.Isc_Id = 1; sch.Isc_Rodzaj = 1; sch.Isc_Name = "Dokumenty"; sch.Isc_Serwer = serwer; sch.Isc_DB = grupa;
            s.ImportSchemat.AddImportSchematRow(sch);
            s.WriteXml(dsSchematyImportu.getPath());
            // Port 1 makes the SQL connection fail, yet the document schema still runs and loads
            // the group's one document.
            Settings.Default.SqlServer = "127.0.0.1,1";

            Erp.ERP = new NastERP();
            Assert.False(Erp.ERP.PolaczSql());
            Assert.Equal(1, Erp.ERP.uruchomSchematy("1"));
            Assert.Equal(1, Erp.ERP.dokument.Naglowki.Count);
        }
    }
}
