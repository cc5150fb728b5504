using Newtonsoft.Json;

namespace iPosLib
{
    /// <summary>
    /// Print job for a single article, routed by print_serwer and printer_number.
    /// </summary>
    [JsonObject(MemberSerialization.OptOut)]
    public class ItemPrintInfo : IPrintable
    {
        public string print_serwer { get; set; }
        public int printer_number { get; set; }
        public ArticleInfo article { get; set; }


        /// <summary>
        /// Tworzy JSON do wysłania do serwera
        /// </summary>
        public string ToJsonString()
        {
            return JsonConvert.SerializeObject(this);
        }

        /// <summary>
        /// Tworzy klasę na podstawie otrzymanej odpowiedzi serwera
        /// </summary>
        /// <param name="jsonString">JSON</param>
        /// <returns>ItemPrintInfo</returns>
        public static ItemPrintInfo Deserialize(string jsonString)
        {
            return JsonConvert.DeserializeObject<ItemPrintInfo>(jsonString);
        }

        /// <summary>
        /// Funkcja zwraca id dla wydruków
        /// </summary>
        /// <returns>string id</returns>
        public string getId()
        {
            if (article != null)
            {
                return article._id;
            }
            else
            {
                return "none";
            }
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
