/*
 * Document and order lines are mapped to JSON, fetched from the POS server by document or by
 * order, and ordered by CompareTo. Sorting groups lines by article, then by lp, serve_order and
 * _id.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using RestSharp;

namespace iPosLib
{
    [JsonObject(MemberSerialization.OptOut)]
    public class LineInfo : IComparable<LineInfo>
    {
        public LineInfo()
        {
            // Zero is also the int default, so JSON without serve_order keeps it at 0.
            serve_order = 0;
        }
        public string _id { get; set; } 
        public int lp { get; set; } 
        public string document_id { get; set; } 
        public string article_id { get; set; } 
        public string name { get; set; } 
        public double quantity { get; set; } 
        public decimal price { get; set; } 
        public decimal orginal_price { get; set; } 
        public decimal tax { get; set; } 
        public int printer { get; set; } 
        public int status { get; set; } 
        public bool storno { get; set; } 
        public string storno_id { get; set; } 
        public string um { get; set; } 
        public decimal value { get; set; } 
        public string order_id { get; set; } 
        public string modTS { get; set; } 
        public int article_remote_id { get; set; } 
        public string article_group { get; set; } 
        public string shift { get; set; } 
        public int serve_order { get; set; } 
        public string remote_id { get; set; } 
        public string description { get; set; } 

        public string ToJsonString()
        {
            return  JsonConvert.SerializeObject(this);
        }

        public static LineInfo Deserialize(string jsonString)
        {
            return JsonConvert.DeserializeObject<LineInfo>(jsonString);
        }

        public static List<LineInfo> getListForDocument(string server, string doc_id)
        {
            RestClient client = new RestClient(server);
            var request = new RestRequest("/docs/" + doc_id + "/lines", Method.GET);
            System.Diagnostics.Trace.WriteLine("Wysyłam request " + server + request.Resource + "  Method: " + request.Method, "iPosLib");
            var response = client.Execute<List<LineInfo>>(request);
            List<LineInfo> result = response.Data;
            // When RestSharp gives no list, the raw body is parsed again with Json.NET; text that
            // is not valid JSON throws out of this method.
            if (result == null)
            {
                result = JsonConvert.DeserializeObject<List<LineInfo>>(response.Content);
            }
            return result;
        }

        public static List<LineInfo> getListForOrder(string server, string order_id)
        {
            RestClient client = new RestClient(server);
            var request = new RestRequest("/orders/"+order_id+"/lines", Method.GET);
            System.Diagnostics.Trace.WriteLine("Wysyłam request " + server + request.Resource + "  Method: " + request.Method, "iPosLib");
            var response = client.Execute<List<LineInfo>>(request);
            // There is no fallback here: a body RestSharp cannot read gives null.
            List<LineInfo> result = response.Data;
            return result;
        }

        public int CompareTo(LineInfo leg)
        {
            // article_id and _id must be non-null on this line, because CompareTo is called on
            // them; strings compare by the current culture.
            int rezult = article_id.CompareTo(leg.article_id);
            if (rezult == 0) //jeżeli artykuł taki sam to sortuj po numerze
                rezult = lp.CompareTo(leg.lp);
            if (rezult == 0)
                rezult = serve_order.CompareTo(leg.serve_order);
            if (rezult == 0)
                rezult = _id.CompareTo(leg._id);

            return rezult;
        }
    }


}
