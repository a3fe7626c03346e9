/*
 * Sets up the shell's dependency container and module catalog. ConfigureContainer builds one
 * AFAMApplication and registers that same instance under both application interfaces, registers
 * options, case manager, plug-in manager and document as singletons, and maps the start page and
 * browser screens to their factory keys so screens can be resolved by key.
 */
using BelneLia.TorroRex.Infrastructure;
using BelneLia.TorroRex.UI.Infrastructure;
using BelneLia.Visualisation.CommonShell;
using Microsoft.Practices.Composite.Modularity;
using Unity;

namespace BelneLia.TorroRex.Shell
{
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
            var application = new AFAMApplication(this.Container);
            this.Container.RegisterInstance<IShellApplication>(application);
            this.Container.RegisterInstance<IAfamApplication>(application);
            this.Container.RegisterSingleton<IAfamOptions, AFAMOptions>();
            this.Container.RegisterSingleton<IAfamCaseManager, AFAMCaseManager>();
            this.Container.RegisterSingleton<IAfamPlugInManager, AFAMPlugInManager>();
            // As a singleton, every resolve of IAfamDocument, such as AFAMApplication's when no
            // document is set, returns the same instance.
            this.Container.RegisterSingleton<IAfamDocument, AFAMDocument>();
            this.Container.RegisterType<IAfamStartPage, AFAMStartPage>();
            this.Container.RegisterType<ScreenContentControl, AFAMStartPageScreen>(AFAMStartPageScreen.FactoryKey);
            this.Container.RegisterType<ScreenContentControl, AFAMBrowserScreen>(AFAMBrowserScreen.FactoryKey);
        }

        /// <summary>
        /// Hands the base the single catalog held in _moduleCatalog, so paths added to
        /// ModuleCatalog.AdditionalAssemblies before the catalog loads are included.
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
