/*
 * Fills a label template read from disk with a product's values and passes the result to
 * PosPrintingHelper.RawPrinterHelper.SendFileToPrinter. printRow takes fields from a dsTowary row,
 * splitting Description on "|" into a table part and a content part, and calls printFile.
 * printFile resolves the template against a configured or default directory, cleans the text
 * values, replaces [[KEY]] and [[KEY:n]] placeholders, writes a temporary .prn file, sends it and
 * deletes it.
 */
using System;

namespace DokumentLibraryCore
{
    public class ZebraProcesor
    {
        /// <summary>
        /// Copy count that printRow applies to every row; it is static, so a change affects all
        /// instances.
        /// </summary>
        public static int ileKopi = 1;

        /// <summary>
        /// Incremented before each temporary file name is built, so two files created within the
        /// same tick still get different names.
        /// </summary>
        public static int fileCount = 1;

        /// <summary>
        /// Placeholder keys; a template writes them between PRM and SRM, for example [[EAN]] or
        /// [[NAZWA:1]].
        /// </summary>
        public static string WEIGHT = "MA";
        public  static string EAN = "EAN";

        public static string KOD = "KOD";

        public static string SERIAL = "PARTIA";

        public static string DUEDATE = "TERMIN";

      

        public static string NAZWA = "NAZWA";

        public static string PRINCE = "CENA";

        public static string TABLE = "TAB";

        public static string CONTENT = "SKLAD";

        public static string PRM = "[[";

        public static string SRM = "]]";

        //-------------------------------------
        public bool printRow (DokumentLibraryCore.dsTowary.TowaryRow trow)
        {
            
            int tabInx = trow.Description.IndexOf(PRM + TABLE + SRM);
            int contentInx = trow.Description.IndexOf(PRM + CONTENT + SRM);

            // Description "R1\r\nR2|S1" gives table "R1\r\nR2" and content "S1", and segments
            // after the second are ignored. Split always returns at least one element, so parms[0]
            // exists.
            string[] parms = trow.Description.Split(("|").ToCharArray());

            string table = "";
            if (parms.Length > 0)
            {
                table = parms[0];
            }

            string content = "";
            if (parms.Length > 1)
            {
                content = parms[1];
            }


            int kopii = ileKopi;

            // If reading ValideDate throws, today's date is printed instead.
            DateTime dueD = DateTime.Today;
            try
            {
                dueD = trow.ValideDate;
            }
            catch
            {

            }
            // Parm1 holds the template path, and ExtId fills the PARTIA placeholder.
            return printFile(trow.Parm1, trow.EAN, trow.Weight, trow.ExtId, dueD, trow.Price, trow.Code, trow.Name, table, content, kopii);
        }

        public static string usuńZnakiSpecjalne (string tekst)
        {
            // For example, A="B" becomes A_B_.
            string retVal = tekst.Replace("=", "").Replace('"','_');
            return retVal;
        }

