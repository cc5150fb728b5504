/*
 * Runs one fiscal-printer session: sets the port, activates, refreshes, beeps, shows the printer
 * clock, shows a text, then deactivates.
 */
using OICFiscalPrinterLib;
using System;
using System.Windows.Forms;

namespace RestTest
{
    class Novitus
    {
        public static void print(string port)
        {
            OICFiscalPrinterLib.IOICFiscalPrinter drukarkaFiskalna = new OICFiscalPrinterClass();
            // Values starting with COM become PortName; anything else is passed whole as a port
            // configuration string.
            if (port.StartsWith("COM"))
                drukarkaFiskalna.PortName = port;
            else
                drukarkaFiskalna.PortConfigString = port;

            drukarkaFiskalna.Active = true;
            bool otwarto = drukarkaFiskalna.Refresh();
            drukarkaFiskalna.Beep();
            // Passed by ref, so ReadClock can overwrite it before it is shown.
            DateTime czas = DateTime.Now.AddDays(-4);
            drukarkaFiskalna.ReadClock(ref czas);
            MessageBox.Show("Czas na drukarce to :" + czas);
            drukarkaFiskalna.DisplayText("Witaj iPos");

            drukarkaFiskalna.Active = false;
        }
    }

}
