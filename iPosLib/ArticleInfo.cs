/*
 * Describes a sale article and moves it between the client and a REST server through RestSharp,
 * besides converting it to and from JSON with Json.NET. sendArticle picks PUT or POST depending on
 * whether _id is filled and returns the id found in the server's reply. deleteArticle issues a
 * DELETE only for articles that already have an id, and getList fetches the article list from
 * /articles. Each call builds its own RestClient from the server base URL, so no connection state
 * is kept between calls.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Diagnostics;
using RestSharp;


namespace iPosLib
{
    /// <summary>
    /// Klasa informacji o artykule
    /// </summary>
    [JsonObject(MemberSerialization.OptOut)]
    public class ArticleInfo
    {
        public string _id { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public string group { get; set; }
        public decimal price { get; set; }
        public decimal price2 { get; set; }
        public string um { get; set; }
        public List<string> ean { get; set; }
        public decimal tax { get; set; }
        public int printer { get; set; }
        public string color { get; set; }
        public string colorbg { get; set; }
        public string modTS { get; set; }
        public Boolean promote { get; set; }
        public Boolean isservice { get; set; }
        public Boolean isinvoiceservice { get; set; }
        public Boolean isdefaultinvoiceservice { get; set; }
        public string pkwiu { get; set; }
        public Boolean openprice { get; set; }
        public int order { get; set; }
        public int type { get; set; }
        public int remote_id { get; set; }
        public string banposids { get; set; }
        public string banposgroups { get; set; }

        /// <summary>
        /// Tworzy JSON do wysłania do serwera
        /// </summary>
        public string ToJsonString()
        {
            return JsonConvert.SerializeObject(this);
        }

        /// <summary>
        /// Tworzy klasę na podstawie otrzymanej odpowiedzi serwera
        /// </summary>
        /// <param name="jsonString">JSON</param>
        /// <returns>ArticleInfo</returns>
        public static ArticleInfo Deserialize(string jsonString)
        {
            return JsonConvert.DeserializeObject<ArticleInfo>(jsonString);
        }

        /// <summary>
        /// Synchronizacja danych z serwerem o artykulach
        /// </summary>
        public static string sendArticle(ArticleInfo article, string server)
        {
            var client = new RestClient(server);
            Boolean isPost = false;
            IRestRequest request;
            // A non-empty _id updates the article in place at /articles/{_id}, while a null or
            // empty one sends a POST to the /articles collection.
            if (article._id != null && article._id != "")
            {
                request = new RestRequest("/articles/" + article._id, Method.PUT);
                isPost = false;
            }
            else//nowy
            {
                request = new RestRequest("/articles", Method.POST);
                isPost = true;
            }

            request.RequestFormat = DataFormat.Json;
            // AddBody serializes the whole article using the format set on the line above, so
            // RequestFormat has to be set before this call.
            request.AddBody(article);
            Trace.WriteLine("Wysyłam request " + server + request.Resource + "  Method: " + request.Method, "iPosLib");
            try
            {
                IRestResponse<ArticleInfo> response = client.Execute<ArticleInfo>(request);
                ArticleInfo row = response.Data;
                Trace.WriteLine("Otrzymałem odpowiedź " + row.ToJsonString(), "iPosLib");
                // Both the PUT and the POST path return the _id taken from the reply, not the one
                // that was sent. If response.Data is null, the ToJsonString call above throws and
                // the catch returns null instead.
                return row._id;
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Wystąpił błąd: " + ex, "iPosLib");
                return null;
            }




        }

        /// <summary>
        /// Kasuje artykuł w serwerze
        /// </summary>
        public static void deleteArticle(ArticleInfo article, string server)
        {
            var client = new RestClient(server);
            Boolean isPost = false;
            IRestRequest request = null;
            if (article._id != null && article._id != "")
            {
                request = new RestRequest("/articles/" + article._id, Method.DELETE);
                isPost = false;
            }
            // An article with a null or empty _id yields no request, and the method returns
            // without contacting the server.
            if (request == null) return;
            request.RequestFormat = DataFormat.Json;
            IRestResponse<ArticleInfo> response = client.Execute<ArticleInfo>(request);

        }

        public static List<ArticleInfo> getList(string server)
        {
            var client = new RestClient(server);
            var request = new RestRequest("/articles", Method.GET);
            Trace.WriteLine("Wysyłam request " + server + request.Resource + "  Method: " + request.Method, "iPosLib");
            // Nothing is caught here, and response.Data is handed to the caller as it is, which
            // may be null.
            IRestResponse<List<ArticleInfo>> response = client.Execute<List<ArticleInfo>>(request);
            List<ArticleInfo> rows = response.Data;
            return rows;
        }



    }
}
