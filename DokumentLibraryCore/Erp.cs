/*
 * Holds the static SQL Server and MySQL connections, a dispatcher that runs import schemas, and
 * the logging and result-collection types used around it. uruchomSchematy splits a comma-separated
 * id list, loads each schema and passes it to uruchomSchemat. uruchomSchemat records a row in
 * ApiSynchronizations, optionally runs a pre-query on the remote connection, hands the schema to
 * the data-set field chosen by Isc_Rodzaj, then closes that row. The static conn and remoteConn
 * may point to the same SqlConnection, so each connect method avoids closing the one the other
 * holds. Log tries to write every message to the database through remoteConn before filtering by
 * level for trace, console and progress output.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;

namespace DokumentLibraryCore
{
    /// <summary>
    /// The virtual LogIn, LogOut, PolaczSql and getOperator members have empty or default bodies
    /// here. uruchomSchemat, uruchmProcedure and PolaczRemoteSql call them, so their behaviour
    /// depends on the instance actually used.
    /// </summary>
    public class Erp
    {
        /// <summary>
        /// Holds the most recent connection opened by PolaczMySQL; each call overwrites it.
        /// </summary>
        public static MySql.Data.MySqlClient.MySqlConnection MySQLconnection;
        /// <summary>
        /// Shared instance that PolaczRemoteSql uses to reconnect the main database when no remote
        /// connection exists; it must be assigned before that fallback runs.
        /// </summary>
        public static Erp ERP;
        /// <summary>
        /// uruchomSchemat dispatches to these data-set fields by schema kind. Only towary and
        /// powiadomienia are created here, so the others must be assigned before a schema of their
        /// kind runs, or the call throws NullReferenceException.
        /// </summary>
        public dsDokument dokument;
        public dsKontrahenci kontrahenci;
        public dsCrmTask taski;
        public dsTowary towary = new dsTowary();
        public dsCechy cechy;
        public dsAttachment zalacznniki;
        public dsPowiadomienia powiadomienia = new dsPowiadomienia();
        public dsRCP RCP;
        public dsPanelProdukcja PP;
        public dsProdOperacje ProdOperations;
        public dsWmsDocuments WMS;
        public dsPracownicy Pracownicy;
        public dsKsiegowoscInterface ksiegowosc;
        public dsKsi ksi;
        public dsKonfiguracja konfig;
        public dsDelegacje delegacje;
        public bool Biblioteka = false;
        public dsRoofs dachy;

        //----------
        public interface PytajoPlikInterface
        {
            string WybierzPlik(string FileName, string ext);
        }
        public static string SmsUser { get; set; }
        public static string SmsPasswd { get; set; }

        /// <summary>
        /// getOperator in this class returns a fresh instance with Id 0, and StartSynchronizacjaDB
        /// writes that Id into the sync row.
        /// </summary>
        public class OperatorErp
        {
            public int Id = 0;
            public string Akronim = "";
            public string Nazwa = "";
        }
        public PytajoPlikInterface PytajOPlik;
        public DocFormInterface DocForm;
        //----------
        public static SqlConnection conn = null; // połączenie z bazą ERPXL
        /// <summary>
        /// conn and remoteConn can reference the same object after PolaczRemoteSql falls back to
        /// the main connection.
        /// </summary>
        public static SqlConnection remoteConn = null; //połączenie z bazą zdalną

        public virtual void LogIn()
        {

        }
        public virtual void LogOut()
        {

        }
        /// <summary>
        /// The base version opens nothing and returns false.
        /// </summary>
        public virtual bool PolaczSql()
        {
            return false;
        }

        public virtual OperatorErp getOperator()
        {
            OperatorErp Op = new OperatorErp();
            return Op;
        }
        //----------
        public SchemaResultList ResultsList;
        //----------
        public int uruchomSchematy(string ids)
        {
            Log.LogAdd("Uruchamiam schematy " + ids);
            // The return value is the sum of uruchomSchemat results, and only kind 1 schemas give
            // a non-zero value.
            int retval = 0;
            // Ids are split on commas only, so "3, 7" yields "3" and " 7". int.Parse accepts the
            // surrounding space, but an empty or non-numeric entry throws inside the try, is
            // logged at level 4, and the loop moves on.
            string[] sids = ids.Split(",".ToCharArray());
            // A fresh list is created per batch, and uruchomSchemat reuses it because it only
            // creates one when none exists, so results from all schemas in the batch accumulate
            // here.
            ResultsList = new SchemaResultList();
            for (int i=0; i < sids.Length; i++)
            {
                try
                {
                    Log.LogAdd("Pobieram schemat id " + sids[i]);
                    dsSchematyImportu.ImportSchematRow sch = dsSchematyImportu.getSchemat(int.Parse(sids[i]));
                    
                    Log.LogAdd("Uruchamiam schemat id " + sids[i]);
                    // Runs without forms, with pokazform and ekranposredni false, import and
                    // procedura true, and empty parameters.
                    retval += uruchomSchemat(sch, null,null, false, false, true,true,"");
                    
                }
                catch (Exception ex)
                {
                    Log.LogAdd("Błąd schematu " + ex.Message, 4);
                }
                Log.LogAdd("Przerwa 2 sekundy przed uruchomieniem");
                // Pauses for 100 ms after every schema, including a failed one and the last one.
                System.Threading.Thread.Sleep(100);
            }
            
            return retval;
        }

        /// <summary>
        /// Inserts a row with Status 1 and SyncType 1, returns the new identity from SCOPE_IDENTITY
        /// and stores it in syncDbId for StopSynchronizacjaDB. Any exception, such as conn being
        /// null or closed, is swallowed, and both the return value and syncDbId end up 0.
        /// </summary>
        public int StartSynchronizacjaDB(dsSchematyImportu.ImportSchematRow schemat,int OperatorId )
        {
            int retval = 0;
            string insert = "INSERT INTO [dbo].[ApiSynchronizations]  ([SaveTS],[SchemaId],[ObjectType],[OperatorId],[Message],[Status],[TS],[SyncType])  VALUES  ([dbo].[ApiGetSec](CURRENT_TIMESTAMP),@SchemaId, @ObjectType,@OperatorId,'',1,CURRENT_TIMESTAMP,1);SELECT SCOPE_IDENTITY(); ";
            SqlCommand insertCommand = new SqlCommand(insert, conn);

            SqlParameter p = new SqlParameter("@SchemaId", SqlDbType.Int);
            p.Value = schemat.Isc_Id;
            insertCommand.Parameters.Add(p);

            p = new SqlParameter("@ObjectType", SqlDbType.Int);
            p.Value = schemat.Isc_Rodzaj;
            insertCommand.Parameters.Add(p);

            p = new SqlParameter("@OperatorId", SqlDbType.Int);
            p.Value = getOperator().Id;
            insertCommand.Parameters.Add(p);

            try
            {
                object res = insertCommand.ExecuteScalar();
                // SCOPE_IDENTITY comes back as a decimal, so 42 prints as "42" and parses to 42. A
                // DBNull prints as "" and leaves retval at 0.
                Int32.TryParse(res.ToString(), out retval);
            }


            catch (Exception ex)
            {

            }

            syncDbId = retval;
            return retval;
        }

        /// <summary>
        /// Sets Status 2 and refreshes TS on the row whose id is in syncDbId, ignoring errors.
        /// syncDbId is reset to 0 even when the update fails.
        /// </summary>
        public void StopSynchronizacjaDB()
        {
            SqlCommand insertCommand = new SqlCommand("update [dbo].[ApiSynchronizations] set TS = CURRENT_TIMESTAMP, Status = 2 where Id = @Id", conn);

            SqlParameter p = new SqlParameter("@Id", SqlDbType.Int);
            p.Value = syncDbId;
            insertCommand.Parameters.Add(p);

            try
            {
                object res = insertCommand.ExecuteScalar();
            }


            catch (Exception ex)
            {

            }

            syncDbId = 0;
        }

        /// <summary>
        /// Id of the open ApiSynchronizations row between StartSynchronizacjaDB and
        /// StopSynchronizacjaDB. Only one such row is tracked per instance.
        /// </summary>
        public int syncDbId = 0;
        //----------
        public int uruchomSchemat(dsSchematyImportu.ImportSchematRow schemat,  DocFormInterface docForm, ImportZdalnyInterface impForm, bool pokazform, bool ekranposredni, bool import, bool procedura,string parms = "")
        {
            // currSchema must be set before dispatch, so that AddInfo calls made by the handlers
            // are tagged with this schema.
            if (ResultsList == null)
            {
                ResultsList = new SchemaResultList();
            }
            ResultsList.currSchema = schemat;
            int retval = 0;
            Log.LogAdd("Fn.uruchomSchemat." + schemat.Isc_Name + " rodzaj: " + schemat.Isc_Rodzaj + " parametry: "+ parms, 3);
            // From here on, the handlers receive the parsed form of parms, not the caller's
            // string.
            parms = dsSchematyImportu.ParmsParser(parms);
            Log.LogAdd("Paramtry po parsowaniu " + parms, 4);
            // The sync row is opened before the pre-query and the handler. An exception from
            // either propagates out before StopSynchronizacjaDB runs, and the row keeps Status 1.
            int syncId = StartSynchronizacjaDB(schemat, getOperator().Id);

            // PolaczRemoteSql runs first so that remoteConn is either the schema's own server or
            // the fallback main connection when the pre-query executes.
            if (schemat.Isc_PreQuery != null && schemat.Isc_PreQuery!="")
            {
                PolaczRemoteSql(schemat);
                Log.LogAdd("uruchamiam procedurę pre na zdalnej bazie"+ schemat.Isc_PreQuery);
                dsDokument.PreExecquteQuery(remoteConn, schemat.Isc_PreQuery);
            }

            // Exactly one branch runs per Isc_Rodzaj. Kinds 2 and 12 share taski, and kinds 10 and
            // 11 share Pracownicy. Kind 4 and any unlisted value run no handler but still open and
            // close a sync row. Only kind 1 assigns retval.
            if (schemat.Isc_Rodzaj == 1)
            {
                Log.LogAdd("Schemat typu dokumenty " + parms, 4);
                retval = dokument.importSchemat(schemat, pokazform, docForm, impForm, ekranposredni, import, procedura);
            }
            else if (schemat.Isc_Rodzaj == 5)
            {
                towary.uruchomSchemat(schemat, pokazform, ekranposredni, import, procedura, parms);
            }

            else if (schemat.Isc_Rodzaj == 6)
            {
               
                    kontrahenci.UruchomSchemat(schemat);
            }

            else if (schemat.Isc_Rodzaj == 61)
            {

                kontrahenci.UruchomSchematLokalizacje(schemat);
            }

            else if (schemat.Isc_Rodzaj == 62)
            {

                kontrahenci.UruchomSchematOsoby(schemat);
            }

            else if (schemat.Isc_Rodzaj == 202)
            {

                delegacje.UruchomSchemat(schemat,parms);
            }

            else if (schemat.Isc_Rodzaj == 2  ||  schemat.Isc_Rodzaj == 12)
            {
               
                taski.importSchemat(schemat, pokazform, ekranposredni, import, procedura,parms);

            }

            else if (schemat.Isc_Rodzaj == 3)
            {
              
                
                    // ksiegowosc handles kind 3 unless Isc_Parm1 is "ksi". ksi handles it when
                    // Parm1 is "ksi" or ksiegowosc is null. If both are null, nothing runs.
                    if (ksiegowosc!=null && schemat.Isc_Parm1 != "ksi")
                    {
                        ksiegowosc.uruchomSchematVat(schemat, pokazform,  parms, ekranposredni,import,procedura);
                    }else if (ksi!=null)
                    {

                    ksi.uruchomSchemat(schemat, pokazform, parms, ekranposredni);
                }
                
            }
            else if (schemat.Isc_Rodzaj == 4)
            {
              

            }
            else if (schemat.Isc_Rodzaj == 7)
            {

                cechy.UruchomSchemat(schemat);

            }
            else if (schemat.Isc_Rodzaj == 77)
            {

                zalacznniki.UruchomSchemat(schemat);

            }

            else if (schemat.Isc_Rodzaj == 8)
            {

                powiadomienia.uruchomSchemat(schemat, pokazform, parms);

            }
            else if (schemat.Isc_Rodzaj == 9)
            {

                RCP.uruchomSchemat(schemat, pokazform, parms);

            } else if (schemat.Isc_Rodzaj == 10 || schemat.Isc_Rodzaj == 11)
            {

                Pracownicy.uruchomSchemat(schemat,true);

            }
            else if (schemat.Isc_Rodzaj == 101)
            {

                PP.uruchomSchemat(schemat, pokazform, parms);

            }

            else if (schemat.Isc_Rodzaj == 501)
            {

                ProdOperations.uruchomSchemat(schemat, pokazform, parms);

            }

            else if (schemat.Isc_Rodzaj == 40)
            {

                WMS.uruchomSchemat(schemat, pokazform, parms);

            }
            // Closes the row recorded in syncDbId, which StartSynchronizacjaDB set above.
            StopSynchronizacjaDB();
            //----------
            return retval;
        }


       
        //-------------

        public static  bool PolaczSql(string Server, string database, string user, string password)
        {

            bool retval = false;

            // An open existing connection is closed before being replaced, unless it is shared as
            // remoteConn.
            if (conn != null)
            {
                if (conn.State.Equals(ConnectionState.Open) && conn != remoteConn)
                {
                    conn.Close();
                }

            }

            // conn is replaced even when opening fails. It becomes an unopened connection, or null
            // if the connection string was rejected, and the method returns false. If the old conn
            // was shared as remoteConn, remoteConn keeps the old object.
            conn = PolaczRemoteSqlDb(Server, database, user, password);
            if (conn != null)
            {
                if (conn.State == ConnectionState.Open)
                {

                    retval = true;
                }
            }


            return retval;
        }
        //-------------
        public static bool PolaczRemoteSql(dsSchematyImportu.ImportSchematRow schemat)
        {

            bool retval = false;
            // A connection to the schema's own server is attempted when Isc_Typ is 1. It is also
            // attempted when Isc_Kierunek is 1, server and database are non-empty, Isc_Typ is not
            // 30 and Isc_Rodzaj is not 77.
            if (schemat.Isc_Typ == 1 || (schemat.Isc_Kierunek == 1 && schemat.Isc_Serwer != "" && schemat.Isc_DB != "" && schemat.Isc_Typ != 30  && schemat.Isc_Rodzaj!= 77)  )
            {

                // With Isc_Typ 1 but no server and no database, nothing is opened and any earlier
                // remoteConn is kept.
                if (schemat.Isc_Serwer == "" && schemat.Isc_DB == "")
                {

                }
                else
                {
                    retval = PolaczRemoteSql(schemat.Isc_Serwer, schemat.Isc_DB, schemat.Isc_User, schemat.Isc_Passwd);
                }

            }
            // The fallback runs only when remoteConn is null. After a failed attempt remoteConn is
            // usually an unopened object, so the fallback is skipped. The same happens when no
            // attempt was made and an earlier remoteConn exists, and the method then returns
            // false.
            if (remoteConn == null)
            {
                // Reuses the open main connection, which is why both connect methods check
                // identity before closing.
                if (conn != null && conn.State == ConnectionState.Open)
                {
                    remoteConn = conn;
                    retval = true;
                }
                else
                {
                    // Returns false on this path whatever the outcome. remoteConn becomes whatever
                    // Erp.conn is after the call, possibly null.
                    Erp.ERP.PolaczSql();
                    remoteConn = Erp.conn;
                }
            }


            return retval;
        }

        public static bool PolaczRemoteSql(string Server, string database, string user,string password)
        {
            
            bool retval = false;
            // An open previous remote connection is closed before replacement, unless it is the
            // shared main connection, which stays open.
            if (remoteConn != null)
            {
                if (remoteConn.State == ConnectionState.Open && remoteConn != conn)
                {
                    remoteConn.Close();
                }

            }

            // The old remote connection is dropped even when the new one fails to open, and then
            // false is returned.
            remoteConn = PolaczRemoteSqlDb(Server, database, user, password);
            if (remoteConn != null)
            {
                if (remoteConn.State == ConnectionState.Open)
                {

                    retval = true;
                }
            }


            return retval;
        }

        /// <summary>
        /// Builds a SQL Server connection string with SQL login credentials and opens it. Server,
        /// database and user are logged at level 3 under "LogowanieSQL", but not the password. If
        /// Open fails, the exception is logged at level 2 and the unopened connection is returned.
        /// If the SqlConnection constructor throws, null is returned.
        /// </summary>
        public static SqlConnection PolaczRemoteSqlDb(string Server, string database, string user, string password)
        {
            Log.LogAdd("Serwer " + Server + ", baza: " + database + ", uzytkownik :" + user + " hasło: ", 3, "LogowanieSQL");

            string sqlTxtConnection;

            sqlTxtConnection = "Data Source=" + Server + ";Initial Catalog=" + database + ";User Id = " + user + "; Password = " + password;
            SqlConnection retVal = null;
            try
            {
                retVal = new SqlConnection(sqlTxtConnection);
                retVal.Open();

            }

            catch (Exception ex)
            {
                Log.LogAdd("Błąd Logowanie SQL: " + ex, 2, "LogowanieSQL");
            }
            return retVal;
        }

        //-----------
        public void uruchmProcedure(string proc, string parms)
        {
            // Calls the instance PolaczSql and ignores its result. The command then runs on
            // whatever the static conn is.
            PolaczSql();
            
            // The procedure name goes into the command text, and parms is passed as the single
            // @parms value, with null sent as an empty string.
            string query = "exec " + proc + " @parms";
            

            
            SqlCommand dbcmdInsert = new SqlCommand(query, conn);
            dbcmdInsert.Parameters.AddWithValue("@parms", parms ?? "");
            Log.LogAdd("Uruchamiam query " + query);
            try
            {
                dbcmdInsert.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                // Errors are only logged, so callers cannot tell whether the procedure ran.
                Log.LogAdd("błąd podczas wykonywania zapytania " + ex);

            }
           
        }
        //-----------
        public static MySql.Data.MySqlClient.MySqlConnection PolaczMySQL(string serwer, int port, string db, string user, string passwd)
        {
            // The port goes into the connection string. Open failures are not caught and reach the
            // caller.
            string sqlTxtConnection = "SERVER=" + serwer + ";PORT=" + port + ";DATABASE=" + db + ";UID=" + user + ";PASSWORD=" + passwd + ";SslMode = none;";
            
            // Kept in the static field as well as returned, so later code sees the most recent
            // MySQL connection.
            MySQLconnection = new MySql.Data.MySqlClient.MySqlConnection(sqlTxtConnection);
            MySQLconnection.Open();
            return MySQLconnection;
        }

        public static string StripHTML(string HTMLText, bool decode = true)
        {
            // Removes anything between angle brackets, then optionally decodes entities such as
            // &amp; so the result is plain text.
            Regex reg = new Regex("<[^>]+>", RegexOptions.IgnoreCase);
            // For example, "<b>A &amp; B</b>" becomes "A & B" when decoding and "A &amp; B" when
            // not. A "<" with no later ">" is left in the text.
            var stripped = reg.Replace(HTMLText, "");
            return decode ? HttpUtility.HtmlDecode(stripped) : stripped;
        }


    }
    //----------
    public class Log
    {
        /// <summary>
        /// Output switches; until initLog runs, only console output is on.
        /// </summary>
        private bool diag = false;
        private bool cons = true;
        private bool gui = false;
        /// <summary>
        /// Receives messages for GUI output; messages are dropped when it is null.
        /// </summary>
        private PostepOperacjiInterface po;
        

        /// <summary>
        /// Single instance behind all static methods, so initLog changes logging for the whole
        /// process.
        /// </summary>
        public static  Log loginstance = new Log();

        private string name;
        /// <summary>
        /// Threshold: messages with a level above it are not printed, and a message with level 0
        /// takes this value.
        /// </summary>
        private int logLevel = 0;

        /// <summary>
        /// Replaces every setting on the shared instance at once.
        /// </summary>
        public static void initLog(bool diagnostic, bool console, bool gui, string appName, int logLevel, PostepOperacjiInterface poi)
        {
            loginstance.po = poi;
            loginstance.diag = diagnostic;
            loginstance.cons = console;
            loginstance.gui = gui;
            if (loginstance.gui)
            {
                
            }
            loginstance.logLevel = logLevel;

            loginstance.name = appName;
        }
        public static void Message(string message)
        {
        }

      /// <summary>
      /// Level 0 means "use the configured level", so such messages always pass the print filter.
      /// </summary>
      public static void LogAdd(string msg, int level = 0, string cat = "",int objecId = 0)
      {
           loginstance.LogMsg(msg, level, cat, objecId);
        }

        public bool dodajDoBazy(string msg, int level, string cat, int objektId)
        {
            try
            {
                var conn = DokumentLibraryCore.Erp.remoteConn;
                if (conn!=null)
                {
                     
                    if (!(conn.State == System.Data.ConnectionState.Open)  )
                    {
                        
                        conn.Open();
                    }

                    string insert = DokumentLibraryCore.Properties.Settings1.Default.QueryLogUpdate;
                                
                    SqlCommand insertCommand = new SqlCommand(insert, conn);
                    if (insert.Contains("@Msg"))
                    {
                        SqlParameter p = new SqlParameter("@Msg", msg);
                        insertCommand.Parameters.Add(p);
                    }

                    if (insert.Contains("@Cat"))
                    {
                        SqlParameter p = new SqlParameter("@Cat", cat);
                        insertCommand.Parameters.Add(p);
                    }
                    if (insert.Contains("@Level"))
                    {
                        SqlParameter p = new SqlParameter("@Level", System.Data.SqlDbType.Int);
                        p.Value = level;
                        insertCommand.Parameters.Add(p);
                    }

                    if (insert.Contains("@ObjectId"))
                    {
                        SqlParameter p = new SqlParameter("@ObjectId", System.Data.SqlDbType.Int);
                        p.Value = objektId;
                        insertCommand.Parameters.Add(p);
                    }
                    insertCommand.ExecuteNonQuery();
                }

            }
            catch (Exception ex)
            {
                return false;
            }

            return true;
        }

        public void LogMsg(string msg, int level, string cat, int objektId)
        {
            if (level == 0)
            {
                level = logLevel;
            }
            // The database write comes before level filtering, the id suffix and the category
            // default. Every message is offered to the database with its raw text and possibly
            // empty category.
            dodajDoBazy(msg, level, cat, objektId);
            if (objektId != 0)
            {
                // For example, message "Zapis" with object id 15 prints as "Zapis[15]".
                msg = msg + "[" + objektId + "]";
            }
            // With logLevel 3, a level 4 message goes only to the database, while levels 1 to 3
            // are also printed.
            if (level <= logLevel) {
                if (cat == "")
                {
                    cat = name;
                }
                if (diag)
                {
                    try
                    {
                        System.Diagnostics.Trace.WriteLine(msg, cat);
                        
                    }
                    catch
                    {
                        // A failing trace write turns trace output off for the rest of the
                        // process.
                        diag = false;
                    }

                }

                if (cons)
                {
                    Console.WriteLine(cat + ":" + msg);
                }
                if (gui)
                {
                    if (po != null)
                    {
                        po.addStep(msg);
                    }
                    

                }
            }
        }

    }

    /// <summary>
    /// Collects per-object outcomes of schema runs; uruchomSchemat sets currSchema, and handlers
    /// add lines through AddInfo.
    /// </summary>
    public class SchemaResultList
    {
        public SchemaResultList()
        {
            Results = new List<ResultLine>();
        }
        public DokumentLibraryCore.dsSchematyImportu.ImportSchematRow currSchema;
        public List<ResultLine> Results { get; set; }
        /// <summary>
        /// When currSchema is null, a line with all default values is still added, and the given
        /// ids, name, message and error are discarded.
        /// </summary>
        public void AddInfo(int ObjId,int ObjElem,string ObjName,string msg, int err = 0)
        {
            ResultLine r = new ResultLine();

            if (currSchema != null)
            {
                r.SchemaId = currSchema.Isc_Id;
                r.SchemaName = currSchema.Isc_Name;
                r.ObjectType = currSchema.Isc_Rodzaj;
                r.ObjectId = ObjId;
                r.ObjectElement = ObjElem;
                r.ObjectName = ObjName;
                r.Resoult = msg;
                r.Error = err;
            }
            Results.Add(r);
            
        }
    }
    public class ResultLine
    {
       
        public int SchemaId { get; set; }

        public string SchemaName { get; set; }

        public int ObjectId { get; set; }

        public int ObjectType { get; set; }

        public int ObjectElement { get; set; }

        public string ObjectName { get; set; }

        public string Resoult { get; set; }

        public int Error { get; set; }

    }
}
