/*
 * Holds the single current case document for the shell and drives opening, creating and clearing
 * it from commands, the start page and the command line. Every document swap goes through the
 * Document setter, which closes all screens first and then raises a change notice and refreshes
 * each main window's navigator tree and command states. The open and new commands follow the same
 * order: ask to save a dirty case, clear the old document (closing its screens and its case), then
 * ask the document to load or create. A successful open also moves the file to the head of the
 * recent-files list, while a failed open falls back to creating a new case, and a failed create
 * closes the first main window if there is one.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using BelneLia.TorroRex.Infrastructure;
using BelneLia.TorroRex.UI.Infrastructure;
using BelneLia.TorroRex.Utility;
using BelneLia.Visualisation.CommonShell;
using Unity;

namespace BelneLia.TorroRex.Shell
{
    /// <summary>
    /// Shell application that manages the current case document.
    /// </summary>
    public class AFAMApplication : CommonShellApplication, IAfamApplication
    {

        /// <summary>
        /// Backing field of Document; in this class it is written only through the property setter,
        /// so the change steps always run.
        /// </summary>
        private IAfamDocument _document;

        /// <summary>
        /// Passes no container to the base and reads the command line into OpenNewArgument and
        /// FileArgument; the container overload below does not read the command line.
        /// </summary>
        public AFAMApplication()
            : base(null)
        {     
            this.ProcessCommandLine();            
        } 
       
        /// <summary>
        /// Restores the last window placement from saved settings, parsed with the invariant
        /// culture so a value such as "1024.5" reads the same under any regional format. Position
        /// is applied only when both top and left parse, and size only when both width and height
        /// parse; otherwise the base defaults stay.
        /// </summary>
        public AFAMApplication(IUnityContainer container)
            : base(container)
        {
            double tmpTop = 0;
            double tmpLeft = 0;
            double tmpHeight = 0;
            double tmpWidth = 0;

            if (double.TryParse(BelneLia.TorroRex.Shell.Properties.Settings.Default.LastWindowTop, NumberStyles.Any, CultureInfo.InvariantCulture, out tmpTop)
            && double.TryParse(BelneLia.TorroRex.Shell.Properties.Settings.Default.LastWindowLeft, NumberStyles.Any, CultureInfo.InvariantCulture, out tmpLeft))
            {
                base.FirstWindowPos = new Point(tmpLeft, tmpTop);
            }

            if (double.TryParse(BelneLia.TorroRex.Shell.Properties.Settings.Default.LastWindowWidth, NumberStyles.Any, CultureInfo.InvariantCulture, out tmpWidth)
                && double.TryParse(BelneLia.TorroRex.Shell.Properties.Settings.Default.LastWindowHeight, NumberStyles.Any, CultureInfo.InvariantCulture, out tmpHeight))
            {
                base.FirstWindowSize = new Size(tmpWidth, tmpHeight);
            }

            var tmpWindowState = System.Windows.WindowState.Normal;
            // The parse ignores letter case, so "maximized" also yields Maximized; on a failed
            // parse FirstWindowState keeps whatever the base set.
            if (Enum.TryParse<System.Windows.WindowState>(BelneLia.TorroRex.Shell.Properties.Settings.Default.LastWindowState, true, out tmpWindowState))
                base.FirstWindowState = tmpWindowState;
        }

        protected override Type ShellMainWindowType
        {
            get { return typeof(MainWindow);}
        }

        public IAfamDocument Document
        {
            get { return _document; }
            // Assigning the same instance does nothing. Screens are closed while the old document
            // is still current, then the new one gets a back-reference to this application
            // (skipped for null), and only after that are listeners and windows refreshed.
            set
            {
                if (_document != value)
                {
                    OnDocumentChanging();
                    _document = value;
                    if (_document != null)
                    {
                        _document.Application = this;
                    }
                    OnDocumentChanged();
                }
            }
        }

        private void OnDocumentChanging()
        {
            this.CloseAllScreen();
        }

        private void OnDocumentChanged()
        {
            OnPropertyChanged("Document");
            this.RefreshNavigatorTree();
            this.RefreshRibbonButtonStatus();
        }

        /// <summary>
        /// Acts on every open main window, not just the active one, and uses each as a MainWindow.
        /// </summary>
        private void CloseAllScreen()
        {
            foreach (IShellMainWindow mainWindow in this.MainWindows)
            {
                (mainWindow as MainWindow).CloseAllScreens();
            }
        }

        private void RefreshNavigatorTree()
        {
            foreach (IShellMainWindow mainWindow in this.MainWindows)
            {
                (mainWindow as MainWindow).RefreshNavigatorTree();
            }
        }

        /// <summary>
        /// Re-evaluates each window's command enabled states so ribbon buttons follow the new
        /// document.
        /// </summary>
        private void RefreshRibbonButtonStatus()
        {
            foreach (IShellMainWindow mainWindow in this.MainWindows)
            {
                (mainWindow as MainWindow).Document.RefreshCommandsExecuteStatus(null);
            }
        }


        private AFAMCommand<object> _OpenFileCommand;
        /// <summary>
        /// Created on first access with Ctrl+O as its shortcut and tied to the window active at
        /// that moment; later accesses return the same instance.
        /// </summary>
        public ICommand OpenFileCommand
        {
            get
            {
                if (_OpenFileCommand == null)
                {
                    _OpenFileCommand = new AFAMCommand<object>(
                        ExecuteOpenFileCommand,
                        CanExecuteOpenFileCommand,
                        this.ActiveWindow as CommonShellWindow,
                        new KeyGesture(System.Windows.Input.Key.O, ModifierKeys.Control));
                }
                return _OpenFileCommand;
            }
        }

        /// <summary>
        /// Resolves a document from the container when none exists yet, then treats any non-null
        /// result from the document's own OpenDocument as success. Unlike the open command, it does
        /// not ask to save, clear the previous document or update the recent-files list.
        /// </summary>
        public Boolean OpenDocument(String fileName)
        {
            if (this.Document == null)
            {
                this.Document = this.Container.Resolve<IAfamDocument>();
            }
            if (Document.OpenDocument(fileName) != null)
                return true;
            else
                return false;
        }

        /// <summary>
        /// A non-empty argument is used directly as the path, as the start page does; otherwise a
        /// file dialog asks for one. Each early exit clears the status message set at the start.
        /// </summary>
        private void ExecuteOpenFileCommand(object args)
        {
            string file = string.Empty;
            MainWindow mainWindow = this.ActiveWindow as MainWindow;

            mainWindow.ShowStatusMessage(BelneLia.TorroRex.Localization.AFAMShellResource.Message_OpenOtherFile);

            if (args == null || string.IsNullOrEmpty(args.ToString()))
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.Filter = "Northwind Assay Management Case (*.afam)|*.afam";
                if (openFileDialog.ShowDialog() == true && !string.IsNullOrEmpty(openFileDialog.FileName))
                {
                    file = openFileDialog.FileName;
                }
                else
                {
                    mainWindow.ShowStatusMessage(string.Empty);
                    return;
                }
            }
            else
            {
                file = args.ToString();
            }

            // A file reported as already in use is refused before the current document is touched.
            if (AFAMUtility.CheckFileAlreadyInUsing(file))
            {
                MessageBox.Show(Localization.AFAMShellResource.Message_FileAlreadyOpened, Localization.AFAMShellResource.Shell_ProductName, MessageBoxButton.OK);
                mainWindow.ShowStatusMessage(string.Empty);
                return;
            }

            var tmpDoc = this.Document;

            if (tmpDoc != null && !tmpDoc.IsEmpty())
            {
                // Paths are compared as exact strings, so reopening the loaded file only warns and
                // leaves the current state as it was.
                if (tmpDoc.FileName == file)
                {
                    MessageBox.Show(Localization.AFAMShellResource.Message_FileAlreadyOpened, Localization.AFAMShellResource.Shell_ProductName, MessageBoxButton.OK, MessageBoxImage.Warning);
                    mainWindow.ShowStatusMessage(string.Empty);
                    return;
                }
                else
                {

                    IAfamCase currentCase = tmpDoc.GetCurrentCase();
                    if (currentCase != null && currentCase.IsDirty)
                    {
                        MessageBoxResult r = MessageBox.Show(
                            Application.Current.MainWindow, 
                            Localization.AFAMShellResource.Message_SaveChangesTo + " " + System.IO.Path.GetFileName(tmpDoc.FileName) + "?",
                            Localization.AFAMShellResource.Shell_ProductName,
                            MessageBoxButton.YesNoCancel, 
                            MessageBoxImage.Question
                        );

                        // Yes saves and continues, No continues and drops the changes, and Cancel
                        // stops the open with nothing changed.
                        if (r == MessageBoxResult.Yes)
                        {
                            tmpDoc.SaveDocument();
                        }
                        if (r == MessageBoxResult.Cancel)
                        {
                            // cancel close,return.
                            mainWindow.ShowStatusMessage(string.Empty);
                            return;
                        }
                    }
                }
            }

            // The old document is cleared before loading, so a failed load no longer has the
            // previous case to return to; the else branch then starts a new case through the same
            // path as the New command.
            this.ClearDocument();

            if (OpenDocument(file))
            {
                mainWindow.NavigatorBar.Visibility = Visibility.Visible;
                UpdateFileMRU(file);
                mainWindow.LoadRecentCaseOnApplicationMenu();
            }
            else
            {
                this.ExecuteFileNewCommand(null);
            }
        }

        /// <summary>
        /// Normalizes the path before storing it: one without a colon is taken as relative to the
        /// current directory, and forward slashes become backslashes, so "cases/a.afam" under
        /// C:\work becomes "C:\work\cases\a.afam".
        /// </summary>
        private void UpdateFileMRU(string fileName)
        {

            IAfamOptions option = this.Container.Resolve<IAfamOptions>();
            string newFileName = string.Empty;

            if (!fileName.Contains(":"))
            {
                newFileName = Path.Combine(Environment.CurrentDirectory, fileName);
            }
            else
            {
                newFileName = fileName;
            }

            fileName = newFileName.Replace("/", "\\");

            StringCollection recentFiles = ApplicationSettings.Default.MostRecentlyUsedFiles;
            // An existing entry moves to the front instead of appearing twice, and the tail is
            // trimmed to MaxRecentCasesNum; with [A, B, C] and a limit of 3, opening B gives [B,
            // A, C], then opening D gives [D, B, A]. Matching is by exact string.
            if (recentFiles.Contains(fileName))
            {
                recentFiles.Remove(fileName);
            }
            recentFiles.Insert(0, fileName);
            while (recentFiles.Count > option.MaxRecentCasesNum)
            {
                recentFiles.RemoveAt(recentFiles.Count - 1);
            }
            SystemEnvironment.ApplicationSettings.Save();
        }

        /// <summary>
        /// Opening is disabled while the options report automation mode; the options are resolved
        /// again on each query.
        /// </summary>
        private bool CanExecuteOpenFileCommand(object args)
        {
            IAfamOptions option = this.Container.Resolve<IAfamOptions>();
            if (option.IsAutoMation)
                return false;
            return true;
        }

        /// <summary>
        /// Starts another instance of this executable with the "/sessioned" switch, followed by the
        /// quoted file name when one is given, e.g. /sessioned "C:\cases\a b.afam"; the quotes keep
        /// a path with spaces as one argument.
        /// </summary>
        private void OpenFileInNewProcess(string fileName)
        {
            string arguments = "/sessioned";
            if (!string.IsNullOrEmpty(fileName))
                arguments += " \"" + fileName + "\"";
            System.Diagnostics.Process.Start(SystemEnvironment.ExecutablePath, arguments);
        }

        private AFAMCommand<object> _fileNewCommand = null;
        /// <summary>
        /// Created on first access like OpenFileCommand, with Ctrl+N as its shortcut.
        /// </summary>
        public ICommand FileNewCommand
        {
            get
            {
                if (_fileNewCommand == null)
                {
                    _fileNewCommand = new AFAMCommand<object>(
                        ExecuteFileNewCommand,
                        CanExecuteFileNewCommand,
                        this.ActiveWindow as MainWindow,
                        new KeyGesture(System.Windows.Input.Key.N, ModifierKeys.Control));
                }
                return _fileNewCommand;
            }
        }

        /// <summary>
        /// Same automation rule as CanExecuteOpenFileCommand.
        /// </summary>
        private bool CanExecuteFileNewCommand(object arg)
        {
            IAfamOptions option = this.Container.Resolve<IAfamOptions>();
            if (option.IsAutoMation)
                return false;
            return true;
        }

        /// <summary>
        /// An existing document is cleared only after CanCloseCurrentDocument allows it; on Cancel
        /// the method returns with the document untouched.
        /// </summary>
        private void ExecuteFileNewCommand(object arg)
        {
            MainWindow mainWindow = this.ActiveWindow as MainWindow;
            mainWindow.ShowStatusMessage(BelneLia.TorroRex.Localization.AFAMShellResource.Message_CreateNewCase);

            if (this.Document == null)
            {
                this.Document = this.Container.Resolve<IAfamDocument>();
            }
            else
            {
                if (CanCloseCurrentDocument() == true)
                {
                    ClearDocument();
                }
                else
                    return;
            }

            // If the document refuses to create a new case, the first main window is closed when
            // one exists and the navigator bar is not shown.
            if (this.Document.NewDocument() == false)
            {
                if (this.MainWindows.Count > 0)
                    (this.MainWindows[0] as MainWindow).Close();
                return;
            }
            mainWindow.NavigatorBar.Visibility = Visibility.Visible;
            mainWindow.ShowStatusMessage(string.Empty);
        }

        /// <summary>
        /// Works like the new-file command but clears any existing document without asking to save.
        /// It returns false only when creation fails while a main window is open, after closing the
        /// first one.
        /// </summary>
        public Boolean NewDocument()
        {
            if (this.Document == null)
            {
                this.Document = this.Container.Resolve<IAfamDocument>();
            }
            else
            {
                this.ClearDocument();
            }
            if (this.Document != null && this.Document.NewDocument() == false && this.MainWindows.Count > 0)
            {
                (this.MainWindows[0] as MainWindow).Close();
                return false;
            }

            (this.ActiveWindow as MainWindow).NavigatorBar.Visibility = Visibility.Visible;
            return true;
        }

        /// <summary>
        /// Set by ProcessCommandLine; stays null unless /new was given.
        /// </summary>
        public bool? OpenNewArgument { get; set; }
        public string FileArgument { get; set; }

        /// <summary>
        /// Skips any argument equal to the first one, the program path. "/new" in any letter case
        /// sets OpenNewArgument; an argument starting with neither '/' nor '-' is taken as a file
        /// path and the last one wins; other switches are ignored. For app.exe /new a.afam b.afam
        /// the result is OpenNewArgument true and FileArgument "b.afam".
        /// </summary>
        void ProcessCommandLine()
        {
            String[] args = Environment.GetCommandLineArgs();
            foreach (string arg in args)
            {
                if (arg == args[0])
                    continue;
                if (string.Compare(arg, "/new", true, CultureInfo.InvariantCulture) == 0)
                {
                    this.OpenNewArgument = true;
                }
                else if (arg[0] != '/' && arg[0] != '-')
                {
                    this.FileArgument = arg;
                }
            }
        }

        /// <summary>
        /// Screens close and the active window's first navigator view is selected before the case
        /// is closed through the case manager; the document's own contents are cleared last.
        /// </summary>
        public void ClearDocument()
        {
            this.CloseAllScreen();
            if (this.ActiveWindow is MainWindow)
                (this.ActiveWindow as MainWindow).NavigatorBar.NavigatorViews[0].IsSelected = true;
            
            IAfamCaseManager caseManager = Container.Resolve<IAfamCaseManager>();
            IAfamCase currentCase = this.Document != null ? this.Document.GetCurrentCase() : null;
            if (currentCase != null)
                caseManager.CloseCase(currentCase);
            if (this.Document != null)
            {
                this.Document.ClearDocument();
            }
        }

        /// <summary>
        /// Returns true unless the user cancels. Only a dirty current case brings up the question,
        /// and a document without a file name is named by the NewFile resource. Yes runs the
        /// document's SaveCommand and then returns true.
        /// </summary>
        public bool CanCloseCurrentDocument()
        {
            if (this.Document != null && this.Document.GetCurrentCase() != null && this.Document.GetCurrentCase().IsDirty)
            {
                string fileinfo = " " + (string.IsNullOrEmpty(this.Document.FileName) ? Localization.AFAMShellResource.NewFile : Path.GetFileName(this.Document.FileName));
                MessageBoxResult r = MessageBox.Show(
                            this.ActiveWindow as Window, 
                            Localization.AFAMShellResource.Message_SaveChangesTo + fileinfo + "?",
                            Localization.AFAMShellResource.Shell_ProductName,
                            MessageBoxButton.YesNoCancel, MessageBoxImage.Question);

                if (r == MessageBoxResult.Yes) {
                    this.Document.SaveCommand.Execute(null);
                }
                if (r == MessageBoxResult.Cancel) {
                    return false; 
                }
            }
            return true;
        }
    }
}