        //-------------
        public bool printFile(string templatePath, string ean, decimal weight, string serial, DateTime dueDate, decimal price, string kod, string name, string table, string content, int kopii = 1)
        {

            bool retval = true;

            // A copy count of zero or less returns false without reading a template.
            if (kopii > 0)
            {
              
                string path = "C:\\etykiety";

                 // The same directory also receives the temporary file.
                 if (DokumentLibraryCore.Properties.Settings1.Default.ZebraTemDir != "")
                {
                     path = DokumentLibraryCore.Properties.Settings1.Default.ZebraTemDir;
                }

                 

                // A template name shorter than 2 characters uses wzor.prn in the directory. A name
                // not found as given, such as "mleko.prn", is looked up in the directory. If it is
                // still missing, the method returns false.
                if (templatePath.Length < 2)
                {
                   templatePath = path + "\\wzor.prn";
                }
                else if (!System.IO.File.Exists(templatePath))
                {
                    templatePath = path + "\\" + templatePath;
                }
                    if (System.IO.File.Exists(templatePath))
                    {

                        string szablon = System.IO.File.ReadAllText(templatePath);
                        // Each value first goes through usunPolskieZnaki, then loses "=" and has
                        // quotes turned into "_". Only kod, name, table and content then pass
                        // through KodujNiemieckie.
                        kod = usuńZnakiSpecjalne( PosPrintingHelper.tools.usunPolskieZnaki(kod));
                        ean = usuńZnakiSpecjalne(PosPrintingHelper.tools.usunPolskieZnaki(ean));
                        serial = usuńZnakiSpecjalne(PosPrintingHelper.tools.usunPolskieZnaki(serial));
                        name = usuńZnakiSpecjalne(PosPrintingHelper.tools.usunPolskieZnaki(name));
                        table = usuńZnakiSpecjalne(PosPrintingHelper.tools.usunPolskieZnaki(table));
                        content = usuńZnakiSpecjalne(PosPrintingHelper.tools.usunPolskieZnaki(content));

                        kod = KodujNiemieckie(kod);
                        name = KodujNiemieckie(name);
                        table = KodujNiemieckie(table);
                        content = KodujNiemieckie(content);

                        // Formatting follows the current culture. Weight 1.234 gives "1.234 kg"
                        // for [[MA:3]], "1.23 kg" for [[MA:2]] and "1 kg" for [[MA:0]].
                        szablon = szablon.Replace(PRM + WEIGHT + ":3" + SRM, weight.ToString("N3") + " kg");
                        szablon = szablon.Replace(PRM + WEIGHT + ":2" + SRM, weight.ToString("N2") + " kg");
                        szablon = szablon.Replace(PRM + WEIGHT + ":1" + SRM, weight.ToString("N1") + " kg");
                        szablon = szablon.Replace(PRM + WEIGHT + ":0" + SRM, weight.ToString("N0") + " kg");
                        szablon = szablon.Replace(PRM + WEIGHT + SRM, weight.ToString() + " kg");

                        szablon = szablon.Replace(PRM + EAN + SRM, ean);
                    szablon = szablon.Replace(PRM + KOD + SRM, kod);
                    szablon = szablon.Replace(PRM + SERIAL + SRM, serial);
                    // The date and price are also formatted with the current culture.
                    szablon = szablon.Replace(PRM + DUEDATE + SRM, dueDate.ToShortDateString());
                    szablon = szablon.Replace(PRM + PRINCE + SRM, price.ToString("N2"));
                   
                        //wstawianie nazwy
                        string[] nazwa = name.Split(new string[] { "\r\n", "\r", "\n", "|" }, StringSplitOptions.None);
                        if (nazwa.Length == 1)
                        {
                            nazwa = nazwa[0].Split(("|").ToCharArray());
                        }
                    for (int i = 0; i < 10; i++)
                    {
                        string nazwam = PRM + NAZWA + ":" + (i + 1).ToString() + SRM;
                        string wnazwam = "";
                        if (i < nazwa.Length)
                        {
                            wnazwam = nazwa[i];
                        }

                        szablon = szablon.Replace(nazwam, wnazwam);

                    }
                    //wstawianie tabelka

                    string[] tableRows = table.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);
                    // Only the numbered forms [[TAB:1]] to [[TAB:15]] are filled, with unused ones
                    // blanked, so a bare [[TAB]] stays in the output. The content loop below does
                    // the same for [[SKLAD:n]].
                    for (int i = 0; i < 15; i++)
                    {
                        string tableRowNbr = PRM + TABLE + ":" + (i + 1).ToString() + SRM;
                        string valstr = "";
                        if (i < tableRows.Length)
                        {
                            valstr = tableRows[i];
                        }

                        szablon = szablon.Replace(tableRowNbr, valstr);

                    }
                    //wstawianie skladu

                    string[] contentRows = content.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);
                    for (int i = 0; i < 15; i++)
                    {
                        string contentRowNbr = PRM + CONTENT + ":" + (i + 1).ToString() + SRM;
                        string valstr = "";
                        if (i < contentRows.Length)
                        {
                            valstr = contentRows[i];
                        }

                        szablon = szablon.Replace(contentRowNbr, valstr);

                    }
                      fileCount++;

                        // The name is the directory plus tmp_, the current ticks and fileCount,
                        // with a .prn extension.
                        string tmpFile = path + "\\tmp_" + DateTime.Now.Ticks.ToString() + fileCount + ".prn";

                        System.IO.File.WriteAllText(tmpFile, szablon);
                        string PrinterName = "ZebraPrinter";

                        if (DokumentLibraryCore.Properties.Settings1.Default.ZebraPrinterName != "")
                        {
                            PrinterName = DokumentLibraryCore.Properties.Settings1.Default.ZebraPrinterName;
                        }

                        retval = PosPrintingHelper.RawPrinterHelper.SendFileToPrinter(PrinterName, tmpFile, kopii);
                         // The file is deleted whether or not sending succeeded, and deletion
                         // errors are ignored. If SendFileToPrinter throws, the deletion is
                         // skipped.
                         try { System.IO.File.Delete(tmpFile); } catch { }
                    return retval;
                    }
                    else
                    {
                        return false;
                    }
                
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// Replaces Ä, ä, Ö, ö, Ü, ü and ß with fixed backslash sequences and leaves all other
        /// characters unchanged. It runs after the cleaning step, so the inserted backslashes are
        /// not altered.
        /// </summary>
        public string KodujNiemieckie (string text)
        {
            return text.Replace("Ä", @"\8E").Replace("ä", @"\84").Replace("Ö", @"\99").Replace("ö", @"\94").Replace("Ü", @"\9A").Replace("ü", @"\81").Replace("ß", @"\E1");
        }
    }

}
