/*
 * Holds an article group's fields for JSON and keeps groups in sync with a REST server under
 * /groups. sendGroup creates or updates a group, deleteGroup removes one and getList fetches all
 * of them. Each call builds its own RestClient from the server base URL and traces the request
 * under the iPosLib category. The _id field picks the route: when it is empty the server has not
 * stored the group yet, and sendGroup returns the id from the server's reply.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using RestSharp;
using System.Diagnostics;

namespace iPosLib
{
    /// <summary>
    /// Klasa przechowująca dane o grupie artykułów
    /// </summary>
    [JsonObject(MemberSerialization.OptOut)]
    public class GroupInfo
    {
        /// <summary>
        /// Server-side identifier. Null or empty marks an unsaved group, which makes sendGroup POST
        /// and deleteGroup return without a request.
        /// </summary>
        public string _id { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public int order { get; set; }
        public string color { get; set; }
        public string colorbg { get; set; }
        public string picture {get;set;}
        public int remote_id { get; set; }
        public string banposids { get; set; }
        public string banposgroups { get; set; }

        /// <summary>
        /// With OptOut, Newtonsoft writes and reads every public property under its own name, so
        /// these two methods round-trip a group.
        /// </summary>
        public string ToJsonString()
        {
            return JsonConvert.SerializeObject(this);
        }

        public static GroupInfo Deserialize(string jsonString)
        {
            return JsonConvert.DeserializeObject<GroupInfo>(jsonString);
        }


        /// <summary>
        /// Synchronizacja danych z serwerem o grupach
        /// </summary>
        public static string sendGroup(GroupInfo group, string server)
        {
            var client = new RestClient(server);
            Boolean isPost = false;
            IRestRequest request;
            // Both null and "" are treated as a new group.
            if (group._id != null && group._id != "")
            {
                request = new RestRequest("/groups/" + group._id, Method.PUT);
                isPost = false;
            }
            else//nowy
            {
                request = new RestRequest("/groups", Method.POST);
                isPost = true;
            }

            request.RequestFormat = DataFormat.Json;
            // RequestFormat is set first, so AddBody writes the group as JSON.
            request.AddBody(group);
            Trace.WriteLine("Wysyłam request " + server + request.Resource + "  Method: " + request.Method, "iPosLib");
            try
            {
                IRestResponse<GroupInfo> response = client.Execute<GroupInfo>(request);
                GroupInfo row = response.Data;
                // The null-conditional keeps this trace from throwing when the reply could not be
                // deserialized.
                Trace.WriteLine("Otrzymałem odpowiedź " + row?.ToJsonString(), "iPosLib");
                // Reports an empty response as null rather than returning an id.
                if (row == null) { Trace.WriteLine("Wystąpił jakiś błąd, pusta odpowiedź ", "iPosLib"); return null; }
                // PUT and POST both return the id found in the reply, so a PUT whose reply has no
                // _id yields null.
                return row._id;
            }
            catch (Exception ex)
            {
                // Exceptions are logged and turned into null, the same result as an empty reply.
                Trace.WriteLine("Wystąpił błąd: " + ex, "iPosLib");
                return null;
            }




        }



        /// <summary>
        /// Sends a DELETE only when _id is set. Otherwise it returns without any request.
        /// </summary>
        public static void deleteGroup(GroupInfo article, string server)
        {
            var client = new RestClient(server);
            Boolean isPost = false;
            IRestRequest request = null;
            if (article._id != null && article._id != "")
            {
                request = new RestRequest("/groups/" + article._id, Method.DELETE);
                isPost = false;
            }
            if (request == null) return;
            request.RequestFormat = DataFormat.Json;
            // The reply is not examined, so the caller cannot tell whether the server removed the
            // group.
            IRestResponse<GroupInfo> response = client.Execute<GroupInfo>(request);

        }

        /// <summary>
        /// Returns the deserialized GET /groups result, which may be null on failure.
        /// </summary>
        public static List<GroupInfo> getList(string server)
        {
            var client = new RestClient(server);
            var request = new RestRequest("/groups", Method.GET);
            Trace.WriteLine("Wysyłam request " + server + request.Resource + "  Method: " + request.Method, "iPosLib");
            // Unlike sendGroup, this call is not wrapped in try.
            IRestResponse<List<GroupInfo>> response = client.Execute<List<GroupInfo>>(request);
            List<GroupInfo> rows = response.Data;
            return rows;
        }
    }
}
