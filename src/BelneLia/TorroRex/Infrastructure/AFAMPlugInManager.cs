/*
 * Holds the plug-ins in memory in the order they were added. The main window's plug-in menu reads
 * them through GetAllPlugIn, lookups go by name, and ExitAllPlugIn calls Exit on each in that same
 * order.
 */
using System.Collections.Generic;
using System.Linq;

namespace BelneLia.TorroRex.Infrastructure
{
    public interface IAfamPlugIn
    {
        string Name { get; }

        bool Error { get; set; }

        void Exit();
    }

    public interface IAfamPlugInManager
    {
        IList<IAfamPlugIn> GetAllPlugIn();

        void ExitAllPlugIn();

        IAfamPlugIn GetPlugInByName(string name);

        void AddPlugIn(IAfamPlugIn plugIn);
    }

    /// <summary>
    /// Holds the plug-ins that add-on modules start, in the order they were added.
    /// </summary>
    public class AFAMPlugInManager : IAfamPlugInManager
    {
        private readonly List<IAfamPlugIn> plugIns = new List<IAfamPlugIn>();

        public IList<IAfamPlugIn> GetAllPlugIn()
        {
            // Returns the live list, not a copy, so changes made through it change what every
            // later call sees.
            return this.plugIns;
        }

        public void ExitAllPlugIn()
        {
            foreach (var plugIn in this.plugIns)
            {
                plugIn.Exit();
            }
        }

        public IAfamPlugIn GetPlugInByName(string name)
        {
            // Exact, case-sensitive match on Name. When names repeat the earliest added wins, and
            // null comes back when none matches.
            return this.plugIns.FirstOrDefault(plugIn => plugIn.Name == name);
        }

        public void AddPlugIn(IAfamPlugIn plugIn)
        {
            // Duplicates are kept as they are.
            this.plugIns.Add(plugIn);
        }
    }
}
