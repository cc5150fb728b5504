/*
 * Holds user-scoped settings, each read and written through the ApplicationSettingsBase indexer
 * under its own property name, with one shared synchronized instance exposed as Default.
 */
using System.Configuration;

namespace DokumentLibraryCore.Properties
{
    /// <summary>
    /// The library's settings; empty Zebra settings leave the code's own defaults in force.
    /// </summary>
    public sealed class Settings1 : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that several threads can read and write through
        /// Default.
        /// </summary>
        private static Settings1 defaultInstance = (Settings1)Synchronized(new Settings1());

        public static Settings1 Default { get { return defaultInstance; } }

        /// <summary>
        /// The default insert takes the message, category, level and object id as parameters, and
        /// the server stamps TS with CURRENT_TIMESTAMP.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("INSERT INTO [dbo].[ApiLog] ([TS],[Msg],[Cat],[Level],[ObjectId]) VALUES (CURRENT_TIMESTAMP,@Msg,@Cat,@Level,@ObjectId)")]
        public string QueryLogUpdate
        {
            get { return (string)this["QueryLogUpdate"]; }
            set { this["QueryLogUpdate"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ZebraTemDir
        {
            get { return (string)this["ZebraTemDir"]; }
            set { this["ZebraTemDir"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ZebraPrinterName
        {
            get { return (string)this["ZebraPrinterName"]; }
            set { this["ZebraPrinterName"] = value; }
        }
    }
}
