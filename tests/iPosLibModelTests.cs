/*
 * Unit tests for the iPosLib model classes that need no server. They serialize objects with
 * ToJsonString, read them back through each class's static Deserialize and compare fields,
 * including nested objects and lists. They also check the DocInfo date helpers, the order that
 * LineInfo's comparison gives List.Sort, OrderInfo.typeInfo captions and InvoiceInfo.FullNumber.
 * Every test builds its own objects, so no state is shared and the tests can run in any order.
 */
using System;
using System.Collections.Generic;
using iPosLib;
using Xunit;

namespace Tests
{
    public class iPosLibModelTests
    {
        [Fact]
        public void DocumentWithNestedObjectsGoesToJsonAndBack()
        {
            // The document nests payment, customer with address, and definition, so one round trip
            // shows that a decimal, a DateTime, a bool and objects two levels deep all survive the
            // JSON text.
            DocInfo doc = new DocInfo { _id = "d1", posid = "K1", total = 12.34m, status = 3,
                payment = new PaymentInfo { name = "Gotówka", date = new DateTime(2024, 5, 6) },
                customer = new CustomerInfo { name = "Firma", taxid = "5260250995",
                    address = new AddressInfo { street = "Długa", number = "5", zip = "00-001", city = "Warszawa" } },
                definition = new DefinitionInfo { symbol = "PAR", exportToErp = true, print_copies = 2 } };

            DocInfo back = DocInfo.Deserialize(doc.ToJsonString());

            Assert.Equal("K1", back.posid);
            Assert.Equal(12.34m, back.total);
            Assert.Equal("Gotówka", back.payment.name);
            Assert.Equal(new DateTime(2024, 5, 6), back.payment.date);
            Assert.Equal("Długa", back.customer.address.street);
            Assert.Equal("PAR", back.definition.symbol);
            Assert.True(back.definition.exportToErp);
            Assert.Equal(2, back.definition.print_copies);
        }

        [Fact]
        public void ShiftReportWithListsGoesToJsonAndBack()
        {
            // The ShiftReport amounts here are doubles, and definitions is an empty list on
            // purpose: Assert.Empty below throws on null, so it checks that an empty list comes
            // back as an empty list.
            ShiftReport r = new ShiftReport { shift = "20240506", total = 99.5, count = 4,
                types = new List<ReportLine> { new ReportLine { name = "PAR", value = 60, count = 3 } },
                payment = new List<ReportLine> { new ReportLine { name = "Karta", value = 39.5, declaration = 40 } },
                definitions = new List<ReportLine>() };

            ShiftReport back = ShiftReport.Deserialize(r.ToJsonString());

            Assert.Equal(99.5, back.total);
            Assert.Equal("PAR", back.types[0].name);
            Assert.Equal(3, back.types[0].count);
            Assert.Equal(40, back.payment[0].declaration);
            Assert.Empty(back.definitions);
        }

        [Fact]
        public void DeserializeGivesItsOwnClass()
        {
            // Deserialize is called on the concrete class and returns that class, so number,
            // manager, price and isdefault can be read without a cast.
            WaiterInfo w = WaiterInfo.Deserialize(new WaiterInfo { name = "Ala", number = 7, manager = true }.ToJsonString());
            Assert.Equal(7, w.number);
            Assert.True(w.manager);

            ArticleModyficatorInfo m = ArticleModyficatorInfo.Deserialize(
                new ArticleModyficatorInfo { article_id = "a1", price = 2.5m, isdefault = true }.ToJsonString());
            Assert.Equal("a1", m.article_id);
            Assert.Equal(2.5m, m.price);
            Assert.True(m.isdefault);
        }

        [Fact]
        public void GetDateTakesTheFieldsOrFallsBackToShift()
        {
            // Traced cases: 2024-02-29 is a real leap day, so GetDate uses year, month and
            // dayofmonth and ignores shift. In the next case 2023-02-29 doesn't exist, so it falls
            // back to shift, and the trailing "x" is ignored. With the fields left at zero the
            // date comes from shift alone.
            Assert.Equal(new DateTime(2024, 2, 29), new DocInfo { year = 2024, month = 2, dayofmonth = 29, shift = "20160722" }.GetDate());
            Assert.Equal(new DateTime(2016, 7, 22), new DocInfo { year = 2023, month = 2, dayofmonth = 29, shift = "20160722x" }.GetDate());
            Assert.Equal(new DateTime(2016, 7, 22), new DocInfo { shift = "20160722" }.GetDate());
            // With no date fields and a null shift, the fallback fails with NullReferenceException
            // rather than returning a default date.
            Assert.Throws<NullReferenceException>(() => new DocInfo().GetDate());
        }

