/*
 * Holds one named report entry with value, count, diff and declaration figures, and converts it to
 * and from JSON through Json.NET. ShiftReport keeps three lists of these entries.
 */
using Newtonsoft.Json;

namespace iPosLib
{
    [JsonObject(MemberSerialization.OptOut)]
    public class ReportLine
    {
        public string _id { get; set; }
        public string name { get; set; }
        public double value { get; set; }
        public int count { get; set; }
        public double diff { get; set; }
        public double declaration { get; set; }
        public int remote_id {get;set;}

        public string ToJsonString()
        {
            return JsonConvert.SerializeObject(this);
        }

        public static ReportLine Deserialize(string jsonString)
        {
            return JsonConvert.DeserializeObject<ReportLine>(jsonString);
        }

    }
}
