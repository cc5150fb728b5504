/*
 * Carries a connection state change to subscribers: a text and a dsZamowienia.ConnectionState,
 * which StatusInfo maps to a display label. Message() puts the text and the current time first,
 * then the label in parentheses.
 */
using System;

namespace RestTest
{
    public class SocketStatusChangeArgs : EventArgs
    {
        private string info;
        private dsZamowienia.ConnectionState status;

        public SocketStatusChangeArgs(string info, dsZamowienia.ConnectionState status)
        {
            this.info = info;
            this.status = status;
        }

        public dsZamowienia.ConnectionState Status
        {
            get { return status; }
        }

        public string Info
        {
            // The time is read on each access, so two reads can differ and neither is the moment
            // of the change.
            get { return this.info+"-"+DateTime.Now.ToLongTimeString(); }
        }

        public string StatusInfo
        {
            get {
                // Any state not matched below keeps this default label.
                string s = "Nieznany";

                if (status == dsZamowienia.ConnectionState.CLOSING)
                    s = "Zamykanie połączenia...";
                else if (status == dsZamowienia.ConnectionState.CONECTED)
                    s = "Połączone";
                else if (status == dsZamowienia.ConnectionState.CONECTING)
                    s = "Łączenie...";
                else if (status == dsZamowienia.ConnectionState.RECONECTING)
                    s = "Próba odnowienia połączenia!";
                else if (status == dsZamowienia.ConnectionState.STOPED)
                    s = "Brak połączenia";
                else if (status == dsZamowienia.ConnectionState.ERROR)
                    s = "Błąd połączenia!";

                return s;
            }
        }
        public string Message()
        {
            // Info "x" with CONECTED gives "x-10:00:00(Połączone)" if read at that time; the time
            // format follows the current culture.
            return this.Info + "(" + this.StatusInfo + ")";
        }
    }
}
