using System;
using System.Collections.Generic;
using System.IO;

namespace BelneLia.TorroRex.Infrastructure
{
    /// <summary>
    /// Keeps the session's progress lines, each timestamped, for export to a file.
    /// </summary>
    public static class AFAMLogHelper
    {
        private static readonly List<string> lines = new List<string>();

        public static void AddLog(string text)
        {
            lines.Add(string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} {1}", DateTime.Now, text));
        }

        public static void Export(string file)
        {
            File.WriteAllLines(file, lines);
        }
    }
}
