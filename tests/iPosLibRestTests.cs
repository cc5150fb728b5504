/*
 * Integration tests that call iPosLib's static REST methods against the server at POS_SERVER. They
 * read collections back over plain HTTP to confirm what the server stored. Each send method is
 * called twice: without _id it creates a record and returns the new id, and with that id set it
 * updates the record. Other tests read lines for ids the server must already hold (d1, o1, d3,
 * o3), and send and fetch a shift report. Records created here stay on the server except the
 * deleted article and group, so list checks use Contains or a posid filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using iPosLib;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// iPosLib's REST calls against the POS data server stand-in (stubs/Servers) that test.sh starts at $POS_SERVER.
    /// </summary>
    public class iPosLibRestTests
    {
        /// <summary>
        /// Read once for the class. Paths are appended as "/" plus a collection name, so the value
        /// should have no trailing slash.
        /// </summary>
        static string Server = Environment.GetEnvironmentVariable("POS_SERVER");

        /// <summary>
        /// Downloads a whole collection as a JSON array without going through iPosLib, so checks
        /// see what the server stored rather than what the library maps. UTF-8 keeps names like
        /// "Kawa duża" intact.
        /// </summary>
        static JArray All(string coll)
        {
            using (var wc = new WebClient { Encoding = System.Text.Encoding.UTF8 })
                return JArray.Parse(wc.DownloadString(Server + "/" + coll));
        }

        // create gave an id, update gave the same id back, and the server holds one record with the new value
        static void Check(string coll, string id, string idAfterUpdate, string field, string expected)
        {
            Assert.False(string.IsNullOrEmpty(id));
            Assert.Equal(id, idAfterUpdate);
            // Requiring exactly one record with this _id shows that the second send updated the
            // record instead of adding a duplicate. The field is read as a string, so a numeric
            // status 2 compares to "2".
            var recs = All(coll).Where(r => (string)r["_id"] == id).ToList();
            Assert.Single(recs);
            Assert.Equal(expected, (string)recs[0][field]);
        }

        [Fact]
        public void Send_CreatesThenUpdates_EachKind()
        {
            var a = new ArticleInfo { name = "Kawa", price = 8.5m, ean = new List<string> { "5900000000017" } };
            // The id from the first send is stored on the object before the name changes, and this
            // is what turns the second send into an update.
            a._id = ArticleInfo.sendArticle(a, Server); a.name = "Kawa duża";
            Check("articles", a._id, ArticleInfo.sendArticle(a, Server), "name", "Kawa duża");

            var g = new GroupInfo { name = "Napoje" };
            g._id = GroupInfo.sendGroup(g, Server); g.name = "Napoje zimne";
            Check("groups", g._id, GroupInfo.sendGroup(g, Server), "name", "Napoje zimne");

            var w = new WaiterInfo { name = "Anna", number = 3 };
            w._id = WaiterInfo.sendWaiter(w, Server); w.name = "Anna K";
            Check("operators", w._id, WaiterInfo.sendWaiter(w, Server), "name", "Anna K");

            var wk = new WorkerInfo { name = "Jan" };
            wk._id = WorkerInfo.sendWorker(wk, Server); wk.name = "Jan N";
            Check("workers", wk._id, WorkerInfo.sendWorker(wk, Server), "name", "Jan N");

            var p = new PaymentInfo { name = "Karta" };
            p._id = PaymentInfo.sendPayment(p, Server); p.name = "Karta płatnicza";
            Check("payments", p._id, PaymentInfo.sendPayment(p, Server), "name", "Karta płatnicza");

            var c = new CustomerInfo { name = "Firma", taxid = "5260250995", address = new AddressInfo { city = "Warszawa" } };
            c._id = CustomerInfo.sendCustomer(c, Server); c.name = "Firma SA";
            Check("customers", c._id, CustomerInfo.sendCustomer(c, Server), "name", "Firma SA");

            // The customer sent above, with its server id, travels inside the document and later
            // inside the invoice.
            var d = new DocInfo { posid = "K7", number = 1, total = 12.5m, customer = c };
            d._id = DocInfo.sendDocument(d, Server); d.status = 2;
            Check("docs", d._id, DocInfo.sendDocument(d, Server), "status", "2");

            var o = new OrderInfo { posid = "K7", document_id = d._id };
            o._id = OrderInfo.sendDocument(o, Server); o.description = "bez cukru";
            Check("orders", o._id, OrderInfo.sendDocument(o, Server), "description", "bez cukru");

            var i = new InvoiceInfo { posid = "K7", number = 5, year = 2024, customer = c, docs = new List<DocInfo> { d } };
            i._id = InvoiceInfo.sendDocument(i, Server); i.description = "zapłacono";
            Check("invoices", i._id, InvoiceInfo.sendDocument(i, Server), "description", "zapłacono");
        }

        [Fact]
        public void GetList_GivesSentRecords_AndDeleteRemovesThem()
        {
            var a = new ArticleInfo { name = "Sok" };
            a._id = ArticleInfo.sendArticle(a, Server);
            var g = new GroupInfo { name = "Soki" };
            g._id = GroupInfo.sendGroup(g, Server);
            var c = new CustomerInfo { name = "Klient L" };
            c._id = CustomerInfo.sendCustomer(c, Server);
            var d = new DocInfo { posid = "L1", number = 9 };
            d._id = DocInfo.sendDocument(d, Server);
            var o = new OrderInfo { posid = "L1", number = 4 };
            o._id = OrderInfo.sendDocument(o, Server);
            var i = new InvoiceInfo { posid = "L1", number = 6, year = 2024 };
            i._id = InvoiceInfo.sendDocument(i, Server);

            Assert.Contains(ArticleInfo.getList(Server), x => x._id == a._id && x.name == "Sok");
            Assert.Contains(GroupInfo.getList(Server), x => x._id == g._id && x.name == "Soki");
            Assert.Contains(CustomerInfo.getList(Server), x => x._id == c._id && x.name == "Klient L");
            // For documents and orders, getList takes a query suffix, and "" fetches the whole
            // collection.
            Assert.Contains(DocInfo.getList(Server, ""), x => x._id == d._id && x.number == 9);
            Assert.Contains(OrderInfo.getList(Server, ""), x => x._id == o._id && x.number == 4);
            // Assert.Single needs posid L1 to be used only by this test, since records are never
            // deleted. The other test uses K7.
            var inv = Assert.Single(InvoiceInfo.getList(Server, "?posid=L1"));
            Assert.Equal("6/2024/L1", inv.FullNumber);

            // Only the article and group are deleted, and getList then no longer returns their
            // ids.
            ArticleInfo.deleteArticle(a, Server);
            GroupInfo.deleteGroup(g, Server);
            Assert.DoesNotContain(ArticleInfo.getList(Server), x => x._id == a._id);
            Assert.DoesNotContain(GroupInfo.getList(Server), x => x._id == g._id);
        }

        [Fact]
        public void Lines_OfDocumentAndOrder()
        {
            var doc = LineInfo.getListForDocument(Server, "d1");
            // Lines are ordered by lp before comparing names, so the test doesn't depend on the
            // order the server returns them in.
            Assert.Equal(new[] { "Kawa", "Ciastko" }, doc.OrderBy(l => l.lp).Select(l => l.name));
            Assert.Equal(8.5m, doc.First(l => l.lp == 1).price);
            var ord = Assert.Single(LineInfo.getListForOrder(Server, "o1"));
            Assert.Equal("l1", ord._id);
        }

        [Fact]
        public void LinesForDocument_FallsBackToJsonNet_WhenRestSharpCannotMap()
        {
            // line l3 carries "name" and "Name", which RestSharp's mapper rejects; Json.NET reads it
            var doc = Assert.Single(LineInfo.getListForDocument(Server, "d3"));
            Assert.Equal("l3", doc._id);
            // Unlike the document lookup, reading lines for order o3 is expected to give null
            // rather than a list.
            Assert.Null(LineInfo.getListForOrder(Server, "o3"));
        }

        [Fact]
        public void ShiftReport_SentUnderItsId_AndReadBack()
        {
            // A fresh Guid in the id keeps repeated runs from colliding with a stored report.
            var r = new ReportDocInfo { _id = "rap-" + Guid.NewGuid().ToString("N"), posgroup = "sala", totalReport = 120.5m,
                resoult = new List<ShiftReport> { new ShiftReport { shift = "20240105", total = 120.5, count = 3 } } };
            // sendReport returns the report's own _id. getList with "/" plus the id returns one
            // ReportDocInfo, not a list.
            Assert.Equal(r._id, ReportDocInfo.sendReport(r, Server));
            var back = ReportDocInfo.getList(Server, "/" + r._id);
            Assert.Equal("sala", back.posgroup);
            Assert.Equal(120.5m, back.totalReport);
            Assert.Equal(3, Assert.Single(back.resoult).count);

            // a server that stores the report and answers with an empty body
            var l = new HttpListener();
            // The fixed port 18099 must be free on this machine for the listener to start.
            l.Prefixes.Add("http://127.0.0.1:18099/");
            l.Start();
            // Answers exactly one request with status 200 and no body. The task is awaited before
            // Stop, so the reply is finished before the listener closes.
            var odp = System.Threading.Tasks.Task.Run(() => { var c = l.GetContext(); c.Response.StatusCode = 200; c.Response.Close(); });
            // Even with an empty reply, sendReport still returns the report's id.
            Assert.Equal(r._id, ReportDocInfo.sendReport(r, "http://127.0.0.1:18099"));
            odp.Wait();
            l.Stop();
        }

        /// <summary>
        /// Unlike sendReport, sendDocument passes on the server's empty answer, so callers must
        /// handle null.
        /// </summary>
        [Fact]
        public void Send_WithEmptyReply_ReturnsNull()
        {
            // updating a record the server doesn't hold: it answers null
            Assert.Null(DocInfo.sendDocument(new DocInfo { _id = "brak" }, Server));
        }
    }
}
