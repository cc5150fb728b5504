/*
 * Defines a data set of two typed tables built on TypedTable and TypedRow: one row per order
 * printer and one row per scale. It also has a text-trimming helper. The constructor creates both
 * tables and adds them to the set. Callers then create a row with a table's New...Row method, fill
 * its typed properties and attach it with the matching Add...Row method.
 */
using System.Data;
using DokumentLibraryCore;

namespace RestTest
{
    /// <summary>
    /// Printers of the print server (DrukarkiZamowien) and its scales (Wagi), kept in an XML file
    /// beside the program.
    /// </summary>
    public partial class dsZamowienia : DataSet
    {
        public enum LogStatus { ERROR, INFO, WARNING }
        public enum ConnectionState { CLOSING, CONECTED, CONECTING, RECONECTING, STOPED, ERROR }

        public DrukarkiZamowienDataTable DrukarkiZamowien { get; private set; }
        public WagiDataTable Wagi { get; private set; }

        public dsZamowienia()
        {
            // When the set is written as XML, this name becomes the root element, so changing it
            // changes the file layout.
            DataSetName = "dsZamowienia";
            DrukarkiZamowien = new DrukarkiZamowienDataTable();
            Wagi = new WagiDataTable();
            // Tables are added in this order, which is the order they have in Tables and in
            // written XML.
            Tables.Add(DrukarkiZamowien);
            Tables.Add(Wagi);
        }

        /// <summary>
        /// Trims the text and cuts it to maxLength characters.
        /// </summary>
        public static string cleanup(string text, int maxLength)
        {
            // Whitespace is trimmed before the length test, so it never counts against maxLength:
            // "  Bar 1  " with maxLength 4 trims to "Bar 1" (5 characters) and is cut to "Bar ". A
            // null text throws at Trim, and a negative maxLength throws at Substring.
            text = text.Trim();
            if (text.Length > maxLength)
            {
                text = text.Substring(0, maxLength);
            }
            return text;
        }

        public class DrukarkiZamowienDataTable : TypedTable<DrukarkiZamowienRow>
        {
            public DrukarkiZamowienDataTable() : base("DrukarkiZamowien", b => new DrukarkiZamowienRow(b),
                "Type:i", "PrinterName:s", "Port:s", "Driver:s", "LineLength:i", "Stawki:s")
            {
                // A row added without a LineLength value gets 40 from this column default.
                Columns["LineLength"].DefaultValue = 40;
            }
            public DrukarkiZamowienRow NewDrukarkiZamowienRow() { return NewTypedRow(); }
            /// <summary>
            /// Rows.Add throws if the row already belongs to a table, so each new row must be added
            /// exactly once.
            /// </summary>
            public void AddDrukarkiZamowienRow(DrukarkiZamowienRow row) { Rows.Add(row); }
        }

        public class DrukarkiZamowienRow : TypedRow
        {
            internal DrukarkiZamowienRow(DataRowBuilder rb) : base(rb) { }
            public int Type { get => G<int>(); set => S(value); }
            public string PrinterName { get => G<string>(); set => S(value); }
            public string Port { get => G<string>(); set => S(value); }
            public string Driver { get => G<string>(); set => S(value); }
            public int LineLength { get => G<int>(); set => S(value); }
            public string Stawki { get => G<string>(); set => S(value); }
        }

        public class WagiDataTable : TypedTable<WagiRow>
        {
            /// <summary>
            /// Each column entry pairs a name with a suffix, and WagiRow below exposes one property
            /// of the same name for each entry.
            /// </summary>
            public WagiDataTable() : base("Wagi", b => new WagiRow(b), "Port:s", "ScaleNumber:i", "LastRes:d") { }
            public WagiRow NewWagiRow() { return NewTypedRow(); }
            public void AddWagiRow(WagiRow row) { Rows.Add(row); }
        }

        public class WagiRow : TypedRow
        {
            internal WagiRow(DataRowBuilder rb) : base(rb) { }
            public string Port { get => G<string>(); set => S(value); }
            public int ScaleNumber { get => G<int>(); set => S(value); }
            public decimal LastRes { get => G<decimal>(); set => S(value); }
        }
    }
}
