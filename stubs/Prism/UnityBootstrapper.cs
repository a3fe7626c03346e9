// Stand-in for Prism 2's Unity bootstrapper (Microsoft.Practices.Composite.UnityExtensions), which
// no registry serves: only the members the shell calls.
using System;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Modularity;
using Unity;

namespace Microsoft.Practices.Composite.UnityExtensions
{
    public abstract class UnityBootstrapper
    {
        public IUnityContainer Container { get; private set; }

        /// <summary>
        /// Builds the container, then loads the module catalog and initialises each module, in
        /// catalog order, as resolved from the container.
        /// </summary>
        public void Run()
        {
            this.Container = new UnityContainer();
            this.ConfigureContainer();
            var catalog = this.Container.Resolve<IModuleCatalog>();
            catalog.Load();
            foreach (var module in catalog.Modules)
            {
                ((IModule)this.Container.Resolve(Type.GetType(module.ModuleType, true))).Initialize();
            }
        }

        protected virtual void ConfigureContainer()
        {
            this.Container.RegisterInstance<IUnityContainer>(this.Container);
            this.Container.RegisterInstance<IEventAggregator>(new EventAggregator());
            this.Container.RegisterInstance<IModuleCatalog>(this.GetModuleCatalog());
        }

        protected abstract IModuleCatalog GetModuleCatalog();
    }
}
