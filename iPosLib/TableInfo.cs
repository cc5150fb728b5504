/*
 * Holds a table's name, description, number of places and ids, and converts it to and from JSON
 * through Json.NET. Unlike the article and invoice classes, it makes no REST calls of its own.
 */
using Newtonsoft.Json;
using RestSharp;

namespace iPosLib
{
    /// <summary>
    /// Klasa przechowująca dane o stolikach
    /// </summary>
    [JsonObject(MemberSerialization.OptOut)]
    public class TableInfo
    {
        public string _id { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public int places { get; set; }
        public string remote_id { get; set; }

        public string ToJsonString()
        {
            return JsonConvert.SerializeObject(this);
        }

        public static TableInfo Deserialize(string jsonString)
        {
            return JsonConvert.DeserializeObject<TableInfo>(jsonString);
        }

    }
}
