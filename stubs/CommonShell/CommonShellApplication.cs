// Stand-in for the maker's shell framework (BelneLia.Visualisation.CommonShell), which is not to be
// had: a plain application that opens and tracks the shell's main windows, and its bootstrapper.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Composite.UnityExtensions;
using Unity;

namespace BelneLia.Visualisation.CommonShell
{
    public interface IShellApplication
    {
        void ShowMainWindow();
    }

    public interface IShellMainWindow
    {
    }

    public enum ShellNavigationMode
    {
        Tree,
        Wizard
    }

    public static class CommonShellPreferences
    {
        /// <summary>
        /// In wizard mode a new main window starts with its navigator bar hidden.
        /// </summary>
        public static ShellNavigationMode NavigationMode { get; set; }

        public static bool MultipleMainWindowsEnabled { get; set; }
    }

    public abstract class CommonShellApplication : IShellApplication, INotifyPropertyChanged
    {
        protected CommonShellApplication(IUnityContainer container)
        {
            this.Container = container;
            this.MainWindows = new List<IShellMainWindow>();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public IUnityContainer Container { get; private set; }

        /// <summary>
        /// Placement of the first main window; an unset position or size leaves WPF's default.
        /// </summary>
        public Point? FirstWindowPos { get; set; }

        public Size? FirstWindowSize { get; set; }

        public WindowState FirstWindowState { get; set; }

        public IList<IShellMainWindow> MainWindows { get; private set; }

        /// <summary>
        /// The main window activated last.
        /// </summary>
        public IShellMainWindow ActiveWindow { get; private set; }

        protected abstract Type ShellMainWindowType { get; }

        /// <summary>
        /// Opens a main window of ShellMainWindowType; when multiple main windows are disabled and
        /// one is open, that one is activated instead.
        /// </summary>
        public void ShowMainWindow()
        {
            if (this.MainWindows.Count > 0 && !CommonShellPreferences.MultipleMainWindowsEnabled)
            {
                ((Window)this.MainWindows[0]).Activate();
                return;
            }

            var window = (CommonShellWindow)Activator.CreateInstance(this.ShellMainWindowType);
            window.Initialize(this.Container);
            if (this.MainWindows.Count == 0)
            {
                if (this.FirstWindowPos.HasValue)
                {
                    window.WindowStartupLocation = WindowStartupLocation.Manual;
                    window.Left = this.FirstWindowPos.Value.X;
                    window.Top = this.FirstWindowPos.Value.Y;
                }
                if (this.FirstWindowSize.HasValue)
                {
                    window.Width = this.FirstWindowSize.Value.Width;
                    window.Height = this.FirstWindowSize.Value.Height;
                }
                window.WindowState = this.FirstWindowState;
            }

            window.Activated += (sender, e) => this.ActiveWindow = window;
            window.Closed += (sender, e) =>
            {
                this.MainWindows.Remove(window);
                this.ActiveWindow = this.MainWindows.LastOrDefault();
            };
            this.MainWindows.Add(window);
            this.ActiveWindow = window;
            window.Show();
        }

        protected void OnPropertyChanged(string propertyName)
        {
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    public abstract class CommonShellBootstrapper : UnityBootstrapper
    {
        public void ShowMainWindow()
        {
            this.Container.Resolve<IShellApplication>().ShowMainWindow();
        }
    }

    public static class ModuleCatalogExtensions
    {
        /// <summary>
        /// Adds every public, non-abstract IModule class of the assembly.
        /// </summary>
        public static void AddModulesFromAssembly(this ModuleCatalog catalog, Assembly assembly)
        {
            foreach (var type in assembly.GetExportedTypes().Where(t => t.IsClass && !t.IsAbstract && typeof(IModule).IsAssignableFrom(t)))
            {
                catalog.AddModule(type.FullName, type.AssemblyQualifiedName);
            }
        }
    }
}
