// Stand-ins for the maker's small libraries, which are not to be had: the support command
// (BelneLia.Visualisation.Controls.Support.Commands), the image library
// (BelneLia.Visualisation.CommonImages; the art is not to be had, so every image is a blank
// placeholder) and the HTML help integration (BelneLia.HtmlHelp.HelpIntegration).
using System;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Practices.Composite.Modularity;
using Unity;

namespace BelneLia.Visualisation.Controls.Support.Commands
{
    /// <summary>
    /// Runs its action; it can always execute.
    /// </summary>
    public class ActionCommand : ICommand
    {
        private readonly Action action;

        public ActionCommand(Action action)
        {
            this.action = action;
        }

        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            this.action();
        }
    }
}

namespace BelneLia.Visualisation.CommonImages
{
    public class CommonImages
    {
        public static readonly CommonImages Instance = new CommonImages();

        /// <summary>
        /// A blank, transparent 32x32 image, whatever the name.
        /// </summary>
        public ImageSource GetCustomImageSource(string name)
        {
            return BitmapSource.Create(32, 32, 96, 96, PixelFormats.Bgra32, null, new byte[32 * 32 * 4], 32 * 4);
        }
    }
}

namespace BelneLia.HtmlHelp.HelpIntegration
{
    public interface IHtmlHelpHelper
    {
        void InitHtmlHelpSystem(string productName, string version, string build, string defaultHelpFile);
    }

    /// <summary>
    /// Keeps what the help system was initialised with.
    /// </summary>
    public class HtmlHelpHelper : IHtmlHelpHelper
    {
        public string ProductName { get; private set; }

        public string Version { get; private set; }

        public string Build { get; private set; }

        public string DefaultHelpFile { get; private set; }

        public void InitHtmlHelpSystem(string productName, string version, string build, string defaultHelpFile)
        {
            this.ProductName = productName;
            this.Version = version;
            this.Build = build;
            this.DefaultHelpFile = defaultHelpFile;
        }
    }

    /// <summary>
    /// Registers the help helper as a singleton.
    /// </summary>
    public class HtmlHelpIntegrationModule : IModule
    {
        private readonly IUnityContainer container;

        public HtmlHelpIntegrationModule(IUnityContainer container)
        {
            this.container = container;
        }

        public void Initialize()
        {
            this.container.RegisterSingleton<IHtmlHelpHelper, HtmlHelpHelper>();
        }
    }
}
