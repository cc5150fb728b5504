/*
 * Holds a street address as plain string properties and converts it to and from JSON text with
 * Json.NET, one object per string.
 */
using Newtonsoft.Json;

namespace iPosLib
{
    [JsonObject(MemberSerialization.OptOut)]
    public class AddressInfo
    {
        public string _id { get; set; }
        public string street { get; set; }
        public string number { get; set; }
        public string local { get; set; }
        public string zip { get; set; }
        public string city { get; set; }
        public string remote_id {get;set;}

        public string ToJsonString()
        {
            return JsonConvert.SerializeObject(this);
        }

        /// <summary>
        /// Json.NET returns null for the JSON literal null and throws on malformed text.
        /// </summary>
        public static AddressInfo Deserialize(string jsonString)
        {
            return JsonConvert.DeserializeObject<AddressInfo>(jsonString);
        }

    }
}
