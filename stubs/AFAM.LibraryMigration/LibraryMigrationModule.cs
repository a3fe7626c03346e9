// Stand-in for the library migration add-on (AFAM.LibraryMigration.dll), which moves older assay
// libraries forward and would outgrow its one caller: its command only records that it ran.
using System.Windows.Input;
using BelneLia.TorroRex.Infrastructure;
using BelneLia.Visualisation.Controls.Support.Commands;
using Microsoft.Practices.Composite.Modularity;
using Unity;

namespace AFAM.LibraryMigration
{
    public class LibraryMigrationModule : IModule
    {
        private readonly IUnityContainer container;

        public LibraryMigrationModule(IUnityContainer container)
        {
            this.container = container;
        }

        /// <summary>
        /// Registers the command that the shell runs at start-up.
        /// </summary>
        public void Initialize()
        {
            this.container.RegisterInstance<ICommand>("InitializeLibraryMigration", new ActionCommand(() => AFAMLogHelper.AddLog("Library migration ran: no older assay library to move forward.")));
        }
    }
}
