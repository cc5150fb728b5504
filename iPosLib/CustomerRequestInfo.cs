/*
 * Wraps a CustomerInfo together with print_serwer, posid and taxid strings, and converts the whole
 * object, nested customer included, to and from JSON through Json.NET.
 */
using Newtonsoft.Json;

namespace iPosLib
{
    [JsonObject(MemberSerialization.OptOut)]
    public class CustomerRequestInfo
    {
        public string print_serwer { get; set; }
        public string posid { get; set; }
        public string taxid { get; set; }
        public CustomerInfo Customer { get; set; }

        public string ToJsonString()
        {
            return JsonConvert.SerializeObject(this);
        }

        public static CustomerRequestInfo Deserialize(string jsonString)
        {
            return JsonConvert.DeserializeObject<CustomerRequestInfo>(jsonString);
        }

    }
}
