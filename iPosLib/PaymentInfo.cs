/*
 * Payments are mapped to JSON and sent to the POS server's /payments resource. sendPayment picks
 * create or update from _id, and returns the id found in the server's reply, or null when there is
 * none or the call fails.
 */
using System;
using Newtonsoft.Json;
using RestSharp;

namespace iPosLib
{
    [JsonObject(MemberSerialization.OptOut)]
    public class PaymentInfo
    {
        public string _id { get; set; }
        public string name { get; set; }
        public bool postponed { get; set; }
        public bool isDefault { get; set; }
        public bool isWorker { get; set; }
        public int remote_id { get; set; }
        public string accountNuber { get; set; }
        /// <summary>
        /// ToJsonString writes this DateTime through Json.NET as ISO 8601 text, unlike the string
        /// timestamps kept by documents and orders.
        /// </summary>
        public DateTime date { get; set; }

        public string ToJsonString()
        {
            return JsonConvert.SerializeObject(this);
        }

        public static PaymentInfo Deserialize(string jsonString)
        {
            return JsonConvert.DeserializeObject<PaymentInfo>(jsonString);
        }

        /// <summary>
        /// Wysyła płatność do serwera
        /// </summary>
        /// <param name="payment"></param>
        /// <param name="server"></param>
        /// <returns></returns>
        public static string sendPayment(PaymentInfo payment, string server)
        {
            RestClient client = new RestClient(server);
            bool create = false;
            IRestRequest request;
            // With an id, POST to /payments/{id} updates the payment; without one, PUT to
            // /payments creates it.
            if (payment._id != null && payment._id != "")
            {
                request = new RestRequest("/payments/" + payment._id, Method.POST);
                create = false;
            }
            else
            {
                request = new RestRequest("/payments", Method.PUT);
                create = true;
            }
            request.RequestFormat = DataFormat.Json;
            request.AddBody(payment);

            System.Diagnostics.Trace.WriteLine("Wysyłam request " + server + request.Resource + "  Method: " + request.Method, "iPosLib");
            try
            {
                var response = client.Execute<PaymentInfo>(request);
                PaymentInfo data = response.Data;
                // An empty reply is reported by the null check below and returns null.
                System.Diagnostics.Trace.WriteLine("Otrzymałem odpowiedź " + data?.ToJsonString(), "iPosLib");
                if (data == null)
                {
                    System.Diagnostics.Trace.WriteLine("Wystąpił jakiś błąd, pusta odpowiedź ", "iPosLib");
                    return null;
                }
                else
                    return data._id;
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
