using System;
using System.Data;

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
            DataSetName = "dsZamowienia";
            DrukarkiZamowien = new DrukarkiZamowienDataTable();
            Wagi = new WagiDataTable();
            Tables.Add(DrukarkiZamowien);
            Tables.Add(Wagi);
        }

        /// <summary>
        /// Trims the text and cuts it to maxLength characters.
        /// </summary>
        public static string cleanup(string text, int maxLength)
        {
            text = text.Trim();
            if (text.Length > maxLength)
            {
                text = text.Substring(0, maxLength);
            }
            return text;
        }

        public class DrukarkiZamowienDataTable : TypedTableBase<DrukarkiZamowienRow>
        {
            public DrukarkiZamowienDataTable()
            {
                TableName = "DrukarkiZamowien";
                Columns.Add("Type", typeof(int)).DefaultValue = 0;
                Columns.Add("PrinterName", typeof(string)).DefaultValue = "";
                Columns.Add("Port", typeof(string)).DefaultValue = "";
                Columns.Add("Driver", typeof(string)).DefaultValue = "";
                Columns.Add("LineLength", typeof(int)).DefaultValue = 40;
                Columns.Add("Stawki", typeof(string)).DefaultValue = "";
            }
            public int Count { get { return Rows.Count; } }
            public DrukarkiZamowienRow this[int index] { get { return (DrukarkiZamowienRow)Rows[index]; } }
            public DrukarkiZamowienRow NewDrukarkiZamowienRow() { return (DrukarkiZamowienRow)NewRow(); }
            public void AddDrukarkiZamowienRow(DrukarkiZamowienRow row) { Rows.Add(row); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new DrukarkiZamowienRow(builder); }
            protected override Type GetRowType() { return typeof(DrukarkiZamowienRow); }
        }

        public class DrukarkiZamowienRow : DataRow
        {
            internal DrukarkiZamowienRow(DataRowBuilder rb) : base(rb) { }
            public int Type { get { return (int)this["Type"]; } set { this["Type"] = value; } }
            public string PrinterName { get { return (string)this["PrinterName"]; } set { this["PrinterName"] = value; } }
            public string Port { get { return (string)this["Port"]; } set { this["Port"] = value; } }
            public string Driver { get { return (string)this["Driver"]; } set { this["Driver"] = value; } }
            public int LineLength { get { return (int)this["LineLength"]; } set { this["LineLength"] = value; } }
            public string Stawki { get { return (string)this["Stawki"]; } set { this["Stawki"] = value; } }
        }

        public class WagiDataTable : TypedTableBase<WagiRow>
        {
            public WagiDataTable()
            {
                TableName = "Wagi";
                Columns.Add("Port", typeof(string)).DefaultValue = "";
                Columns.Add("ScaleNumber", typeof(int)).DefaultValue = 0;
                Columns.Add("LastRes", typeof(decimal)).DefaultValue = 0m;
            }
            public int Count { get { return Rows.Count; } }
            public WagiRow this[int index] { get { return (WagiRow)Rows[index]; } }
            public WagiRow NewWagiRow() { return (WagiRow)NewRow(); }
            public void AddWagiRow(WagiRow row) { Rows.Add(row); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new WagiRow(builder); }
            protected override Type GetRowType() { return typeof(WagiRow); }
        }

        public class WagiRow : DataRow
        {
            internal WagiRow(DataRowBuilder rb) : base(rb) { }
            public string Port { get { return (string)this["Port"]; } set { this["Port"] = value; } }
            public int ScaleNumber { get { return (int)this["ScaleNumber"]; } set { this["ScaleNumber"] = value; } }
            public decimal LastRes { get { return (decimal)this["LastRes"]; } set { this["LastRes"] = value; } }
        }
    }
}
