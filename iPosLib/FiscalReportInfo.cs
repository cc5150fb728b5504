/*
 * Carries the data for a printed report: print target fields, header strings, a list of
 * ShiftReport entries and two lists of ReportArticleLine rows. It converts to and from JSON
 * through Json.NET. As an IPrintable it exposes its _id and print_serwer through getId and
 * getPrintServer.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace iPosLib
{
    [JsonObject(MemberSerialization.OptOut)]
    public class FiscalReportInfo : IPrintable
    {
        public string _id { get; set; }
        public string print_serwer { get; set; }
        public string shift { get; set; }
        public string headline { get; set; }
        public string posid { get; set; }
        public string pos_group { get; set; }
        public string waiter { get; set; }
        public int printer_number { get; set; }
        public string report_waiter { get; set; }

        /// <summary>
        /// reports is a public field, not a property, yet OptOut still makes Json.NET write and
        /// read it along with the properties.
        /// </summary>
        public List<ShiftReport> reports;
        public List<ReportArticleLine> articles { get; set; }
        public List<ReportArticleLine> hours { get; set; }

        public int topArticles { get; set; }

        public string ToJsonString()
        {
            return JsonConvert.SerializeObject(this);
        }

        public static FiscalReportInfo Deserialize(string jsonString)
        {
            return JsonConvert.DeserializeObject<FiscalReportInfo>(jsonString);
        }

        /// <summary>
        /// Funkcja zwraca id dla wydruków
        /// </summary>
        /// <returns>string id</returns>
        public string getId()
        {
            return this._id;
        }

        /// <summary>
        /// Funkcja zwraca serwis wydruków
        /// </summary>
        /// <returns>string serwer wydruków</returns>
        public string getPrintServer()
        {
            return print_serwer;
        }


    }



}
