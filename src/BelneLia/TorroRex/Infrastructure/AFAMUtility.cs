using System;
using System.IO;

namespace BelneLia.TorroRex.Infrastructure
{
    public static class AFAMPreDefineValue
    {
        /// <summary>
        /// The width of data columns, in device-independent pixels, for the whole process.
        /// </summary>
        public static double DataColumnWidth { get; set; }
    }

    public static class AFAMUtility
    {
        /// <summary>
        /// True when the file exists and cannot be opened for exclusive reading and writing.
        /// </summary>
        public static bool CheckFileAlreadyInUsing(string file)
        {
            if (!File.Exists(file))
            {
                return false;
            }

            try
            {
                using (new FileStream(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    return false;
                }
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                return true;
            }
        }
    }
}
