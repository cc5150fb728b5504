/*
 * Declares the program's per-user settings as typed properties over ApplicationSettingsBase. Each
 * property reads and writes a boxed value in the base class's store under its own name. Code
 * reaches them only through the shared Default instance. Until something is saved, values come
 * from the DefaultSettingValue strings converted to the property's type. Changes made through the
 * setters are kept past the current run only after Save is called on that instance.
 */
using System.Configuration;

namespace RestTest.Properties
{
    /// <summary>
    /// User settings of the program (saved per user by the settings provider): the data server, the
    /// GUS service, the ERP's SQL Server, printing options and the layout of order printouts
    /// (alignment, font and style hold names of Printer.PrinterAlign, Fonts and PrinterStyle).
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that each single get or set through the base indexer
        /// is locked, letting threads share one settings object. A read followed by a write of the
        /// same setting is still two separate steps, not one atomic change.
        /// </summary>
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        /// <summary>
        /// Every caller gets this same object, so a value set anywhere is seen at once by every
        /// other reader, even before it is saved.
        /// </summary>
        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// The key string in each indexer call must equal the property's own name, because the base
        /// class names each setting after its property; a mismatch throws at first access, not at
        /// compile time. The cast must also match the property type exactly, since the stored value
        /// is boxed as that type.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("http://127.0.0.1:18080")]
        public string SerwerDanych { get { return (string)this["SerwerDanych"]; } set { this["SerwerDanych"] = value; } }
        /// <summary>
        /// The value is kept as plain text and is not checked as an address here, so a malformed
        /// entry is saved as it is and fails only where it is used.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("https://wyszukiwarkaregon.stat.gov.pl/wsBIR/UslugaBIRzewnPubl.svc")]
        public string GusServer { get { return (string)this["GusServer"]; } set { this["GusServer"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")]
        public string GusKey { get { return (string)this["GusKey"]; } set { this["GusKey"] = value; } }
        /// <summary>
        /// The four Sql settings are separate strings with no combining or validation at this
        /// level; a new value takes effect only where these properties are read again.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("127.0.0.1")]
        public string SqlServer { get { return (string)this["SqlServer"]; } set { this["SqlServer"] = value; } }
        [UserScopedSetting, DefaultSettingValue("ERPXL")]
        public string SqlDB { get { return (string)this["SqlDB"]; } set { this["SqlDB"] = value; } }
        [UserScopedSetting, DefaultSettingValue("sa")]
        public string SqlUser { get { return (string)this["SqlUser"]; } set { this["SqlUser"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")]
        public string SqlPassword { get { return (string)this["SqlPassword"]; } set { this["SqlPassword"] = value; } }
        /// <summary>
        /// Held as a string whose default is "1", not as a number, so any format it carries is
        /// parsed by whoever reads it, and text in any form is accepted on save.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("1")]
        public string PrintSynchronouslyTypes { get { return (string)this["PrintSynchronouslyTypes"]; } set { this["PrintSynchronouslyTypes"] = value; } }
        /// <summary>
        /// The four Fiscal strings are stored exactly as entered, with no trimming or checks. The
        /// prefix and suffix are kept apart from the from/to replacement pair.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string FiscalAddPrefix { get { return (string)this["FiscalAddPrefix"]; } set { this["FiscalAddPrefix"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")]
        public string FiscalAddSuffix { get { return (string)this["FiscalAddSuffix"]; } set { this["FiscalAddSuffix"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")]
        public string FiscalReplaceFrom { get { return (string)this["FiscalReplaceFrom"]; } set { this["FiscalReplaceFrom"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")]
        public string FiscalReplaceTo { get { return (string)this["FiscalReplaceTo"]; } set { this["FiscalReplaceTo"] = value; } }
        /// <summary>
        /// These are boolean switches, from ZamNumer down to ZamOpisStpka. Each defaults to "True",
        /// which the settings base converts to true, so a fresh profile starts with every switch
        /// on.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool ZamNumer { get { return (bool)this["ZamNumer"]; } set { this["ZamNumer"] = value; } }
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool ZamTekstZamowienie { get { return (bool)this["ZamTekstZamowienie"]; } set { this["ZamTekstZamowienie"] = value; } }
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool ZamTekstZwrot { get { return (bool)this["ZamTekstZwrot"]; } set { this["ZamTekstZwrot"] = value; } }
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool ZamKelnerNumer { get { return (bool)this["ZamKelnerNumer"]; } set { this["ZamKelnerNumer"] = value; } }
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool ZamKelnerNazwa { get { return (bool)this["ZamKelnerNazwa"]; } set { this["ZamKelnerNazwa"] = value; } }
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool ZamOpis { get { return (bool)this["ZamOpis"]; } set { this["ZamOpis"] = value; } }
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool ZamTypRachunku { get { return (bool)this["ZamTypRachunku"]; } set { this["ZamTypRachunku"] = value; } }
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool ZamKolejnosc { get { return (bool)this["ZamKolejnosc"]; } set { this["ZamKolejnosc"] = value; } }
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool ZamLinia { get { return (bool)this["ZamLinia"]; } set { this["ZamLinia"] = value; } }
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool ZamLiniaOpis { get { return (bool)this["ZamLiniaOpis"]; } set { this["ZamLiniaOpis"] = value; } }
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool ZamBarCode { get { return (bool)this["ZamBarCode"]; } set { this["ZamBarCode"] = value; } }
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool ZamOpisStpka { get { return (bool)this["ZamOpisStpka"]; } set { this["ZamOpisStpka"] = value; } }
        /// <summary>
        /// These are counts of blank lines, defaulting to 0 at the start and 2 at the end. They are
        /// plain ints, so any value, including a negative one, can be saved without a range check
        /// here.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0")]
        public int ZamPusteLiniePoczatek { get { return (int)this["ZamPusteLiniePoczatek"]; } set { this["ZamPusteLiniePoczatek"] = value; } }
        [UserScopedSetting, DefaultSettingValue("2")]
        public int ZamPusteLinieKoniec { get { return (int)this["ZamPusteLinieKoniec"]; } set { this["ZamPusteLinieKoniec"] = value; } }
        /// <summary>
        /// From here on, each printout part has a group of Wyrownanie, Font, Styl, Szerokosc and
        /// Wysokosc settings. The first three are text that must match a member name of the types
        /// the class summary lists, for example "Left" or "Bold". Because the property type is
        /// string, a misspelt name is saved without complaint.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Left")]
        public string ZamNumerWyrownanie { get { return (string)this["ZamNumerWyrownanie"]; } set { this["ZamNumerWyrownanie"] = value; } }
        [UserScopedSetting, DefaultSettingValue("A")]
        public string ZamNumerFont { get { return (string)this["ZamNumerFont"]; } set { this["ZamNumerFont"] = value; } }
        [UserScopedSetting, DefaultSettingValue("None")]
        public string ZamNumerStyl { get { return (string)this["ZamNumerStyl"]; } set { this["ZamNumerStyl"] = value; } }
        /// <summary>
        /// Width and height are ints that default to 1 in every group except the Zam group below,
        /// where both default to 2.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("1")]
        public int ZamNumerSzerokosc { get { return (int)this["ZamNumerSzerokosc"]; } set { this["ZamNumerSzerokosc"] = value; } }
        [UserScopedSetting, DefaultSettingValue("1")]
        public int ZamNumerWysokosc { get { return (int)this["ZamNumerWysokosc"]; } set { this["ZamNumerWysokosc"] = value; } }
        /// <summary>
        /// The Zam group is centred and bold with width and height 2 by default, so it differs from
        /// the Numer group in every layout value except the font.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Center")]
        public string ZamZamWyrownanie { get { return (string)this["ZamZamWyrownanie"]; } set { this["ZamZamWyrownanie"] = value; } }
        [UserScopedSetting, DefaultSettingValue("A")]
        public string ZamZamFont { get { return (string)this["ZamZamFont"]; } set { this["ZamZamFont"] = value; } }
        [UserScopedSetting, DefaultSettingValue("Bold")]
        public string ZamZamStyl { get { return (string)this["ZamZamStyl"]; } set { this["ZamZamStyl"] = value; } }
        [UserScopedSetting, DefaultSettingValue("2")]
        public int ZamZamSzerokosc { get { return (int)this["ZamZamSzerokosc"]; } set { this["ZamZamSzerokosc"] = value; } }
        [UserScopedSetting, DefaultSettingValue("2")]
        public int ZamZamWysokosc { get { return (int)this["ZamZamWysokosc"]; } set { this["ZamZamWysokosc"] = value; } }
        [UserScopedSetting, DefaultSettingValue("Left")]
        public string ZamKelnerWyrownanie { get { return (string)this["ZamKelnerWyrownanie"]; } set { this["ZamKelnerWyrownanie"] = value; } }
        [UserScopedSetting, DefaultSettingValue("A")]
        public string ZamKelnerFont { get { return (string)this["ZamKelnerFont"]; } set { this["ZamKelnerFont"] = value; } }
        [UserScopedSetting, DefaultSettingValue("None")]
        public string ZamKelnerStyl { get { return (string)this["ZamKelnerStyl"]; } set { this["ZamKelnerStyl"] = value; } }
        [UserScopedSetting, DefaultSettingValue("1")]
        public int ZamKelnerSzerokosc { get { return (int)this["ZamKelnerSzerokosc"]; } set { this["ZamKelnerSzerokosc"] = value; } }
        [UserScopedSetting, DefaultSettingValue("1")]
        public int ZamKelnerWysokosc { get { return (int)this["ZamKelnerWysokosc"]; } set { this["ZamKelnerWysokosc"] = value; } }
        /// <summary>
        /// The Opis group has alignment, font, style and width settings but no height setting,
        /// unlike the groups before and after it.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Left")]
        public string ZamOpisWyrownanie { get { return (string)this["ZamOpisWyrownanie"]; } set { this["ZamOpisWyrownanie"] = value; } }
        [UserScopedSetting, DefaultSettingValue("A")]
        public string ZamOpisFont { get { return (string)this["ZamOpisFont"]; } set { this["ZamOpisFont"] = value; } }
        [UserScopedSetting, DefaultSettingValue("None")]
        public string ZamOpisStyl { get { return (string)this["ZamOpisStyl"]; } set { this["ZamOpisStyl"] = value; } }
        [UserScopedSetting, DefaultSettingValue("1")]
        public int ZamOpisSzerokosc { get { return (int)this["ZamOpisSzerokosc"]; } set { this["ZamOpisSzerokosc"] = value; } }
        [UserScopedSetting, DefaultSettingValue("Left")]
        public string ZamTypRachunkuWyrownanie { get { return (string)this["ZamTypRachunkuWyrownanie"]; } set { this["ZamTypRachunkuWyrownanie"] = value; } }
        [UserScopedSetting, DefaultSettingValue("A")]
        public string ZamTypRachunkuFont { get { return (string)this["ZamTypRachunkuFont"]; } set { this["ZamTypRachunkuFont"] = value; } }
        [UserScopedSetting, DefaultSettingValue("None")]
        public string ZamTypRachunkuStyl { get { return (string)this["ZamTypRachunkuStyl"]; } set { this["ZamTypRachunkuStyl"] = value; } }
        [UserScopedSetting, DefaultSettingValue("1")]
        public int ZamTypRachunkuSzerokosc { get { return (int)this["ZamTypRachunkuSzerokosc"]; } set { this["ZamTypRachunkuSzerokosc"] = value; } }
        [UserScopedSetting, DefaultSettingValue("1")]
        public int ZamTypRachunkuWysokosc { get { return (int)this["ZamTypRachunkuWysokosc"]; } set { this["ZamTypRachunkuWysokosc"] = value; } }
        /// <summary>
        /// In this group the style is stored under the key ZamKolejnoscStyle, ending in e, unlike
        /// the Styl keys of most groups. Saved values are looked up by this exact name, so renaming
        /// the property would send every user's stored choice back to the default.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Center")]
        public string ZamKolejnoscWyrownanie { get { return (string)this["ZamKolejnoscWyrownanie"]; } set { this["ZamKolejnoscWyrownanie"] = value; } }
        [UserScopedSetting, DefaultSettingValue("A")]
        public string ZamKolejnoscFont { get { return (string)this["ZamKolejnoscFont"]; } set { this["ZamKolejnoscFont"] = value; } }
        [UserScopedSetting, DefaultSettingValue("None")]
        public string ZamKolejnoscStyle { get { return (string)this["ZamKolejnoscStyle"]; } set { this["ZamKolejnoscStyle"] = value; } }
        [UserScopedSetting, DefaultSettingValue("1")]
        public int ZamKolejnoscSzerokosc { get { return (int)this["ZamKolejnoscSzerokosc"]; } set { this["ZamKolejnoscSzerokosc"] = value; } }
        [UserScopedSetting, DefaultSettingValue("1")]
        public int ZamKolejnoscWysokosc { get { return (int)this["ZamKolejnoscWysokosc"]; } set { this["ZamKolejnoscWysokosc"] = value; } }
        [UserScopedSetting, DefaultSettingValue("Left")]
        public string ZamLiniaWyrownanie { get { return (string)this["ZamLiniaWyrownanie"]; } set { this["ZamLiniaWyrownanie"] = value; } }
        [UserScopedSetting, DefaultSettingValue("A")]
        public string ZamLiniaFont { get { return (string)this["ZamLiniaFont"]; } set { this["ZamLiniaFont"] = value; } }
        [UserScopedSetting, DefaultSettingValue("None")]
        public string ZamLiniaStyl { get { return (string)this["ZamLiniaStyl"]; } set { this["ZamLiniaStyl"] = value; } }
        [UserScopedSetting, DefaultSettingValue("1")]
        public int ZamLiniaSzerokosc { get { return (int)this["ZamLiniaSzerokosc"]; } set { this["ZamLiniaSzerokosc"] = value; } }
        [UserScopedSetting, DefaultSettingValue("1")]
        public int ZamLiniaWysokosc { get { return (int)this["ZamLiniaWysokosc"]; } set { this["ZamLiniaWysokosc"] = value; } }
        /// <summary>
        /// ZamLiniaOpisWyrownianie and ZamLiniaOpisStyle must keep these exact spellings for the
        /// same reason, or saved values stop being found.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Left")]
        public string ZamLiniaOpisWyrownianie { get { return (string)this["ZamLiniaOpisWyrownianie"]; } set { this["ZamLiniaOpisWyrownianie"] = value; } }
        /// <summary>
        /// LiniaOpis is the only group whose font defaults to B rather than A.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("B")]
        public string ZamLiniaOpisFont { get { return (string)this["ZamLiniaOpisFont"]; } set { this["ZamLiniaOpisFont"] = value; } }
        [UserScopedSetting, DefaultSettingValue("None")]
        public string ZamLiniaOpisStyle { get { return (string)this["ZamLiniaOpisStyle"]; } set { this["ZamLiniaOpisStyle"] = value; } }
        [UserScopedSetting, DefaultSettingValue("1")]
        public int ZamLiniaOpisSzerokosc { get { return (int)this["ZamLiniaOpisSzerokosc"]; } set { this["ZamLiniaOpisSzerokosc"] = value; } }
        [UserScopedSetting, DefaultSettingValue("1")]
        public int ZamLiniaOpisWysokosc { get { return (int)this["ZamLiniaOpisWysokosc"]; } set { this["ZamLiniaOpisWysokosc"] = value; } }
    }
}
