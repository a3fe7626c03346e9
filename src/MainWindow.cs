/*
 * Builds the shell window in code: an application menu with New, Open, Save, Save As, recent
 * cases, start page and plug-in list, plus a navigator tree of the current case. The menu items
 * carry WPF application commands, and the window's command bindings forward them to App.AFAMApp
 * and its document, so enabling follows their CanExecute. On load the window reads the
 * application's file commands and fills the recent list. RefreshNavigatorTree subscribes to the
 * document so that later changes rebuild the tree. Closing asks the application first and then
 * stores the window's normal bounds.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BelneLia.TorroRex.Infrastructure;
using BelneLia.TorroRex.Localization;
using BelneLia.TorroRex.UI.Infrastructure;
using BelneLia.TorroRex.Utility;
using BelneLia.Visualisation.CommonShell;
using BelneLia.Visualisation.Controls.Support.Commands;
using Unity;

namespace BelneLia.TorroRex.Shell
{
    /// <summary>
    /// The shell's main window: the File menu, and a navigator view with the current case's tree.
    /// </summary>
    public class MainWindow : CommonShellWindow
    {
        /// <summary>
        /// Filled by LoadRecentCaseOnApplicationMenu, which clears it first, so it can be reloaded
        /// whenever the recent list changes.
        /// </summary>
        private readonly MenuItem recentCasesMenuItem = new MenuItem { Header = AFAMShellResource.RecentCases };
        private readonly MenuItem saveAsMenuItem;
        private readonly MenuItem plugInManagerMenuItem;
        private readonly TreeView caseTree = new TreeView();
        /// <summary>
        /// The document whose PropertyChanged is subscribed, kept so the handler can be moved when
        /// App.AFAMApp.Document is replaced.
        /// </summary>
        private IAfamDocument observedDocument;

        public MainWindow()
        {
            this.Title = AFAMShellResource.Shell_ProductName;
            // Resolves the start page each time the command runs, so IAfamStartPage only needs to
            // be registered by then.
            this.ShowStartPageCommand = new ActionCommand(() => this.Container.Resolve<IAfamStartPage>().ShowStartPage());

            this.AddMenuItem(AFAMShellResource.NewCases, ApplicationCommands.New);
            this.AddMenuItem(AFAMShellResource.OpenCases, ApplicationCommands.Open);
            this.AddMenuItem(AFAMShellResource.Menu_Save, ApplicationCommands.Save);
            // Kept so SaveAsVisibility can hide it. The plug-in item is kept the same way for
            // PlugInManagerVisibility.
            this.saveAsMenuItem = this.AddMenuItem(AFAMShellResource.Menu_SaveAs, ApplicationCommands.SaveAs);
            this.ApplicationMenu.Items.Add(this.recentCasesMenuItem);
            this.AddMenuItem(AFAMShellResource.Shell_ButtonStartPage, this.ShowStartPageCommand);
            this.plugInManagerMenuItem = this.AddMenuItem(AFAMShellResource.Menu_PlugInManager, new ActionCommand(this.ShowPlugIns));

            // The menu and the start page's New and Open buttons reach the application and its
            // document through these bindings.
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.New, (sender, e) => App.AFAMApp.FileNewCommand.Execute(null), (sender, e) => e.CanExecute = App.AFAMApp.FileNewCommand.CanExecute(null)));
            // Here the parameter is null; recent-case items call the same command with their path
            // as the parameter.
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Open, (sender, e) => App.AFAMApp.OpenFileCommand.Execute(null), (sender, e) => e.CanExecute = App.AFAMApp.OpenFileCommand.CanExecute(null)));
            // A null parameter saves to the document's file, or asks for one when it has none.
            // Save As asks first and passes the chosen name.
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Save, (sender, e) => App.AFAMApp.Document.SaveCommand.Execute(null), this.CanSave));
            // Both bindings use CanSave, so they are disabled while there is no document or no
            // current case.
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.SaveAs, this.SaveAs, this.CanSave));

            this.NavigatorBar.NavigatorViews.Add(new NavigatorView { Header = AFAMShellResource.Text_CaseNavigator, Content = this.caseTree });
            this.Loaded += (sender, e) =>
            {
                // The application creates these commands on first read, binding Ctrl+N and Ctrl+O
                // on the window that is active then.
                _ = App.AFAMApp.FileNewCommand;
                _ = App.AFAMApp.OpenFileCommand;
                // The recent list is loaded only here, so later changes to the stored list show
                // only when this method is called again.
                this.LoadRecentCaseOnApplicationMenu();
            };
        }

        public ICommand ShowStartPageCommand { get; private set; }

        public Visibility SaveAsVisibility
        {
            get { return this.saveAsMenuItem.Visibility; }
            set { this.saveAsMenuItem.Visibility = value; }
        }

        public Visibility PlugInManagerVisibility
        {
            get { return this.plugInManagerMenuItem.Visibility; }
            set { this.plugInManagerMenuItem.Visibility = value; }
        }

        /// <summary>
        /// Shows the current case with its branches, the current branch selected, and follows the
        /// application's document so the tree is rebuilt whenever it changes.
        /// </summary>
        public void RefreshNavigatorTree()
        {
            var document = App.AFAMApp.Document;
            // Compares by reference: the handler moves only when the application hands out a
            // different document, so repeated calls never subscribe twice.
            if (this.observedDocument != document)
            {
                if (this.observedDocument != null)
                {
                    this.observedDocument.PropertyChanged -= this.OnDocumentPropertyChanged;
                }
                if (document != null)
                {
                    document.PropertyChanged += this.OnDocumentPropertyChanged;
                }
                this.observedDocument = document;
            }

            // Rebuilt from scratch on every call, including on every PropertyChanged of the
            // document, whatever the property name.
            this.caseTree.Items.Clear();
            var afamCase = document == null ? null : document.GetCurrentCase();
            if (afamCase != null)
            {
                // There is one root node for the case; with no document or no current case the
                // tree stays empty.
                var caseNode = new TreeViewItem { Header = afamCase.Name, IsExpanded = true };
                foreach (var branch in afamCase.Branches)
                {
                    // Selection uses string equality with CurrentBranch, so when CurrentBranch is
                    // null or is not one of the branches, no node is selected.
                    caseNode.Items.Add(new TreeViewItem { Header = branch, IsSelected = branch == afamCase.CurrentBranch });
                }
                this.caseTree.Items.Add(caseNode);
            }
        }

        /// <summary>
        /// Lists the recent cases under Recent Cases; each opens through the application's open
        /// command.
        /// </summary>
        public void LoadRecentCaseOnApplicationMenu()
        {
            this.recentCasesMenuItem.Items.Clear();
            foreach (var file in SystemEnvironment.MostRecentlyUsedFiles)
            {
                // Underscores are doubled because a single underscore in a menu header marks an
                // access key; a_b.afam would otherwise show as ab.afam. The parameter keeps the
                // real path.
                this.recentCasesMenuItem.Items.Add(new MenuItem { Header = file.Replace("_", "__"), Command = App.AFAMApp.OpenFileCommand, CommandParameter = file });
            }
        }

        /// <summary>
        /// A changed case is offered for saving, and cancelling keeps the window open; otherwise
        /// the window's placement is kept for the next start.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            // The base handler runs first. The application is then asked, and a false answer
            // cancels closing before any placement is saved.
            base.OnClosing(e);
            if (!App.AFAMApp.CanCloseCurrentDocument())
            {
                e.Cancel = true;
                return;
            }

            var settings = Properties.Settings.Default;
            // RestoreBounds holds the normal-state size and place even while the window is
            // maximised or minimised, with the state stored separately. Invariant culture keeps
            // the decimal separator independent of the user's culture.
            settings.LastWindowTop = this.RestoreBounds.Top.ToString(CultureInfo.InvariantCulture);
            settings.LastWindowLeft = this.RestoreBounds.Left.ToString(CultureInfo.InvariantCulture);
            settings.LastWindowWidth = this.RestoreBounds.Width.ToString(CultureInfo.InvariantCulture);
            settings.LastWindowHeight = this.RestoreBounds.Height.ToString(CultureInfo.InvariantCulture);
            settings.LastWindowState = this.WindowState.ToString();
            settings.Save();
        }

        private MenuItem AddMenuItem(string header, ICommand command)
        {
            var menuItem = new MenuItem { Header = header, Command = command };
            this.ApplicationMenu.Items.Add(menuItem);
            return menuItem;
        }

        private void OnDocumentPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.RefreshNavigatorTree();
        }

        private void CanSave(object sender, CanExecuteRoutedEventArgs e)
        {
            // Checks the document for null before asking its save command, which allows saving
            // only while a case is open.
            e.CanExecute = App.AFAMApp.Document != null && App.AFAMApp.Document.SaveCommand.CanExecute(null);
        }

        private void SaveAs(object sender, ExecutedRoutedEventArgs e)
        {
            // A cancelled dialog returns null and nothing is saved. A chosen name goes to the save
            // command, which saves there and makes it the document's file.
            var fileName = AFAMDocument.AskSaveFileName();
            if (fileName != null)
            {
                App.AFAMApp.Document.SaveCommand.Execute(fileName);
            }
        }

        private void ShowPlugIns()
        {
            // One line per plug-in, formatted with Text_PlugInState from its name and Error flag,
            // in the order the plug-ins were added.
            var plugIns = this.Container.Resolve<IAfamPlugInManager>().GetAllPlugIn().Select(plugIn => string.Format(AFAMShellResource.Text_PlugInState, plugIn.Name, plugIn.Error));
            // Shown in a plain message box owned by this window; with no plug-ins the message is
            // empty.
            MessageBox.Show(this, string.Join(Environment.NewLine, plugIns), AFAMShellResource.Menu_PlugInManager);
        }
    }
}
