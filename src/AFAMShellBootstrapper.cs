using BelneLia.Visualisation.CommonShell;
using Microsoft.Practices.Composite.Modularity;

namespace BelneLia.TorroRex.Shell
{
    /// <summary>
    /// Supplies the shell's own module catalog instead of the base's default catalog.
    /// </summary>
    class AFAMShellBootstrapper : CommonShellBootstrapper
    {
        AFAMShellModuleCatalog _moduleCatalog = new AFAMShellModuleCatalog();

        public AFAMShellBootstrapper()
            : base()
        {

        }

        protected override void ConfigureContainer()
        {
            base.ConfigureContainer();
        }

        /// <summary>
        /// Returns the same catalog instance each time, so paths added to AdditionalAssemblies
        /// before loading are kept.
        /// </summary>
        protected override IModuleCatalog GetModuleCatalog()
        {
            return this.ModuleCatalog;
        }

        public AFAMShellModuleCatalog ModuleCatalog
        {
            get { return _moduleCatalog; }
        }
    }
}
