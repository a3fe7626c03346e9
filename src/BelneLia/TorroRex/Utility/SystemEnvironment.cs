/*
 * Static shortcuts to process-wide values: the user settings singleton, its recent-files list, the
 * entry program's path and a shared logger.
 */
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using Microsoft.Practices.Composite.Logging;

namespace BelneLia.TorroRex.Utility
{
    public static class SystemEnvironment
    {
        /// <summary>
        /// Created once with the class and writing AFAMShell.log in the user's temporary folder, so
        /// every caller shares one file.
        /// </summary>
        private static readonly ILoggerFacade logger = new DebugLogger(Path.Combine(Path.GetTempPath(), "AFAMShell.log"));

        public static ApplicationSettings ApplicationSettings
        {
            get { return ApplicationSettings.Default; }
        }

        public static StringCollection MostRecentlyUsedFiles
        {
            // Returns the stored collection itself, so changes made through it are written when
            // the settings are saved.
            get { return ApplicationSettings.Default.MostRecentlyUsedFiles; }
        }

        public static string ExecutablePath
        {
            get { return Assembly.GetEntryAssembly().Location; }
        }

        /// <summary>
        /// Writes to a log file in the temporary folder.
        /// </summary>
        public static ILoggerFacade Logger
        {
            get { return logger; }
        }
    }
}
