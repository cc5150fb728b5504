#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace DokumentLibraryCore {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
    [global::System.Xml.Serialization.XmlRootAttribute("dsDokument")]
    [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.DataSet")]
    public partial class dsDokument : global::System.Data.DataSet {
        public global::System.DateTime InvoiceDate;

        public global::System.DateTime SalesDate;

        public global::System.DateTime InvoicePaymentDueDate;

        public int InvoicePaymentTerms;
        
        public int TotalLines;
        
        public decimal TotalNetAmount;
        
        public decimal TotalTaxAmount;
        
        public decimal TotalGrossAmount;
        
        private global::System.Collections.Generic.List<iPosLib.DocInfo> docList;

        private ElementsDataTable tableElements;
        
        private TaxSummaryDataTable tableTaxSummary;

        private NaglowkiDataTable tableNaglowki;

        private KorektaZamowieniaDataTable tableKorektaZamowienia;

        private FsDoKorektyDataTable tableFsDoKorekty;

        private FakturyDataTable tableFaktury;

        private ListaTrnDataTable tableListaTrn;

        public string Zaznaczenia;
        public Format format;


        public void savePCMFormat(string filePath, bool markasexported)
        {
            if( Elements.Count >0)
            { 
                var encoding = System.Text.Encoding.GetEncoding(28592);
                using (System.IO.TextWriter sw = new System.IO.StreamWriter(filePath, false, encoding))
                {
                sw.WriteLine("TypPolskichLiter: LA");
                sw.WriteLine("IloscLinii:"+ Elements.Count);
                foreach (ElementsRow elm in Elements)
                {

                    string linia = "Linia:Kod{";
                    if (elm.EAN.Trim().Length > 0)
                    {
                        linia += elm.EAN + "}";

                    }
                    else
                        if (elm.CatalogNumber.Trim().Length > 0)
                    {
                        linia += elm.CatalogNumber + "}";

                    }
                    else
                    {
                        linia += elm.Code+"}";
                    }

                    if (elm.Name.Trim().Length > 0)
                    {
                        linia += "Nazwa{" + elm.Name.Trim() + "}";
                    }

                    linia += "Ilosc{" + String.Format("{0:0.00}", elm.InvoiceQuantity).Replace(",", ".") + "}";
                    if (elm.InvoiceUnitNetPrice > 0)
                    {
                        linia += "Cena{n" + String.Format("{0:0.00}", elm.InvoiceUnitNetPrice).Replace(",", ".") + "}";
                    }

                    if (elm.TaxRate != 0)
                    {
                        linia += "Vat{" + (int)elm.TaxRate + "}";
                    }
                    if (!String.IsNullOrEmpty(elm.UnitOfMeasure))
                    {
                        linia += "Jm{" + elm.UnitOfMeasure + "}";
                    }
                    if (!String.IsNullOrEmpty(elm.GroupName))
                    {
                        linia += "Asortyment{" + elm.GroupName + "}";
                    }

                    sw.WriteLine(linia);
                }
                sw.Close();
                }
               if (markasexported)
               setNagasExported(Erp.conn, TrNId, Zaznaczenia);


            }
        }

        public static void readKolektor(string filePath, int kodIdx, int iloscIdx, int cenaIdx, int NazwaIdx, int nrdokIx, bool CenaWGroszach, bool showConfirmation, string numerTxtDokumentu, string sciezkaWyjscia, bool MarkExported, DocFormInterface docForm)
        {
            string[] lines = System.IO.File.ReadAllLines(filePath, System.Text.Encoding.Default);
          

            System.Collections.ArrayList docArray = new System.Collections.ArrayList();
            dsDokument tmp = null;
            string prevNrDok = "";


            string sciezkiWyjscia = "";
            foreach (string line in lines)
            {
                string[] columts = line.Split(',');
                ElementsRow elm;
                if (nrdokIx >= 0 || tmp == null)
                {

                    string nrDokumentu = nrdokIx >= 0 ? (numerTxtDokumentu + "_" + columts[nrdokIx].Trim()) : numerTxtDokumentu;
                    if (prevNrDok != nrDokumentu || tmp == null)
                    {

                        if(tmp != null)
                        docArray.Add(tmp);
                     

                        tmp = new dsDokument();
                        prevNrDok = nrDokumentu;
                        tmp.InvoiceNumber = prevNrDok;
                        tmp.format = dsDokument.Format.KOLEKTOR;
                        tmp.SalesDate = DateTime.Today;
                        tmp.InvoiceDate = DateTime.Today;
                        tmp.InvoicePaymentDueDate = DateTime.Today;

                    }
                }
                elm = tmp.Elements.NewElementsRow();

                if (kodIdx >= 0)
                {
                    elm.EAN = columts[kodIdx].Trim();
                    elm.Code = elm.EAN;
                }
                if (iloscIdx >= 0)
                {
                    try
                    {
                        elm.InvoiceQuantity = decimal.Parse(columts[iloscIdx].Trim(), System.Globalization.CultureInfo.InvariantCulture);
                    }
                    catch { }
                }

                if (cenaIdx >= 0)
                {
                    try
                    {
                        elm.InvoiceUnitNetPrice= decimal.Parse(columts[cenaIdx].Trim(), System.Globalization.CultureInfo.InvariantCulture );
                        if(CenaWGroszach)
                        {
                            elm.InvoiceUnitNetPrice = elm.InvoiceUnitNetPrice / 100;

                        }
                    }
                    catch { }
                }
                if (NazwaIdx >= 0)
                {
                    try
                    {
                        elm.Name = columts[NazwaIdx].Trim();
                    }
                    catch { }
                }

                if (elm.InvoiceQuantity!=0  && elm.InvoiceUnitNetPrice != 0)
                {
                    elm.NetAmount = elm.InvoiceQuantity * elm.InvoiceUnitNetPrice;
                }


                tmp.Elements.AddElementsRow(elm);

                System.Console.WriteLine("\t" + line);
            }
            if (tmp != null)
                docArray.Add(tmp);

            foreach (dsDokument doc in docArray)
            {

                    bool confirmed = !showConfirmation;
                    if (showConfirmation & docForm != null)
                    {
                        confirmed=docForm.Ask(doc);

                    }
                    if (confirmed)
                        { 
                        
                        string finalOutputPath = sciezkaWyjscia + "Doc_";
                        if (doc.InvoiceNumber.Trim() != "")
                        { 
                                string nazwaPliku = doc.InvoiceNumber.Trim();
                                foreach (char znak in System.IO.Path.GetInvalidFileNameChars())
                                {
                                    nazwaPliku = nazwaPliku.Replace(znak, '_');
                                }
                                finalOutputPath += nazwaPliku + ".txt";
                        }
                        else
                        {
                                finalOutputPath += "kolektor.txt";

                            }

                            doc.savePCMFormat(finalOutputPath, MarkExported);
                        sciezkiWyjscia += "," + finalOutputPath;
                    }

                  
                

            }

        }

        string getParametrPCM(string parm, string line)
        {
            string ret = "";
            if (line.StartsWith(parm))
            {
                ret = line.Substring(parm.Length + 1, line.Length - parm.Length - 1);
            }
            return ret;
        }

        public void readFilePCMarket(string filePath)
        {
            var encoding = System.Text.Encoding.GetEncoding(28592);

            string[] lines = System.IO.File.ReadAllLines(filePath, encoding);
            format = Format.PCMarket;
            foreach (string line in lines)
            {
                if (line.StartsWith("Linia"))
                {
                    AddLinePcmImport(line);
                }
                else if (line.StartsWith("NrDok"))
                {
                    InvoiceNumber=getParametrPCM("NrDok", line);
                }
                else if (line.StartsWith("Data"))
                {
                    string dt = getParametrPCM("Data",line);

                    if (DateTime.TryParseExact(dt,"dd.MM.yyyy", System.Globalization.CultureInfo.InvariantCulture,System.Globalization.DateTimeStyles.None, out this.InvoiceDate))
                    {
                        this.SalesDate = this.InvoiceDate;
                    }
                  

                }
                else if (line.StartsWith("NazwaWystawcy"))
                {
                    SellerName = getParametrPCM("NazwaWystawcy", line);
 
                }
                else if (line.StartsWith("UlicaWystawcy"))
                {
                    SellerStreetAndNumber= getParametrPCM("UlicaWystawcy", line);
                }
                else if (line.StartsWith("KodWystawcy"))
                {
                    SellerPostalCode= getParametrPCM("KodWystawcy", line);
                }
                else if (line.StartsWith("MiastoWystawcy"))
                {
                    SellerCityName = getParametrPCM("MiastoWystawcy", line);
                }
                else if (line.StartsWith("NIPWystawcy"))
                {
                    SellerTaxID = getParametrPCM("NIPWystawcy", line);
                }
                else if (line.StartsWith("KontoWystawcy"))
                {
                    SellerAccountNumber = getParametrPCM("KontoWystawcy", line);
                }
                else if (line.StartsWith("TerminPlatn"))
                {
                    try
                    {
                        this.InvoicePaymentTerms = int.Parse(getParametrPCM("TerminPlatn", line));
                    }
                    catch
                    {
                        try
                        {
                            this.InvoicePaymentDueDate = DateTime.Parse(getParametrPCM("TerminPlatn", line));
                        }
                        catch { }
                    }


                }
                else if (line.StartsWith("Magazyn"))
                {
                    InvoiceMag = getParametrPCM("Magazyn", line);
                }
            }
        }



            private void AddLinePcmImport(string line)
        {

            ElementsRow elm = Elements.NewElementsRow();
            var nazwa = getParametrPCMLine("Nazwa", line);
            if (nazwa != "")
            {
                elm.Name = nazwa;
            }

            var kod = getParametrPCMLine("Kod", line);

            if (kod != "")
            {
                elm.EAN = kod;
                elm.Code = kod;
            }
            var jm = getParametrPCMLine("Jm", line);

            if (jm != "")
            {
                elm.UnitOfMeasure = jm;
            }
            var vat = getParametrPCMLine("Vat", line);

            if (vat != "")
            {
                try
                {
                    elm.TaxRate = decimal.Parse(vat, System.Globalization.CultureInfo.GetCultureInfo("en-US"));
                }
                catch { }
            }

            var ilosc = getParametrPCMLine("Ilosc", line);
            if (ilosc != "")
            {
                try
                {
                    elm.InvoiceQuantity = decimal.Parse(ilosc, System.Globalization.CultureInfo.GetCultureInfo("en-US"));
                }
                catch { }
            }

            var cena = getParametrPCMLine("Cena", line);
            if (cena != "")
            {
                try
                {
                    string netStr =cena.Substring(1, cena.Length - 1);
                    elm.InvoiceUnitNetPrice = decimal.Parse(netStr, System.Globalization.CultureInfo.GetCultureInfo("en-US"));


                }
                catch (Exception)
                {
                }

                if(cena.StartsWith("b"))
                { 
                    elm.InvoiceUnitNetPrice = elm.InvoiceUnitNetPrice / ((100 + elm.TaxRate) / 100);
                }

            }

            var netto = getParametrPCMLine("Cena", line);
            if (netto!= "")
            {
                try
                {
                     string netStr = netto.Substring(1, netto.Length - 1);
                    elm.NetAmount = decimal.Parse(netStr, System.Globalization.CultureInfo.GetCultureInfo("en-US")) * elm.InvoiceQuantity;
   

                }catch { }
                if (netto.StartsWith("b"))
                {
                    elm.NetAmount = elm.NetAmount / ((100 + elm.TaxRate) / 100);
                }
            }

            var cenaSell = getParametrPCMLine("CenaSp", line);
            if (netto != "")
            {
                try
                {
                    string netStr = cenaSell.Substring(1, cenaSell.Length - 1);

                    elm.SellPrice = decimal.Parse(netStr, System.Globalization.CultureInfo.GetCultureInfo("en-US"));

                }
                catch (Exception)
                {
                }

                if (cenaSell.StartsWith("b"))
                {
                    elm.SellPrice = elm.SellPrice / ((100 + elm.TaxRate) / 100);
                }
            }





            this.Elements.AddElementsRow(elm);
        }

            private string getParametrPCMLine(string par, string line)
        {
            string ret = "";

            int startId = line.IndexOf(par);
            if (startId >= 0)
            {
                string sub1 = line.Substring(startId + par.Length + 1);
                int endId = sub1.IndexOf("}");

                if (endId >= 0)
                {
                    ret = sub1.Substring(0, endId);
                }
            }

            return ret;
        }

        public void readKolektor(string filePath, int kodIdx, int iloscIdx, int cenaIdx, int NazwaIdx, bool CenaWGroszach)
            
        {
            format = Format.KOLEKTOR;
            this.SalesDate = DateTime.Today;
            this.InvoiceDate = DateTime.Today;
            this.InvoicePaymentDueDate = DateTime.Today;
            #region Elements information
            this.Elements.Clear();
            
          
            string[] lines = System.IO.File.ReadAllLines(filePath, System.Text.Encoding.Default);
            foreach (string line in lines)
            {
                ElementsRow elm = this.Elements.NewElementsRow();

                string[] columts = line.Split(',');
                if (kodIdx>=0)
                {
                    elm.EAN = columts[kodIdx].Trim();
                    elm.Code = elm.EAN;
                }
                if (iloscIdx >= 0)
                {
                    try
                    {
                        elm.InvoiceQuantity = decimal.Parse(columts[iloscIdx].Trim(), System.Globalization.CultureInfo.InvariantCulture);
                    }
                    catch { }
                }

                if (cenaIdx >= 0)
                {
                    try
                    {
                        elm.InvoiceUnitNetPrice = decimal.Parse(columts[cenaIdx].Trim(), System.Globalization.CultureInfo.InvariantCulture);
                        if (CenaWGroszach)
                        {
                            elm.InvoiceUnitNetPrice = elm.InvoiceUnitNetPrice / 100;

                        }
                    }
                    catch { }
                }
                if (NazwaIdx >= 0)
                {
                    try
                    {
                        elm.Name = columts[NazwaIdx].Trim();
                    }
                    catch { }
                }

                if (elm.InvoiceQuantity != 0 && elm.InvoiceUnitNetPrice != 0)
                {
                    elm.NetAmount = elm.InvoiceQuantity * elm.InvoiceUnitNetPrice;
                }

                this.Elements.AddElementsRow(elm);

                System.Console.WriteLine("\t" + line);
            }
            #endregion
        }

        public static string cleanUpCode(string code)
    {
                return code
            .Replace("'", "_")
        .Replace ('"','_')
        .Trim();

    }
        public void readFilie(string filePath, dsSchematyImportu.TypSchematu typ)
        {
            if(typ == dsSchematyImportu.TypSchematu.ECOD)
            {
                readFileECOD(filePath);
            }
            else if (typ == dsSchematyImportu.TypSchematu.PCMarket)
            {
                readFilePCMarket(filePath);
            }
            
        }
        public void readFileECOD(string filePath)
        {
            
            var xmlDoc = new System.Xml.XmlDocument();
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.Load(filePath);
                format =Format.ECOD;

                System.Xml.XmlNode InvoiceHeader = xmlDoc.DocumentElement["Invoice-Header"];

                InvoiceNumber = InvoiceHeader["InvoiceNumber"].InnerText;
                InvoiceDate = DateTime.Parse(InvoiceHeader["InvoiceDate"].InnerText);
                SalesDate = DateTime.Parse(InvoiceHeader["SalesDate"].InnerText);
                InvoiceCurrency = InvoiceHeader["InvoiceCurrency"].InnerText;

                InvoicePaymentDueDate = DateTime.Parse(InvoiceHeader["InvoicePaymentDueDate"].InnerText);

                try { InvoicePaymentTerms = int.Parse(InvoiceHeader["InvoicePaymentTerms"].InnerText); }
                catch { }

                System.Xml.XmlNode Seller = xmlDoc.DocumentElement["Invoice-Parties"]["Seller"];
                try { SellerILN = Seller["ILN"].InnerText; }
                catch { }
                try
                {
                    SellerTaxID = Seller["TaxID"].InnerText;
                }
                catch { };

                if(Seller["AccountNumber"] != null)
                  SellerAccountNumber =Seller["AccountNumber"].InnerText;
                try
                {
                    SellerName = Seller["Name"].InnerText;
                }
                catch { };
                try
                {
                    SellerStreetAndNumber = Seller["StreetAndNumber"].InnerText;
                }
                catch { };
                try
                {
                    SellerPostalCode = Seller["PostalCode"].InnerText;
                }
                catch { };
                if (Seller["CityName"] != null)
                    SellerCityName = Seller["CityName"].InnerText;
                if (Seller["Country"] != null)
                    SellerCountry = Seller["Country"].InnerText;


                #region Elements information
                this.Elements.Clear();
                System.Xml.XmlNode elements = xmlDoc.DocumentElement["Invoice-Lines"];

                var Lines = elements.SelectNodes("Line");

                foreach (System.Xml.XmlNode singleElement in Lines)
                {
                    System.Xml.XmlNode line = singleElement["Line-Item"];
                    ElementsRow elm = this.Elements.NewElementsRow();
                    elm.Lp = int.Parse(line["LineNumber"].InnerText, System.Globalization.CultureInfo.InvariantCulture);
                    elm.EAN = line["EAN"].InnerText;
                    elm.EAN = cleanUpCode(elm.EAN);
                    
                    elm.Code = line["SupplierItemCode"].InnerText;
                    elm.Code = cleanUpCode(elm.Code);
                    elm.Name = line["ItemDescription"].InnerText;
                    elm.InvoiceQuantity = decimal.Parse(line["InvoiceQuantity"].InnerText, System.Globalization.CultureInfo.InvariantCulture);
                    elm.UnitOfMeasure = line["UnitOfMeasure"].InnerText;

                    try
                    {
                        elm.InvoiceUnitPacksize = decimal.Parse(line["InvoiceUnitPacksize"].InnerText, System.Globalization.CultureInfo.InvariantCulture);
                        elm.PackItemUnitOfMeasure = line["PackItemUnitOfMeasure"].InnerText;
                    }
                    catch { }
                    elm.InvoiceUnitNetPrice = decimal.Parse(line["InvoiceUnitNetPrice"].InnerText, System.Globalization.CultureInfo.InvariantCulture);
                    elm.TaxRate = decimal.Parse(line["TaxRate"].InnerText, System.Globalization.CultureInfo.InvariantCulture);
                    elm.TaxAmount = decimal.Parse(line["TaxAmount"].InnerText, System.Globalization.CultureInfo.InvariantCulture);

                    elm.NetAmount = decimal.Parse(line["NetAmount"].InnerText, System.Globalization.CultureInfo.InvariantCulture);
                    this.Elements.AddElementsRow(elm);


                }

                System.Xml.XmlNode invSum = xmlDoc.DocumentElement["Invoice-Summary"];
                TotalLines = int.Parse(invSum["TotalLines"].InnerText, System.Globalization.CultureInfo.InvariantCulture);

                TotalNetAmount = decimal.Parse(invSum["TotalNetAmount"].InnerText, System.Globalization.CultureInfo.InvariantCulture);

                TotalTaxAmount = decimal.Parse(invSum["TotalTaxAmount"].InnerText, System.Globalization.CultureInfo.InvariantCulture);
                TotalGrossAmount= decimal.Parse(invSum["TotalGrossAmount"].InnerText, System.Globalization.CultureInfo.InvariantCulture);

                System.Xml.XmlNode tax = invSum["Tax-Summary"];
                var taxLines = tax.SelectNodes("Tax-Summary-Line");

                foreach (System.Xml.XmlNode singleElement in taxLines)
                {
                    TaxSummaryRow Row= TaxSummary.NewTaxSummaryRow();
                    Row.TaxRate = singleElement["TaxRate"].InnerText;
                    Row.TaxAmount = singleElement["TaxAmount"].InnerText;
                    Row.TaxableBasis = singleElement["TaxableBasis"].InnerText;
                    Row.TaxableAmount = singleElement["TaxableAmount"].InnerText;
                    Row.GrossAmount = singleElement["GrossAmount"].InnerText;
                    this.TaxSummary.AddTaxSummaryRow(Row);
                }

                #endregion
            }
            catch(Exception ex) {
                throw new System.IO.InvalidDataException("Błędny plik ECOD " + filePath, ex);
            }

        }



        public bool checkSum()
        {
            return true;
        }

        public static int uruchomProgram(string programPath, string arugments, bool waitForExit = true)
        {
            int ExitCode;
            ProcessStartInfo ProcessInfo;
            Process Process;

            ProcessInfo = new ProcessStartInfo();
            ProcessInfo.Arguments = arugments;
            ProcessInfo.FileName = programPath;
            ProcessInfo.WindowStyle = ProcessWindowStyle.Normal;

            ProcessInfo.CreateNoWindow = false;
            using (Process = Process.Start(ProcessInfo))
            {
                if (waitForExit)
                {
                    Process.WaitForExit();
                }

                ExitCode = waitForExit ? Process.ExitCode : 0;
            }
            return ExitCode;
        }

        public void getFromDataBase(System.Data.SqlClient.SqlConnection conn, int TrNId, int CenaId, string Zaznaczenia, string nagQuery ,string elemQuery, bool onlyElem=false)
        {
            this.TrNId=TrNId;
            this.Zaznaczenia = Zaznaczenia;
            this.CenaId = CenaId;

            if (!onlyElem)
            {
                getNagFromDataBase(conn, TrNId,Zaznaczenia, nagQuery);
            }
            getElemFromDataBase(conn, TrNId, CenaId,Zaznaczenia,"", elemQuery);

            ZmienCeneOProcent(ZmienCeneProcent);

        }

        public void ZmienCeneOProcent(decimal procent)
        {
            ZmienCeneProcent = procent;
            if (procent != 0)
            {
                foreach (ElementsRow elm in Elements)
                {
                    elm.InvoiceUnitNetPrice = Math.Round(elm.InvoiceUnitNetPrice * (100 + ZmienCeneProcent) / 100,2);
                    elm.NetAmount = elm.InvoiceUnitNetPrice * elm.InvoiceQuantity;

                }
            }
        }

        public void getNagFromDataBase(System.Data.SqlClient.SqlConnection conn, int TrNId,string Zaznaczenia, string nagQuery)
        {

            string string1 = nagQuery;
            if (TrNId != 0)

            {
                string1 += " where TrN_TrNId=\t" + TrNId;
            }
            else
            {
                if (Zaznaczenia != "")
                {
                    string1 += " JOIN  cdn. RptZaznaczenia2 ON RPZ2_GIDNumer = TrN_TrNId and  RpZ2_GUID = '" + (Zaznaczenia ?? "").Replace("'", "''") + "'";
                }
            }
            getNagFromDataBase(conn, string1);


        }


        public void getNagFromDataBaseFiltr(System.Data.SqlClient.SqlConnection conn, string filtr, string sqlNag)
        {

            string string1 = sqlNag;
            if (filtr != "")

            {
                string1 += " where " + filtr;
              
            }

            getNagFromDataBase(conn, string1);


        }


        public void getNagFromDataBase(System.Data.SqlClient.SqlConnection conn, string query)
        {
  

            var adapter = new System.Data.SqlClient.SqlDataAdapter(query, conn);

            this.Naglowki.Clear();
            try
            {
                adapter.Fill(this.Naglowki);
            }
            catch (Exception ex)
            {
                Log.Message("Bład podczas pobierania nagłówków :" + ex);
            }
            
            actuailzeHeader();    
       

        }

        public void setNagasExported(System.Data.SqlClient.SqlConnection conn,int TrNId, string Zaznaczenia)
        {
            string string1 = "update CDN.TraNag set TrN_TS_Export = CURRENT_TIMESTAMP ";
            bool useZaznaczenia = false;
            if (TrNId != 0)

            {
                string1 += " where TrN_TrNId=\t" + TrNId;
            }
            else
            {
                if (Zaznaczenia != "")
                {
                    string1 += " FROM  cdn. RptZaznaczenia2 where RPZ2_GIDNumer = TrN_TrNId and  RpZ2_GUID = @Zaznaczenia";
                    useZaznaczenia = true;
                }
                else
                {
                    return;
                }
            }

            var sqlExport = new System.Data.SqlClient.SqlCommand(string1, conn);
            if (useZaznaczenia)
            {
                sqlExport.Parameters.AddWithValue("@Zaznaczenia", Zaznaczenia ?? "");
            }
            try
            {
                sqlExport.ExecuteScalar();
            }
            catch (Exception ex)
            {
                Log.LogAdd("Błąd oznaczania dokumentów jako wyeksportowane " + ex.Message, 2);
            }

        }

        public void getElemFromDataBase(System.Data.SqlClient.SqlConnection conn, int TrNId, int CenaId, string Zaznaczenia,string IdNaglowkow, string elemquery)
        {
            string string2 = elemquery;
            bool useZaznaczenia = false;
            if ((TrNId != 0)&&(!string2.Contains("@TrnId")))

            {
                string2 += " where TrE_TrNId=\t" + TrNId;
            }
            else  
            {
                if((IdNaglowkow !=null) && (IdNaglowkow != ""))
                {
                    string2 = string2.Replace("HEADERS_ID", IdNaglowkow);
                }
                if (Zaznaczenia != "")
                {
                    string2 += " JOIN  cdn. RptZaznaczenia2 ON RPZ2_GIDNumer = TrN_TrNId and  RpZ2_GUID = @Zaznaczenia";
                    useZaznaczenia = true;
                }
            }
            var adapter = new System.Data.SqlClient.SqlDataAdapter(string2, conn);
            if (useZaznaczenia)
            {
                adapter.SelectCommand.Parameters.AddWithValue("@Zaznaczenia", Zaznaczenia ?? "");
            }
            if (string2.Contains("@CenaId"))
            { 
                var parmCenaID = new System.Data.SqlClient.SqlParameter("@CenaId", System.Data.SqlDbType.Int);
                parmCenaID.Value = CenaId;
                adapter.SelectCommand.Parameters.Add(parmCenaID);

            }

            if ((TrNId != 0) && (string2.Contains("@TrnId")))
            {
                var parmCenaID = new System.Data.SqlClient.SqlParameter("@TrnId", System.Data.SqlDbType.Int);
                parmCenaID.Value = TrNId;
                adapter.SelectCommand.Parameters.Add(parmCenaID);

            }

            this.Elements.Clear();
            try
            {
                adapter.Fill(this.Elements);
            }catch (Exception ex)
            {
                Log.Message("Błąd podczas pobierania elementów " + ex);
            }
            
        }

        public void getNagFromiPos(dsSchematyImportu.ImportSchematRow schemat)
        {
            getNagFromiPos(schemat.Isc_Serwer, schemat.Isc_DB, schemat.Isc_Parm4);
        }
        public void getNagFromiPos(string serwer  ,string PosGroup, string defId)
        {
            string query ="/toexport/"+ PosGroup;
            if (defId != null && defId != "")
            {
                query = "/toexport/" + PosGroup + "/" + defId;
            }
            
            docList = iPosLib.DocInfo.getList(serwer, query);
            
            this.Naglowki.Clear();
            foreach (iPosLib.DocInfo singleDoc in docList)
            {
                if (singleDoc.remote_id == 0)
                {

                    var singleNaglowek = Naglowki.NewNaglowkiRow();

                    singleNaglowek.TrN_DataDok = singleDoc.GetDate();
                    singleNaglowek.TrN_DataOpe = singleNaglowek.TrN_DataDok;
                    singleNaglowek.TrN_DataWys = singleNaglowek.TrN_DataDok;
                    singleNaglowek.TrN_Numer = singleDoc.number;
                    singleNaglowek.TrN_NumerPelny = singleDoc.number+"/"+ singleDoc.shift+"/"+singleDoc.posid;
                    if (singleDoc.description!=null)
                        singleNaglowek.TrN_Opis = singleDoc.description;
                    if (singleDoc.customer != null)
                        singleNaglowek.TrN_PodId = singleDoc.customer.remote_id;
                    singleNaglowek.TrN_Rok = singleDoc.year;
                    singleNaglowek.TrN_Miesiac = singleDoc.month;
                    if (singleDoc.payment != null)
                        singleNaglowek.TrN_FPlId = singleDoc.payment.remote_id;
                    singleNaglowek.TrN_TypNB = 2;
                    singleNaglowek.TrN_ExtId= singleDoc._id;
                    singleNaglowek.TrN_Seria = singleDoc.posid;
                    if(singleDoc.definition!=null && singleDoc.definition.remote_id !=0)
                    {
                        singleNaglowek.TrN_DdfId = singleDoc.definition.remote_id;
                    }

                    
                    Naglowki.AddNaglowkiRow(singleNaglowek);
                }
            }

        }

        public void getElemFromiPos(string serwer, string doc_id)
        {
            List<iPosLib.LineInfo> lines = new List<iPosLib.LineInfo>();
            try
            {
                lines = iPosLib.LineInfo.getListForDocument(serwer, doc_id);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("Błąd pobierania pozycji dokumentu: " + doc_id + " " + ex.Message, "iPos");
            }

            if (lines.Count == 0)
            {
                System.Diagnostics.Trace.WriteLine("Brak pozycji w dokumencie: " + doc_id, "iPos");
            }
            else
            {
                this.Elements.Clear();
                foreach (iPosLib.LineInfo singleLine in lines)
                {
                    if (!singleLine.storno && singleLine.quantity > 0)            {
                        
                    ElementsRow singleE = this.Elements.NewElementsRow();
                    singleE.OptimaId = singleLine.article_remote_id;
                    singleE.Name = singleLine.name;
                    singleE.BasePrice= singleLine.orginal_price;
                    singleE.SellPrice = singleLine.price;
                    singleE.Description = singleLine.description;
                    singleE.TaxRate = singleLine.tax;
                    singleE.Lp = singleLine.lp;
                    singleE.PackItemUnitOfMeasure = singleLine.um;
                    singleE.InvoiceQuantity = (decimal)singleLine.quantity;
                    singleE.NetAmount = singleLine.value;
                    this.Elements.AddElementsRow(singleE);
                    }

                }
            }

        }




        public void actuailzeHeader()
        {
            if (Naglowki.Count > 0 )
            {
                var singleNag = Naglowki[0];
                currRow = singleNag;
              
                
            }
            if(currRow !=null)
                {
                    InvoiceNumber = currRow.TrN_NumerPelny;
                    InvoiceDate = currRow.TrN_DataDok;
                    SalesDate = currRow.TrN_DataOpe;

                    try
                    {
                        InvoicePaymentDueDate = currRow.PaymentDueDate;
                    }
                    catch {
                        InvoicePaymentDueDate = currRow.TrN_DataDok.AddDays(7);
                    }
                    SellerId = currRow.TrN_PodId;
                    SellerILN = currRow.TrN_PodmiotGLN;
                    SellerTaxID = currRow.TrN_PodNipKraj + currRow.TrN_PodNipE;
                    
                    SellerCode = currRow.TrN_PodKod;
                    TrN_Korekta = currRow.TrN_Korekta;
                    TrN_ZwrIdOpt = currRow.TrN_ZwrIdOpt;
                    InvoiceCurrency = currRow.TrN_Waluta;
                    try
                    { 
                        InvoiceMag = currRow.MAG_Symbol;
                    }catch { }
                }

        }

        public void actuailzeCurRow()
        {
            if(this.Naglowki.Count==0 && currRow==null)
            {
                currRow = this.Naglowki.NewNaglowkiRow();
                currRow.TrN_NumerPelny = InvoiceNumber;
                currRow.TrN_DataDok = InvoiceDate;
                currRow.TrN_DataOpe = SalesDate;
                currRow.PaymentDueDate = InvoicePaymentDueDate;

              
              
                currRow.TrN_PodId = SellerId;
                currRow.TrN_PodmiotGLN = SellerILN;
                currRow.TrN_PodNipKraj = SellerTaxID;
                currRow.TrN_PodKod = SellerCode;
                currRow.TrN_Korekta = TrN_Korekta;
                currRow.TrN_ZwrIdOpt = TrN_ZwrIdOpt;
                currRow.TrN_Waluta = InvoiceCurrency;
                try
                {
                    currRow.MAG_Symbol = InvoiceMag;
                }
                catch { }
                currRow.TrN_Lines = Elements.Count;
            }
        }



        public string createDokNagFromDokList(string mag)
        {
            string list = "";
            try
            {
                
                if(Naglowki.Count>0)
                {
                
                    list = "( ";
                    bool first = true;
                    foreach(NaglowkiRow dok in Naglowki.Select("MAG_Symbol='"+mag+"'"))
                    {
                        if(first)
                        {
                            first = false;
                        }else
                        {
                            list += ", ";
                        }
                        list += dok.TrN_TrNID;
                    }
                    list += " )";
                }
                InvoiceMag = mag;
            }catch (Exception ex)
            {
                Log.Message(ex.Message);
            }
            return list;


        }



        public void sprawdzJednoski()
        {
            dsKonfiguracja DsConf =  dsKonfiguracja.Deserializuj(dsKonfiguracja.getPath());

            if (DsConf != null)
            {
                foreach (ElementsRow elem in Elements)
                {
                    try
                    {   elem.UnitOfMeasure = DsConf.getJM(elem.UnitOfMeasure);
                        if (elem.PackItemUnitOfMeasure != null && elem.PackItemUnitOfMeasure!="")
                        {
                            elem.PackItemUnitOfMeasure = DsConf.getJM(elem.PackItemUnitOfMeasure);
                        }
                        else
                        {
                            elem.PackItemUnitOfMeasure = elem.UnitOfMeasure;
                        }
                    }
                    catch (Exception) { }

                }

            }
            
        }

        public List<string> getMagazyny()
        {
            List<string> list = new List<string>();

            foreach (NaglowkiRow nag in Naglowki)
            {
                if (!list.Contains(nag.MAG_Symbol))
                {
                    list.Add(nag.MAG_Symbol);
                }
 
            }
            return list;

        }


        public void procesujPlikiDomyslny()
        {

            var schemat=dsSchematyImportu.getSchematEDI();
            procesujPliki(schemat, true, null);



        }

        public void procesujPliki(dsSchematyImportu.ImportSchematRow schemat, bool pokazEkran, DokumentLibraryCore.DocFormInterface docForm)

        {
            try
            {
                DokumentLibraryCore.Log.LogAdd("Procesuje pliki!. logowanie Optima", 0, "", 0);

                foreach (dsPobieraniePlikow.PlikiRow plik in dsPobieraniePlikow.PP.Pliki.Select("Stan = 1"))
                    {
                        try
                        {
                            procesujPlik(plik.SciezkaPliku, false, false, schemat, pokazEkran, docForm);
                        }
                        catch (Exception ex)
                        {
                            DokumentLibraryCore.Log.LogAdd("Błąd przetwarzania pliku " + plik.SciezkaPliku + ": " + ex.Message, 2);
                        }


                }
                dsPobieraniePlikow.PP.Serializuj();
            }

            catch { }
            finally
            {
                DokumentLibraryCore.Log.LogAdd("Wylogowanie optima", 0, "", 0);
                
            }


        }


       

    }
}


#pragma warning restore 1591
