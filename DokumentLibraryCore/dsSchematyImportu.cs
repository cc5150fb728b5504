/*
 * Keeps three DataSets as XML files in the program's base directory, plus the goods set, which has
 * no file. Schemas are re-read from their file on every lookup, so each call returns a row from a
 * fresh, separate DataSet, and edits to it are not seen by the next call. The download list, by
 * contrast, is loaded once into the static PP, shared across the process, and written back only by
 * Serializuj. Configuration is loaded on request and translates units of measure through getJM.
 */
using System;
using System.Data;
using System.IO;

namespace DokumentLibraryCore
{
    /// <summary>
    /// Import schemas, kept in an XML file beside the program (written and read by this DataSet).
    /// </summary>
    public class dsSchematyImportu : DataSet
    {
        /// <summary>
        /// File formats of file schemas (Isc_Typ); 1 and 30 are other schema types tested in Erp.
        /// </summary>
        public enum TypSchematu { ECOD = 2, PCMarket = 3 }

        public dsSchematyImportu()
        {
            DataSetName = "dsSchematyImportu";
            Tables.Add(ImportSchemat = new ImportSchematDataTable());
        }

        public ImportSchematDataTable ImportSchemat { get; private set; }

        public static string getPath()
        {
            // BaseDirectory is the application's folder, not the current working directory, so the
            // file is found wherever the program was started from.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "dsSchematyImportu.xml");
        }

        private static dsSchematyImportu wczytaj()
        {
            var ds = new dsSchematyImportu();
            // ReadXml throws on a missing or malformed file and nothing here catches it, so every
            // lookup then fails with that exception instead of returning no schema.
            ds.ReadXml(getPath());
            return ds;
        }

        public static ImportSchematRow getSchemat(int id)
        {
            // Returns the first row with a matching id, so later duplicates are never reached.
            // With no match it throws ArgumentException naming the id: id 12 gives "Brak schematu
            // o id 12".
            foreach (ImportSchematRow row in wczytaj().ImportSchemat)
            {
                if (row.Isc_Id == id)
                {
                    return row;
                }
            }
            throw new ArgumentException("Brak schematu o id " + id);
        }

        public static ImportSchematRow getSchematEDI()
        {
            // Picks the first ECOD schema in file order, or null when no row has Isc_Typ 2, so
            // callers must check the result.
            foreach (ImportSchematRow row in wczytaj().ImportSchemat)
            {
                if (row.Isc_Typ == (int)TypSchematu.ECOD)
                {
                    return row;
                }
            }
            return null;
        }

        public static string ParmsParser(string parms)
        {
            // Null becomes an empty string and surrounding whitespace is dropped: "  a=1 " gives
            // "a=1", while inner spaces stay.
            return (parms ?? "").Trim();
        }

        public class ImportSchematDataTable : TypedTable<ImportSchematRow>
        {
            public ImportSchematDataTable() : base("ImportSchemat", b => new ImportSchematRow(b),
                "Isc_Id:i", "Isc_Rodzaj:i", "Isc_Typ:i", "Isc_Kierunek:i", "Isc_Name:s", "Isc_Serwer:s", "Isc_DB:s",
                "Isc_User:s", "Isc_Passwd:s", "Isc_PreQuery:s", "Isc_Parm1:s", "Isc_Parm4:s") { }
            public ImportSchematRow NewImportSchematRow() { return NewTypedRow(); }
            public void AddImportSchematRow(ImportSchematRow row) { Rows.Add(row); }
        }

        public class ImportSchematRow : TypedRow
        {
            internal ImportSchematRow(DataRowBuilder rb) : base(rb) { }
            public int Isc_Id { get => G<int>(); set => S(value); }
            public int Isc_Rodzaj { get => G<int>(); set => S(value); }
            public int Isc_Typ { get => G<int>(); set => S(value); }
            public int Isc_Kierunek { get => G<int>(); set => S(value); }
            public string Isc_Name { get => G<string>(); set => S(value); }
            public string Isc_Serwer { get => G<string>(); set => S(value); }
            public string Isc_DB { get => G<string>(); set => S(value); }
            public string Isc_User { get => G<string>(); set => S(value); }
            public string Isc_Passwd { get => G<string>(); set => S(value); }
            public string Isc_PreQuery { get => G<string>(); set => S(value); }
            public string Isc_Parm1 { get => G<string>(); set => S(value); }
            public string Isc_Parm4 { get => G<string>(); set => S(value); }
        }
    }

    /// <summary>
    /// Program configuration; its table maps suppliers' units of measure to the ERP's.
    /// </summary>
    public class dsKonfiguracja : DataSet
    {
        public dsKonfiguracja()
        {
            DataSetName = "dsKonfiguracja";
            Tables.Add(Jednostki = new JednostkiDataTable());
        }

        public JednostkiDataTable Jednostki { get; private set; }

