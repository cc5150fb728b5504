/*
 * Models an invoice with its lines, payments and linked documents, converts it to and from JSON
 * through Json.NET, and exchanges it with a REST server via RestSharp. getList reads invoices from
 * /invoices plus a suffix given by the caller. sendDocument creates or updates one invoice
 * depending on whether _id is filled. InvoiceInfo implements IPrintable by returning its _id and
 * print_serwer, and FullNumber builds the display number from number, year and posid. Each REST
 * call creates its own RestClient, so nothing is shared between calls.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Diagnostics;
using RestSharp;

namespace iPosLib
{
    /// <summary>
    /// One invoice line, kept in InvoiceInfo.lines and converted to and from JSON in the same way
    /// as the parent invoice.
    /// </summary>
    [JsonObject(MemberSerialization.OptOut)]
    public class InvoiceLineInfo
    {
        public string _id { get; set; }
        public string article_id { get; set; }
        public double totalTax { get; set; }
        public string description { get; set; }
        public string pkwiu { get; set; }
        public double quantity { get; set; }
        public string um { get; set; }
        public decimal tax { get; set; }
        public int remote_id { get; set; }
        public int remote_number { get; set; }

        public string ToJsonString()
        {
            return JsonConvert.SerializeObject(this);
        }

        public static InvoiceLineInfo Deserialize(string jsonString)
        {
            return JsonConvert.DeserializeObject<InvoiceLineInfo>(jsonString);
        }

    }

    [JsonObject(MemberSerialization.OptOut)]
    public class InvoiceInfo : IPrintable
    {
        public string _id { get; set; }
        public string posid { get; set; }
        public string print_serwer { get; set; }
        public string pos_group { get; set; }
        public int printer { get; set; } // stanowisko wydruków
        public int copies { get; set; } //kopie
        public int status { get; set; } //status faktury 1-open
        public int year { get; set; }
        public int month { get; set; }
        public int number { get; set; }
        public string shift { get; set; }
        public decimal total { get; set; }
        public decimal netto { get; set; }
        public decimal tax { get; set; }
        public string description { get; set; }
        public WaiterInfo waiter { get; set; }
        public CustomerInfo customer { get; set; }
        public string createTS { get; set; }
        public string modTS { get; set; }
        public DateTime invoice_date { get; set; }
        public string signature { get; set; }
        public int print_count { get; set; }

        /// <summary>
        /// lines is a public field rather than a property, and OptOut still includes it when
        /// Json.NET serializes or fills the invoice.
        /// </summary>
        public List<InvoiceLineInfo> lines;
        public List<DocInfo> docs { get; set; }
        public PaymentInfo payment { get; set; }
        public List<PaymentInfo> payments { get; set; }
        public int print_doc { get; set; }
        public string remote_id { get; set; }

        /// <summary>
        /// Joins number, year and posid with slashes, so number 7, year 5 and posid K1 give 7/5/K1.
        /// Because it has only a getter, Json.NET writes it out but does not read it back.
        /// </summary>
        public string FullNumber
        {
            get
            {
                return this.number + "/" + this.year + "/" + this.posid;
            }
        }


        public string ToJsonString()
        {
            return JsonConvert.SerializeObject(this);
        }

        public static InvoiceInfo Deserialize(string jsonString)
        {
            return JsonConvert.DeserializeObject<InvoiceInfo>(jsonString);
        }

        public static List<InvoiceInfo> getList(string server, string sciezka)
        {

            var client = new RestClient(server);

            // sciezka is appended to /invoices with no separator, so the caller supplies its own
            // leading slash or query part. An empty string fetches /invoices itself.
            var request = new RestRequest("/invoices" + sciezka, Method.GET);

            Trace.WriteLine("Wysyłam request " + server + request.Resource + "  Method: " + request.Method, "iPosLib");

            IRestResponse<List<InvoiceInfo>> response = client.Execute<List<InvoiceInfo>>(request);
            // Nothing is caught here, and response.Data is returned as it is, which may be null
            // when the reply cannot be turned into a list.
            List<InvoiceInfo> rows = response.Data;

            return rows;
        }

        /// <summary>
        /// Wysyłanie dokumentu na serwer
        /// </summary>
        /// <param name="invoice">InvoiceInfo</param>
        /// <param name="server"> url serwera</param>
        /// <returns>string new id</returns>
        public static string sendDocument(InvoiceInfo invoice, string server)
        {
            var client = new RestClient(server);
            Boolean isPost = false;
            IRestRequest request;
            // A filled _id updates the existing invoice with PUT /invoices/{_id}, while a null or
            // empty one creates it with POST /invoices.
            if (invoice._id != null && invoice._id != "")
            {
                request = new RestRequest("/invoices/" + invoice._id, Method.PUT);
                isPost = false;
            }
            else//nowy
            {
                request = new RestRequest("/invoices", Method.POST);
                isPost = true;
            }

            request.RequestFormat = DataFormat.Json;
            request.AddBody(invoice);
            Trace.WriteLine("Wysyłam request " + server + request.Resource + "  Method: " + request.Method, "iPosLib");
            try
            {

                IRestResponse<InvoiceInfo> response = client.Execute<InvoiceInfo>(request);
                InvoiceInfo row = response.Data;
                Trace.WriteLine("Otrzymałem odpowiedź " + row.ToJsonString(), "iPosLib");
                // After a POST the new id comes from the server's reply, and after a PUT the id
                // the invoice already holds is returned. If response.Data is null, the
                // ToJsonString call above throws and the catch returns null.
                if (isPost)
                {
                    return row._id;
                }
                else
                {
                    return invoice._id;
                }

            }
            catch (Exception ex)
            {
                Trace.WriteLine("Wystąpił błąd: " + ex, "iPosLib");
                return null;
            }



        }

        /// <summary>
        /// Funkcja zwraca id dla wydruków
        /// </summary>
        /// <returns>string id</returns>
        public string getId()
        {
            return this._id;
        }

        /// <summary>
        /// Funkcja zwraca serwis wydruków
        /// </summary>
        /// <returns>string serwer wydruków</returns>
        public string getPrintServer()
        {
            return print_serwer;
        }


    }
}
