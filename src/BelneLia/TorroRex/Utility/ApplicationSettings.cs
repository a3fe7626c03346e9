using System.Collections.Specialized;
using System.Configuration;

namespace BelneLia.TorroRex.Utility
{
    /// <summary>
    /// The user's settings that outlive a session: recent cases and the global unit set.
    /// </summary>
    public sealed class ApplicationSettings : ApplicationSettingsBase
    {
        private static readonly ApplicationSettings defaultInstance = (ApplicationSettings)Synchronized(new ApplicationSettings());

        public static ApplicationSettings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// The recent case paths, newest first; an empty list when none is stored.
        /// </summary>
        [UserScopedSetting]
        public StringCollection MostRecentlyUsedFiles
        {
            get
            {
                if (this["MostRecentlyUsedFiles"] == null)
                {
                    this["MostRecentlyUsedFiles"] = new StringCollection();
                }
                return (StringCollection)this["MostRecentlyUsedFiles"];
            }
        }

        [UserScopedSetting]
        [DefaultSettingValue("10")]
        public int MaxRecentCasesNum
        {
            get { return (int)this["MaxRecentCasesNum"]; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Metric")]
        public string GlobalUnitSet
        {
            get { return (string)this["GlobalUnitSet"]; }
        }
    }
}