        public static string getPath()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "dsKonfiguracja.xml");
        }

        public static dsKonfiguracja Deserializuj(string path)
        {
            // Unlike the schema file, a missing configuration file gives null instead of an
            // exception, so callers must handle a null DataSet. An existing but invalid file still
            // throws from ReadXml.
            if (!File.Exists(path))
            {
                return null;
            }
            var ds = new dsKonfiguracja();
            ds.ReadXml(path);
            return ds;
        }

        /// <summary>
        /// Scans in order with exact, case-sensitive matching, and the first row whose JM equals jm
        /// wins. A unit not in the table comes back unchanged: with only szt mapped to SZT, "kg"
        /// returns "kg" and "Szt" returns "Szt".
        /// </summary>
        public string getJM(string jm)
        {
            foreach (JednostkiRow row in Jednostki)
            {
                if (row.JM == jm)
                {
                    return row.JMErp;
                }
            }
            return jm;
        }

        public class JednostkiDataTable : TypedTable<JednostkiRow>
        {
            public JednostkiDataTable() : base("Jednostki", b => new JednostkiRow(b), "JM:s", "JMErp:s") { }
            public JednostkiRow NewJednostkiRow() { return NewTypedRow(); }
            public void AddJednostkiRow(JednostkiRow row) { Rows.Add(row); }
        }

        public class JednostkiRow : TypedRow
        {
            internal JednostkiRow(DataRowBuilder rb) : base(rb) { }
            public string JM { get => G<string>(); set => S(value); }
            public string JMErp { get => G<string>(); set => S(value); }
        }
    }

    /// <summary>
    /// Downloaded files waiting for processing (Stan 1) or processed (Stan 2), kept beside the program.
    /// </summary>
    public class dsPobieraniePlikow : DataSet
    {
        /// <summary>
        /// Loaded once, when the type is first used. A missing file gives an empty list rather than
        /// an error, while a malformed one makes type initialization fail.
        /// </summary>
        public static dsPobieraniePlikow PP = wczytaj();

        public dsPobieraniePlikow()
        {
            DataSetName = "dsPobieraniePlikow";
            Tables.Add(Pliki = new PlikiDataTable());
        }

        public PlikiDataTable Pliki { get; private set; }

        public static string getPath()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "dsPobieraniePlikow.xml");
        }

        private static dsPobieraniePlikow wczytaj()
        {
            var ds = new dsPobieraniePlikow();
            if (File.Exists(getPath()))
            {
                ds.ReadXml(getPath());
            }
            return ds;
        }

        public void Serializuj()
        {
            // Writes the whole DataSet over the file, so a row changed in memory, such as a Stan
            // set to 2, is saved only when this is called.
            WriteXml(getPath());
        }

        public class PlikiDataTable : TypedTable<PlikiRow>
        {
            public PlikiDataTable() : base("Pliki", b => new PlikiRow(b), "SciezkaPliku:s", "Stan:i") { }
            public PlikiRow NewPlikiRow() { return NewTypedRow(); }
            public void AddPlikiRow(PlikiRow row) { Rows.Add(row); }
        }

        public class PlikiRow : TypedRow
        {
            internal PlikiRow(DataRowBuilder rb) : base(rb) { }
            public string SciezkaPliku { get => G<string>(); set => S(value); }
            public int Stan { get => G<int>(); set => S(value); }
        }
    }

    /// <summary>
    /// Goods (labels are printed from its rows); the goods import schema is a module of the larger
    /// program.
    /// </summary>
    public class dsTowary : DataSet
    {
        public dsTowary()
        {
            DataSetName = "dsTowary";
            Tables.Add(Towary = new TowaryDataTable());
        }

        public TowaryDataTable Towary { get; private set; }

        public void uruchomSchemat(dsSchematyImportu.ImportSchematRow schemat, bool pokazform, bool ekranposredni, bool import, bool procedura, string parms)
        {
            // Only logs, and Towary is left as it is, so the table holds only rows added through
            // AddTowaryRow.
            ModulyProgramu.brakModulu("dsTowary", schemat);
        }

        public class TowaryDataTable : TypedTable<TowaryRow>
        {
            public TowaryDataTable() : base("Towary", b => new TowaryRow(b),
                "Description:s", "Parm1:s", "EAN:s", "ExtId:s", "Code:s", "Name:s", "Weight:d", "Price:d", "ValideDate:t") { }
            public TowaryRow NewTowaryRow() { return NewTypedRow(); }
            public void AddTowaryRow(TowaryRow row) { Rows.Add(row); }
        }

        public class TowaryRow : TypedRow
        {
            internal TowaryRow(DataRowBuilder rb) : base(rb) { }
            public string Description { get => G<string>(); set => S(value); }
            public string Parm1 { get => G<string>(); set => S(value); }
            public string EAN { get => G<string>(); set => S(value); }
            public string ExtId { get => G<string>(); set => S(value); }
            public string Code { get => G<string>(); set => S(value); }
            public string Name { get => G<string>(); set => S(value); }
            public decimal Weight { get => G<decimal>(); set => S(value); }
            public decimal Price { get => G<decimal>(); set => S(value); }
            public DateTime ValideDate { get => G<DateTime>(); set => S(value); }
        }
    }
}