        [Fact]
        public void GetFromShiftReadsTheLeadingDigits()
        {
            // The first eight characters are read as yyyyMMdd, so "2016072201" gives 2016-07-22
            // and the trailing "01" is ignored. Fewer than eight characters throws
            // ArgumentOutOfRangeException, and a letter O in place of a zero throws
            // FormatException.
            Assert.Equal(new DateTime(2016, 7, 22), DocInfo.getFromShift("2016072201"));
            Assert.Throws<ArgumentOutOfRangeException>(() => DocInfo.getFromShift("201607"));
            Assert.Throws<FormatException>(() => DocInfo.getFromShift("2016O722"));
        }

        [Fact]
        public void GetDtFromJSParsesTheTimestampOrGivesMinValue()
        {
            DateTime t = DocInfo.getDtFromJS("2016-07-22T13:23:36.683Z");
            // The result is compared after ToUniversalTime, so the assertion holds whether
            // getDtFromJS returns local or UTC time.
            Assert.Equal(new DateTime(2016, 7, 22, 13, 23, 36, 683, DateTimeKind.Utc), t.ToUniversalTime());
            // A timestamp without the ISO T and Z form gives DateTime.MinValue, and so does null,
            // instead of throwing.
            Assert.Equal(DateTime.MinValue, DocInfo.getDtFromJS("2016-07-22 13:23"));
            Assert.Equal(DateTime.MinValue, DocInfo.getDtFromJS(null));
        }

        [Fact]
        public void LinesSortByArticleThenLpThenServeOrderThenId()
        {
            List<LineInfo> lines = new List<LineInfo> {
                new LineInfo { _id = "4", article_id = "b", lp = 1 },
                new LineInfo { _id = "3", article_id = "a", lp = 2, serve_order = 1 },
                new LineInfo { _id = "2", article_id = "a", lp = 2, serve_order = 1 },
                new LineInfo { _id = "1", article_id = "a", lp = 2, serve_order = 0 },
                new LineInfo { _id = "0", article_id = "a", lp = 3 } };
            lines.Sort();
            // Trace: article "a" sorts before "b", so _id 4 is last. Within "a", lp 2 sorts before
            // lp 3, putting _id 0 fourth. Within lp 2, serve_order 0 puts _id 1 first. The tie at
            // serve_order 1 is broken by _id, "2" before "3".
            Assert.Equal(new[] { "1", "2", "3", "0", "4" }, lines.ConvertAll(l => l._id).ToArray());
            // When article_id is null the comparison fails, and List.Sort reports any exception
            // thrown from CompareTo as InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => new List<LineInfo> { new LineInfo { _id = "1" }, new LineInfo { _id = "2" } }.Sort());
        }

        [Fact]
        public void TypeInfoCaptionForEachOrderType()
        {
            // Type 0 gives an empty caption even when a table is set. An unknown type such as 9
            // also gives an empty caption.
            Assert.Equal("", new OrderInfo { type = 0, table = new TableInfo { name = "5" } }.typeInfo());
            Assert.Equal("Stolik: 5", new OrderInfo { type = 1, table = new TableInfo { name = "5" } }.typeInfo());
            // A missing table, customer address or street leaves the prefix and separator in place
            // ("Stolik: ", "Dostawa: Jan ") rather than throwing.
            Assert.Equal("Stolik: ", new OrderInfo { type = 1 }.typeInfo());
            Assert.Equal("Dostawa: Jan Polna", new OrderInfo { type = 2, customer = new CustomerInfo { name = "Jan", address = new AddressInfo { street = "Polna" } } }.typeInfo());
            Assert.Equal("Dostawa: Jan ", new OrderInfo { type = 2, customer = new CustomerInfo { name = "Jan" } }.typeInfo());
            Assert.Equal("Pracownik: Ewa", new OrderInfo { type = 3, worker = new WorkerInfo { name = "Ewa" } }.typeInfo());
            Assert.Equal("", new OrderInfo { type = 9 }.typeInfo());
        }

        [Fact]
        public void FullNumberJoinsNumberYearAndPos()
        {
            InvoiceInfo inv = new InvoiceInfo { number = 12, year = 2024, posid = "K1" };
            Assert.Equal("12/2024/K1", inv.FullNumber);
            // FullNumber is written into the JSON as its own property, so readers of the JSON get
            // "12/2024/K1" without rebuilding it.
            Assert.Contains("\"FullNumber\":\"12/2024/K1\"", inv.ToJsonString());
        }
    }
}
