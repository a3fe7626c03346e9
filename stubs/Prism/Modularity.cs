// Stand-in for Prism 2's module catalog (Microsoft.Practices.Composite.Modularity), which no
// registry serves: only the members the shell calls.
using System.Collections.Generic;

namespace Microsoft.Practices.Composite.Modularity
{
    public interface IModule
    {
        void Initialize();
    }

    public interface IModuleCatalog
    {
        IEnumerable<ModuleInfo> Modules { get; }

        void Load();
    }

    public class ModuleInfo
    {
        public ModuleInfo(string moduleName, string moduleType)
        {
            this.ModuleName = moduleName;
            this.ModuleType = moduleType;
        }

        public string ModuleName { get; private set; }

        /// <summary>
        /// The assembly-qualified name of the module's type.
        /// </summary>
        public string ModuleType { get; private set; }
    }

    public class ModuleCatalog : IModuleCatalog
    {
        private readonly List<ModuleInfo> modules = new List<ModuleInfo>();
        private bool loaded;

        public IEnumerable<ModuleInfo> Modules
        {
            get { return this.modules; }
        }

        public void AddModule(string moduleName, string moduleType)
        {
            this.modules.Add(new ModuleInfo(moduleName, moduleType));
        }

        /// <summary>
        /// Runs InnerLoad once; later calls do nothing.
        /// </summary>
        public void Load()
        {
            if (!this.loaded)
            {
                this.loaded = true;
                this.InnerLoad();
            }
        }

        protected virtual void InnerLoad()
        {
        }
    }

    /// <summary>
    /// The shell configures no modules section, so this adds nothing to its base.
    /// </summary>
    public class ConfigurationModuleCatalog : ModuleCatalog
    {
    }
}
