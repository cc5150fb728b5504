using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;

namespace DokumentLibraryCore
{
    /// <summary>
    /// Shared base of the hand-written typed DataSet tables: columns are given as "name:type"
    /// (s string, i int, d decimal, t DateTime); a trailing "?" leaves the column without a
    /// default, so reading it on a row that never set it throws as generated typed rows do.
    /// </summary>
    public class TypedTable<TRow> : DataTable, IEnumerable<TRow> where TRow : DataRow
    {
        private readonly Func<DataRowBuilder, TRow> nowyWiersz;

        public TypedTable(string nazwa, Func<DataRowBuilder, TRow> nowyWiersz, params string[] kolumny)
        {
            TableName = nazwa;
            this.nowyWiersz = nowyWiersz;
            foreach (string k in kolumny)
            {
                string[] p = k.TrimEnd('?').Split(':');
                Type typ = p[1] == "i" ? typeof(int) : p[1] == "d" ? typeof(decimal) : p[1] == "t" ? typeof(DateTime) : typeof(string);
                DataColumn col = Columns.Add(p[0], typ);
                if (!k.EndsWith("?") && typ != typeof(DateTime))
                {
                    col.DefaultValue = typ == typeof(string) ? (object)"" : Convert.ChangeType(0, typ);
                }
            }
        }

        public int Count { get { return Rows.Count; } }

        public TRow this[int index] { get { return (TRow)Rows[index]; } }

        public TRow NewTypedRow() { return (TRow)NewRow(); }

        public IEnumerator<TRow> GetEnumerator() { return Rows.Cast<TRow>().GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        protected override Type GetRowType() { return typeof(TRow); }

        protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return nowyWiersz(builder); }
    }

    /// <summary>
    /// Base of the hand-written typed rows: a property reads and writes the column of its own name.
    /// </summary>
    public class TypedRow : DataRow
    {
        protected TypedRow(DataRowBuilder rb) : base(rb) { }
        protected T G<T>([CallerMemberName] string kol = null) { return (T)this[kol]; }
        protected void S(object v, [CallerMemberName] string kol = null) { this[kol] = v; }
    }
}
