/*
 * Documents are mapped to JSON together with their table, customer, worker, payment and definition
 * objects, and are listed from and sent to the POS server's /docs resource. GetDate takes the date
 * from year, month and dayofmonth, and falls back to the yyyyMMdd start of shift when those fields
 * do not form a valid date. getDtFromJS parses ISO timestamp text. sendDocument creates a document
 * when _id is empty and updates it otherwise, while getId and getPrintServer serve IPrintable.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using RestSharp;

namespace iPosLib
{
    /// <summary>
    /// OptOut serializes every public property, including the nested table, customer, worker,
    /// payment and definition objects.
    /// </summary>
    [JsonObject(MemberSerialization.OptOut)]
    public class DocInfo : IPrintable
    {
        public string _id { get; set; }
        public string posid { get; set; }
        public string print_serwer { get; set; }
        public string pos_group { get; set; }
        public int fiscal_printer { get; set; }
        public int doc_printer { get; set; }
        public int fiscal_count { get; set; }
        public int receipt_count { get; set; }
        public bool fiscal_request { get; set; }
        public bool receipt_request { get; set; }
        public bool create_orders { get; set; }
        public int status { get; set; }
        /// <summary>
        /// year, month and dayofmonth are GetDate's first choice; left at zero, they make it fall
        /// back to shift.
        /// </summary>
        public int year { get; set; }
        public int month { get; set; }
        public int dayofmonth { get; set; }
        public int dayofweek { get; set; }
        public decimal total { get; set; }
        public decimal fiscalSum { get; set; }
        public decimal orginal_total { get; set; }
        public string shift { get; set; }
        public string description { get; set; }
        public int closeOption { get; set; }
        public string waiter_id { get; set; }
        public string waiter { get; set; }
        public int waiter_number { get; set; }
        /// <summary>
        /// Timestamps stay as the received text; getDtFromJS parses the ISO form that JavaScript
        /// produces.
        /// </summary>
        public string createTS { get; set; }
        public string modTS { get; set; }
        public string closeTS { get; set; }
        public string invoice_id { get; set; }
        public string invoice_number { get; set; }
        public decimal discount { get; set; }
        public PaymentInfo payment { get; set; }
        public List<PaymentInfo> payments { get; set; }
        public int number { get; set; }
        public string color { get; set; }
        public int print_doc { get; set; }
        public int price { get; set; }
        public int type { get; set; }
        public TableInfo table { get; set; }
        public CustomerInfo customer { get; set; }
        public WorkerInfo worker { get; set; }
        public int linescount { get; set; }
        public int stornolinescount { get; set; }
        public int remote_id { get; set; }
        public string remote_number { get; set; }
        public string fiscal_footer { get; set; }
        public string receipt_footer { get; set; }
        public int copies { get; set; }
        public string TAXID { get; set; }
        public DefinitionInfo definition { get; set; }

        public string ToJsonString()
        {
            return  JsonConvert.SerializeObject(this);
        }

        public static DocInfo Deserialize(string jsonString)
        {
            return JsonConvert.DeserializeObject<DocInfo>(jsonString);
        }

        public string getId()
        {
            return _id;
        }

        public string getPrintServer()
        {
            return print_serwer;
        }

        /// <summary>
        /// Pobiera datę dokumentu - jeżeli jest wypełniona pole rok miesiąc i dzień dnia miesiąca to je zwraca
        /// jeżeli pola nie są wypełnione to bierze wartość shift
        /// </summary>
        /// <returns></returns>
        public DateTime GetDate()
        {
            DateTime t = DateTime.MinValue;
            try
            {
                // DateTime's constructor throws for impossible parts, such as year 0 or month 13,
                // and that exception selects the shift fallback.
                t = new DateTime(this.year, this.month, this.dayofmonth);
            }
            catch (Exception)
            {
                // This call is outside the try, so a shift that is null, too short or not numeric
                // throws out of GetDate.
                t = getFromShift(shift);
            }

            return t;
        }

        /// <summary>
        /// Pobiera datę dokumentu z shiftu - poprostu formatuje yyyyMMdd
        /// </summary>
        /// <param name="shift"></param>
        /// <returns></returns>
        public static DateTime getFromShift(string shift)
        {
            // Characters 0 to 3 are the year, 4 and 5 the month, and 6 and 7 the day; anything
            // after the eighth character is ignored, and an impossible date throws.
            int year = Int32.Parse(shift.Substring(0, 4));
            int month = Int32.Parse(shift.Substring(4, 2));
            int day = Int32.Parse(shift.Substring(6, 2));
            DateTime shift_date = new DateTime(year, month, day);
            return shift_date;
        }

        /// <summary>
        /// Pobiera dokumenty z serwera
        /// </summary>
        /// <param name="server">Server includie symbol bazy</param>
        /// <param name="sciezka">Ścieżka dodatkowa tym można wybrać planseze lub bazę</param>
        /// <returns></returns>
        public static List<DocInfo> getList(string server, string sciezka)
        {
            RestClient client = new RestClient(server);
            // sciezka is appended right after /docs, so a further path segment must begin with a
            // slash; an empty string lists /docs itself.
            var request = new RestRequest("/docs" + sciezka, Method.GET);
            System.Diagnostics.Trace.WriteLine("Wysyłam request " + server + request.Resource + "  Method: " + request.Method, "iPosLib");
            var response = client.Execute<List<DocInfo>>(request);
            // Data is null when the body cannot be read as a list of documents.
            List<DocInfo> docs = response.Data;
            return docs;
        }

        /// <summary>
        /// Wysyła dokument na dany serwer.
        /// </summary>
        /// <param name="document"></param>
        /// <param name="server"></param>
        /// <returns>rezult zapytania</returns>
        public static string sendDocument(DocInfo document, string server)
        {
            RestClient client = new RestClient(server);
            bool create = false;
            IRestRequest request;
            // With an id, POST to /docs/{id} updates the document; without one, PUT to /docs
            // creates it.
            if (document._id != null && document._id != "")
            {
                request = new RestRequest("/docs/" + document._id, Method.POST);
                create = false;
            }
            else
            {
                request = new RestRequest("/docs", Method.PUT);
                create = true;
            }
            request.RequestFormat = DataFormat.Json;
            request.AddBody(document);

            System.Diagnostics.Trace.WriteLine("Wysyłam request " + server + request.Resource + "  Method: " + request.Method, "iPosLib");
            try
            {
                var response = client.Execute<DocInfo>(request);
                DocInfo data = response.Data;
                System.Diagnostics.Trace.WriteLine("Otrzymałem odpowiedź " + data.ToJsonString(), "iPosLib");
                // On create the id comes from the server's reply; on update the caller's id is
                // returned.
                if (create)
                    return data._id;
                else
                    return document._id;
            }
            catch (Exception ex)
            {
                // Failures while executing the request or reading the reply are traced and
                // reported as null.
                System.Diagnostics.Trace.WriteLine("Wystąpił błąd: " + ex, "iPosLib");
                return null;
            }
        }

        /// <summary>
        /// Zwraca czas w formacie DF
        /// </summary>
        /// <param name="TS">czas w fromacie JS "ts" : "2016-07-22T13:23:36.683Z",;</param>
        /// <returns></returns>
        public static DateTime getDtFromJS(string TS)
        {
            // MinValue is returned for text that does not match the format.
            DateTime result = DateTime.MinValue;
            try
            {
                // The format needs exactly three fraction digits and a zone designator, which K
                // accepts as Z or an offset; with DateTimeStyles.None the result is converted to
                // local time. For example, a value ending in .683Z parses, while one without
                // milliseconds yields MinValue.
                result = DateTime.ParseExact(TS, "yyyy-MM-ddTHH:mm:ss.fffK",
                                            System.Globalization.CultureInfo.InvariantCulture,
                                            System.Globalization.DateTimeStyles.None);
            }
            catch { }
            return result;
        }
    }
}
