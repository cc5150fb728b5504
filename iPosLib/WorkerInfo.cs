/*
 * Workers are mapped to JSON and sent to the POS server's /workers resource, created when they
 * have no _id and updated when they do. The reply must deserialize into a worker; an empty reply
 * is traced and gives null.
 */
using System;
using Newtonsoft.Json;
using RestSharp;

namespace iPosLib
{
    [JsonObject(MemberSerialization.OptOut)]
    public class WorkerInfo
    {
        public string _id { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public int remote_id { get; set; }

        public string ToJsonString()
        {
            return JsonConvert.SerializeObject(this);
        }

        public static WorkerInfo Deserialize(string jsonString)
        {
            return JsonConvert.DeserializeObject<WorkerInfo>(jsonString);
        }

        /// <summary>
        /// Wysyła dane pracownika
        /// </summary>
        /// <param name="worker"></param>
        /// <param name="server"></param>
        /// <returns>zwraca _id w przypadku kiedy stworzy nowy dukument, w przypadku update zwraca _id dokumentu</returns>
        public static string sendWorker(WorkerInfo worker, string server)
        {
            RestClient client = new RestClient(server);
            bool create = false;
            IRestRequest request;
            // With an id, POST to /workers/{id} updates the worker; without one, PUT to /workers
            // creates it and the server assigns the id.
            if (worker._id != null && worker._id != "")
            {
                request = new RestRequest("/workers/" + worker._id, Method.POST);
                create = false;
            }
            else
            {
                request = new RestRequest("/workers", Method.PUT);
                create = true;
            }
            request.RequestFormat = DataFormat.Json;
            request.AddBody(worker);

            System.Diagnostics.Trace.WriteLine("Wysyłam request " + server + request.Resource + "  Method: " + request.Method, "iPosLib");
            try
            {
                var response = client.Execute<WorkerInfo>(request);
                WorkerInfo data = response.Data;
                // An empty reply is reported by the null check and returns null.
                System.Diagnostics.Trace.WriteLine("Otrzymałem odpowiedź " + data?.ToJsonString(), "iPosLib");
                if (data == null)
                {
                    System.Diagnostics.Trace.WriteLine("Wystąpił jakiś błąd, pusta odpowiedź ", "iPosLib");
                    return null;
                }
                // On create the id comes from the reply; on update the caller's id is returned
                // whatever the reply holds.
                if (create)
                    return data._id;
                else
                    return worker._id;
            }
            catch (Exception ex)
            {
                // Execution and deserialization failures are traced and reported as null.
                System.Diagnostics.Trace.WriteLine("Wystąpił błąd: " + ex, "iPosLib");
                return null;
            }
        }
    }
}
