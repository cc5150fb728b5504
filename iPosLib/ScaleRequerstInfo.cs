/*
 * Holds a posid, print_serwer, scale_numebr and a decimal scale_value, and converts them to and
 * from JSON through Json.NET, with property names written exactly as spelled.
 */
using Newtonsoft.Json;

namespace iPosLib
{
    [JsonObject(MemberSerialization.OptOut)]
    public class ScaleRequerstInfo
    {
        public string print_serwer { get; set; }
        public string posid { get; set; }
        public int scale_numebr { get; set; }
        public decimal scale_value { get; set; }

        public string ToJsonString()
        {
            return JsonConvert.SerializeObject(this);
        }

        public static ScaleRequerstInfo Deserialize(string jsonString)
        {
            return JsonConvert.DeserializeObject<ScaleRequerstInfo>(jsonString);
        }

    }
}
