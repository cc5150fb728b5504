/*
 * Sends, reads and deletes records on a POS data server through iPosLib, printing each id or list
 * the server gives back. Each object is sent once and the returned id is stored in its _id. Some
 * objects are then changed and sent again, and the stored ids are what later objects refer to. The
 * document is sent first; the order refers to it by document_id and the invoice holds it in its
 * docs list. An optional second and third argument pick which document and order have their lines
 * printed, and a shift report is then sent and read back by its own id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using iPosLib;

namespace iPosLibExample
{
    /// <summary>
    /// Przykład iPosLib: wysyła, czyta i kasuje dane na serwerze danych POS podanym jako pierwszy argument
    /// (np. http://127.0.0.1:18080) i wypisuje, co serwer odesłał.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            // The server address is required: with no arguments, args[0] throws
            // IndexOutOfRangeException.
            string server = args[0];

            var article = new ArticleInfo { name = "Kawa", price = 8.5m, tax = 23, um = "szt", ean = new List<string> { "5900000000017" } };
            // The id returned by sendArticle is stored on the object, so the second send at the
            // next step goes out with the _id set and the changed price.
            article._id = ArticleInfo.sendArticle(article, server);
            Console.WriteLine("Artykuł utworzony: " + article._id);
            article.price = 9m;
            Console.WriteLine("Artykuł zmieniony: " + ArticleInfo.sendArticle(article, server));
            // The group follows the same pattern: it is sent, given its returned id, then sent
            // again with a colour added.
            var group = new GroupInfo { name = "Napoje" };
            group._id = GroupInfo.sendGroup(group, server);
            group.color = "blue";
            Console.WriteLine("Grupa utworzona: " + group._id + ", zmieniona: " + GroupInfo.sendGroup(group, server));
            Console.WriteLine("Artykuły: " + string.Join(", ", ArticleInfo.getList(server).Select(a => a._id + " " + a.name + " " + a.price)));
            Console.WriteLine("Grupy: " + string.Join(", ", GroupInfo.getList(server).Select(g => g._id + " " + g.name + " " + g.color)));
            // Both deletes take the objects themselves, which carry the ids set above. The counts
            // printed next come from fresh lists read after the deletes.
            ArticleInfo.deleteArticle(article, server);
            GroupInfo.deleteGroup(group, server);
            Console.WriteLine("Po skasowaniu: artykułów " + ArticleInfo.getList(server).Count + ", grup " + GroupInfo.getList(server).Count);

            // The operator's returned id is printed but not kept, since nothing later refers to
            // it.
            Console.WriteLine("Operator: " + WaiterInfo.sendWaiter(new WaiterInfo { name = "Anna", number = 1, waiter = true }, server));
            var worker = new WorkerInfo { name = "Jan Kowalski" };
            worker._id = WorkerInfo.sendWorker(worker, server);
            // The worker, payment and customer each get their returned id before they are placed
            // on the document.
            var payment = new PaymentInfo { name = "Gotówka", isDefault = true };
            payment._id = PaymentInfo.sendPayment(payment, server);
            var customer = new CustomerInfo { name = "Firma SA", taxid = "5260250995", address = new AddressInfo { city = "Warszawa" } };
            customer._id = CustomerInfo.sendCustomer(customer, server);
            Console.WriteLine("Pracownik: " + worker._id + ", płatność: " + payment._id + ", klient: " + customer._id);

            // The document carries the payment, customer and worker objects with their ids already
            // set. Its total of 17 matches the invoice and report totals sent below.
            var doc = new DocInfo { posid = "K1", pos_group = "sala", number = 1, shift = "20240105", total = 17m, payment = payment, customer = customer, worker = worker };
            doc._id = DocInfo.sendDocument(doc, server);
            // document_id takes the id just returned for the document, so this line must follow
            // the document's send.
            var order = new OrderInfo { posid = "K1", document_id = doc._id, number = 1, type = 2, customer = customer };
            order._id = OrderInfo.sendDocument(order, server);
            // The invoice embeds the sent document in its docs list and is numbered by number,
            // year and month.
            var invoice = new InvoiceInfo { posid = "K1", number = 1, year = 2024, month = 1, total = 17m, customer = customer, docs = new List<DocInfo> { doc } };
            invoice._id = InvoiceInfo.sendDocument(invoice, server);
            Console.WriteLine("Dokument: " + doc._id + ", zamówienie: " + order._id + ", faktura: " + invoice._id);
            Console.WriteLine("Dokumenty: " + string.Join(", ", DocInfo.getList(server, "").Select(d => d._id + " nr " + d.number + "/" + d.shift + "/" + d.posid)));
            Console.WriteLine("Zamówienia: " + string.Join(", ", OrderInfo.getList(server, "").Select(o => o._id + " " + o.typeInfo())));
            Console.WriteLine("Faktury: " + string.Join(", ", InvoiceInfo.getList(server, "").Select(i => i._id + " " + i.FullNumber)));

            // With more arguments, the lines of an existing document (args[1]) and order (args[2])
            // are listed instead of the ones just created, which have no lines sent to them here.
            string docId = args.Length > 1 ? args[1] : doc._id, orderId = args.Length > 2 ? args[2] : order._id;
            Console.WriteLine("Pozycje dokumentu " + docId + ": " + string.Join(", ", LineInfo.getListForDocument(server, docId).Select(l => l.name + " x" + l.quantity)));
            Console.WriteLine("Pozycje zamówienia " + orderId + ": " + string.Join(", ", LineInfo.getListForOrder(server, orderId).Select(l => l.name + " x" + l.quantity)));

            // Unlike the other records, the report's _id is chosen here, not taken from the
            // server, so it can be read back at once by that id.
            var report = new ReportDocInfo { _id = "raport-20240105", posgroup = "sala", ts = DateTime.Now, totalReport = 17m,
                resoult = new List<ShiftReport> { new ShiftReport { shift = "20240105", total = 17, count = 1 } } };
            Console.WriteLine("Raport zmiany: " + ReportDocInfo.sendReport(report, server));
            // With "/" plus the id as its second argument, getList gives back a single report,
            // whose fields are printed next. resoult.Count assumes the report comes back with its
            // shift list filled.
            var back = ReportDocInfo.getList(server, "/" + report._id);
            Console.WriteLine("Raport odczytany: " + back._id + " " + back.posgroup + " " + back.totalReport + " zmian " + back.resoult.Count);
        }
    }
}
