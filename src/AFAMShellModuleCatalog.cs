/*
 * Fills the module catalog from the help integration module, modules found in this assembly, and
 * modules in each extra assembly file listed in AdditionalAssemblies, before letting the
 * configuration-based base catalog add its own entries.
 */
using System.Collections.Generic;
using HelpIntegration = BelneLia.HtmlHelp.HelpIntegration;
namespace BelneLia.TorroRex.Shell
{
    using Microsoft.Practices.Composite.Modularity;
    using BelneLia.Visualisation.CommonShell;
    using System;
    using System.Reflection;

    class AFAMShellModuleCatalog : ConfigurationModuleCatalog
    {
        List<String> _additionalAssemblies = new List<String>();
        public AFAMShellModuleCatalog()
        {
        }

        /// <summary>
        /// Builds the <see cref="IModuleCatalog"/> used by Prism.
        /// </summary>
        protected override void InnerLoad()
        {
            this.AddModule("BelneLia.HtmlHelp.HelpIntegration.HtmlHelpIntegrationModule", typeof(HelpIntegration.HtmlHelpIntegrationModule).AssemblyQualifiedName);
            this.AddModulesFromAssembly(this.GetType().Assembly);

            // Each extra assembly is loaded from its path separately; a failure shows its message
            // in a box and the remaining paths are still tried.
            foreach (string assemblyPath in AdditionalAssemblies)
            try
            {
                Assembly additionalAssembly = Assembly.LoadFile(assemblyPath);
                this.AddModulesFromAssembly(additionalAssembly);
            }
            catch (Exception e)
            {
                System.Windows.MessageBox.Show(e.Message);
            }
            base.InnerLoad();
        }

        /// <summary>
        /// The live list is returned, so callers add paths to it directly; it has to be filled
        /// before InnerLoad runs.
        /// </summary>
        public List<String> AdditionalAssemblies
        {
            get { return _additionalAssemblies; }
        }
    }
}
