/*
 * Shows a web page inside a shell screen: the constructor makes a WebBrowser the screen content,
 * and InitializeScreen later points it at the Uri carried by an AFAMBrowserScreenSubject. Zoom is
 * turned off for this screen.
 */
using System.Windows.Controls;
using BelneLia.TorroRex.Localization;
using BelneLia.TorroRex.UI.Infrastructure;
using BelneLia.Visualisation.CommonShell;
using Unity;

namespace BelneLia.TorroRex.Shell
{

    /// <summary>
    /// Screen that hosts a web browser.
    /// </summary>
    public class AFAMBrowserScreen : AFAMBasicScreen
    {

        public static string FactoryKey
        {
            get { return AFAMScreenFactoryKeys.BrowserScreenFactory; }
        }

        public AFAMBrowserScreen()
        {
            var webBrowser = new WebBrowser();
            this.Content = webBrowser;
            this.ZoomEnabled = false;
            this.Header = AFAMShellResource.Shell_ButtonBrowser;

        }

        public override void InitializeScreen(IUnityContainer container, ScreenSubject screenSubject, ScreenState screenState)
        {
            base.InitializeScreen(container, screenSubject, screenState);
            this.ScreenType = ScreenType.Support;

            // Any other subject type leaves the browser without a source.
            AFAMBrowserScreenSubject subject = screenSubject as AFAMBrowserScreenSubject;
            if (subject != null)
                WebBrowser.Source = subject.Uri;
        }

        /// <summary>
        /// Reads back the control the constructor placed in Content; null if Content holds
        /// something else.
        /// </summary>
        public WebBrowser WebBrowser
        {
            get { return this.Content as WebBrowser; }
        }
    }
}
