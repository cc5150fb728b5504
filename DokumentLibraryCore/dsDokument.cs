/*
 * Holds one document in three tables: lines in Elements, tax totals in TaxSummary and headers in
 * Naglowki. It also drives a schema's import into them. For a file schema, importSchemat counts
 * the downloaded files still waiting in the shared dsPobieraniePlikow.PP list and processes them.
 * For any other schema it fills Naglowki from the server named in the schema, then reads each
 * header's lines by its TrN_ExtId. procesujPlik reads one file and marks its entries in PP as
 * processed, so PP is the state the file path shares with the download list.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace DokumentLibraryCore
{
    public partial class dsDokument
    {
        /// <summary>
        /// Values follow declaration order, 0 to 2, unlike TypSchematu where ECOD is 2 and PCMarket
        /// 3. A number taken from Isc_Typ therefore names a different member here: 2 casts to
        /// KOLEKTOR.
        /// </summary>
        public enum Format { ECOD, PCMarket, KOLEKTOR }

        public string InvoiceNumber;
        public string InvoiceMag;
        public string InvoiceCurrency;
        public string SellerName;
        public string SellerStreetAndNumber;
        public string SellerPostalCode;
        public string SellerCityName;
        public string SellerCountry;
        public string SellerTaxID;
        public string SellerAccountNumber;
        public string SellerILN;
        public string SellerCode;
        public int SellerId;
        public int TrN_Korekta;
        public int TrN_ZwrIdOpt;
        public int TrNId;
        public int CenaId;
        public decimal ZmienCeneProcent;
        public NaglowkiRow currRow;

        /// <summary>
        /// Each table is created once here and kept in the field its property returns, so Elements,
        /// TaxSummary and Naglowki always give the same instances, owned by this DataSet's Tables.
        /// </summary>
        public dsDokument()
        {
            DataSetName = "dsDokument";
            Tables.Add(tableElements = new ElementsDataTable());
            Tables.Add(tableTaxSummary = new TaxSummaryDataTable());
            Tables.Add(tableNaglowki = new NaglowkiDataTable());
        }

        public ElementsDataTable Elements { get { return tableElements; } }
        public TaxSummaryDataTable TaxSummary { get { return tableTaxSummary; } }
        public NaglowkiDataTable Naglowki { get { return tableNaglowki; } }

        /// <summary>
        /// Runs the schema's query on the given connection; a failure is only logged.
        /// </summary>
        public static void PreExecquteQuery(SqlConnection conn, string query)
        {
            // Any exception, such as a bad query or a closed connection, ends in one log line with
            // its message, and the caller goes on as if the query had run. The count of affected
            // rows is discarded.
            try
            {
                new SqlCommand(query, conn).ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Log.LogAdd("błąd podczas wykonywania zapytania " + ex.Message);
            }
        }

        /// <summary>
        /// Returns how many documents the schema read: a file schema (ECOD, PCMarket) processes the
        /// downloaded files; any other reads the documents for export from the data server and
        /// each one's lines.
        /// </summary>
        public int importSchemat(dsSchematyImportu.ImportSchematRow schemat, bool pokazform, DocFormInterface docForm, ImportZdalnyInterface impForm, bool ekranposredni, bool import, bool procedura)
        {
            int retval;
            // Only Isc_Typ values 2 (ECOD) and 3 (PCMarket) take the file path; any other value,
            // known or not, reads from the server.
            if (schemat.Isc_Typ == (int)dsSchematyImportu.TypSchematu.ECOD || schemat.Isc_Typ == (int)dsSchematyImportu.TypSchematu.PCMarket)
            {
                // The count is taken before procesujPliki runs, from entries at Stan 1 at this
                // moment. With three waiting and two processed entries the result is 3, whatever
                // processing then does to them. Select filters the shared PP list with a DataTable
                // expression.
                retval = dsPobieraniePlikow.PP.Pliki.Select("Stan = 1").Length;
                procesujPliki(schemat, pokazform, docForm);
            }
            else
            {
                // Naglowki is counted only after getNagFromiPos returns, so the result is however
                // many headers that call leaves in the table.
                getNagFromiPos(schemat);
                retval = Naglowki.Count;
                foreach (NaglowkiRow nag in Naglowki)
                {
                    // Lines are requested from the schema's server by the header's external id,
                    // one call per header. Elements.Count is read right after each call for that
                    // document's log line.
                    getElemFromiPos(schemat.Isc_Serwer, nag.TrN_ExtId);
                    Log.LogAdd("Dokument " + nag.TrN_NumerPelny + " pozycji: " + Elements.Count, 3);
                }
            }
            return retval;
        }

        /// <summary>
        /// Reads one downloaded file in the schema's format and marks it processed (Stan 2; 1 is
        /// downloaded and waiting).
        /// </summary>
        public void procesujPlik(string sciezka, bool import, bool procedura, dsSchematyImportu.ImportSchematRow schemat, bool pokazEkran, DocFormInterface docForm)
        {
            Log.LogAdd("Procesuję plik " + sciezka, 3);
            // The schema's Isc_Typ is cast straight to TypSchematu, so 2 reads as ECOD and 3 as
            // PCMarket; any other value still casts, to an unnamed member.
            readFilie(sciezka, (dsSchematyImportu.TypSchematu)schemat.Isc_Typ);
            // Every entry whose path equals sciezka exactly, by ordinal comparison, is set to 2.
            // Duplicates are all marked, and a path differing only in case or separators stays at
            // 1. The change lives in PP in memory until its Serializuj writes the whole list.
            foreach (dsPobieraniePlikow.PlikiRow plik in dsPobieraniePlikow.PP.Pliki)
            {
                if (plik.SciezkaPliku == sciezka)
                {
                    plik.Stan = 2;
                }
            }
        }

        public class ElementsDataTable : TypedTable<ElementsRow>
        {
            /// <summary>
            /// Each column is given as name:suffix, and the suffix matches the property's type in
            /// ElementsRow: s for string, d for decimal, i for int.
            /// </summary>
            public ElementsDataTable() : base("Elements", b => new ElementsRow(b),
                "EAN:s", "CatalogNumber:s", "Code:s", "Name:s", "Description:s", "UnitOfMeasure:s", "PackItemUnitOfMeasure:s", "GroupName:s",
                "InvoiceQuantity:d", "InvoiceUnitNetPrice:d", "InvoiceUnitPacksize:d", "TaxRate:d", "TaxAmount:d", "NetAmount:d", "SellPrice:d", "BasePrice:d",
                "Lp:i", "OptimaId:i") { }
            public ElementsRow NewElementsRow() { return NewTypedRow(); }
            public void AddElementsRow(ElementsRow row) { Rows.Add(row); }
        }

        public class ElementsRow : TypedRow
        {
            /// <summary>
            /// The constructor is internal, so rows come from NewElementsRow on the table, and
            /// AddElementsRow puts them into Rows.
            /// </summary>
            internal ElementsRow(DataRowBuilder rb) : base(rb) { }
            public string EAN { get => G<string>(); set => S(value); }
            public string CatalogNumber { get => G<string>(); set => S(value); }
            public string Code { get => G<string>(); set => S(value); }
            public string Name { get => G<string>(); set => S(value); }
            public string Description { get => G<string>(); set => S(value); }
            public string UnitOfMeasure { get => G<string>(); set => S(value); }
            public string PackItemUnitOfMeasure { get => G<string>(); set => S(value); }
            public string GroupName { get => G<string>(); set => S(value); }
            public decimal InvoiceQuantity { get => G<decimal>(); set => S(value); }
            public decimal InvoiceUnitNetPrice { get => G<decimal>(); set => S(value); }
            public decimal InvoiceUnitPacksize { get => G<decimal>(); set => S(value); }
            public decimal TaxRate { get => G<decimal>(); set => S(value); }
            public decimal TaxAmount { get => G<decimal>(); set => S(value); }
            public decimal NetAmount { get => G<decimal>(); set => S(value); }
            public decimal SellPrice { get => G<decimal>(); set => S(value); }
            public decimal BasePrice { get => G<decimal>(); set => S(value); }
            public int Lp { get => G<int>(); set => S(value); }
            public int OptimaId { get => G<int>(); set => S(value); }
        }

        public class TaxSummaryDataTable : TypedTable<TaxSummaryRow>
        {
            /// <summary>
            /// Every tax summary column is text, amounts and rates included, so sums or comparisons
            /// need parsing first.
            /// </summary>
            public TaxSummaryDataTable() : base("TaxSummary", b => new TaxSummaryRow(b),
                "TaxRate:s", "TaxAmount:s", "TaxableBasis:s", "TaxableAmount:s", "GrossAmount:s") { }
            public TaxSummaryRow NewTaxSummaryRow() { return NewTypedRow(); }
            public void AddTaxSummaryRow(TaxSummaryRow row) { Rows.Add(row); }
        }

        public class TaxSummaryRow : TypedRow
        {
            internal TaxSummaryRow(DataRowBuilder rb) : base(rb) { }
            public string TaxRate { get => G<string>(); set => S(value); }
            public string TaxAmount { get => G<string>(); set => S(value); }
            public string TaxableBasis { get => G<string>(); set => S(value); }
            public string TaxableAmount { get => G<string>(); set => S(value); }
            public string GrossAmount { get => G<string>(); set => S(value); }
        }

        public class NaglowkiDataTable : TypedTable<NaglowkiRow>
        {
            /// <summary>
            /// t marks the DateTime columns. The header's TrN_Korekta and TrN_ZwrIdOpt columns are
            /// separate from the DataSet fields of the same names.
            /// </summary>
            public NaglowkiDataTable() : base("Naglowki", b => new NaglowkiRow(b),
                "TrN_TrNID:i", "TrN_Numer:i", "TrN_Rok:i", "TrN_Miesiac:i", "TrN_PodId:i", "TrN_FPlId:i", "TrN_TypNB:i", "TrN_DdfId:i",
                "TrN_Korekta:i", "TrN_ZwrIdOpt:i", "TrN_Lines:i", "TrN_NumerPelny:s", "TrN_Opis:s", "TrN_ExtId:s", "TrN_Seria:s",
                "TrN_PodmiotGLN:s", "TrN_PodNipKraj:s", "TrN_PodNipE:s", "TrN_PodKod:s", "TrN_Waluta:s", "MAG_Symbol:s?",
                "TrN_DataDok:t", "TrN_DataOpe:t", "TrN_DataWys:t", "PaymentDueDate:t") { }
            public NaglowkiRow NewNaglowkiRow() { return NewTypedRow(); }
            public void AddNaglowkiRow(NaglowkiRow row) { Rows.Add(row); }
        }

        public class NaglowkiRow : TypedRow
        {
            internal NaglowkiRow(DataRowBuilder rb) : base(rb) { }
            public int TrN_TrNID { get => G<int>(); set => S(value); }
            public int TrN_Numer { get => G<int>(); set => S(value); }
            public int TrN_Rok { get => G<int>(); set => S(value); }
            public int TrN_Miesiac { get => G<int>(); set => S(value); }
            public int TrN_PodId { get => G<int>(); set => S(value); }
            public int TrN_FPlId { get => G<int>(); set => S(value); }
            public int TrN_TypNB { get => G<int>(); set => S(value); }
            public int TrN_DdfId { get => G<int>(); set => S(value); }
            public int TrN_Korekta { get => G<int>(); set => S(value); }
            public int TrN_ZwrIdOpt { get => G<int>(); set => S(value); }
            public int TrN_Lines { get => G<int>(); set => S(value); }
            public string TrN_NumerPelny { get => G<string>(); set => S(value); }
            public string TrN_Opis { get => G<string>(); set => S(value); }
            public string TrN_ExtId { get => G<string>(); set => S(value); }
            public string TrN_Seria { get => G<string>(); set => S(value); }
            public string TrN_PodmiotGLN { get => G<string>(); set => S(value); }
            public string TrN_PodNipKraj { get => G<string>(); set => S(value); }
            public string TrN_PodNipE { get => G<string>(); set => S(value); }
            public string TrN_PodKod { get => G<string>(); set => S(value); }
            public string TrN_Waluta { get => G<string>(); set => S(value); }
            public string MAG_Symbol { get => G<string>(); set => S(value); }
            public DateTime TrN_DataDok { get => G<DateTime>(); set => S(value); }
            public DateTime TrN_DataOpe { get => G<DateTime>(); set => S(value); }
            public DateTime TrN_DataWys { get => G<DateTime>(); set => S(value); }
            public DateTime PaymentDueDate { get => G<DateTime>(); set => S(value); }
        }

        /// <summary>
        /// These four types declare no columns of their own, and the constructor adds none of them
        /// to this DataSet.
        /// </summary>
        public class KorektaZamowieniaDataTable : DataTable { }
        public class FsDoKorektyDataTable : DataTable { }
        public class FakturyDataTable : DataTable { }
        public class ListaTrnDataTable : DataTable { }
    }
}
