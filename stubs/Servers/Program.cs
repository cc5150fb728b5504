// Stand-in for the POS data server "SerwerDanych" and for the GUS BIR1.1 service, which can't be had here.
// Usage: Servers.exe PORT SEEDFILE [GUSFILE]. Listens on http://127.0.0.1:PORT/ only.
// (a) POS data server: in-memory JSON store per collection, seeded from SEEDFILE ({"coll": [records]}).
//     POST/PUT /coll creates (new _id), POST/PUT /coll/id replaces (PUT creates an unknown id); GET /coll lists
//     (query keys filter by field), GET /coll/id gives one, DELETE /coll/id removes; GET /docs|orders/id/lines
//     gives the lines whose document_id|order_id match; GET /docs/toexport/posgroup[/defId]. Not found: 404 null.
// (b) GUS BIR1.1 at /wsBIR/UslugaBIRzewnPubl.svc: Zaloguj, DaneSzukajPodmioty (companies from GUSFILE,
//     default gus.xml beside the program), answered as MTOM multipart like the real service.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Servers
{
    class Program
    {
        static Dictionary<string, List<JObject>> store = new Dictionary<string, List<JObject>>();
        static HashSet<string> sesje = new HashSet<string>();
        static XmlDocument gus = new XmlDocument();
        static JsonSerializerSettings ustawienia = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };

        static void Main(string[] args)
        {
            var seed = JsonConvert.DeserializeObject<Dictionary<string, List<JObject>>>(File.ReadAllText(args[1]), ustawienia);
            foreach (var kv in seed) store[kv.Key] = kv.Value;
            gus.Load(args.Length > 2 ? args[2] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "gus.xml"));
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
            listener.Start();
            Console.WriteLine("Servers listening on http://127.0.0.1:" + args[0] + "/");
            while (true)
            {
                var ctx = listener.GetContext();
                int status = 200;
                string body, type = "application/json; charset=utf-8";
                try
                {
                    string req = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    string[] s = ctx.Request.Url.AbsolutePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                    if (s.Length > 0 && s[0] == "wsBIR")
                    {
                        string boundary = "uuid:" + Guid.NewGuid() + "+id=1";
                        body = Gus(req, ctx.Request.Headers["sid"], boundary);
                        type = "multipart/related; type=\"application/xop+xml\";start=\"<http://tempuri.org/0>\";boundary=\"" + boundary + "\";start-info=\"application/soap+xml\"";
                    }
                    else
                    {
                        JToken res = Pos(ctx.Request.HttpMethod, s, ctx.Request.QueryString, req);
                        if (res == null) status = 404;
                        body = res == null ? "null" : res.ToString(Newtonsoft.Json.Formatting.None);
                    }
                }
                catch (Exception ex)
                {
                    status = 500;
                    body = JsonConvert.SerializeObject(new { error = ex.Message });
                }
                Console.WriteLine(ctx.Request.HttpMethod + " " + ctx.Request.Url.PathAndQuery + " -> " + status);
                byte[] b = Encoding.UTF8.GetBytes(body);
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = type;
                ctx.Response.ContentLength64 = b.Length;
                ctx.Response.OutputStream.Write(b, 0, b.Length);
                ctx.Response.Close();
            }
        }

        static List<JObject> Coll(string name)
        {
            if (!store.ContainsKey(name)) store[name] = new List<JObject>();
            return store[name];
        }

        static string Str(JToken t) { return t == null || t.Type == JTokenType.Null ? null : t.ToString(); }

        static JToken Pos(string method, string[] s, System.Collections.Specialized.NameValueCollection query, string req)
        {
            if (s.Length == 0) return null;
            var coll = Coll(s[0]);
            JObject rec = s.Length > 1 ? coll.FirstOrDefault(r => Str(r["_id"]) == s[1]) : null;
            if (method == "GET")
            {
                if (s.Length == 1)
                    return new JArray(coll.Where(r => query.AllKeys.All(k => Str(r[k]) == query[k])));
                if (s[0] == "docs" && s[1] == "toexport" && s.Length > 2)
                    return new JArray(coll.Where(r => Str(r["pos_group"]) == s[2]
                        && (s.Length < 4 || Str(r.SelectToken("definition._id")) == s[3])));
                if (s.Length == 3 && s[2] == "lines")
                    return new JArray(Coll("lines").Where(r => Str(r[s[0] == "docs" ? "document_id" : "order_id"]) == s[1]));
                return rec;
            }
            if (method == "DELETE")
            {
                if (rec != null) coll.Remove(rec);
                return rec;
            }
            if (method != "POST" && method != "PUT") return null;
            var nowy = JsonConvert.DeserializeObject<JObject>(req, ustawienia);
            if (nowy == null || (method == "POST" && s.Length > 1 && rec == null)) return null;
            nowy["_id"] = s.Length > 1 ? s[1] : Guid.NewGuid().ToString("N").Substring(0, 24);
            if (rec != null) coll[coll.IndexOf(rec)] = nowy;
            else coll.Add(nowy);
            return nowy;
        }

        static string Gus(string req, string sid, string boundary)
        {
            var doc = new XmlDocument();
            doc.LoadXml(req);
            string ns = "http://CIS/BIR/PUBL/2014/07", akcja, wynik = "";
            var klucz = doc.GetElementsByTagName("pKluczUzytkownika", ns);
            if (klucz.Count > 0)
            {
                akcja = "Zaloguj";
                // Any non-empty key opens a session here, while the real BIR1.1 service answers a
                // key it doesn't know with an empty result.
                if (klucz[0].InnerText.Trim() != "")
                {
                    wynik = Guid.NewGuid().ToString("N").Substring(0, 20);
                    sesje.Add(wynik);
                }
            }
            else
            {
                // Every other request is answered as DaneSzukajPodmioty, whatever operation it
                // names; the real service also has others, such as Wyloguj and
                // DanePobierzPelnyRaport.
                akcja = "DaneSzukajPodmioty";
                var nip = doc.GetElementsByTagName("Nip", ns + "/DataContract");
                if (sid != null && sesje.Contains(sid) && nip.Count > 0)
                {
                    string n = nip[0].InnerText.Trim();
                    XmlNode dane = gus.DocumentElement.ChildNodes.OfType<XmlElement>().FirstOrDefault(d => d["Nip"] != null && d["Nip"].InnerText == n);
                    wynik = SecurityElement.Escape("<root>" + (dane != null ? dane.OuterXml : "<dane><ErrorCode>4</ErrorCode>"
                        + "<ErrorMessagePl>Nie znaleziono podmiotu dla podanych kryteriów wyszukiwania.</ErrorMessagePl>"
                        + "<ErrorMessageEn>No data found for the specified search criteria.</ErrorMessageEn><Nip>" + SecurityElement.Escape(n) + "</Nip></dane>") + "</root>");
                }
            }
            return "--" + boundary + "\r\nContent-ID: <http://tempuri.org/0>\r\nContent-Transfer-Encoding: 8bit\r\n"
                + "Content-Type: application/xop+xml;charset=utf-8;type=\"application/soap+xml\"\r\n\r\n"
                + "<s:Envelope xmlns:s=\"http://www.w3.org/2003/05/soap-envelope\" xmlns:a=\"http://www.w3.org/2005/08/addressing\"><s:Header>"
                + "<a:Action s:mustUnderstand=\"1\">" + ns + "/IUslugaBIRzewnPubl/" + akcja + "Response</a:Action></s:Header><s:Body>"
                + "<" + akcja + "Response xmlns=\"" + ns + "\"><" + akcja + "Result>" + wynik + "</" + akcja + "Result></" + akcja + "Response>"
                + "</s:Body></s:Envelope>\r\n--" + boundary + "--\r\n";
        }
    }
}
