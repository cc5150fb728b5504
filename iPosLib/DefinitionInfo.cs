using System;
using Newtonsoft.Json;

namespace iPosLib
{
    /// <summary>
    /// Settings for a document type. Each flag and code below is sent to the server under its
    /// property name, so renames change the JSON.
    /// </summary>
    [JsonObject(MemberSerialization.OptOut)]
    public class DefinitionInfo
    {
        public string _id { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public string symbol { get; set; }
        public int order { get; set; }
        public string color { get; set; }
        public string colorbg { get; set; }
        public Boolean useInShiftReports { get; set; }  //uzywany w raportach zmianowych
        public Boolean showServeOrder { get; set; } //pokaż kolejność wydawania
        public Boolean showDesc { get; set; } //pokaż opis specjany
        public Boolean showLineDesc { get; set; } //pokaż opisy linii
        public Boolean exportToErp { get; set; } //exportuj do ERP
        public Boolean createPayment { get; set; } // stwórz płatność
        public Boolean createOrders { get; set; } //twórz zamówienie
        public Boolean fastPost { get; set; } //szybki wydruk
        public Boolean pre_receipt { get; set; } //paragon
        public Boolean simpleSell { get; set; } //sprzedaż zbiorcza
        /// <summary>
        /// Stored as a plain int. Its meaning is set by whatever code reads it.
        /// </summary>
        public int defaultCloseOption { get; set; } //domyślna akcja przy zamknięciu dokumentu
        /// <summary>
        /// Plain int code, with no enum in this library.
        /// </summary>
        public int invoiceCloseType { get; set; } // określa emisję faktury
        /// <summary>
        /// Plain int code, with no enum in this library.
        /// </summary>
        public int stockDirection { get; set; } //określa kierunek
        public Boolean multiPrice { get; set; } // stawka wielowalutowa
        public Boolean openPriceFormanager { get; set; } // otwarta cena dla managera
        public Boolean showCloseBox { get; set; }  //pokaż box zamknięcia
        public Boolean showCloseOptions { get; set; }//pokaż opcje zamknięcia z boxa
        public Boolean showTAXID { get; set; }//pokaż pole TAX ID na rachunku
        public int receipt_printer_number { get; set; } //stanowisko wydruku paragonu
        public Boolean logoutAfter { get; set; } //wyloguj po zapisie
        public Boolean firstRunScreen { get; set; } // akcja po wejściu do programu
        /// <summary>
        /// The print server address for documents of this type, passed on as a string.
        /// </summary>
        public string print_serwer { get; set; }  // serwer wydruku
        public int fiscal_printer_number { get; set; } //stanowisko paragonu
        public int print_copies { get; set; } //ilość kopii                
        public int remote_id { get; set; }
        /// <summary>
        /// Kept as a single string rather than a list, in the same form as on ArticleInfo and
        /// GroupInfo.
        /// </summary>
        public string banposids {get;set;}
        public string banposgroups {get;set;}

        public string ToJsonString()
        {
            return JsonConvert.SerializeObject(this);
        }

        public static DefinitionInfo Deserialize(string jsonString)
        {
            return JsonConvert.DeserializeObject<DefinitionInfo>(jsonString);
        }
    }
}
