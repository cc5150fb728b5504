/*
 * Holds one report row with a name, total value and quantity, counts, a value and a tax rate, and
 * converts it to and from JSON through Json.NET. FiscalReportInfo and ReportDocInfo keep lists of
 * these rows.
 */
using Newtonsoft.Json;

namespace iPosLib
{
    [JsonObject(MemberSerialization.OptOut)]
    public class ReportArticleLine
    {
        public string _id { get; set; }
        public string name { get; set; }
        public double totalValue { get; set; }
        public double totalQuantity { get; set; }
        public int count { get; set; }
        public int lines { get; set; }
        public double value { get; set; }
        public int remote_id { get; set; }
        public decimal tax { get; set; }
        
        public string ToJsonString()
        {
            return JsonConvert.SerializeObject(this);
        }

        public static ReportArticleLine Deserialize(string jsonString)
        {
            return JsonConvert.DeserializeObject<ReportArticleLine>(jsonString);
        }

    }
}
