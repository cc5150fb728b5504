/*
 * Holds a named entry tied to an article by article_id and article_remote_id, with its own price,
 * printer number and isdefault flag, and converts it to and from JSON through Json.NET.
 */
using System;
using Newtonsoft.Json;

namespace iPosLib
{
    [JsonObject(MemberSerialization.OptOut)]
    public class ArticleModyficatorInfo
    {
        public string article_id { get; set; }
        public string name { get; set; }
        public decimal price { get; set; }
        public int printer { get; set; }
        public Boolean isdefault { get; set; }
        public int article_remote_id { get; set; }

        public string ToJsonString()
        {
            return JsonConvert.SerializeObject(this);
        }

        public static ArticleModyficatorInfo Deserialize(string jsonString)
        {
            return JsonConvert.DeserializeObject<ArticleModyficatorInfo>(jsonString);
        }

    }
}
