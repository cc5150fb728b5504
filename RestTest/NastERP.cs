/*
 * Fills each Erp data field with a new dataset object at construction, and connects through Erp's
 * static PolaczSql using server, database, user and password from the default application
 * settings.
 */
using DokumentLibraryCore;
using RestTest.Properties;
using System.Windows.Forms;

namespace RestTest
{
    public class NastERP : Erp
    {
        public NastERP()
        {
            this.dokument = new dsDokument();
            this.kontrahenci = new DokumentLibraryCore.dsKontrahenci();
            this.taski = new DokumentLibraryCore.dsCrmTask();
            this.RCP = new DokumentLibraryCore.dsRCP();
            this.PP = new DokumentLibraryCore.dsPanelProdukcja();
            this.ksi = new DokumentLibraryCore.dsKsi();
            this.cechy = new DokumentLibraryCore.dsCechy();
            this.zalacznniki = new DokumentLibraryCore.dsAttachment();
            this.towary = new DokumentLibraryCore.dsTowary();
        }

        /// <summary>
        /// Settings are read on every call, so edited values take effect at the next connection.
        /// </summary>
        public override bool PolaczSql() => Erp.PolaczSql(Settings.Default.SqlServer,
        Settings.Default.SqlDB,
        Settings.Default.SqlUser,
        Settings.Default.SqlPassword);
    }
}
