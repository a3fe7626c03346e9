/*
 * Opens the file, appends to it and closes it again for every message, so each line is on disk
 * when Log returns and no handle stays open between calls.
 */
using System;
using System.IO;
using Microsoft.Practices.Composite.Logging;

namespace BelneLia.TorroRex.Utility
{
    /// <summary>
    /// Appends one timestamped line per message to its file.
    /// </summary>
    public class DebugLogger : ILoggerFacade
    {
        public DebugLogger(string filePath)
        {
            this.FilePath = filePath;
        }

        public string FilePath { get; private set; }

        public void Log(string message, Category category, Priority priority)
        {
            // Local time to the second, then category, priority and the message.
            File.AppendAllText(this.FilePath, string.Format("{0:yyyy-MM-dd HH:mm:ss} {1} {2}: {3}{4}", DateTime.Now, category, priority, message, Environment.NewLine));
        }
    }
}
