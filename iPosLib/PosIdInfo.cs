/*
 * PosIdInfoLine pairs an _id with a posid, and PosIdInfo groups such lines. Both convert to and
 * from JSON through Json.NET.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace iPosLib
{
    [JsonObject(MemberSerialization.OptOut)]
    public class PosIdInfoLine
    {
        public string _id {get;set;}
        public string posid { get; set; }



        public string ToJsonString()
        {
            return JsonConvert.SerializeObject(this);
        }

        public static PosIdInfoLine Deserialize(string jsonString)
        {
            return JsonConvert.DeserializeObject<PosIdInfoLine>(jsonString);
        }


    }


    [JsonObject(MemberSerialization.OptOut)]
    public class PosIdInfo
    {
        /// <summary>
        /// This list is not public and has no JsonProperty attribute, so Json.NET under OptOut
        /// leaves it out, both when writing and when reading.
        /// </summary>
        List<PosIdInfoLine> lines;

        public string ToJsonString()
        {
            return JsonConvert.SerializeObject(this);
        }

        public static PosIdInfo Deserialize(string jsonString)
        {
            return JsonConvert.DeserializeObject<PosIdInfo>(jsonString);
        }

        public string saveString(string _id, string posid)
        {
            return ToJsonString();
        }


    }
}
