/*
 * Holds the figures of one shift report: totals, discount, open value and counts of documents and
 * lines, plus three lists of ReportLine split into types, payment and definitions. It converts to
 * and from JSON through Json.NET, and FiscalReportInfo and ReportDocInfo each keep a list of these
 * reports.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace iPosLib
{
    [JsonObject(MemberSerialization.OptOut)]
    public class ShiftReport
    {
        public string shift { get; set; }
        public string print_serwer { get; set; }
        public string waiter { get; set; }
        public double total { get; set; }
        public double discount { get; set; }
        public double openValue { get; set; }
        public int count { get; set; }
        public int open { get; set; }
        public int closed { get; set; }
        public int storno { get; set; }
        public int lines { get; set; }
        public int stornolines { get; set; }
        public int unprinted { get; set; }
        public List<ReportLine> types { get; set; }
        public List<ReportLine> payment { get; set; }
        public List<ReportLine> definitions { get; set; }


        public string ToJsonString()
        {
            return JsonConvert.SerializeObject(this);
        }

        public static ShiftReport Deserialize(string jsonString)
        {
            return JsonConvert.DeserializeObject<ShiftReport>(jsonString);
        }

    }
}
