/*
 * Orders are mapped to JSON, listed from and sent to the POS server's /orders resource, and given
 * a caption for printing. typeInfo reads the DocTypes number in type to pick the attached table,
 * customer or worker and build that caption. sendDocument creates or updates by the presence of
 * _id, and getId and getPrintServer serve IPrintable.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using RestSharp;

namespace iPosLib
{
    /// <summary>
    /// Klasa Orders jest repezentacją modelu Orders a
    ///                                       schematu Orders w mongo
    /// </summary>
    [JsonObject(MemberSerialization.OptOut)]
    public class OrderInfo : IPrintable
    {
        /// <summary>
        /// The values of the int type field; the field holds the number, not the enum.
        /// </summary>
        public enum DocTypes { OPIS = 0, TABLE = 1, CUSTOMER = 2, WORKER = 3 }

        /// <summary>
        /// Null or empty makes sendDocument create the order; the server then assigns the id.
        /// </summary>
        public string _id { get; set; }
        public int printer { get; set; }
        public string posid { get; set; }
        /// <summary>
        /// Returned by getPrintServer for IPrintable.
        /// </summary>
        public string print_serwer { get; set; }
        public string pos_group { get; set; }
        public string waiter_id { get; set; }
        public string waiter { get; set; }
        public bool storno { get; set; }
        public string document_id { get; set; }
        public string createTS { get; set; }
        public string shift { get; set; }
        public int status { get; set; }
        public string EAN { get; set; }
        public string description { get; set; }
        public int doc_number { get; set; }
        public int waiter_number { get; set; }
        public string summary { get; set; }
        public int number { get; set; }
        public int month { get; set; }
        public int year { get; set; }
        public string code { get; set; }   // kod - oznaczenie do tworzenia klasyfikacji
        public string color { get; set; }     // opis koloru - primarna ze słownika Color
        public int print_count { get; set; }
        public int type { get; set; }      // wartości z wyliczena DocTypes 
        /// <summary>
        /// typeInfo reads only the object that matches type; the other two are ignored there.
        /// </summary>
        public TableInfo table { get; set; }
        public CustomerInfo customer { get; set; }
        public WorkerInfo worker { get; set; }
        public string remote_id { get; set; }

        /// <summary>
        /// Builds the caption for table, delivery (CUSTOMER) or worker orders; any other type,
        /// including OPIS, gives an empty string.
        /// </summary>
        public string typeInfo()
        {
            string d;
            // type is stored as a number, so each case compares against the enum cast to int; for
            // example, type 1 with a table named 5 gives Stolik: 5.
            if (type == (int)DocTypes.TABLE) // wpisana wartość wyliczenia OPIS TABLE CUSTOMER WORKER
            {
                d = "Stolik: ";
                // A missing table leaves just the prefix instead of failing.
                if (table != null)
                    d += table.name;
            }
            else if (type == (int)DocTypes.CUSTOMER)
            {
                d = "Dostawa: ";
                if (customer != null)
                    d += customer.name + " " + (customer.address != null ? customer.address.street : "");
            }
            else if (type == (int)DocTypes.WORKER)
            {
                d = "Pracownik: ";
                // Without a worker, only the prefix is returned.
                if (worker != null)
                    d += worker.name;
            }
            else
                d = "";
            return d;
        }
        public string ToJsonString()
        {
            return JsonConvert.SerializeObject(this);
        }

        public static OrderInfo Deserialize(string jsonString)
        {
            return JsonConvert.DeserializeObject<OrderInfo>(jsonString);
        }

        public static List<OrderInfo> getList(string server, string sciezka)
        {
            RestClient client = new RestClient(server);
            // sciezka is appended right after /orders, so a further segment must start with a
            // slash; an empty string lists /orders itself.
            var request = new RestRequest("/orders" + sciezka, Method.GET);
            System.Diagnostics.Trace.WriteLine("Wysyłam request " + server + request.Resource + "  Method: " + request.Method, "iPosLib");
            var response = client.Execute<List<OrderInfo>>(request);
            // Data is null when the body cannot be read as a list of orders.
            List<OrderInfo> orders = response.Data; 
            return orders;
        }

        /// <summary>
        /// Same create/update rule as docs, customers, payments and workers: empty _id gives PUT on
        /// /orders, otherwise POST on /orders/{id}.
        /// </summary>
        public static string sendDocument(OrderInfo order, string server)
        {
            // A new RestClient is built for each call against the given base address.
            RestClient client = new RestClient(server);
            bool create = false;
            IRestRequest request;
            if (order._id != null && order._id != "")
            {
                request = new RestRequest("/orders/" + order._id, Method.POST);
                create = false;
            }
            else
            {
                request = new RestRequest("/orders", Method.PUT);
                create = true;
            }
            request.RequestFormat = DataFormat.Json;
            request.AddBody(order);

            System.Diagnostics.Trace.WriteLine("Wysyłam request " + server + request.Resource + "  Method: " + request.Method, "iPosLib");
            try
            {
                var response = client.Execute<OrderInfo>(request);
                OrderInfo data = response.Data;
                System.Diagnostics.Trace.WriteLine("Otrzymałem odpowiedź " + data.ToJsonString(), "iPosLib");
                // On create the id assigned by the server is returned; on update the caller's own
                // id is returned.
                if (create)
                    return data._id;
                else
                    return order._id;
            }
            catch (Exception ex)
            {
                // Failures are traced and reported as null.
                System.Diagnostics.Trace.WriteLine("Wystąpił błąd: " + ex, "iPosLib");
                return null;
            }
        }

        public string getId()
        {
            return _id;
        }

        public string getPrintServer()
        {
            return print_serwer;
        }
    }
}
