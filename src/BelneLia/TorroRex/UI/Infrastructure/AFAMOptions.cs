using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelneLia.TorroRex.Infrastructure;
using BelneLia.TorroRex.Localization;
using BelneLia.TorroRex.Utility;

namespace BelneLia.TorroRex.UI.Infrastructure
{
    public interface IAfamOptions
    {
        AFAMRunMode RunMode { get; set; }

        bool IsDebugEnvironment { get; set; }

        bool IsAutoMation { get; set; }

        string AppStartArg { get; set; }

        string TempPath { get; }

        int MaxRecentCasesNum { get; }

        string PimsServiceAddress { get; set; }

        string PimsModelPath { get; set; }

        string PimsModelName { get; set; }

        string PIMSModelDisplayName { get; set; }

        string CurrentPimsBranch { get; set; }

        string DownloadWorkerStartArg { get; set; }

        string PimsAfamMappingDataXml { get; set; }

        string PimsAfamMessageDataXml { get; set; }

        string ASSAYXToAfamXml { get; set; }

        string ASSAYXFromAfamXml { get; set; }

        string BUYToAfamXml { get; set; }

        string BUYFromAfamXml { get; set; }

        string CRDDISTLToAfamXml { get; set; }

        string CRDDISTLFromAfamXml { get; set; }

        void RestoreSetting();

        void SetPimsModelPathAndName();

        string GetPimsModelSaveCaseName();

        void InsertTimeLogRecord(DateTime time, string text, int index);

        void RecordCurrentTime(string text);

        void WriteLogToFile(string fileName);

        void ClearTimeLog();
    }

    /// <summary>
    /// The session's options: how the shell was launched, the planning model it works for, the
    /// files exchanged with the host program, and a log of how long start-up steps took.
    /// </summary>
    public class AFAMOptions : IAfamOptions
    {
        private readonly List<Tuple<DateTime, string>> timeLog = new List<Tuple<DateTime, string>>();

        public AFAMRunMode RunMode { get; set; }

        public bool IsDebugEnvironment { get; set; }

        public bool IsAutoMation { get; set; }

        public string AppStartArg { get; set; }

        public string TempPath { get; private set; }

        public int MaxRecentCasesNum { get; private set; }

        public string PimsServiceAddress { get; set; }

        public string PimsModelPath { get; set; }

        public string PimsModelName { get; set; }

        public string PIMSModelDisplayName { get; set; }

        public string CurrentPimsBranch { get; set; }

        public string DownloadWorkerStartArg { get; set; }

        public string PimsAfamMappingDataXml { get; set; }

        public string PimsAfamMessageDataXml { get; set; }

        public string ASSAYXToAfamXml { get; set; }

        public string ASSAYXFromAfamXml { get; set; }

        public string BUYToAfamXml { get; set; }

        public string BUYFromAfamXml { get; set; }

        public string CRDDISTLToAfamXml { get; set; }

        public string CRDDISTLFromAfamXml { get; set; }

        /// <summary>
        /// Takes the stored settings, and makes a temporary folder for the run mode; TempPath ends
        /// with a separator.
        /// </summary>
        public void RestoreSetting()
        {
            this.MaxRecentCasesNum = ApplicationSettings.Default.MaxRecentCasesNum;
            this.TempPath = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "AFAM", this.RunMode.ToString())).FullName + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// The model folder is the directory of the mapping file, and its last segment the model's
        /// display name.
        /// </summary>
        public void SetPimsModelPathAndName()
        {
            this.PimsModelPath = Path.GetDirectoryName(this.PimsAfamMappingDataXml);
            if (!string.IsNullOrEmpty(this.PimsModelPath))
            {
                this.PIMSModelDisplayName = Path.GetFileName(this.PimsModelPath);
                this.PimsModelName = AFAMShellResource.TextCommonAAMCaseName;
            }
        }

        /// <summary>
        /// The case file of the planning model, or empty when there is no model folder.
        /// </summary>
        public string GetPimsModelSaveCaseName()
        {
            if (string.IsNullOrEmpty(this.PimsModelPath))
            {
                return string.Empty;
            }
            return this.PimsModelPath + "\\" + this.PimsModelName + ".afam";
        }

        public void InsertTimeLogRecord(DateTime time, string text, int index)
        {
            this.timeLog.Insert(index, Tuple.Create(time, text));
        }

        public void RecordCurrentTime(string text)
        {
            this.timeLog.Add(Tuple.Create(DateTime.UtcNow, text));
        }

        /// <summary>
        /// Writes each record, with the seconds since the first, to the file in TempPath.
        /// </summary>
        public void WriteLogToFile(string fileName)
        {
            File.WriteAllLines(Path.Combine(this.TempPath, fileName), this.timeLog.Select(record => string.Format("{0:F3} {1}", (record.Item1 - this.timeLog[0].Item1).TotalSeconds, record.Item2)));
        }

        public void ClearTimeLog()
        {
            this.timeLog.Clear();
        }
    }
}
