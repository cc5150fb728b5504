/*
 * Keeps one print queue per printer and lays out restaurant printouts (bills, fiscal receipts,
 * invoices, order slips, shift reports, item labels, test pages) through overridable low-level
 * calls. getPrinter caches a printer per name or port in the static Printers table. print queues a
 * PrinterTask and drops near-simultaneous duplicates, and proceedQueue with printTask drains the
 * queue head-first, giving each task up to four attempts. For types listed in the
 * PrintSynchronously setting, a printer starts only while no cached printer of its type is
 * working, and when its queue empties it restarts every cached printer's queue. After a successful
 * printout the layout methods write counters and status back to the data server; the base
 * primitives do nothing and report success, except startFiscalReceipt.
 */
using iPosLib;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace RestTest
{
    class Printer
    {
        /// <summary>
        /// Maps a tax rate to its printer symbol. s holds entries separated by ';', each of the
        /// form "symbol:rate", and the rate part is parsed as a decimal and compared with value.
        /// For s "A:23;B:8", value 8 gives "B", while value 5 matches nothing and gives the default
        /// "A". The loop does not stop at a match, so when two entries have the same rate the last
        /// one wins.
        /// </summary>
        public static string getStawkaOznaczenie(string s,decimal value)
        {

            // Default result when no entry matches, and also when s is empty or every entry is
            // malformed.
            string ret = "A";
            string[] stawki = s.Split(';');
            for (int i = 0; i < stawki.Length; i++)
            {
                string[] wart = stawki[i].Split(':');
                // An entry without ':' throws on wart[1] and a rate that is not a number throws
                // FormatException; both are swallowed, so that entry is simply skipped.
                // decimal.Parse uses the current culture, so the decimal separator in the rates
                // follows the machine's settings.
                try
                {
                    decimal wvalue = decimal.Parse(wart[1]);
                    if (wvalue == value)
                    {
                        ret = wart[0];
                    }
                }
                catch
                {
                    //nie ma tego
                }
            }
            return ret;
        }
        public enum PrinterAlign
        {
            Left = 0,
            Center = 1,
            Right = 2,
        }
        public enum Fonts
        {
            A = 0,
            B = 1,
        }
        public enum PrinterStyle
        {
            None=0,
            Bold = 1,
            UnderLine = 2,
            Reverse = 3,
        }
        /// <summary>
        /// Matches the numbers stored in drukarkaRow.Type. getPrinter builds a ReceiptPrinter for
        /// BonowaTxt, a FiscalPrinter for Novitus, and an uncached plain Printer for anything else,
        /// Zebra included.
        /// </summary>
        public enum PrinterTypes
        {
            BonowaTxt = 0,
            Novitus = 1,
            Zebra=2,
        }
        /// <summary>
        /// Shared across the whole process and never pruned here. Keys are PrinterName for
        /// BonowaTxt rows and Port for Novitus rows, so two rows with the same key share one
        /// instance and one queue.
        /// </summary>
        public static Hashtable Printers = new Hashtable();
        /// <summary>
        /// Read once when the class is initialized, so a later change to the setting is not seen
        /// unless this field is reassigned.
        /// </summary>
        public static string PrintSynchronouslyTypes = RestTest.Properties.Settings.Default.PrintSynchronouslyTypes;
        /// <summary>
        /// Returns the cached printer for the row's key, or builds and caches a new one. Any other
        /// type gets a new base Printer on every call, and it is not cached. Because that Printer
        /// is built without a row, its proceedQueue never prints.
        /// </summary>
        public static Printer getPrinter(dsZamowienia.DrukarkiZamowienRow dRow)
        {
            // For unknown types the key stays "", but that branch returns before the key is used.
            string name = "";
            if (dRow.Type == (int)PrinterTypes.BonowaTxt)
            {
                name = dRow.PrinterName;
            }
            else if (dRow.Type == (int)PrinterTypes.Novitus)
            {
                name = dRow.Port;
            }
            Printer p = null;
            if (Printers.ContainsKey(name))
            {
                p = (Printer)Printers[name];
            }
            if (p == null)
            {
                if (dRow.Type == (int)PrinterTypes.BonowaTxt)
                {
                    p = new ReceiptPrinter(dRow);
                }
                else if (dRow.Type == (int)PrinterTypes.Novitus)
                {
                    p = new FiscalPrinter(dRow);
                }
                else
                {
                    return p = new Printer();
                }
                Printers.Add(name, p);
            }
            return p;
        }
        /// <summary>
        /// printTask picks the layout method from this value and casts doc to the type that method
        /// needs. FiscalDayReport and Test ignore doc.
        /// </summary>
        public enum PrintoutsTypes
        {
            Fiscalreceipt=0,
            NonFiscalReceipt=1,
            Invoice=2,
            ShiftRaport=3,
            FiscalDayReport=4,
            Order=5,
            ItemInfo=6,
            Test=7,
        }

        /// <summary>
        /// Checks only printers held in the Printers table. Returns true as soon as one of the
        /// given type has IsWorking set.
        /// </summary>
        public static bool isBusy(PrinterTypes type)
        {
            bool ret = false;
            foreach(Printer p in Printers.Values)
            {
                if(p.drukarkaRow.Type == (int)type)
                {
                    if (p.IsWorking)
                    {
                        ret = true;
                        break;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// For example, the setting "1,2" makes Novitus and Zebra printers wait for one another
        /// through CanPrint.
        /// </summary>
        public static bool PrintSynchronously(PrinterTypes type)
        {
            // The setting is a comma-separated list of PrinterTypes numbers, e.g. "1,2"; empty
            // entries (an empty setting means no such types) are skipped, and an entry that is not
            // an integer makes int.Parse throw.
            string[] notIn = PrintSynchronouslyTypes.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < notIn.Length; i++)
            {
                if (int.Parse(notIn[i]) == (int)type)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// For types not listed in the setting the result is always true. For listed types it is
        /// true only while no cached printer of that type is working, so their queues hold back
        /// while another printer of the same type is printing.
        /// </summary>
        public static bool CanPrint(PrinterTypes type)
        {
            bool ps= PrintSynchronously(type);
            return (!ps||(ps && !isBusy(type)));
        }

        /// <summary>
        /// Once no printer of the given type is working, this calls proceedQueue on every cached
        /// printer of every type, so queues that CanPrint held back get started. Each printer's own
        /// checks still decide whether it prints. printTask calls this after finishing, and
        /// proceedQueue runs printTask directly, so the work continues nested in the caller's call
        /// stack.
        /// </summary>
        public static void proceedGlobalQuque(PrinterTypes type)
        {

            if (!isBusy(type)) {
                IDictionaryEnumerator en = Printer.Printers.GetEnumerator();
                while (en.MoveNext())
                {
                    Printer pr = (Printer)en.Value;
                    pr.proceedQueue();
                }
            }
        }

        
        /// <summary>
        /// The device's configuration row; its Type, PrinterName, LineLength and Stawki are read by
        /// this class. It is null after the parameterless constructor, and proceedQueue treats that
        /// as not printable.
        /// </summary>
        protected dsZamowienia.DrukarkiZamowienRow drukarkaRow;
        /// <summary>
        /// One queued job: which printout to make, its data, when it was queued and how often it
        /// has failed.
        /// </summary>
        public class PrinterTask
        {
            public PrintoutsTypes type;
            public IPrintable doc;
            /// <summary>
            /// Queue time used by comparePrintTasks for its duplicate window.
            /// </summary>
            public DateTime TS;
            public bool working;
            /// <summary>
            /// Failed attempts so far. printTask removes the task once this exceeds 3, that is
            /// after the fourth failure.
            /// </summary>
            public int trial = 0;
            public PrinterTask()
            {

            }
            /// <summary>
            /// TS takes the local clock at construction, so two tasks built for the same document
            /// within two seconds of each other count as duplicates.
            /// </summary>
            public PrinterTask(PrintoutsTypes _type,IPrintable _doc)
            {
                type = _type;
                doc = _doc;
                TS = DateTime.Now;
                working = false;
            }
        }
        /// <summary>
        /// Per-printer first-in, first-out list. The task being printed stays at index 0 until it
        /// succeeds or runs out of attempts, so a repeat of that task arriving in the window is
        /// rejected too.
        /// </summary>
        public List<PrinterTask> TaskQueue=new List<PrinterTask>();
        /// <summary>
        /// Set only while printTask runs. isBusy and proceedQueue read it so that each printer runs
        /// one job at a time.
        /// </summary>
        public bool IsWorking=false;
        /// <summary>
        /// Leaves drukarkaRow null, so this instance never drains its queue.
        /// </summary>
        public Printer()
        {
            
        }
        public Printer(dsZamowienia.DrukarkiZamowienRow drRow)
        {
            drukarkaRow = drRow;
        }

        /// <summary>
        /// True when both tasks have the same printout type, fall in the time window, and either
        /// both have no doc or both docs return the same getId(). For example, two fiscal receipts
        /// for one document queued 1.5 s apart match, but queued 2.5 s apart they do not.
        /// </summary>
        public bool comparePrintTasks(PrinterTask p1, PrinterTask p2)
        {

            bool ret=false;
            if (p1.type == p2.type)
            {
                // Tasks sent less than two seconds apart, in either order, count as duplicates.
                if (Math.Abs((p1.TS - p2.TS).TotalSeconds) < 2)
                {
                    if (p1.doc == null && p2.doc == null)
                    {
                        return true;
                    }
                    else if (p1.doc.getId() == p2.doc.getId())
                    {
                        ret = true;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Wraps type and doc in a new task stamped with the current time.
        /// </summary>
        public void print(PrintoutsTypes type, IPrintable doc)
        {
            print(new PrinterTask(type,doc));
        }

        /// <summary>
        /// A duplicate is dropped silently and starts no queue run. Otherwise the queue is tried at
        /// once, and since printTask is called directly, printing may finish before this method
        /// returns.
        /// </summary>
        public void print(PrinterTask task)
        {
            if (addToQueue(task))
            {
                proceedQueue();
            }
        }
        /// <summary>
        /// Scans the whole queue with comparePrintTasks and returns false, without adding, on the
        /// first match.
        /// </summary>
        private bool addToQueue(PrinterTask task)
        {
            foreach (PrinterTask taski in this.TaskQueue)
            {
                if (comparePrintTasks(taski, task))
                {
                    return false;
                }
            }
            this.TaskQueue.Add(task);
            return true;
        }

        /// <summary>
        /// Starts only the head task, and only when the printer is idle, has a configuration row
        /// and CanPrint allows its type. Nothing here waits or schedules a retry; a queue held back
        /// here is picked up again by a later print call or by proceedQueue being called from
        /// proceedGlobalQuque.
        /// </summary>
        public void proceedQueue()
        {
            if (TaskQueue.Count > 0 && !this.IsWorking && this.drukarkaRow != null && CanPrint((PrinterTypes)this.drukarkaRow.Type))
            {
                printTask(this.TaskQueue[0]);
            }
        }
        /// <summary>
        /// Runs one task to its end. IsWorking is set first so that isBusy reports this printer for
        /// the whole printout.
        /// </summary>
        void printTask(PrinterTask task)
        {

            IsWorking = true;
            task.working = true;
            Boolean ret = false;
            // Each branch casts doc to the info type its method needs, so a doc of another type
            // makes the cast throw InvalidCastException.
            if (task.type == PrintoutsTypes.Fiscalreceipt)
            {
                ret = printFiscalReceipt((DocInfo)task.doc);
            }
            else if (task.type == PrintoutsTypes.NonFiscalReceipt)
            {
                // Prints the bill copies times and keeps only the last copy's result. With copies
                // of 0 or less nothing prints, ret stays false, and the run counts as a failed
                // attempt.
                DocInfo inf = (DocInfo)task.doc;
                for (int i = 0; i < inf.copies; i++) {
                    ret = printNonFiscalReceipt(inf);
                }
            }
            else if (task.type == PrintoutsTypes.Order)
            {
                ret = PrintOrder((OrderInfo)task.doc);
            }
            else if (task.type == PrintoutsTypes.ShiftRaport)
            {
                ret = PrintShiftReport((FiscalReportInfo)task.doc);
            }
            else if (task.type == PrintoutsTypes.FiscalDayReport)
            {
                ret = PrintFiscalDayReport();
            }else if (task.type == PrintoutsTypes.Invoice)
            {
                ret = printInvoice((InvoiceInfo)task.doc); 
            } else if (task.type == PrintoutsTypes.ItemInfo)
            {
                ret = printItemInfo((ItemPrintInfo)task.doc);
            } else if (task.type == PrintoutsTypes.Test)
            {
                ret = printTest();
            }
            // A failure raises trial. The task leaves the queue on success or once trial reaches
            // 4. It stays at the head and proceedQueue is called again below, so the attempts run
            // back to back; for example, fail, fail, succeed leaves trial at 2 and then removes
            // the task.
            if (! ret)
            {

                task.trial++;
            }
            if (ret||task.trial>3)
            {
                TaskQueue.Remove(task);
            }
            
            // Cleared before the next run so that proceedQueue and isBusy see this printer as
            // free.
            IsWorking = false;
            if (TaskQueue.Count > 0)
            {
                proceedQueue();
            }else
            {
                // Only when this queue is empty does a synchronously printed type hand over to the
                // other cached printers, which CanPrint may have held back while this one worked.
                PrinterTypes type = (PrinterTypes)drukarkaRow.Type;
                if (PrintSynchronously(type))
                {
                    proceedGlobalQuque(type);
                }
            }
        }
        #region Printouts
        #region general functions


        #region printer functions

        /// <summary>
        /// Item label: the name in font B, bold, at weight and height 2; the first EAN as a barcode
        /// with text, if there is one; the price with " PLN" in reverse style; then finishPrintots
        /// with the article's remote_id and the current time. The result comes only from
        /// initPrinter, because the later calls return nothing.
        /// </summary>
        public bool printItemInfo(ItemPrintInfo iteminfo)
        {
            bool ret = true;


            ret = initPrinter(0);
            if (!ret)
            {
                return ret;
            }


            printLine(iteminfo.article.name, PrinterAlign.Center,Fonts.B, PrinterStyle.Bold, 2, 2);

            if (iteminfo.article.ean != null && iteminfo.article.ean.Count > 0)
            {
                printBarCode(iteminfo.article.ean[0], true);
            }
               
            printLine(iteminfo.article.price + " PLN", PrinterAlign.Center, Fonts.A, PrinterStyle.Reverse, 1, 1);

            finishPrintots(iteminfo.article.remote_id.ToString(), DateTime.Now.ToString(), "");

            return ret;
        }
        /// <summary>
        /// Test page: a heading and the time, then one line for each font, style and size
        /// combination, each naming itself as font|style|weight|height, followed by TestSings and a
        /// closing finishPrintots that carries the printer name and type. Only initPrinter affects
        /// the result; the result of TestSings is ignored.
        /// </summary>
        public bool printTest()
        {
            bool ret = true;


            ret = initPrinter(0);
            if (!ret)
            {
                return ret;
            }


            printLine("Cześć to ja TEST", PrinterAlign.Left, Fonts.B, PrinterStyle.Bold, 2, 2);
            printLine("jest godzina"+DateTime.Now.ToShortTimeString(), PrinterAlign.Center, Fonts.A, PrinterStyle.Reverse, 1, 1);

            printLine("FontA|NONE|1|1", PrinterAlign.Left, Fonts.A, PrinterStyle.None, 1, 1);
            printLine("FontA|Bold|1|1", PrinterAlign.Left, Fonts.A, PrinterStyle.Bold, 1, 1);
            printLine("FontA|Reverse|1|1", PrinterAlign.Left, Fonts.A, PrinterStyle.Reverse, 1, 1);
            printLine("FontA|UnderLine|1|1", PrinterAlign.Left, Fonts.A, PrinterStyle.UnderLine, 1, 1);

            printLine("FontA|NONE|1|2", PrinterAlign.Left, Fonts.A, PrinterStyle.None, 1, 2);
            printLine("FontA|NONE|1|3", PrinterAlign.Left, Fonts.A, PrinterStyle.None, 1, 3);

            printLine("FontA|NONE|2|1", PrinterAlign.Left, Fonts.A, PrinterStyle.None, 2, 1);
            printLine("FontA|NONE|2|2", PrinterAlign.Left, Fonts.A, PrinterStyle.None, 2, 2);
            printLine("FontA|NONE|2|3", PrinterAlign.Left, Fonts.A, PrinterStyle.None, 2, 3);

            printLine("FontA|NONE|3|1", PrinterAlign.Left, Fonts.A, PrinterStyle.None, 3, 1);
            printLine("FontA|NONE|3|2", PrinterAlign.Left, Fonts.A, PrinterStyle.None, 3, 2);
            printLine("FontA|NONE|3|3", PrinterAlign.Left, Fonts.A, PrinterStyle.None, 3, 3);


            printLine("FontB|NONE|1|1", PrinterAlign.Left, Fonts.B, PrinterStyle.None, 1, 1);
            printLine("FontB|Bold|1|1", PrinterAlign.Left, Fonts.B, PrinterStyle.Bold, 1, 1);
            printLine("FontB|Reverse|1|1", PrinterAlign.Left, Fonts.B, PrinterStyle.Reverse, 1, 1);
            printLine("FontB|UnderLine|1|1", PrinterAlign.Left, Fonts.B, PrinterStyle.UnderLine, 1, 1);

            printLine("FontB|NONE|1|2", PrinterAlign.Left, Fonts.B, PrinterStyle.None, 1, 2);
            printLine("FontB|NONE|1|3", PrinterAlign.Left, Fonts.B, PrinterStyle.None, 1, 3);

            printLine("FontB|NONE|2|1", PrinterAlign.Left, Fonts.B, PrinterStyle.None, 2, 1);
            printLine("FontB|NONE|2|2", PrinterAlign.Left, Fonts.B, PrinterStyle.None, 2, 2);
            printLine("FontB|NONE|2|3", PrinterAlign.Left, Fonts.B, PrinterStyle.None, 2, 3);

            printLine("FontB|NONE|3|1", PrinterAlign.Left, Fonts.B, PrinterStyle.None, 3, 1);
            printLine("FontB|NONE|3|2", PrinterAlign.Left, Fonts.B, PrinterStyle.None, 3, 2);
            printLine("FontB|NONE|3|3", PrinterAlign.Left, Fonts.B, PrinterStyle.None, 3, 3);

            TestSings();

            finishPrintots((drukarkaRow.PrinterName+","+drukarkaRow.Type+drukarkaRow.Driver), DateTime.Now.ToString(), "");

            return ret;
        }

        /// <summary>
        /// Non-fiscal bill, built from the document's lines fetched from the data server. A null
        /// list prints nothing and still returns true, so printTask treats the task as done.
        /// </summary>
        public bool printNonFiscalReceipt(DocInfo doc)
        {
            bool ret = true;
            try
            {
                



                List<LineInfo> lines = LineInfo.getListForDocument(RestTest.Properties.Settings.Default.SerwerDanych, doc._id);


                if (lines != null)
                {

                    // If initialization fails the method returns false, and printTask retries the
                    // task.
                    ret = initPrinter(0);

                    if (!ret)
                    {
                        return ret;
                    }

                    printEmptyLine();


                    // Number printed under the title, in the form symbol/number/shift/posid; for
                    // example, symbol "R", number 15, shift 3 and posid 2 give "R/15/3/2". Without
                    // a definition the number starts with the document number.
                    string headNum = "";
                    if (doc.definition != null)
                    {
                        headNum = doc.definition.symbol + "/";
                    }
                    headNum += doc.number + "/" + doc.shift + "/" + doc.posid;

                    if (doc.definition != null)
                    {
                        printLine(doc.definition.name, PrinterAlign.Center, Fonts.A, PrinterStyle.Bold, 1, 1);
                    }
                    else
                    {
                        printLine("RACHUNEK", PrinterAlign.Center, Fonts.A, PrinterStyle.Bold, 1, 1);

                    }
                    printLine(headNum, PrinterAlign.Center, Fonts.A, PrinterStyle.None, 1, 1);
                    // A description is printed only when it is longer than one character.
                    if (doc.description != null && doc.description.Length > 1)
                    {
                        printLine("Opis:" + doc.description, PrinterAlign.Left, Fonts.A, PrinterStyle.None, 1, 1);
                    }

                    

                    // Every row is shaped by LineLength. It must be at least 20, or the Substring
                    // below gets a negative length and throws, which ends in the catch.
                    int totalChars = drukarkaRow.LineLength;
                    
                    printDivider();



                    foreach (LineInfo line in lines)
                    {
                        string _id = line._id;

                        int maxname = Math.Min(totalChars - 8 - 12, line.name.Length);
                        line.name = line.name.Trim();
                        // Row layout for a LineLength of 42: the trimmed name cut to 22
                        // characters, then " qty*price", padded to 34, then the value
                        // right-aligned in 8. For example, "Pizza Margherita 2*25.00" is padded to
                        // 34 and "   50.00" is added, giving 42 characters. PadRight never
                        // shortens, so a long quantity and price part makes the row wider than
                        // LineLength.
                        string name = line.name.Substring(0, Math.Min(totalChars - 8 - 12, line.name.Length));

                        name  = name + " " + line.quantity.ToString() + "*" + string.Format("{0:0.00}", line.price);

                        name = name.PadRight(totalChars-8);

                        name = name + string.Format("{0:0.00}", line.value).PadLeft(8);

                        printLine(name, PrinterAlign.Left, Fonts.A, PrinterStyle.None, 1, 1);
                    }
                    printDivider();

                    // Total row: the label padded to round(0.4 × LineLength) − 12, then "PLN x.xx"
                    // right-aligned in 12, printed centered. For 42 the pad is 17 − 12 = 5, which
                    // is shorter than "Razem :", so the row is 19 characters. Below a LineLength
                    // of 29 the pad width is negative and PadRight throws.
                    string value = "Razem :".PadRight((int)Math.Round(totalChars * 0.4, 0) - 12);
                    value = value + ("PLN " + string.Format("{0:0.00}", doc.total)).PadLeft(12);
                    printLine(value, PrinterAlign.Center, Fonts.A, PrinterStyle.Bold, 1, 1);

                    printEmptyLine();

                    printFooter("Czas wydruku :" + DateTime.Now + " Serwer wydruku :" + doc.print_serwer);
                    printEmptyLine();

                    finishPrintots(headNum, doc.waiter, doc.posid);

                    // A failed initialization has already returned, so ret is true here. The
                    // server copy is marked as printed: its request flag is cleared, its receipt
                    // count raised and the document sent back.
                    if (ret)
                    {
                        doc.receipt_request = false;
                        doc.receipt_count++;
                        DocInfo.sendDocument(doc, RestTest.Properties.Settings.Default.SerwerDanych);
                    }
                }
            }
            catch (Exception e)
            {
                //blad wydruku
                printLine("Błąd wydruku "+e.Message, PrinterAlign.Center, Fonts.A, PrinterStyle.Bold,1,1);
                // Any exception, including one from fetching the lines, prints its message and
                // closes the printout as "ERROR". ret keeps the value true, so the task still
                // counts as done and is not retried.
                finishPrintots("ERROR", doc.waiter, doc.posid);
            }
            return ret;
        }

        /// <summary>
        /// Invoice: an empty line list returns false at once, which counts as a failed attempt.
        /// Otherwise it initializes, calls startInvoice, calls printInvoicLine for each line and
        /// stops at the first failure, then calls finishInvoice; any exception counts as a failure.
        /// </summary>
        public bool printInvoice(InvoiceInfo inv)
        {
            bool ret = false;
            if (inv.lines.Count > 0)
            {
                //inicjowac drukarke trzeba


                ret = initPrinter(0);
                if (!ret)
                {
                    return ret;
                }
                try
                {
                    ret = startInvoice(inv);
                    if (ret)
                    {

                        foreach (InvoiceLineInfo line in inv.lines)
                        {
                            ret = printInvoicLine(line);
                            if (!ret) break;
                        }
                    }

                    if (ret)
                    {
                        ret = finishInvoice(inv);
                    }
                }
                catch
                {
                    ret = false;
                }

                // On failure the invoice is cancelled, and the cancel's result becomes the return
                // value. A successful cancel therefore makes printTask treat the task as done and
                // not retry it.
                if (!ret)
                {
                    
                    ret=CancelInvoice();

                }
                else if (ret)
                {


                    // After success the invoice's print_count and print_doc are updated and it is
                    // sent. The id returned by sendDocument is stored in each linked document,
                    // which is also marked as fiscally printed and sent back.
                    inv.print_count += 1;
                    inv.print_doc = 2;
                    String _id = InvoiceInfo.sendDocument(inv, RestTest.Properties.Settings.Default.SerwerDanych);




                    foreach (DocInfo doc in inv.docs)
                    {
                        doc.fiscal_count += 1;
                        doc.status = 11;
                        doc.fiscal_request = false;
                        doc.invoice_id = _id;
                        doc.invoice_number = inv.FullNumber;

                        DocInfo.sendDocument(doc, RestTest.Properties.Settings.Default.SerwerDanych);
                    }
                }
            }
            return ret;

        }
        /// <summary>
        /// Fiscal receipt built from the document's lines; a null list returns false, which counts
        /// as a failed attempt.
        /// </summary>
        public bool printFiscalReceipt(DocInfo doc)
        {
            Boolean ret = false;

            List<LineInfo> lines = LineInfo.getListForDocument(RestTest.Properties.Settings.Default.SerwerDanych, doc._id);


            if (lines != null)
            {
                //inicjowac drukarke trzeba

                
                ret = initPrinter(0);
                if (!ret)
                {
                    return ret;
                }
                // The result is not checked: the base version returns false, yet the receipt goes
                // on.
                startFiscalReceipt();

                //sortujemy linie artykułów aby zbiorczo puścić je do drukarki
                lines.Sort();
                // Only neighbouring lines with the same article_id are merged, with their
                // quantities summed. A group is printed when the next article begins, using the
                // name, price and unit of the group's last line and the tax symbol looked up from
                // Stawki. For example, A×1, A×2, B×1 prints A with quantity 3 here and B after the
                // loop. Storno and zero-quantity lines are skipped without breaking a group.
                LineInfo Lprev = null;
                double quantity = 0;
                foreach (LineInfo line in lines)
                {
                    //pomijamy stornowane pozycje i te z zerową ilością
                    if (!line.storno && line.quantity!=0)
                    {
                        if (Lprev != null)
                        {
                            if (Lprev.article_id == line.article_id)
                            {
                                quantity += line.quantity;
                            }
                            else
                            {
                                //to jest inny artykuł wiec puszczam wydruk tego co było.
                                printFiscalLine(Lprev.name, Lprev.price, quantity, Lprev.um,getStawkaOznaczenie(drukarkaRow.Stawki,Lprev.tax));
                                quantity = line.quantity;

                            }
                        }
                        else
                        {
                            //to jest pierwszy z brzegu zatem nie ma nic przed nim więc tylko inicjuje quantity
                            quantity = line.quantity;
                        }
                        Lprev = line;
                    }
                }
                //wydruk ostatniej linii artykułu
                if (Lprev != null)
                {
                    printFiscalLine(Lprev.name, Lprev.price, quantity, Lprev.um, getStawkaOznaczenie(drukarkaRow.Stawki, Lprev.tax));
                }
              





                // The result comes only from finishFiscal, since the results of printFiscalLine
                // are ignored. When every line was skipped no line prints, but finishFiscal still
                // runs.
                ret = finishFiscal(doc);
                if (ret)
                {
                    // On success the document is marked as fiscally printed (status 11, count
                    // raised, request cleared) and sent to the data server.
                    doc.status = 11;
                    doc.fiscal_count++;
                    doc.fiscal_request = false;
                    DocInfo.sendDocument(doc, RestTest.Properties.Settings.Default.SerwerDanych);
                }

            }
            else
            {
                ret = false;
            }
            return ret;
        }
        /// <summary>
        /// Can produce three separate printouts: the summary per waiter, an article ranking in
        /// blocks of 100, and an hourly breakdown, each closed by finishPrintots. Once the first
        /// initPrinter succeeds, the method returns true whatever happens afterwards, so nothing
        /// after that point is retried.
        /// </summary>
        public bool PrintShiftReport(FiscalReportInfo raports)
        {

            // A printer that does not start gives false, so the shift report can be retried.
            if (!initPrinter(60000))
            {
                return false;
            }
            if (raports.headline == null || raports.headline == "")
            {
                raports.headline = "Raport zmiany ";
            }
            printLine(raports.headline, PrinterAlign.Center, Fonts.A, PrinterStyle.Bold, 1, 1);

            //dodatkowe info do naglowka

            printLine(raports.shift, PrinterAlign.Center, Fonts.A, PrinterStyle.None, 2, 1);
            // When report_waiter is null or "WSZYSCY" in any letter case, every report prints.
            // Otherwise only reports whose waiter equals it exactly, case included, are printed.
            foreach (ShiftReport report in raports.reports)
            {
                //jezeli zostal wybrany konkretny czlowiek to nie pokazujemy wszystkich. a jak to wszyscy to wtedy wszystkich
                if (raports.report_waiter != null && raports.report_waiter.ToUpper() != "WSZYSCY" && raports.report_waiter != report.waiter)
                {
                    continue;
                }
                //poszczegołny raport dla kelnera
                if (report.shift != null)
                {
                    // A report with shift set is the total for the whole shift; the others belong
                    // to one waiter each.
                    printLine("Razem zmiana: " + report.total + " PLN", PrinterAlign.Left, Fonts.A, PrinterStyle.Reverse, 2, 1);
                }
                else
                {
                    printLine(report.waiter + " : " + report.total + " PLN", PrinterAlign.Left, Fonts.A, PrinterStyle.Reverse, 2, 1);
                }
                printLine("Rabatów :" + report.discount + " PLN", PrinterAlign.Left, Fonts.A, PrinterStyle.None, 1, 1);
                printLine("Rachunków :" + report.count, PrinterAlign.Left, Fonts.A, PrinterStyle.None, 1, 1);

                printLine("Zamkniętych :" + report.closed + " Otwartych :" + report.open + "[" + report.openValue + " PLN]", PrinterAlign.Left, Fonts.B, PrinterStyle.None, 1, 1);
                printLine("Stornowanych :" + report.storno + " Nie wydrukowanych: " + report.unprinted, PrinterAlign.Left, Fonts.B, PrinterStyle.None, 1, 1);
                printLine("Pozycji :" + report.lines + " w tym stornowanych :" + report.stornolines, PrinterAlign.Left, Fonts.B, PrinterStyle.None, 1, 1);
                printEmptyLine();
                //zbiorcze raporty
                string lz = "rodzaj rachunku ".PadRight(20) + "ilość".PadLeft(10) + "wartość".PadLeft(10);


                // Tables use 40-character rows: the name padded to 20, then the count and the
                // value each right-aligned in 10. A name longer than 20 pushes the columns to the
                // right.
                printLine(lz, PrinterAlign.Left, Fonts.B, PrinterStyle.None, 1, 1);

                foreach (ReportLine z in report.types)
                {
                    string name = z.name;
                    // Type codes "0" to "3" get readable labels, and any other name prints as it
                    // is.
                    if (z.name == "0")
                    {
                        name = "opis";
                    }
                    if (z.name == "1")
                    {
                        name = "na stolik";
                    }
                    if (z.name == "2")
                    {
                        name = "catering";
                    }
                    if (z.name == "3")
                    {
                        name = "na pracownika";
                    }
                    lz = name.PadRight(20) + z.count.ToString().PadLeft(10) + z.value.ToString().PadLeft(10);

                    printLine(lz, PrinterAlign.Left, Fonts.B, PrinterStyle.None, 1, 1);
                }
                printEmptyLine();


                lz = "Definicja dok".PadRight(20) + "ilość".PadLeft(10) + "wartość".PadLeft(10);


                printLine(lz, PrinterAlign.Left, Fonts.B, PrinterStyle.None, 1, 1);

                foreach (ReportLine z in report.definitions)
                {

                    lz = z.name.PadRight(20) + z.count.ToString().PadLeft(10) + z.value.ToString().PadLeft(10);

                    printLine(lz, PrinterAlign.Left, Fonts.B, PrinterStyle.None, 1, 1);
                }
                printEmptyLine();

                lz = "forma płatności".PadRight(20) + "ilość".PadLeft(10) + "wartość".PadLeft(10);
                printLine(lz, PrinterAlign.Left, Fonts.B, PrinterStyle.None, 1, 1);

                foreach (ReportLine z in report.payment)
                {

                    lz = z.name.PadRight(20) + z.count.ToString().PadLeft(10) + z.value.ToString().PadLeft(10);

                    printLine(lz, PrinterAlign.Left, Fonts.B, PrinterStyle.None, 1, 1);
                    // The declaration and difference line prints only when the declaration is
                    // non-zero.
                    if (z.declaration != 0)
                    {
                        lz = "deklaracja: " + z.declaration.ToString().PadLeft(8) + "    różnica :" + z.diff.ToString().PadLeft(8);

                        printLine(lz, PrinterAlign.Right, Fonts.A, PrinterStyle.None, 1, 1);

                    }
                }
                printEmptyLine();
            }

            printFooter("Czas i data :" + DateTime.Now.ToString());

            // Closes the main report; the article and hour sections below are separate printouts.
            finishPrintots(raports.waiter, raports.posid, raports.shift);

            //raport wytycznych towarów
            int el = 0;

            // Articles print in blocks of 100, and el counts the rows in the current block. At 0
            // the printer is initialized (its result is ignored) and the header printed; at 100
            // the block is closed and el reset. For example, 250 rows make blocks of 100, 100 and
            // 50, and the last block is closed after the loop.
            if (raports.articles != null && raports.articles.Count > 0)
            {
                int totalChars = drukarkaRow.LineLength;

                foreach (ReportArticleLine linia in raports.articles)
                {

                    if (el == 0)
                    {
                        initPrinter(60000);
                        printDivider();
                        printLine("Raport Towarów (top " + raports.topArticles + ")", PrinterAlign.Center, Fonts.A, PrinterStyle.Reverse, 1, 1);
                        printDivider();


                    }
                    try
                    {
                        // Row layout for a LineLength of 42: the name cut to at most 22
                        // characters, padded to 22, then " quantity", padded to 34, then the value
                        // right-aligned in 8. Any exception, such as a negative width when
                        // LineLength is below 20, skips only that row.
                        string name = linia.name.Substring(0, Math.Min(totalChars - 8 - 12, linia.name.Trim().Length));

                        name = name.PadRight(totalChars - 8 - 12);

                        name = name + " " + linia.totalQuantity.ToString();

                        name = name.PadRight(totalChars - 8);

                        name = name + string.Format("{0:0.00}", linia.totalValue).PadLeft(8);

                        printLine(name, PrinterAlign.Left, Fonts.A, PrinterStyle.None, 1, 1);
                    }
                    catch (Exception)
                    {
                    }
                    el++;
                    if (el == 100)
                    {
                        el = 0;
                        finishPrintots(raports.waiter, raports.posid, raports.shift);
                    }
                }
                // Closes the last block, unless the count is an exact multiple of 100 and the loop
                // already finished it.
                if (el != 0)
                finishPrintots(raports.waiter, raports.posid, raports.shift);
            }
            //raport godzinowy
            el = 0;
            // Hours go on one printout. Each row "godz. h dokumentów: n lini: m" is cut and padded
            // to LineLength − 8, with the value in the last 8 columns; a failing row is skipped.
            if (raports.hours != null && raports.hours.Count > 0)
            {
                initPrinter(0);
                printDivider();
                printLine("Raport Godzinowy", PrinterAlign.Center, Fonts.A, PrinterStyle.Reverse, 1, 1);
                printDivider();
                int totalChars = drukarkaRow.LineLength;
                foreach (ReportArticleLine linia in raports.hours)
                {
                    try
                    {
                        string name = "godz. " + linia.name.ToString() + " dokumentów: " + linia.count + " lini: " + linia.lines;

                        name = name.Substring(0, Math.Min(totalChars - 8, name.Trim().Length));
                        name = name.PadRight(totalChars - 8);
                        name = name + string.Format("{0:0.00}", linia.value).PadLeft(8);

                        printLine(name, PrinterAlign.Left, Fonts.A, PrinterStyle.None, 1, 1);
                    }
                    catch (Exception)
                    {
                    }

                }

                finishPrintots(raports.waiter, raports.posid, raports.shift);
            }
            return true;
        }

        /// <summary>
        /// Order slip whose parts and formatting are all switched and set by Zam* settings.
        /// Alignment, font and style settings are read with Enum.Parse, which accepts a member name
        /// or a number; a value that is neither throws ArgumentException, and nothing in this
        /// method catches it. A null or empty line list returns false.
        /// </summary>
        public bool PrintOrder(OrderInfo zam)
        {
            List<LineInfo> lines = LineInfo.getListForOrder(RestTest.Properties.Settings.Default.SerwerDanych, zam._id);
            bool ret = false;
            if (lines != null && lines.Count > 0)
            {
                //inicjowac drukarke trzeba

                

                ret = initPrinter(0);
                if (!ret)
                {
                    return false;
                }
                // The configured number of leading blank lines, followed by one more that always
                // prints.
                for (int i=0;i< RestTest.Properties.Settings.Default.ZamPusteLiniePoczatek; i++)
                {
                    printEmptyLine();
                }



                printEmptyLine();
                //numer dokumentu
                if (RestTest.Properties.Settings.Default.ZamNumer)
                {
                    printLine(" do rachunku :"
                    + zam.doc_number + "/" + zam.shift + "/" + zam.posid,
                    (PrinterAlign)Enum.Parse(typeof(PrinterAlign), RestTest.Properties.Settings.Default.ZamNumerWyrownanie),
                    (Fonts)Enum.Parse(typeof(Fonts), RestTest.Properties.Settings.Default.ZamNumerFont),
                    (PrinterStyle)Enum.Parse(typeof(PrinterStyle), RestTest.Properties.Settings.Default.ZamNumerStyl),
                    RestTest.Properties.Settings.Default.ZamNumerSzerokosc,
                    RestTest.Properties.Settings.Default.ZamNumerWysokosc);

                }
                
                // A storno order prints "ZWROT" instead of "ZAMOWIENIE". Each text has its own
                // switch, but both use the ZamZam* formatting.
                if (!zam.storno)
                {
                    if (RestTest.Properties.Settings.Default.ZamTekstZamowienie)
                    {
                        printLine("ZAMOWIENIE",
                        (PrinterAlign)Enum.Parse(typeof(PrinterAlign), RestTest.Properties.Settings.Default.ZamZamWyrownanie),
                        (Fonts)Enum.Parse(typeof(Fonts), RestTest.Properties.Settings.Default.ZamZamFont),
                        (PrinterStyle)Enum.Parse(typeof(PrinterStyle), RestTest.Properties.Settings.Default.ZamZamStyl),
                        RestTest.Properties.Settings.Default.ZamZamSzerokosc,
                        RestTest.Properties.Settings.Default.ZamZamWysokosc);
                    }
                }
                else
                {
                    if (RestTest.Properties.Settings.Default.ZamTekstZwrot)
                    {
                        printLine("ZWROT",
                        (PrinterAlign)Enum.Parse(typeof(PrinterAlign), RestTest.Properties.Settings.Default.ZamZamWyrownanie),
                        (Fonts)Enum.Parse(typeof(Fonts), RestTest.Properties.Settings.Default.ZamZamFont),
                        (PrinterStyle)Enum.Parse(typeof(PrinterStyle), RestTest.Properties.Settings.Default.ZamZamStyl),
                        RestTest.Properties.Settings.Default.ZamZamSzerokosc,
                        RestTest.Properties.Settings.Default.ZamZamWysokosc);
                    }
                }
                // With number 7 and both switches on the line reads "Kelner: 7.<name>"; with only
                // the name switch it reads "Kelner: .<name>".
                if (RestTest.Properties.Settings.Default.ZamKelnerNumer || RestTest.Properties.Settings.Default.ZamKelnerNazwa)
                {
                    string kelner = "Kelner: ";
                    if (RestTest.Properties.Settings.Default.ZamKelnerNumer)
                    {
                        kelner += zam.waiter_number;
                    }
                    if (RestTest.Properties.Settings.Default.ZamKelnerNazwa)
                    {
                        kelner += ("." + zam.waiter);
                    }
                    printLine(kelner,
                        (PrinterAlign)Enum.Parse(typeof(PrinterAlign), RestTest.Properties.Settings.Default.ZamKelnerWyrownanie),
                        (Fonts)Enum.Parse(typeof(Fonts), RestTest.Properties.Settings.Default.ZamKelnerFont),
                        (PrinterStyle)Enum.Parse(typeof(PrinterStyle), RestTest.Properties.Settings.Default.ZamKelnerStyl),
                        RestTest.Properties.Settings.Default.ZamKelnerSzerokosc,
                        RestTest.Properties.Settings.Default.ZamKelnerWysokosc);
                }
                //opis jak jest to wyswietlamy


                if (zam.description != null && zam.description.Length > 1 && RestTest.Properties.Settings.Default.ZamOpis)
                {
                    printLine("Opis:" + zam.description,
                        (PrinterAlign)Enum.Parse(typeof(PrinterAlign), RestTest.Properties.Settings.Default.ZamOpisWyrownanie),
                        (Fonts)Enum.Parse(typeof(Fonts), RestTest.Properties.Settings.Default.ZamOpisFont),
                        (PrinterStyle)Enum.Parse(typeof(PrinterStyle), RestTest.Properties.Settings.Default.ZamOpisStyl),
                        RestTest.Properties.Settings.Default.ZamOpisSzerokosc,
                        RestTest.Properties.Settings.Default.ZamLiniaOpisWysokosc);
                }
                // The type line is skipped for OPIS orders; typeInfo supplies its text.
                if (zam.type != (int)OrderInfo.DocTypes.OPIS && RestTest.Properties.Settings.Default.ZamTypRachunku)
                {
                    printLine(zam.typeInfo(),
                        (PrinterAlign)Enum.Parse(typeof(PrinterAlign), RestTest.Properties.Settings.Default.ZamTypRachunkuWyrownanie),
                        (Fonts)Enum.Parse(typeof(Fonts), RestTest.Properties.Settings.Default.ZamTypRachunkuFont),
                        (PrinterStyle)Enum.Parse(typeof(PrinterStyle), RestTest.Properties.Settings.Default.ZamTypRachunkuStyl),
                        RestTest.Properties.Settings.Default.ZamTypRachunkuSzerokosc,
                        RestTest.Properties.Settings.Default.ZamTypRachunkuWysokosc);
                }


                printDivider();
                // Starts at -1, so the first line always prints a serve-order header unless its
                // serve_order is -1. A header prints whenever serve_order differs from the
                // previous line's, so lines keep the server's order, and a value that comes back
                // later gets a second header.
                int currentOrder = -1;

                foreach (LineInfo line in lines)
                {
                    //jezeli to inna kolejnosc niz ta ktora poprzednio mielismy tp drukujemy kolejnosc
                    if (currentOrder != line.serve_order)
                    {
                        currentOrder = line.serve_order;
                        if (RestTest.Properties.Settings.Default.ZamKolejnosc)
                        {
                            printLine(
                            "---- " + currentOrder + " ---"
                            , (PrinterAlign)Enum.Parse(typeof(PrinterAlign), RestTest.Properties.Settings.Default.ZamKolejnoscWyrownanie)
                            , (Fonts)Enum.Parse(typeof(Fonts), RestTest.Properties.Settings.Default.ZamKolejnoscFont)
                            , (PrinterStyle)Enum.Parse(typeof(PrinterStyle), RestTest.Properties.Settings.Default.ZamKolejnoscStyle)

                            , RestTest.Properties.Settings.Default.ZamKolejnoscSzerokosc
                            , RestTest.Properties.Settings.Default.ZamKolejnoscWysokosc);
                        }
                       
                    

                        
                    }
                    if (RestTest.Properties.Settings.Default.ZamLinia)
                    {
                        // The quantity is padded to 3 characters, so 2 becomes "2   x " on an
                        // order and "[-]2  **ZWROT**" on a storno.
                        string quaintyty = line.quantity.ToString().PadRight(3);

                        int totalChars = drukarkaRow.LineLength;
                        // The name field is LineLength − 8 wide (34 for 42), and 8 narrower (26)
                        // on a storno to leave room for the marker.
                        int lineMax = totalChars - 8;
                        if (zam.storno)
                        {
                            lineMax -= 8;
                        }
                        if (zam.storno)
                        {
                            quaintyty = "[-]" + quaintyty + "**ZWROT**";
                        }
                        else
                        {
                            quaintyty = quaintyty + " x ";
                        }
                        PrinterAlign pal= (PrinterAlign)Enum.Parse(typeof(PrinterAlign), RestTest.Properties.Settings.Default.ZamLiniaWyrownanie);

                       // printLine is always called with Left, so any other alignment setting is
                       // applied by padding the name on the left to the field width.
                       if (pal == PrinterAlign.Left)
                        {
                            quaintyty = quaintyty + line.name.Substring(0, Math.Min(lineMax, line.name.Trim().Length));
                        } else
                        {
                            quaintyty = quaintyty + line.name.Substring(0, Math.Min(lineMax, line.name.Trim().Length)).PadLeft(lineMax);

                        }
                        string label = line.order_id;
                        if (zam.storno)
                        {
                            label = line.storno_id;
                        }

                       
                        printLine(
                            quaintyty
                            , PrinterAlign.Left
                            , (Fonts)Enum.Parse(typeof(Fonts), RestTest.Properties.Settings.Default.ZamLiniaFont)
                            , (PrinterStyle)Enum.Parse(typeof(PrinterStyle), RestTest.Properties.Settings.Default.ZamLiniaStyl)
                            , RestTest.Properties.Settings.Default.ZamLiniaSzerokosc
                            , RestTest.Properties.Settings.Default.ZamLiniaWysokosc);
                    }
                    // A line note prints as " *" + text only when it is non-empty and the
                    // ZamLiniaOpis switch is on.
                    if (line.description != null && line.description.Length > 0 && RestTest.Properties.Settings.Default.ZamLiniaOpis)
                    {
                        printLine(" *" + line.description
                            , (PrinterAlign)Enum.Parse(typeof(PrinterAlign), RestTest.Properties.Settings.Default.ZamLiniaOpisWyrownianie)
                            , (Fonts)Enum.Parse(typeof(Fonts), RestTest.Properties.Settings.Default.ZamLiniaOpisFont)
                            , (PrinterStyle)Enum.Parse(typeof(PrinterStyle), RestTest.Properties.Settings.Default.ZamLiniaOpisStyle)
                            , RestTest.Properties.Settings.Default.ZamLiniaOpisSzerokosc
                            , RestTest.Properties.Settings.Default.ZamLiniaOpisWysokosc);
                    }

                }
                // Prints either the order's EAN as a barcode with text or a blank line in its
                // place.
                if (RestTest.Properties.Settings.Default.ZamBarCode)
                {
                    printBarCode(zam.EAN, true);
                }
                else
                {
                    printEmptyLine();
                }
   



                if (RestTest.Properties.Settings.Default.ZamOpisStpka)
                {
                    printFooter("Czas wydruku :" + DateTime.Now + " Serwer wydruku :" + zam.print_serwer);

                    printEmptyLine();
                }
                for (int i = 0; i < RestTest.Properties.Settings.Default.ZamPusteLinieKoniec; i++)
                {
                    printEmptyLine();
                }
                finishPrintots(zam.doc_number + "/" + zam.shift + "/" + zam.posid, zam.waiter, zam.posid);

                // Set to true unconditionally once the layout is done. status is raised to 11 but
                // never lowered if already higher, print_count goes up, and the order is sent
                // back.
                ret = true;
                if (ret)
                {
                    if (zam.status < 11)
                    {
                        zam.status = 11;
                    }
                    zam.print_count += 1;
                    Console.WriteLine("Aktualizuje zamowienie " + zam.printer);
                    OrderInfo.sendDocument(zam, RestTest.Properties.Settings.Default.SerwerDanych);
                }
            }
            else
            {
                ret = false;

            }
            return ret;
        }
        #endregion


        #region overwritingfunctions
        /// <summary>
        /// The base version prints nothing and reports success, so printTask removes the task at
        /// once.
        /// </summary>
        public virtual bool PrintFiscalDayReport()
        {
            return true;
        }
        #endregion
        #endregion
        #endregion
        #region virtual functions

        /// <summary>
        /// The base version does nothing. Every layout writes through this method, passing weight
        /// and height values from 1 to 3.
        /// </summary>
        public virtual void printLine(string text, PrinterAlign align = PrinterAlign.Left, Fonts font = Fonts.A, PrinterStyle style = PrinterStyle.None, int weight = 1, int height = 1)
        {
        }
        /// <summary>
        /// The base version reports success; the layouts pass 0, or 60000 for report sections.
        /// </summary>
        public virtual bool initPrinter(int timeout = 0)
        {
            return true;
        }


        public virtual bool startInvoice(InvoiceInfo inv)
        {
            return true;
        }
        public virtual bool finishInvoice(InvoiceInfo inv)
        {
            return true;
        }

        public virtual bool CancelInvoice()
        {
            return true;
        }
        public virtual bool printInvoicLine(InvoiceLineInfo line)
        {
            return true;
        }
        /// <summary>
        /// Called at the end of each printout with three strings whose meaning depends on the
        /// caller, usually a number, a waiter and posid.
        /// </summary>
        public virtual void finishPrintots(string systemNumber = "", string cashier = "", string Checkout = "")
        {

        }
        

        public virtual void printEmptyLine()
        {

        }
        public virtual void printBarCode(string code, bool withText)
        {

        }
        public virtual void printFooter(string code)
        {

        }

        /// <summary>
        /// The base version reports success, and printFiscalReceipt ignores the result in any case.
        /// </summary>
        public virtual bool printFiscalLine(string name, decimal price, double quantity, string um, string ozn)
        {
            
            
            return true;
        }

        public virtual bool TestSings()
        {
            return true;
        }



        public virtual bool finishFiscal(DocInfo dok)
        {
            return true;
        }

        /// <summary>
        /// The only primitive whose base version reports failure, and printFiscalReceipt ignores
        /// that result.
        /// </summary>
        public virtual bool startFiscalReceipt()
        {

            return false;
        }
        #endregion
        #region repeatablepatterns
        /// <summary>
        /// A row of '-' exactly LineLength long, for example 42 dashes. It needs drukarkaRow, so it
        /// cannot be used on a printer without a row.
        /// </summary>
        public void printDivider()
        {
            printLine("".PadLeft(drukarkaRow.LineLength, '-'), PrinterAlign.Center, Fonts.A, PrinterStyle.None, 1, 1);
        }
        #endregion
        #region pdfprinting
        // PDF RAW PRINTER DRIVER
        public static void printPDF(string filePath,string printerName){
            // Sends the file to the named printer through the RawPrint library, as a job named
            // after the file name without its directory.
            string filename = filePath;
            string sjobname = Path.GetFileName(filePath);
            RawPrint.IPrinter printer = new RawPrint.Printer();
            printer.PrintRawFile(printerName, filename, sjobname, false);
        }
        //Adobe Printing for windows 10
        public static void printPDFWithAcrobat(string filePath,string printerName)
        {
            // Hands the file to the shell with the "PrintTo" verb, so whatever application is
            // registered for the file type prints it. Process.Start returns without waiting for
            // printing to finish, and it throws Win32Exception when no PrintTo handler is
            // registered for that type.
            ProcessStartInfo info = new ProcessStartInfo(filePath);
            // The quotes keep a printer name that contains spaces together as one argument.
            info.Arguments = "\"" + printerName + "\"";
            info.CreateNoWindow = true;
            info.WindowStyle = ProcessWindowStyle.Hidden;
            info.UseShellExecute = true;
            info.Verb = "PrintTo";
            Process.Start(info);
        }
        #endregion
    }
}
