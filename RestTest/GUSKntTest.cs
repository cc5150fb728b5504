/*
 * Clicking the button passes tNIP's text to CustomerInfo.GetByNip and shows the returned name in
 * tNazwa.
 */
using System;
using RestSharp;
using iPosLib;

namespace RestTest
{
   public partial class GUSKntTest : System.Windows.Forms.Form
    {
        public GUSKntTest()
        {
            // Creates the controls and attaches bPobierz_Click to the button.
            InitializeComponent();

        }

        private async void bPobierz_Click(object sender, EventArgs e)
        {
            CustomerInfo ci = await CustomerInfo.GetByNip(tNIP.Text);
            // Runs after the await, back on the form's UI thread.
            tNazwa.Text = ci.name;

        }
    }
}
