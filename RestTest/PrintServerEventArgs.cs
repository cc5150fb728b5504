/*
 * Carries one log entry to print server event handlers: a message, a dsZamowienia.LogStatus, a
 * main flag and the local time taken when the object is built. Message() joins the status label
 * and the time-stamped text with a "|" separator.
 */
using System;

namespace RestTest
{
    public class PrintServerEventArgs:EventArgs
    {
        private string info;
        private bool main;
        private dsZamowienia.LogStatus status;
        private DateTime ts;
        public PrintServerEventArgs(string info, dsZamowienia.LogStatus status, bool main)
        {
            this.info = info;
            this.status = status;
            this.main = main;
            // The time is fixed here, so Info shows when the event was created, not when it is
            // read.
            this.ts = DateTime.Now;
        }

        public dsZamowienia.LogStatus Status
        {
            get { return status; }
        }

        public string Info
        {
            get { return this.ts.ToLongTimeString()+"- "+this.info; }
        }

        public bool Main
        {
            get { return main; }
        }

        public string StatusInfo{
            get {
                // Any status other than ERROR, INFO or WARNING keeps this default label.
                string s = "Nieznany";

                if (status == dsZamowienia.LogStatus.ERROR)
                    s = "BŁĄD!";
                else if (status == dsZamowienia.LogStatus.INFO)
                    s = "INFO";
                else if (status == dsZamowienia.LogStatus.WARNING)
                    s = "OSTRZEŻENIE";

                return s;
            }
        }
        public string Message()
        {
            return this.StatusInfo+"|"+this.Info;
        }

    }
}
