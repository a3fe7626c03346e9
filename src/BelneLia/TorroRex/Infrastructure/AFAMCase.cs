using System.Collections.Generic;

namespace BelneLia.TorroRex.Infrastructure
{
    public interface IAfamCase
    {
        string Name { get; set; }

        string UnitSet { get; set; }

        IList<string> Branches { get; }

        string CurrentBranch { get; set; }

        bool IsDirty { get; set; }
    }

    /// <summary>
    /// An assay case: its name, unit set and planning branches, one of them current.
    /// </summary>
    public class AFAMCase : IAfamCase
    {
        public AFAMCase()
        {
            this.Branches = new List<string>();
        }

        public string Name { get; set; }

        public string UnitSet { get; set; }

        public IList<string> Branches { get; private set; }

        public string CurrentBranch { get; set; }

        public bool IsDirty { get; set; }
    }
}
