using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace BelneLia.TorroRex.Infrastructure
{
    public interface IAfamCaseManager
    {
        string LicenseCookie { get; set; }

        IAfamCase CreateCase(string name);

        IAfamCase OpenCase(string file);

        void SaveCase(IAfamCase afamCase, string file);

        void CloseCase(IAfamCase afamCase);
    }

    /// <summary>
    /// Reads and writes case files, XML of the form
    /// &lt;AfamCase Name UnitSet CurrentBranch&gt;&lt;Branch Name/&gt;...&lt;/AfamCase&gt;. The file of
    /// an open or saved case stays open, readable but not writable by others, until CloseCase.
    /// </summary>
    public class AFAMCaseManager : IAfamCaseManager
    {
        private readonly Dictionary<IAfamCase, FileStream> openFiles = new Dictionary<IAfamCase, FileStream>();

        public string LicenseCookie { get; set; }

        public IAfamCase CreateCase(string name)
        {
            return new AFAMCase { Name = name };
        }

        /// <summary>
        /// Returns null when the file is missing or holds no case.
        /// </summary>
        public IAfamCase OpenCase(string file)
        {
            if (!File.Exists(file))
            {
                return null;
            }

            var stream = new FileStream(file, FileMode.Open, FileAccess.ReadWrite, FileShare.Read);
            XElement root = null;
            try
            {
                root = XDocument.Load(stream).Root;
            }
            catch (XmlException)
            {
            }

            if (root == null || root.Name != "AfamCase")
            {
                stream.Dispose();
                return null;
            }

            var afamCase = new AFAMCase
            {
                Name = (string)root.Attribute("Name"),
                UnitSet = (string)root.Attribute("UnitSet"),
                CurrentBranch = (string)root.Attribute("CurrentBranch")
            };
            foreach (var branch in root.Elements("Branch"))
            {
                afamCase.Branches.Add((string)branch.Attribute("Name"));
            }
            this.openFiles.Add(afamCase, stream);
            return afamCase;
        }

        /// <summary>
        /// Writes through the case's open file when it is the same file; otherwise the new file
        /// takes its place.
        /// </summary>
        public void SaveCase(IAfamCase afamCase, string file)
        {
            FileStream stream;
            if (!this.openFiles.TryGetValue(afamCase, out stream) || stream.Name != Path.GetFullPath(file))
            {
                stream = new FileStream(file, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
                this.CloseCase(afamCase);
                this.openFiles.Add(afamCase, stream);
            }

            stream.SetLength(0);
            new XElement(
                "AfamCase",
                new XAttribute("Name", afamCase.Name ?? string.Empty),
                new XAttribute("UnitSet", afamCase.UnitSet ?? string.Empty),
                new XAttribute("CurrentBranch", afamCase.CurrentBranch ?? string.Empty),
                afamCase.Branches.Select(branch => new XElement("Branch", new XAttribute("Name", branch)))).Save(stream);
            stream.Flush();
            afamCase.IsDirty = false;
        }

        public void CloseCase(IAfamCase afamCase)
        {
            FileStream stream;
            if (this.openFiles.TryGetValue(afamCase, out stream))
            {
                stream.Dispose();
                this.openFiles.Remove(afamCase);
            }
        }
    }
}
