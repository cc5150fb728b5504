/*
 * Customer records are sent to and listed from the POS server as JSON, and a company can be filled
 * in from the public GUS BIR1.1 register by tax id. GetByNip calls GusCall twice: first to log in
 * and get a session id, then to search with that id. It hands the extracted search result to
 * ParseGusString, which builds a new customer with its address. Each REST helper builds a fresh
 * RestSharp client for the given server and traces the request before sending it.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using RestSharp;
using System.Xml;
using System.Threading.Tasks;

namespace iPosLib
{
    /// <summary>
    /// OptOut serializes every public instance property, the nested address included, under its own
    /// name; the static GusServer and GusKey are not part of the JSON.
    /// </summary>
    [JsonObject(MemberSerialization.OptOut)]
    public class CustomerInfo
    {
        public string _id { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public string taxid { get; set; }
        public string phone { get; set; }
        public string mail { get; set; }
        public bool company { get; set; }
        public bool catering { get; set; }
        public int remote_id { get; set; }

        /// <summary>
        /// Adres usługi GUS BIR1.1 i klucz użytkownika (ustawiane przez program)
        /// </summary>
        public static string GusServer = "https://wyszukiwarkaregon.stat.gov.pl/wsBIR/UslugaBIRzewnPubl.svc";
        public static string GusKey = "";

        /// <summary>
        /// Logs in to GUS BIR1.1 (Zaloguj) and looks the tax id up (DaneSzukajPodmioty); null when the
        /// service fails or the reply holds no company.
        /// </summary>
        public static async Task<CustomerInfo> GetByNip(string Taxid)
        {
            try
            {
                // Login must come first, because its result is the session id that the search
                // sends in the sid header. Escape replaces XML special characters, so a key or tax
                // id holding them stays text inside its element.
                string sid = await GusCall("Zaloguj", "<ns:pKluczUzytkownika>" + System.Security.SecurityElement.Escape(GusKey) + "</ns:pKluczUzytkownika>", null);
                string dane = await GusCall("DaneSzukajPodmioty", "<ns:pParametryWyszukiwania><dat:Nip>" + System.Security.SecurityElement.Escape(Taxid) + "</dat:Nip></ns:pParametryWyszukiwania>", sid);
                // When the reply has no Result element, GusCall returns an empty string, LoadXml
                // fails inside ParseGusString and null comes back.
                return ParseGusString(dane);
            }
            catch (Exception ex)
            {
                // Network, SOAP and login failures are only traced; the caller gets null.
                System.Diagnostics.Trace.WriteLine("Wystąpił błąd GUS: " + ex, "iPosLib");
            }
            return null;
        }

        /// <summary>
        /// Wywołanie SOAP 1.2 usługi GUS; zwraca tekst elementu {akcja}Result (odpowiedź jest MTOM multipart)
        /// </summary>
        static async Task<string> GusCall(string akcja, string parametry, string sid)
        {
            string ns = "http://CIS/BIR/PUBL/2014/07";
            // The WS-Addressing header carries the target address and an Action made of the
            // contract namespace, the service interface name and akcja; parametry is inserted
            // unescaped, so callers pass ready XML.
            string soap = "<soap:Envelope xmlns:soap=\"http://www.w3.org/2003/05/soap-envelope\" xmlns:ns=\"" + ns + "\" xmlns:dat=\"" + ns + "/DataContract\">"
                + "<soap:Header xmlns:wsa=\"http://www.w3.org/2005/08/addressing\"><wsa:To>" + GusServer + "</wsa:To><wsa:Action>" + ns + "/IUslugaBIRzewnPubl/" + akcja + "</wsa:Action></soap:Header>"
                + "<soap:Body><ns:" + akcja + ">" + parametry + "</ns:" + akcja + "></soap:Body></soap:Envelope>";
            using (var client = new System.Net.WebClient())
            {
                client.Encoding = System.Text.Encoding.UTF8;
                client.Headers[System.Net.HttpRequestHeader.ContentType] = "application/soap+xml; charset=utf-8";
                // Only the search call passes a session; the login call sends no sid header.
                if (sid != null)
                    client.Headers["sid"] = sid;
                System.Diagnostics.Trace.WriteLine("Wysyłam request " + GusServer + "  " + akcja, "iPosLib");
                // The reply text includes the MIME parts, so the result is found by pattern
                // instead of by loading the reply as XML.
                string odp = await client.UploadStringTaskAsync(GusServer, soap);
                // Any namespace prefix is accepted on both tags, Singleline lets the content span
                // lines, and the lazy group stops at the first closing tag; for Zaloguj, a reply
                // holding <ZalogujResult>abc</ZalogujResult> gives group 2 = abc.
                var m = System.Text.RegularExpressions.Regex.Match(odp, "<(\\w+:)?" + akcja + "Result[^>]*>(.*?)</(\\w+:)?" + akcja + "Result>", System.Text.RegularExpressions.RegexOptions.Singleline);
                // The result arrives entity-escaped, since the search result is XML carried as
                // text, so it is decoded before ParseGusString loads it; a miss gives an empty
                // string.
                return m.Success ? System.Net.WebUtility.HtmlDecode(m.Groups[2].Value) : "";
            }
        }

        /// <summary>
        /// Parsowanie GusString - string z informacjami z GUSU
        /// </summary>
        /// <param name="GusXML"></param>
        /// <returns></returns>
        public static CustomerInfo ParseGusString(string GusXML)
        {
            CustomerInfo customer = new CustomerInfo();
            try
            {
                System.Xml.XmlDocument document = new System.Xml.XmlDocument();
                // With no resolver, DTDs and external entities in the reply are not fetched.
                document.XmlResolver = null;
                document.LoadXml(GusXML);
                // Only the first dane element under root is read, so a search matching several
                // entities yields the first one.
                System.Xml.XmlElement root = document["root"]["dane"];
                // A missing element makes the indexer return null and InnerText throw, which the
                // catch turns into null, so every listed element must be present.
                customer.name = root["Nazwa"].InnerText;
                customer.address = new AddressInfo();
                customer.address.street = root["Ulica"].InnerText;
                customer.address.number = root["NrNieruchomosci"].InnerText;
                customer.address.local = root["NrLokalu"].InnerText;
                customer.address.city = root["Miejscowosc"].InnerText;
                customer.address.zip = root["KodPocztowy"].InnerText;
                customer.taxid = root["Nip"].InnerText;
                return customer;
            }
            catch (Exception)
            {
            }
            return null;
        }

        public AddressInfo address { get; set; }

        public string ToJsonString()
        {
            return JsonConvert.SerializeObject(this);
        }

        public static CustomerInfo Deserialize(string jsonString)
        {
            return JsonConvert.DeserializeObject<CustomerInfo>(jsonString);
        }

        /// <summary>
        /// GETs /customers; Data is null when RestSharp cannot read the body as a list, and that
        /// null is returned as is.
        /// </summary>
        public static List<CustomerInfo> getList(string server)
        {
            RestClient client = new RestClient(server);
            var request = new RestRequest("/customers", Method.GET);
            System.Diagnostics.Trace.WriteLine("Wysyłam request " + server + request.Resource + "  Method: " + request.Method, "iPosLib");
            var response = client.Execute<List<CustomerInfo>>(request);
            List<CustomerInfo> customers = response.Data;
            return customers;
        }

        public static string sendCustomer(CustomerInfo customer, string server)
        {
            RestClient client = new RestClient(server);
            bool create = false;
            IRestRequest request;
            // With an id, POST to /customers/{id} updates the record; without one, PUT to
            // /customers creates it and the server assigns the id.
            if (customer._id != null && customer._id != "")
            {
                request = new RestRequest("/customers/" + customer._id, Method.POST);
                create = false;
            }
            else
            {
                request = new RestRequest("/customers", Method.PUT);
                create = true;
            }
            request.RequestFormat = DataFormat.Json;
            request.AddBody(customer);

            System.Diagnostics.Trace.WriteLine("Wysyłam request " + server + request.Resource + "  Method: " + request.Method, "iPosLib");
            try
            {
                var response = client.Execute<CustomerInfo>(request);
                CustomerInfo data = response.Data;
                System.Diagnostics.Trace.WriteLine("Otrzymałem odpowiedź " + data.ToJsonString(), "iPosLib");
                // On create the new id comes from the reply; on update the caller's id is
                // returned.
                if (create)
                    return data._id;
                else
                    return customer._id;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("Wystąpił błąd: " + ex, "iPosLib");
                return null;
            }
        }
    }
}
