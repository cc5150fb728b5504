/*
 * Describes an operator with role flags and login data, and serializes it with Newtonsoft.
 * sendWaiter sends it to the server's /operators resource, using PUT when the operator has an _id
 * and POST otherwise. It returns the _id from the server's reply, or null when the reply is empty
 * or the call throws.
 */
using System;
using Newtonsoft.Json;
using RestSharp;
using System.Diagnostics;

namespace iPosLib
{
    /// <summary>
    /// Klasa przechowująca dane o obsłudze w petycji
    /// </summary>
    [JsonObject(MemberSerialization.OptOut)]
    public class WaiterInfo
    {
        /// <summary>
        /// Null or empty means the operator is not yet stored on the server, and sendWaiter then
        /// posts to /operators.
        /// </summary>
        public String _id { get; set; }

        public String name { get; set; }

        public String description { get; set; }

        public String color { get; set; }

        public String card { get; set; }

        /// <summary>
        /// Sent in the body like every other property, since OptOut includes it.
        /// </summary>
        public String passwd { get; set; }

        public int number { get; set; }

        /// <summary>
        /// waiter, manager, kitchen and admin are separate flags, so one operator may hold several
        /// roles.
        /// </summary>
        public Boolean waiter { get; set; }

        public Boolean manager { get; set; }

        public Boolean kitchen { get; set; }

        public Boolean admin { get; set; }

        /// <summary>
        /// A boolean flag sent with the other role flags.
        /// </summary>
        public Boolean seeothers { get; set; }

        public int remote_id { get; set; }

        public string ToJsonString()
        {
            return JsonConvert.SerializeObject(this);
        }

        public static WaiterInfo Deserialize(string jsonString)
        {
            return JsonConvert.DeserializeObject<WaiterInfo>(jsonString);
        }


        /// <summary>
        /// Wysyłanie operatora
        /// </summary>
        public static string sendWaiter(WaiterInfo waiter, string server)
        {
            var client = new RestClient(server);
            Boolean isPost = false;
            IRestRequest request;
            // Both null and "" create a new operator.
            if (waiter._id != null && waiter._id != "")
            {
                request = new RestRequest("/operators/" + waiter._id, Method.PUT);
                isPost = false;
            }
            else
            {
                request = new RestRequest("/operators", Method.POST);
                isPost = true;
            }

            request.RequestFormat = DataFormat.Json;
            // RequestFormat is set first, so AddBody writes the operator as JSON.
            request.AddBody(waiter);
            Trace.WriteLine("Wysyłam request " + server + request.Resource + "  Method: " + request.Method, "iPosLib");
            try
            {
                IRestResponse<WaiterInfo> response = client.Execute<WaiterInfo>(request);
                WaiterInfo row = response.Data;
                // The null-conditional keeps this trace from throwing when the reply could not be
                // deserialized.
                Trace.WriteLine("Otrzymałem odpowiedź " + row?._id, "iPosLib");
                if (row == null) { Trace.WriteLine("Wystąpił jakiś błąd, pusta odpowiedź ", "iPosLib"); return null; }
                // For PUT as well as POST, the id comes from the reply, not from the argument.
                return row._id;
            }
            catch (Exception ex)
            {
                // Any exception is logged with its full text and mapped to null, so callers see a
                // single failure value.
                Trace.WriteLine("Wystąpił błąd: " + ex, "iPosLib");
                return null;
            }

        }



    }
}
