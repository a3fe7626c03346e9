/*
 * Builds the start page screen content: a recent-cases sidebar, a getting-started sidebar and
 * several news feeds. Opening a recent case is handed to the application's OpenFileCommand, and
 * links from sidebars and feeds go through OpenLink, which asks the shell for a browser screen and
 * falls back to the system handler if publishing throws. Status text and screen requests both go
 * out on the event aggregator set in the constructor.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using BelneLia.TorroRex.Localization;
using BelneLia.TorroRex.UI.Infrastructure;
using BelneLia.Visualisation.CommonShell;
using BelneLia.Visualisation.Controls.StartPage;
using BelneLia.Visualisation.Controls.Support.Commands;
using Unity;

namespace BelneLia.TorroRex.Shell
{
    /// <summary>
    /// Start page screen showing recent cases, support links and news feeds.
    /// </summary>
    public class AFAMStartPageScreen : AFAMBasicScreen
    {

        public static string FactoryKey
        {
            get { return AFAMScreenFactoryKeys.StartPageScreenFactory; }
        }
        /// <summary>
        /// Turns on docking and hiding by default for this screen type through dependency property
        /// metadata overrides.
        /// </summary>
        static AFAMStartPageScreen()
        {
            ScreenContentControl.AllowDockingProperty.OverrideMetadata(typeof(AFAMStartPageScreen), new PropertyMetadata(true));
            ScreenContentControl.AllowHidingProperty.OverrideMetadata(typeof(AFAMStartPageScreen), new PropertyMetadata(true));

        }


        /// <summary>
        /// EventAggregator and UnityContainer are set before CreateStartPage, which resolves
        /// options from the container and wires actions that later use both.
        /// </summary>
        public AFAMStartPageScreen(IUnityContainer container, Microsoft.Practices.Composite.Events.IEventAggregator eventAggregator)
        {
            EventAggregator = eventAggregator;
            UnityContainer = container;
            CreateStartPage();

            // Bind the zoom level to the scale transform that scales this control in Zoom In/Zoom Out
            AFAMShellHelpers.BindScreenZoomToScaleTransform(this);
            this.Header = AFAMShellResource.Shell_ButtonStartPage;
            this.HeaderImage = BelneLia.Visualisation.CommonImages.CommonImages.Instance.GetCustomImageSource("AspenLeafOfficeButton_32");
            this.ScreenType = ScreenType.Support;
        }

        /// <summary>
        /// Returns false in every case, declining replacement.
        /// </summary>
        public override bool CanReplaceScreen()
        {
            return false;
        }

        private void CreateStartPage()
        {

            StartPage startPage = new StartPage();
            startPage.Title = BelneLia.TorroRex.AfamCommonAssemblyInfo.ProductName + " " + BelneLia.TorroRex.AfamCommonAssemblyInfo.ixreRioVersion;


            MRUSidebar mruSideBar = new MRUSidebar
            {
                NewFileText = AFAMShellResource.NewCases,
                NewFileCommand = ApplicationCommands.New,
                OpenOtherFileText = AFAMShellResource.OpenCases,
                OpenOtherFileCommand = ApplicationCommands.Open,
                RecentFilesText = AFAMShellResource.RecentCases,
                DefaultOpenAction = (file) =>
                {
                    // The application is resolved each time a file is clicked, not when the page
                    // is built.
                    var application = UnityContainer.Resolve<IAfamApplication>();
                    // A missing file shows an error and is not opened; only an opened file is
                    // reported on the status line.
                    if (application != null && !System.IO.File.Exists(file.FilePath))
                    {
                        MessageBox.Show(string.Format(AFAMShellResource.Message_InvalidFilePath, file.FilePath));
                    }
                    else if (application != null && application.OpenFileCommand.CanExecute(null))
                    {
                        // Passing the path makes the command skip its file dialog; the status
                        // message is set after the command returns, whatever the command did.
                        application.OpenFileCommand.Execute(file.FilePath);
                        ShowStatusMessage(string.Format(AFAMShellResource.Status_OpenFile, file.FilePath));
                    }
                }
            };
            var option = UnityContainer.Resolve<IAfamOptions>();

            // Stored paths are listed in order up to MaxRecentCasesNum; with a limit of 4 and six
            // stored paths only the first four appear.
            var recentFiles = Utility.SystemEnvironment.MostRecentlyUsedFiles;
            if (recentFiles != null)
            {
                foreach (var recentFile in recentFiles)
                {
                    if (mruSideBar.MRUFiles.Count >= option.MaxRecentCasesNum)
                        break;
                    mruSideBar.MRUFiles.Add(new MRUFile { FilePath = recentFile });
                }
            }
            // The recent-cases sidebar takes one star of the height, while the getting-started
            // sidebar sizes to its content.
            startPage.AddSidebarView(new GridLength(1, GridUnitType.Star), mruSideBar);


            Uri trainingUri = new Uri("https://support.belnelia.example");
            Uri supportUri = new Uri("https://support.belnelia.example");
            // Both commands open their link through OpenLink, so they get the same
            // browser-screen-or-system fallback.
            GetStartedSidebar getStartedSidebar = new GetStartedSidebar
            {
                TrainingCommand = new ActionCommand(() => OpenLink(trainingUri)),
                CustomerSupportCommand = new ActionCommand(() => OpenLink(supportUri))
            };
            startPage.AddSidebarView(GridLength.Auto, getStartedSidebar);

            // One delegate shared by every feed, so feed links open the same way as sidebar links.
            Action<Uri> openLinkAction = OpenLink;


            startPage.AddRssFeed(new RssFeed
            {
                Title = AFAMBasicScreensResource.RSSTitleProductNews,
                FeedUri = new Uri("https://www.belnelia.example/rss/news.xml"),
                OpenRssLinkAction = openLinkAction
            });
            startPage.AddRssFeed(new RssFeed
            {
                Title = AFAMBasicScreensResource.RSSTitleWebSeminar,
                FeedUri = new Uri("https://www.belnelia.example/rss/web_seminars.xml"),
                OpenRssLinkAction = openLinkAction
            });
            startPage.AddRssFeed(new RssFeed
            {
                Title = AFAMBasicScreensResource.RSSTitleEvents,
                FeedUri = new Uri("https://www.belnelia.example/rss/events.xml"),
                OpenRssLinkAction = openLinkAction
            });
            // Only this feed sets CanEditFeed.
            startPage.AddRssFeed(new RssFeed
            {
                Title = AFAMBasicScreensResource.RSSTitleMyNews,
                FeedUri = new Uri("http://go.microsoft.com/fwlink/?linkid=87676&clcid=409"),
                CanEditFeed = true,
                OpenRssLinkAction = openLinkAction
            });

            this.Content = startPage;
        }

        private void ShowStatusMessage(string message)
        {
            // Sends the message as blue text to the shell status line.
            EventAggregator.GetEvent<UpdateStatusTextEvent>().Publish(new UpdateStatusTextEventArgs() { Text = message, TextForeground = Brushes.Blue });
        }

        /// <summary>
        /// Requests a browser screen carrying the link; only if publishing throws is the link
        /// passed to Process.Start for the system's default handler.
        /// </summary>
        private void OpenLink(Uri link)
        {
            try
            {
                EventAggregator.GetEvent<ShowScreenEvent>().Publish(new ShowScreenEventArgs()
                                                                     {
                                                                         ScreenFactoryKey = AFAMBrowserScreen.FactoryKey,
                                                                         ScreenSubject = new AFAMBrowserScreenSubject { Uri = link },
                                                                     });
            }
            catch (Exception)
            {
                System.Diagnostics.Process.Start(link.ToString());
            }
        }
    }
}
