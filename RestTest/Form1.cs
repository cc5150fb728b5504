/*
 * A test window whose constructor builds every control in code: a row of buttons, a schema id box,
 * a grid bound to the printers table and, below, the printout type list beside a JSON box. Printer
 * rows live in ds, loaded from plikDrukarek when the file exists and written back only by the
 * Zapisz drukarki button; grid edits are not saved otherwise. Both PDF and JSON printing go to the
 * row returned by wybranaDrukarka.
 */
using DokumentLibraryCore;
using iPosLib;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace RestTest
{
    /// <summary>
    /// Main window: opens the GUS lookup, the scale and the fiscal printer check, runs ERP schemas,
    /// prints a PDF, and prints a document typed as JSON on the printer chosen in the grid of
    /// printers (kept in dsZamowienia.xml beside the program).
    /// </summary>
    public class Form1 : Form
    {
        public static string plikDrukarek = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "dsZamowienia.xml");
        dsZamowienia ds = new dsZamowienia();
        DataGridView gDrukarki = new DataGridView();
        ListBox lTypy = new ListBox();
        TextBox tJson = new TextBox();
        TextBox tSchematy = new TextBox();

        public Form1()
        {
            Text = "RestTest";
            // GUS credentials are copied into CustomerInfo's static fields before any window can
            // open the lookup.
            CustomerInfo.GusServer = Properties.Settings.Default.GusServer;
            CustomerInfo.GusKey = Properties.Settings.Default.GusKey;
            ClientSize = new Size(640, 480);
            if (File.Exists(plikDrukarek))
            {
                ds.ReadXml(plikDrukarek);
            }
            int x = 8;
            foreach (var b in new[] {
                Tuple.Create("GUS", (EventHandler)((s, e) => new GUSKntTest().ShowDialog())),
                Tuple.Create("Waga", (EventHandler)((s, e) => ScaleForm.runScale())),
                Tuple.Create("Novitus", (EventHandler)bNovitus_Click),
                Tuple.Create("PDF", (EventHandler)bPdf_Click),
                Tuple.Create("ERP", (EventHandler)bErp_Click),
                Tuple.Create("Zapisz drukarki", (EventHandler)((s, e) => ds.WriteXml(plikDrukarek))),
                Tuple.Create("Drukuj", (EventHandler)bDrukuj_Click) })
            {
                // Each button is named b plus the first word of its text, so Zapisz drukarki
                // becomes bZapisz. It is placed right of the previous one by that button's
                // preferred width plus 6 pixels.
                Button btn = new Button { Text = b.Item1, Name = "b" + b.Item1.Split(' ')[0], Location = new Point(x, 8), AutoSize = true };
                btn.Click += b.Item2;
                Controls.Add(btn);
                x += btn.PreferredSize.Width + 6;
            }
            Controls.Add(new Label { Text = "Schematy ERP (id,id):", Location = new Point(8, 43), AutoSize = true });
            tSchematy.SetBounds(150, 40, 200, 20);
            gDrukarki.SetBounds(8, 68, 624, 150);
            gDrukarki.DataSource = ds.DrukarkiZamowien;
            lTypy.SetBounds(8, 226, 150, 246);
            // The list shows every PrintoutsTypes value, and bDrukuj_Click casts SelectedItem back
            // to that enum.
            lTypy.DataSource = Enum.GetValues(typeof(Printer.PrintoutsTypes));
            tJson.Multiline = true;
            tJson.ScrollBars = ScrollBars.Vertical;
            tJson.SetBounds(166, 226, 466, 246);
            Controls.AddRange(new Control[] { tSchematy, gDrukarki, lTypy, tJson });
        }

        dsZamowienia.DrukarkiZamowienRow wybranaDrukarka()
        {
            // Falls back to the first grid row when none is current.
            DataGridViewRow r = gDrukarki.CurrentRow ?? (gDrukarki.Rows.Count > 0 ? gDrukarki.Rows[0] : null);
            return (dsZamowienia.DrukarkiZamowienRow)((System.Data.DataRowView)r.DataBoundItem).Row;
        }

        private void bNovitus_Click(object sender, EventArgs e)
        {
            // An empty string from the port form means no port was chosen, and nothing is printed.
            string port = NovitusPortForm.getPortConf();
            if (port != "")
            {
                Novitus.print(port);
            }
        }

        private void bPdf_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog { Filter = "PDF|*.pdf|*.*|*.*" };
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                Printer.printPDF(dlg.FileName, wybranaDrukarka().PrinterName);
            }
        }

        private void bErp_Click(object sender, EventArgs e)
        {
            // Every click replaces the static Erp.ERP with a new NastERP, so earlier results are
            // dropped. The schemas run even when PolaczSql returns false, and the message reports
            // both.
            Erp.ERP = new NastERP();
            bool polaczono = Erp.ERP.PolaczSql();
            int ile = Erp.ERP.uruchomSchematy(tSchematy.Text);
            string wynik = "Połączenie SQL: " + polaczono + "\nSchematy " + tSchematy.Text + ": " + ile;
            foreach (ResultLine l in Erp.ERP.ResultsList.Results)
            {
                wynik += "\n" + l.SchemaName + " " + l.ObjectName + ": " + l.Resoult;
            }
            MessageBox.Show(wynik, "ERP");
        }

        /// <summary>
        /// Reads the JSON with the class of the chosen printout type; the day report and the test
        /// printout take no document.
        /// </summary>
        private void bDrukuj_Click(object sender, EventArgs e)
        {
            Printer.PrintoutsTypes typ = (Printer.PrintoutsTypes)lTypy.SelectedItem;
            IPrintable doc = null;
            switch (typ)
            {
                case Printer.PrintoutsTypes.Fiscalreceipt:
                // Fiscal and non-fiscal receipts both read the JSON as DocInfo.
                case Printer.PrintoutsTypes.NonFiscalReceipt: doc = DocInfo.Deserialize(tJson.Text); break;
                case Printer.PrintoutsTypes.Invoice: doc = InvoiceInfo.Deserialize(tJson.Text); break;
                case Printer.PrintoutsTypes.ShiftRaport: doc = FiscalReportInfo.Deserialize(tJson.Text); break;
                case Printer.PrintoutsTypes.Order: doc = OrderInfo.Deserialize(tJson.Text); break;
                case Printer.PrintoutsTypes.ItemInfo: doc = ItemPrintInfo.Deserialize(tJson.Text); break;
            }
            // The printer object is built from the chosen grid row on each click and given the
            // type together with the document, which may be null.
            Printer.getPrinter(wybranaDrukarka()).print(typ, doc);
        }
    }
}
