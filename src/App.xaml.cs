/*
 * Starts the WPF application in several stages. It sets the thread culture, optionally reads a
 * debug file that can override the culture and switch on debug features, then configures the shell
 * and hooks the unhandled-exception and assembly-resolve handlers. It then builds and runs a
 * bootstrapper whose container supplies the options, the plug-in manager, the document and the
 * help helper. The number of command-line arguments picks the launch path: none shows the start
 * page, one or two open a case or "/new", three goes to LaunchParameterVersion2, and eight or more
 * go to LaunchParameterVersion1. The work that follows the window is queued on the dispatcher, and
 * OnExit uses the plug-in manager resolved during startup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BelneLia.TorroRex.Infrastructure;
using BelneLia.TorroRex.UI.Infrastructure;
using BelneLia.TorroRex.Utility;
using BelneLia.Visualisation.CommonShell;
using System.Threading;
using System.Globalization;
using BelneLia.TorroRex.Localization;
using BelneLia.HtmlHelp.HelpIntegration;
using Microsoft.Practices.Composite.Logging;
using Microsoft.Practices.Composite.UnityExtensions;
using Unity;
using System.Windows;
using System.Windows.Threading;
using System.IO;

namespace BelneLia.TorroRex.Shell
{
    public partial class App
    {
        /// <summary>
        /// Assigned in OnStartup from the container's IShellApplication. LaunchParameterVersion2
        /// reaches the document through it, so it must be set before the queued dispatcher callback
        /// runs.
        /// </summary>
        public static AFAMApplication AFAMApp { get; set; }

        /// <summary>
        /// Resolved only after bootstrapper.Run. The automation error path and OnExit use it. If
        /// startup fails before the resolve, it stays null and OnExit returns early.
        /// </summary>
        private IAfamPlugInManager _afamPlugInManager;

        /// <summary>
        /// Gets the shell's unity container.
        /// </summary>
        private IUnityContainer UnityContainer { get; set; }
        /// <summary>
        /// Has no storage of its own and reads and writes the static
        /// AFAMPreDefineValue.DataColumnWidth, so the value is shared process-wide. OnStartup sets
        /// it to 85.0.
        /// </summary>
        public double DataColumnWidth
        {
            get
            {
                return AFAMPreDefineValue.DataColumnWidth;
            }
            set
            {
                AFAMPreDefineValue.DataColumnWidth = value;
            }
        }


        /// <summary>
        /// The order of the steps matters. Configuration and the handlers come before the
        /// bootstrapper, modules are added before Run, options come after Run, the window is shown
        /// before the document commands, and the argument-driven work is deferred to the
        /// dispatcher.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            // Log entries come in Start/End pairs around each stage. The automation path exports
            // this log when the debug file is present.
            AFAMLogHelper.AddLog("AAM start.");
            AFAMLogHelper.AddLog("Start to config common shell.");
            // If culture setting is not support, app will crash.
            Thread.CurrentThread.CurrentCulture = CultureInfo.CurrentCulture;
            // The UI culture is taken from CurrentCulture rather than from the OS display
            // language, so resource lookups follow the same culture as number and date formatting.
            Thread.CurrentThread.CurrentUICulture = CultureInfo.CurrentCulture;

            #region Code for debug

            //check whether the debug file exists or not
            //if it exists, its first row is the language to use
            var timeOfNow = DateTime.UtcNow;
            // The mere existence of this file turns on the debug environment for this run. That
            // shows the plug-in manager and Save As, writes timelog.txt, and exports the log in
            // automation mode.
            var debugFilePath = @"c:\debug.txt";
            // Kept locally because the options object does not exist yet. It is copied to
            // option.IsDebugEnvironment after settings are restored.
            var isDebugPathExist = false;
            if (File.Exists(debugFilePath))
            {
                isDebugPathExist = true;
                // The message box blocks startup here, so a debugger can attach before any module
                // loads.
                MessageBox.Show("OnStartup.\r\nPlease attach to Visual Studio now.");
                // The whole file is read into a list, but only its first line is used.
                var debugFileLines = System.IO.File.ReadLines(debugFilePath).ToList();
                if (debugFileLines.Count > 0)
                {
                    var lang = debugFileLines.First();
                    // An empty first line leaves the culture taken from CurrentCulture above.
                    if (!string.IsNullOrEmpty(lang))
                    {
                        try
                        {
                            // An unknown culture name makes the constructor throw before any
                            // assignment. The message is shown and startup continues with the
                            // earlier culture.
                            Thread.CurrentThread.CurrentCulture = new CultureInfo(lang);
                            Thread.CurrentThread.CurrentUICulture = new CultureInfo(lang);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                        }
                    }
                }
            }

            #endregion

            // The splash screen appears only for a plain launch. Any launch with arguments,
            // including automation, starts without it.
            if (e.Args.Count() == 0)
            {
                AspenSplashScreen.ShowSplashScreen("Fabrikam Assay Management", string.Empty, AfamCommonAssemblyInfo.ixreRioVersion, AfamCommonAssemblyInfo.AssemblyCopyrightFrom, AfamCommonAssemblyInfo.AssemblyCopyrightFrom, string.Empty);
            }

            // Closing the main window ends the application even while other windows are open.
            // OnExit then shuts the plug-ins down.
            this.ShutdownMode = ShutdownMode.OnMainWindowClose;
            //for hide tree
            CommonShellPreferences.NavigationMode = ShellNavigationMode.Wizard;
            // Limits the shell to one main window, which the casts of Current.MainWindow and
            // ActiveWindow below depend on.
            CommonShellPreferences.MultipleMainWindowsEnabled = false;
            // Registered before the bootstrapper runs, so exceptions raised on the dispatcher
            // during module loading and in the deferred callback reach the filter below.
            this.DispatcherUnhandledException += App_DispatcherUnhandledException;

            // Hooked before modules load, so assemblies that module code references can be found
            // in the AdditionalModule folder.
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;

            AFAMLogHelper.AddLog("End to config common shell.");


            #region build shell application and link modules

            AFAMLogHelper.AddLog("Start to create boot strapper.");
            AFAMShellBootstrapper bootstrapper = new AFAMShellBootstrapper();
            AFAMLogHelper.AddLog("End to create boot strapper");

            AFAMLogHelper.AddLog("Start to LoadAdditionalModule");
            // Must come before Run, because the module catalog's additional assemblies are read
            // when the bootstrapper runs.
            LoadAdditionalModule(e, bootstrapper);
            AFAMLogHelper.AddLog("End to LoadAdditionalModule");

            AFAMLogHelper.AddLog("Start to run bootstrapper");
            // Builds the container and loads the modules. Container resolves below are only valid
            // after this call.
            bootstrapper.Run();
            AFAMLogHelper.AddLog("End to run bootstrapper");

            UnityContainer = bootstrapper.Container;
            // Kept in a field so the automation error path and OnExit can reach the plug-ins.
            _afamPlugInManager = bootstrapper.Container.Resolve<IAfamPlugInManager>();

            // Get AFAM application and document objects
            var shellApp = bootstrapper.Container.Resolve<IShellApplication>() as AFAMApplication;
            // Published statically so LaunchParameterVersion2 can reach the document through
            // AFAMApp.
            AFAMApp = shellApp;

            var option = bootstrapper.Container.Resolve<IAfamOptions>();
            // The run mode comes from the command-line arguments and is set before the stored
            // settings are restored.
            SetRunModeInOption(e, option);
            option.RestoreSetting();

            #endregion

            #region Show the main window
            AFAMLogHelper.AddLog("Start to ShowMainWindow related");
            // The window is created here, so Current.MainWindow can be read only after this call.
            bootstrapper.ShowMainWindow();

            // The document must be set on shellApp before the two commands below and before the
            // deferred block, which all go through shellApp.Document.
            shellApp.Document = bootstrapper.Container.Resolve<IAfamDocument>();
            shellApp.Document.RunCommand(@"InitializeLibraryMigration", null);
            shellApp.Document.InitializeGlobalUnitSet();

            // Every use below casts this to MainWindow, which relies on the bootstrapper having
            // created that window type.
            var win = Current.MainWindow;

            DataColumnWidth = 85.0;
            // Assigned after RestoreSetting, so for this run the presence of the debug file alone
            // decides the flag.
            option.IsDebugEnvironment = isDebugPathExist;
            // The plug-in manager is visible only in the debug environment.
            if (option.IsDebugEnvironment)
            {
                (win as MainWindow).PlugInManagerVisibility = System.Windows.Visibility.Visible;
            }
            else
            {
                (win as MainWindow).PlugInManagerVisibility = System.Windows.Visibility.Collapsed;
            }

            // Save As follows the same debug rule as the plug-in manager.
            if (option.IsDebugEnvironment)
            {
                (win as MainWindow).SaveAsVisibility = System.Windows.Visibility.Visible;
            }
            else
            {
                (win as MainWindow).SaveAsVisibility = System.Windows.Visibility.Collapsed;
            }

            // The record spans from timeOfNow, taken at the top of OnStartup, to now.
            // RecordCurrentTime adds checkpoints that end with "Finish" in the deferred block,
            // after which the log is cleared.
            option.InsertTimeLogRecord(timeOfNow, "Initialize AFAM and show the main window", 0);
            option.RecordCurrentTime("Initialization finish");
            // Only the three-argument automation launch stores arg0. It is later passed to
            // InitializeAfamIntegrator; other argument counts leave AppStartArg as the options
            // hold it.
            if (e.Args.Count() == 3)//service address, mappingfile and license cookie
            {
                option.AppStartArg = e.Args[0];
            }

            // Help is ready before the deferred block, so any dialog shown there can already use
            // it.
            InitializeHtml5Help(bootstrapper);

            // Input priority is lower than Loaded and Render, so this block runs after the main
            // window has been laid out and shown. The window and navigator bar then exist when it
            // accesses them.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(() =>
            {
                // The navigator bar is hidden at first. Several launch paths below make it visible
                // again once a case is open.
                var naviBar = (AFAMApp.ActiveWindow as CommonShellWindow).NavigatorBar;
                naviBar.Visibility = System.Windows.Visibility.Collapsed;
                // The first navigator view is selected by position, so the order in which modules
                // register views decides which one it is.
                var assayManagement = naviBar.NavigatorViews.FirstOrDefault();
                assayManagement.IsSelected = true;
                AFAMLogHelper.AddLog("End to ShowMainWindow related");


                AFAMLogHelper.AddLog("Start to AddPlugIn");
                //start additional plugIn.
                //Init application main app option
                shellApp.Document.RunCommand("InitializeAfamIntegrator", option.AppStartArg);
                // The integrator command always runs with AppStartArg before any argument-specific
                // path opens a case.
                AFAMLogHelper.AddLog("End to AddPlugIn");

                // The argument count picks the path. 8 or more goes to version 1, 1–2 opens a
                // file, 0 shows the start page, and 3 goes to version 2. Counts of 4 to 7 match no
                // branch, so only the title and time-log steps follow.
                if (e.Args.Count() >= 8)
                {
                    LaunchParameterVersion1(e, bootstrapper, shellApp);
                }

                    //by default,command lines start application with path
                else if (e.Args.Count() == 2 || e.Args.Count() == 1)
                {
                    var mainWindow = (win as MainWindow);
                    // An ordinal, case-sensitive match, so "/New" is treated as a file name.
                    // "/new" only hides the navigator bar and opens no file.
                    if (string.Equals(e.Args[0], "/new"))
                    {
                        mainWindow.NavigatorBar.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    else
                    {
                        mainWindow.NavigatorBar.Visibility = System.Windows.Visibility.Visible;
                        // With one argument that argument is the file. With two, arg1 is the file
                        // and arg0 is skipped here, although arg0 still sets the run mode if it
                        // contains "AssayManager". Example: ["x", "C:\\a.afam"] opens C:\a.afam.
                        var caseFileName = e.Args.Count() == 1 ? e.Args[0] : e.Args[1];
                        try
                        {
                            // A false return shows a failure message. An exception shows the file
                            // name and then the stack trace. Startup continues in both cases.
                            if (!shellApp.OpenDocument(caseFileName))
                            {
                                MessageBox.Show(AFAMShellResource.Message_FailedOpenFile);
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(caseFileName);
                            MessageBox.Show(ex.StackTrace + "\n Message:" + ex.Message);
                        }
                       
                    }

                    // The start-page command runs after the open attempt for both "/new" and a
                    // file.
                    mainWindow.ShowStartPageCommand.Execute(null);
                }
                else if (e.Args.Count() == 0)
                {
                    (win as MainWindow).ShowStartPageCommand.Execute(null);
                }
                    //Automation Launch Parameter 2
                else if (e.Args.Count() == 3)
                {
                    // Lets the finally block shut down only when LaunchParameterVersion2 threw.
                    bool bHasError = false;
                    option.IsAutoMation = true;
                    try
                    {
                        AFAMLogHelper.AddLog("Start to LaunchParameterVersion2");
                        LaunchParameterVersion2(e, bootstrapper, shellApp);
                        AFAMLogHelper.AddLog("End to LaunchParameterVersion2");
                        if (option.IsDebugEnvironment)
                        {
                            // The version string is joined straight onto TempPath without a
                            // separator, so TempPath's own trailing separator decides where the
                            // export lands.
                            AFAMLogHelper.Export(option.TempPath + AfamCommonAssemblyInfo.AssemblyVersion);
                        }
                    }
                    catch (Exception de)
                    {
                        // The message depends on the run mode. Any other mode shows no message but
                        // still sets the flag and shuts down.
                        if (option.RunMode == AFAMRunMode.PIMS)
                        {
                            MessageBox.Show(AFAMShellResource.Message_InitializeServiceError + "\n" + de.StackTrace + "\n Message:" + de.Message, AFAMShellResource.Shell_ProductName, MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                        else if (option.RunMode == AFAMRunMode.AssayManager)
                        {
                            MessageBox.Show(AFAMShellResource.Message_LaunchAssayManagerError + "\n" + de.StackTrace + "\n Message:" + de.Message, AFAMShellResource.Shell_ProductName, MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                        else if (option.RunMode == AFAMRunMode.SimulationCentreAssayEditor)
                        {
                            MessageBox.Show(AFAMShellResource.Message_LaunchSCEError + "\n" + de.StackTrace + "\n Message:" + de.Message, AFAMShellResource.Shell_ProductName, MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                        bHasError = true;
                    }
                    finally
                    {
                        if (bHasError)
                        {
                            if (option.RunMode == AFAMRunMode.PIMS)
                            {
                                // The PIMS integrator plug-in is flagged as failed before shutting
                                // down.
                                _afamPlugInManager.GetPlugInByName("AFAMPimsIntegrator").Error = true;
                            }

                            // Shutdown raises Exit, so OnExit calls ExitAllPlugIn after the PIMS
                            // plug-in has already been marked as failed.
                            Shutdown();
                        }
                    }
                }

                // The window title is rewritten only in AssayManager and
                // SimulationCentreAssayEditor modes.
                if (option.RunMode == AFAMRunMode.AssayManager || option.RunMode == AFAMRunMode.SimulationCentreAssayEditor)
                {
                    var oldTitle = (win as MainWindow).Title;
                    // The tail is kept from the first dash. For example, "Model - Main" becomes "-
                    // Main", while "Main" with no dash becomes " - Main". The formatted model-name
                    // text is then put in front of it.
                    if (oldTitle.Contains("-"))
                    {
                        oldTitle = oldTitle.Substring(oldTitle.IndexOf("-"));
                    }
                    else
                    {
                        oldTitle = " - " + oldTitle;
                    }

                    (win as MainWindow).Title = string.Format(AFAMShellResource.TextPIMSModel, option.PIMSModelDisplayName) + oldTitle;
                }

                // The closing checkpoint. The log is written to timelog.txt only when the debug
                // file exists, and is cleared either way.
                option.RecordCurrentTime("Finish");
                if (isDebugPathExist)
                {
                    option.WriteLogToFile("timelog.txt");
                }
                option.ClearTimeLog();
            }));
            #endregion
        }

        private System.Reflection.Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            var applicationPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            var path = Path.Combine(applicationPath, "AdditionalModule", new AssemblyName(args.Name).Name + ".dll");
            if (!System.IO.File.Exists(path))
            {
                // Returning null lets the runtime go on to report the load failure normally.
                return null;
            }

            // LoadFrom loads from that exact path, so a dependency beside it can also be found
            // through this handler.
            return System.Reflection.Assembly.LoadFrom(path);
        }

        private static void InitializeHtml5Help(AFAMShellBootstrapper bootstrapper)
        {
            var asmDirectory = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            var defaultHtmlHelpFileFullPath = "file:///" + Path.Combine(asmDirectory, @"Html5\assaymanagementpims.htm");

            // The helper is stored in a static on AFAMHelpProvider, so help calls anywhere use
            // this one instance.
            AFAMHelpProvider.Html5Helper = bootstrapper.Container.Resolve<IHtmlHelpHelper>();
            AFAMHelpProvider.Html5Helper.InitHtmlHelpSystem(AFAMShellResource.Shell_ProductName, AfamCommonAssemblyInfo.ixreRioVersion, AfamCommonAssemblyInfo.AssemblyVersion, defaultHtmlHelpFileFullPath);
        }

        /// <summary>
        /// The PIMS host wrapper is added under the same test that SetRunModeInOption uses for
        /// AssayManager mode. The library-migration assembly is always added, which the
        /// InitializeLibraryMigration command run later in startup goes through.
        /// </summary>
        private static void LoadAdditionalModule(StartupEventArgs e, AFAMShellBootstrapper bootstrapper)
        {
            var applicationPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            // Contains is case-sensitive. For example, a service address ending in
            // "/AssayManager/Main" matches.
            if (e.Args.Count() > 0 && !string.IsNullOrEmpty(e.Args[0]) && e.Args[0].Contains("AssayManager"))
            {
                // Joined with a literal backslash onto the folder of the executing assembly.
                string pimsLink = applicationPath + @"\AFAM.PIMSHostWrapper.dll";
                bootstrapper.ModuleCatalog.AdditionalAssemblies.Add(pimsLink);
            }
            else if (e.Args.Count() >= 8)
            {
                //pims
                string pimsLink = applicationPath + @"\AFAM.PIMSHostWrapper.dll";
                bootstrapper.ModuleCatalog.AdditionalAssemblies.Add(pimsLink);
            }

            //AFAM.LibraryMigration.dll
            var libraryMigrationLink = Path.Combine(applicationPath, "AFAM.LibraryMigration.dll");
            // Added for every launch, whatever the arguments.
            bootstrapper.ModuleCatalog.AdditionalAssemblies.Add(libraryMigrationLink);
        }

        private static void SetRunModeInOption(StartupEventArgs e, IAfamOptions option)
        {
            // PIMS is the default. Only the two argument patterns below switch the mode to
            // AssayManager.
            option.RunMode = AFAMRunMode.PIMS;
            if (e.Args.Count() > 0 && !string.IsNullOrEmpty(e.Args[0]) && e.Args[0].Contains("AssayManager"))
            {
                option.RunMode = AFAMRunMode.AssayManager;
            }
            else if (e.Args.Count() >= 8)
            {
                option.RunMode = AFAMRunMode.AssayManager;
            }
        }

        /// <summary>
        /// Expects three arguments: arg0 is a service address containing "AssayManager", arg1 is
        /// the mapping file path and arg2 is the license cookie. It then tidies saved cases, opens
        /// or creates the case, shows the navigator and selects the branch.
        /// </summary>
        private void LaunchParameterVersion2(StartupEventArgs e, AFAMShellBootstrapper bootstrapper, AFAMApplication shellApp)
        {
            var option = bootstrapper.Container.Resolve<IAfamOptions>();
            option.RecordCurrentTime("Initialize PIMS service proxy");
            // When arg0 lacks "AssayManager", only the time record above happens.
            if (!string.IsNullOrEmpty(e.Args[0]) && e.Args[0].Contains("AssayManager"))
            {
                option.PimsAfamMappingDataXml = e.Args[1];
                option.PimsServiceAddress = e.Args[0];
                option.IsAutoMation = true;

                // The model folder is the mapping file's directory. For example,
                // "C:\Models\Ref\map.xml" gives "C:\Models\Ref".
                option.PimsModelPath = System.IO.Path.GetDirectoryName(e.Args[1]);
                // The branch is the text after the last '/'. For example, ".../AssayManager/Main"
                // gives "Main". With no '/', LastIndexOf returns -1 and the whole address is used.
                option.CurrentPimsBranch = option.PimsServiceAddress.Substring(option.PimsServiceAddress.LastIndexOf('/') + 1);
                // A bare file name yields an empty directory, which leaves the display and model
                // names unset.
                if (!string.IsNullOrEmpty(option.PimsModelPath))
                {
                    // The display name is the last folder name. For example, "C:\Models\Ref" gives
                    // "Ref".
                    option.PIMSModelDisplayName = option.PimsModelPath.Substring(option.PimsModelPath.LastIndexOf('\\') + 1);
                    // The model name is fixed resource text, not the folder name. It is the name
                    // used when a new case is created below.
                    option.PimsModelName = AFAMShellResource.TextCommonAAMCaseName;
                }

                var licenseCookie = e.Args[2];
                // The same cookie goes to the download worker argument and to the case manager.
                option.DownloadWorkerStartArg = licenseCookie;
                bootstrapper.Container.Resolve<IAfamCaseManager>().LicenseCookie = licenseCookie;

                #region check saved aam case

                // Must run before the save name is opened, because it may move an existing case
                // onto that name. An empty PimsModelPath makes DirectoryInfo throw, and the catch
                // in OnStartup then shuts the application down.
                CheckSavedAAMCase(option);
                #endregion

                var caseFullFileName = option.GetPimsModelSaveCaseName();
                if (string.IsNullOrEmpty(caseFullFileName))
                {
                    // The relative "NoName" is resolved against the working directory, so the
                    // new-case branch normally follows.
                    caseFullFileName = "NoName";
                }
                if (System.IO.File.Exists(caseFullFileName))
                {
                    try
                    {
                        if (!shellApp.OpenDocument(caseFullFileName))
                        {
                            MessageBox.Show(AFAMShellResource.Message_FailedOpenFile);
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(caseFullFileName);
                        MessageBox.Show(ex.StackTrace + "\n Message:" + ex.Message);
                    }
                }
                else
                {
                    AFAMLogHelper.AddLog("Start to CreateNewCase");
                    // Creates a new case named after PimsModelName, because no saved case exists
                    // at the expected path.
                    AFAMApp.Document.CreateNewCase(option.PimsModelName);
                    AFAMLogHelper.AddLog("End to CreateNewCase");
                }

                // When the active window is not a CommonShellWindow, the navigator bar is left
                // hidden.
                var ccw = (shellApp.ActiveWindow as CommonShellWindow);
                if (ccw != null)
                {
                    ccw.NavigatorBar.Visibility = System.Windows.Visibility.Visible;
                    ccw.NavigatorBar.IsMinimized = false;
                }

                // Selects the navigator node for the branch taken from the service address.
                AFAMApp.Document.NavigateToCurrentBranchNode(option.CurrentPimsBranch);
            }
        }

        /// <summary>
        /// Expects at least eight file paths and an optional ninth license cookie. Nothing is
        /// stored unless the first file exists.
        /// </summary>
        private static void LaunchParameterVersion1(StartupEventArgs e, AFAMShellBootstrapper bootstrapper, AFAMApplication shellApp)
        {
            var option = bootstrapper.Container.Resolve<IAfamOptions>();
            //  pims,ASSAY_ version. File path must be full. Not support cancel as launch parameter.
            //  arg0: ASSAY_ToAFAM.XML;  arg1: AFAM_starting.xml; file saving path + AFAMStarting.xml
            //         arg2: BUY_ToAFAM.XML;    arg3: AFAM_Complete_BUY_Runn.xml
            //         arg4: CRDDISTL_ToAFAM.XML;          arg5: AFAMComplete____.xml
            //         arg6: ASSAY_ mappingData;    arg7: AFAM Message.xml
            //         arg8: LicenseCookie
            if (System.IO.File.Exists(e.Args[0]))
            {
                option.ASSAYXToAfamXml = e.Args[0];
                option.ASSAYXFromAfamXml = e.Args[1];
                option.BUYToAfamXml = e.Args[2];
                option.BUYFromAfamXml = e.Args[3];
                option.CRDDISTLToAfamXml = e.Args[4];
                option.CRDDISTLFromAfamXml = e.Args[5];
                option.PimsAfamMappingDataXml = e.Args[6];
                option.PimsAfamMessageDataXml = e.Args[7];
                option.IsAutoMation = true;

                // Called only after all eight paths are stored, so it sees the values from this
                // launch.
                option.SetPimsModelPathAndName();

                // Without a ninth argument, no license cookie is set in this path.
                if (e.Args.Count() >= 9)//licience cookie is required for client connection in auto mode
                {
                    var licenseCookie = e.Args[8];
                    option.DownloadWorkerStartArg = licenseCookie;
                    bootstrapper.Container.Resolve<IAfamCaseManager>().LicenseCookie = licenseCookie;
                }

                var caseFullFileName = option.GetPimsModelSaveCaseName();
                // Unlike version 2, a missing save file creates no new case, and the editor opens
                // without one.
                if (!string.IsNullOrEmpty(caseFullFileName) && System.IO.File.Exists(caseFullFileName))
                {
                    try
                    {
                        if (!shellApp.OpenDocument(caseFullFileName))
                        {
                            MessageBox.Show(AFAMShellResource.Message_FailedOpenFile);
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(caseFullFileName);
                        MessageBox.Show(ex.StackTrace + "\n Message:" + ex.Message);
                    }
                }

                var ccw = (shellApp.ActiveWindow as CommonShellWindow);
                if (ccw != null)
                {
                    ccw.NavigatorBar.Visibility = System.Windows.Visibility.Visible;
                    ccw.NavigatorBar.IsMinimized = false;
                }
                //name change. using real PIMS terms
                var editorVM = bootstrapper.Container.Resolve<IAfamReCutEntrance>();
                // The editor view model is resolved by the registration name "AFAMReCutViewModel".
                // The editor is shown with false as its first argument.
                editorVM.ShowPIMSTemplateEditorControl(false, bootstrapper.Container.Resolve<IAfamViewModel>("AFAMReCutViewModel"));
            }
            else
            {
                // Only a warning naming arg0 follows. No option is stored and no editor is shown.
                var lError = string.Empty;
                if (!System.IO.File.Exists(e.Args[0]))
                {
                    lError = string.Format(AFAMShellResource.Message_FileNotExist, e.Args[0]);
                }
                if (!string.IsNullOrEmpty(lError))
                    MessageBox.Show(lError, "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Known third-party Infragistics exceptions are swallowed silently. Exceptions from the
        /// console's "WpfPL" source, or from UpdateWizardData, are marked handled and ignored.
        /// Anything else is logged, shown once, and marked handled.
        /// </summary>
        private void App_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            //ignore for BUG19.6553 [Third-party.]
            if (e.Exception != null && e.Exception.GetType() == typeof(IndexOutOfRangeException) && e.Exception.Source == "InfragisticsWPF4.DataPresenter.v10.3")
            {
                // Marking the exception handled stops WPF from ending the application, and the
                // exception is not logged.
                e.Handled = true;
                return;
            }

            //ignore for BUG 19.6628, the temporary method is to do nothing.
            if (e.Exception != null && e.Exception.GetType() == typeof(NullReferenceException) && e.Exception.Source == "InfragisticsWPF4.Editors.v10.3")
            {
                e.Handled = true;
                return;
            }

            // A null exception is left unhandled, so the dispatcher's default behaviour applies.
            if (e.Exception != null)
            {
                #region Ignore PIMS wizard issue
                if (!string.IsNullOrEmpty(e.Exception.Source))
                {
                    //it is noted that this is because the pims console is being closed now.
                    //1) when we close the assay management console manually
                    //2) when user wants to restart the console, first user clicks the restart button and get prompt message box saying save cases first, then this bug will pop-up.
                    if (e.Exception.Source.StartsWith("WpfPL", true, CultureInfo.CurrentCulture))
                    {
                        // The prefix test ignores case, so a source such as "wpfpl.Controls" is
                        // also ignored.
                        e.Handled = true;
                        return;
                    }

                    // This happens when we attempt to update page for the pretermination dialog where the wizard data is unchanged.
                    // Let's just leave the page as it is.
                    if (!string.IsNullOrEmpty(e.Exception.StackTrace))
                    {
                        // Matched as plain text anywhere in the stack trace.
                        if (e.Exception.StackTrace.IndexOf(".UpdateWizardData()") != -1)
                        {
                            e.Handled = true;
                            return;
                        }
                        // This happens when we leave all fields of a new data as a result of user's trim or filla action on a row in first wizard page.
                        if (e.Exception.StackTrace.IndexOf("at WpfPL") != -1)
                        {
                            // Any frame from the WpfPL code in the trace is enough to ignore the
                            // exception.
                            e.Handled = true;
                            return;
                        }
                    }
                }
                #endregion

                // {1} is the newline between fields: message, source and stack trace.
                var exceptionString = String.Format("Unhandled Exception{1}Exception Message: {0}{1}Exception Source: {2}{1}StackTrace: {3}", e.Exception.Message, Environment.NewLine, e.Exception.Source, e.Exception.StackTrace);
                // Every exception that reaches this point is logged at high priority, including
                // those after the first.
                SystemEnvironment.Logger.Log(exceptionString, Category.Exception, Priority.High);

                // Only the first logged exception gets a dialog. Later ones are logged silently.
                if (showCrashMessage)
                {
                    // Cleared before the dialog opens, so an exception raised while it is showing
                    // does not open a second one.
                    showCrashMessage = false;

                    DebugLogger debugLogger = SystemEnvironment.Logger as DebugLogger;
                    // The dialog appears only when the logger is a DebugLogger with a file path
                    // and a main window exists. Answering Yes opens Explorer with the log file
                    // selected.
                    if (debugLogger != null &&
                        debugLogger.FilePath != null &&
                        this.MainWindow != null &&
                        MessageBox.Show(Window.GetWindow(this.MainWindow), string.Format(AFAMShellResource.Message_UnhandledException, AFAMShellResource.Shell_ProductName, debugLogger.FilePath), AFAMShellResource.Shell_ProductName, MessageBoxButton.YesNo, MessageBoxImage.Error) == MessageBoxResult.Yes)
                    {
                        System.Diagnostics.Process.Start("Explorer", "/select," + debugLogger.FilePath);
                    }
                }

                // Handled, so the application keeps running after any logged exception.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Starts true and is turned off by the first logged exception for the rest of the process.
        /// </summary>
        private bool showCrashMessage = true;

        /// <summary>
        /// Both checks return early, skipping ExitAllPlugIn and base.OnExit.
        /// </summary>
        protected override void OnExit(System.Windows.ExitEventArgs e)
        {
            if (_afamPlugInManager == null)
            {
                return;
            }

            if (_afamPlugInManager.GetAllPlugIn() == null)
            {
                return;
            }

            // Shuts the plug-ins down, including any flagged as failed on the automation error
            // path.
            _afamPlugInManager.ExitAllPlugIn();

            base.OnExit(e);
        }

        /// <summary>
        /// Makes sure the model folder's case sits at the expected save name. If that file exists,
        /// nothing changes. Otherwise a file named after the display name, a single other .afam
        /// file, or the user's pick among several is moved onto it.
        /// </summary>
        private void CheckSavedAAMCase(IAfamOptions option)
        {
            DirectoryInfo hdDirectoryInWhichToSearch = new DirectoryInfo(option.PimsModelPath);
            FileInfo[] filesInDir = hdDirectoryInWhichToSearch.GetFiles("*.afam");
            FileInfo displayNameFile = null;
            // For example, the folder "C:\Models\Ref" with display name "Ref" gives
            // "C:\Models\Ref\Ref.afam".
            var displayNameCasePath = option.PimsModelPath + "\\" + option.PIMSModelDisplayName + ".afam";
            List<FileInfo> leftoverCaseFiles = new List<FileInfo>();
            foreach (FileInfo foundFile in filesInDir)
            {
                // An ordinal, case-sensitive comparison, so a file whose name differs only in
                // letter case counts as a leftover.
                if (string.Equals(foundFile.FullName, option.GetPimsModelSaveCaseName()))
                {
                    return;
                }
                if (string.Equals(foundFile.FullName, displayNameCasePath))
                {
                    displayNameFile = foundFile;
                    // The scan goes on, so a saved case listed later still ends it. Files after
                    // the display-name match reach leftoverCaseFiles, but the display-name branch
                    // below takes precedence anyway.
                    continue;
                }
                leftoverCaseFiles.Add(foundFile);
            }
            if (displayNameFile != null)
            {
                MessageBox.Show(AFAMShellResource.MsgRenameAAMCase, AFAMShellResource.Shell_ProductName, MessageBoxButton.OK, MessageBoxImage.Information);
                // Copy with overwrite followed by Delete acts as a rename onto the expected save
                // name.
                displayNameFile.CopyTo(option.GetPimsModelSaveCaseName(), true);
                displayNameFile.Delete();
            }
            else if (leftoverCaseFiles.Count == 1) //case first letter changed.
            {
                MessageBox.Show(AFAMShellResource.MsgRenameAAMCase, AFAMShellResource.Shell_ProductName, MessageBoxButton.OK, MessageBoxImage.Information);
                leftoverCaseFiles.First().CopyTo(option.GetPimsModelSaveCaseName(), true);
                leftoverCaseFiles.First().Delete();
            }
            else if (leftoverCaseFiles.Count >= 2)
            {
                // The newest leftover is offered as the default choice in the dialog.
                var lastModify = string.Empty;
                List<string> listAFAMNames = new List<string>();
                DateTime lastModifyTime = DateTime.MinValue;
                foreach (var file in leftoverCaseFiles)
                {
                    // The first file seeds the newest time. Only a strictly later time replaces
                    // it, so ties keep the earlier file.
                    if (lastModifyTime == DateTime.MinValue)
                    {
                        lastModifyTime = file.LastWriteTime;
                        lastModify = file.Name;
                    }
                    else if (lastModifyTime < file.LastWriteTime)
                    {
                        lastModifyTime = file.LastWriteTime;
                        lastModify = file.Name;
                    }
                    // The extension is removed once. For example "a.afam.afam" is listed as
                    // "a.afam".
                    listAFAMNames.Add(Path.GetFileNameWithoutExtension(file.Name));
                }

                AFAMMessageBoxWithSelection selectMB = new AFAMMessageBoxWithSelection();
                selectMB.InitializeDialog(listAFAMNames, Path.GetFileNameWithoutExtension(lastModify));
                selectMB.Owner = Application.Current.MainWindow;
                // Modal, so the lookup below reads the name the user selected.
                selectMB.ShowDialog();

                // The user's choice is matched back by the name listed for each file.
                var fileInfo = leftoverCaseFiles.FirstOrDefault(x => string.Equals(Path.GetFileNameWithoutExtension(x.Name), selectMB.DefaultCaseName));
                // The chosen file is moved onto the expected save name in the same
                // copy-then-delete way.
                fileInfo.CopyTo(option.GetPimsModelSaveCaseName(), true);
                fileInfo.Delete();
            }
        }
    }
}
