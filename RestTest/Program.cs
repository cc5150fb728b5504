/*
 * Starts the Windows Forms application: it forces a garbage collection, enables visual styles and
 * GDI text rendering, then runs Form1 as the main window until that window closes.
 */
using System;
using SocketIOClient;
using System.Windows.Forms;
using System.IO.Ports;
using System.Drawing.Printing;
using PosPrintingHelper;

namespace RestTest
{
    static class Program
    {
        public static string appGuid = "3c34f7e0-7dba-4559-b36f-c3792f038996";
        /// <summary>
        /// Punkt wejścia głównego dla aplikacji.
        /// </summary>
        [STAThread]
        static void Main()
        {

            GC.Collect();

            Application.EnableVisualStyles();
            // This call must come before any window is created, or it throws.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());




        }
        
    }
}
