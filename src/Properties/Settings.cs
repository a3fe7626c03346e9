/*
 * Keeps the main window's last placement as five per-user string settings that the .NET settings
 * system stores between runs. All callers share the single Default instance. Each property reads
 * or writes its value through the base class indexer, using a key that must equal the property's
 * own name.
 */
using System.Configuration;

namespace BelneLia.TorroRex.Shell.Properties
{
    /// <summary>
    /// The main window's last placement, as invariant-culture text; empty until first saved.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that its indexer can be used from more than one
        /// thread.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string LastWindowTop
        {
            get { return (string)this["LastWindowTop"]; }
            // An assigned value is kept only in memory until Save is called on the instance.
            set { this["LastWindowTop"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string LastWindowLeft
        {
            get { return (string)this["LastWindowLeft"]; }
            set { this["LastWindowLeft"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string LastWindowWidth
        {
            get { return (string)this["LastWindowWidth"]; }
            set { this["LastWindowWidth"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string LastWindowHeight
        {
            get { return (string)this["LastWindowHeight"]; }
            set { this["LastWindowHeight"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string LastWindowState
        {
            get { return (string)this["LastWindowState"]; }
            set { this["LastWindowState"] = value; }
        }
    }
}
