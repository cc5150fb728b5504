/*
 * Models a shift report document and exchanges it with a REST server under /shiftReports through
 * RestSharp, along with Json.NET conversion. ReportProperties carries the posgroup and shift of
 * the report, resoult holds ShiftReport entries and items holds ReportArticleLine rows. getList
 * reads one document from /shiftReports plus a suffix given by the caller, and sendReport writes a
 * document back with PUT.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Diagnostics;
using RestSharp;

namespace iPosLib
{
    [JsonObject(MemberSerialization.OptOut)]
    public class ReportProperties
    {
        public string posgroup { get; set; }
        public string shift { get; set; }

        public string ToJsonString()
        {
            return JsonConvert.SerializeObject(this);
        }

        public static ReportProperties Deserialize(string jsonString)
        {
            return JsonConvert.DeserializeObject<ReportProperties>(jsonString);
        }

    }

    [JsonObject(MemberSerialization.OptOut)]
    public class ReportDocInfo
    {
        public string _id { get; set; }
        public string posgroup { get; set; }
        public DateTime ts { get; set; }
        public ReportProperties properties { get; set; }
        public string report_waiter { get; set; }


        public List<ShiftReport> resoult { get; set; }
        public List<ReportArticleLine> items { get; set; }
        public int remote_id { get; set; }

        public string remote_number { get; set; }
        public decimal totalItems { get; set; }

        public decimal totalPayment { get; set; }

        public decimal totalReport { get; set; }

        public string ToJsonString()
        {
            return JsonConvert.SerializeObject(this);
        }

        public static ReportDocInfo Deserialize(string jsonString)
        {
            return JsonConvert.DeserializeObject<ReportDocInfo>(jsonString);
        }

        public string getId()
        {
            return this._id;
        }

        /// <summary>
        /// The reply is deserialized as one object, so this returns a single ReportDocInfo rather
        /// than a list. The suffix is appended without a separator, and response.Data may be null.
        /// </summary>
        public static ReportDocInfo getList(string server, string sciezka)
        {

            var client = new RestClient(server);

            var request = new RestRequest("/shiftReports" + sciezka, Method.GET);

            Trace.WriteLine("Wysyłam request " + server + request.Resource + "  Method: " + request.Method, "iPosLib");

            IRestResponse<ReportDocInfo> response = client.Execute<ReportDocInfo>(request);
            ReportDocInfo row = response.Data;

            return row;
        }

        public static string sendReport(ReportDocInfo document, string server)
        {

            var client = new RestClient(server);

            Boolean isPost = false;
            IRestRequest request;


            // The request always uses PUT on /shiftReports/{_id}, so the document needs an id the
            // server knows. A null _id turns the path into /shiftReports/.
            request = new RestRequest("/shiftReports/" + document._id, Method.PUT);
            isPost = false;

            request.RequestFormat = DataFormat.Json;
            request.AddBody(document);
            Trace.WriteLine("Wysyłam request " + server + request.Resource + "  Method: " + request.Method, "iPosLib");
            try
            {

                IRestResponse<ReportDocInfo> response = client.Execute<ReportDocInfo>(request);
                ReportDocInfo row = response.Data;
                // Logging response.Content rather than the deserialized row means a reply with no
                // usable body does not throw at this point.
                Trace.WriteLine("Otrzymałem odpowiedź " + response.Content, "iPosLib");
                // The report is stored when the server accepts the PUT, whatever the reply's body.
                if (!response.IsSuccessful)
                {
                    return null;
                }
                if (isPost)
                {
                    return row._id;
                }
                else
                {
                    // On success the caller gets back the document's own _id, while a
                    // non-successful status or any exception yields null.
                    return document._id;
                }

            }
            catch (Exception ex)
            {
                Trace.WriteLine("Wystąpił błąd: " + ex, "iPosLib");
                return null;
            }

        }
    }
}
