/*
 * Each module entry point here takes the same schema row its real module would take and ignores
 * its other arguments. It passes the module's name and the row to brakModulu, which writes one log
 * line and returns. Callers get no exception and no result: running such a schema only leaves a
 * log record naming the module, the schema id and its kind. dsRoofs declares no members at all.
 * dsTowary, declared with the schemas, sends its own import through brakModulu the same way.
 */
namespace DokumentLibraryCore
{
    /// <summary>
    /// Modules of the larger program that are not part of this one: each schema kind they handle
    /// is only logged as not available here.
    /// </summary>
    public static class ModulyProgramu
    {
        /// <summary>
        /// Only Isc_Id and Isc_Rodzaj are read from the row. For example, modul "dsCechy" with
        /// schema 7 of kind 4 logs a single message naming dsCechy, 7 and 4. A null row fails on
        /// the first property read, before anything is logged.
        /// </summary>
        public static void brakModulu(string modul, dsSchematyImportu.ImportSchematRow schemat)
        {
            Log.LogAdd("Moduł " + modul + " (schemat " + schemat.Isc_Id + ", rodzaj " + schemat.Isc_Rodzaj + ") nie jest częścią tego programu", 2);
        }
    }

    public class dsKontrahenci
    {
        /// <summary>
        /// All three dsKontrahenci entry points log under the same module name, so the log line
        /// doesn't show which of them was called; only the schema row tells them apart.
        /// </summary>
        public void UruchomSchemat(dsSchematyImportu.ImportSchematRow schemat) { ModulyProgramu.brakModulu("dsKontrahenci", schemat); }
        public void UruchomSchematLokalizacje(dsSchematyImportu.ImportSchematRow schemat) { ModulyProgramu.brakModulu("dsKontrahenci", schemat); }
        public void UruchomSchematOsoby(dsSchematyImportu.ImportSchematRow schemat) { ModulyProgramu.brakModulu("dsKontrahenci", schemat); }
    }

    public class dsCrmTask
    {
        public void importSchemat(dsSchematyImportu.ImportSchematRow schemat, bool pokazform, bool ekranposredni, bool import, bool procedura, string parms) { ModulyProgramu.brakModulu("dsCrmTask", schemat); }
    }

    public class dsCechy
    {
        public void UruchomSchemat(dsSchematyImportu.ImportSchematRow schemat) { ModulyProgramu.brakModulu("dsCechy", schemat); }
    }

    public class dsAttachment
    {
        public void UruchomSchemat(dsSchematyImportu.ImportSchematRow schemat) { ModulyProgramu.brakModulu("dsAttachment", schemat); }
    }

    public class dsDelegacje
    {
        public void UruchomSchemat(dsSchematyImportu.ImportSchematRow schemat, string parms) { ModulyProgramu.brakModulu("dsDelegacje", schemat); }
    }

    public class dsPowiadomienia
    {
        public void uruchomSchemat(dsSchematyImportu.ImportSchematRow schemat, bool pokazform, string parms) { ModulyProgramu.brakModulu("dsPowiadomienia", schemat); }
    }

    public class dsRCP
    {
        public void uruchomSchemat(dsSchematyImportu.ImportSchematRow schemat, bool pokazform, string parms) { ModulyProgramu.brakModulu("dsRCP", schemat); }
    }

    public class dsPanelProdukcja
    {
        public void uruchomSchemat(dsSchematyImportu.ImportSchematRow schemat, bool pokazform, string parms) { ModulyProgramu.brakModulu("dsPanelProdukcja", schemat); }
    }

    public class dsProdOperacje
    {
        public void uruchomSchemat(dsSchematyImportu.ImportSchematRow schemat, bool pokazform, string parms) { ModulyProgramu.brakModulu("dsProdOperacje", schemat); }
    }

    public class dsWmsDocuments
    {
        public void uruchomSchemat(dsSchematyImportu.ImportSchematRow schemat, bool pokazform, string parms) { ModulyProgramu.brakModulu("dsWmsDocuments", schemat); }
    }

    public class dsPracownicy
    {
        public void uruchomSchemat(dsSchematyImportu.ImportSchematRow schemat, bool wszystkie) { ModulyProgramu.brakModulu("dsPracownicy", schemat); }
    }

    public class dsKsi
    {
        public void uruchomSchemat(dsSchematyImportu.ImportSchematRow schemat, bool pokazform, string parms, bool ekranposredni) { ModulyProgramu.brakModulu("dsKsi", schemat); }
    }

    public class dsKsiegowoscInterface
    {
        public void uruchomSchematVat(dsSchematyImportu.ImportSchematRow schemat, bool pokazform, string parms, bool ekranposredni, bool import, bool procedura) { ModulyProgramu.brakModulu("dsKsiegowoscInterface", schemat); }
    }

    public class dsRoofs
    {
    }
}
