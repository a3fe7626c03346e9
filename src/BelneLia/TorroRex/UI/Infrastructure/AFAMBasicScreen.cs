using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using BelneLia.HtmlHelp.HelpIntegration;
using BelneLia.Visualisation.CommonShell;
using Microsoft.Practices.Composite.Events;
using Unity;

namespace BelneLia.TorroRex.UI.Infrastructure
{
    /// <summary>
    /// A screen of the shell, with the container and event aggregator it works through.
    /// </summary>
    public class AFAMBasicScreen : ScreenContentControl
    {
        public IEventAggregator EventAggregator { get; set; }

        public IUnityContainer UnityContainer { get; set; }

        /// <summary>
        /// A screen created without its container or event aggregator takes them from the
        /// container it is shown with.
        /// </summary>
        public override void InitializeScreen(IUnityContainer container, ScreenSubject screenSubject, ScreenState screenState)
        {
            base.InitializeScreen(container, screenSubject, screenState);
            if (this.UnityContainer == null)
            {
                this.UnityContainer = container;
            }
            if (this.EventAggregator == null)
            {
                this.EventAggregator = container.Resolve<IEventAggregator>();
            }
        }
    }

    public static class AFAMShellHelpers
    {
        /// <summary>
        /// Scales the screen with its zoom level.
        /// </summary>
        public static void BindScreenZoomToScaleTransform(ScreenContentControl screen)
        {
            var scale = new ScaleTransform();
            var zoomLevel = new Binding { Source = screen, Path = new PropertyPath(ScreenContentControl.ZoomLevelProperty) };
            BindingOperations.SetBinding(scale, ScaleTransform.ScaleXProperty, zoomLevel);
            BindingOperations.SetBinding(scale, ScaleTransform.ScaleYProperty, zoomLevel);
            screen.LayoutTransform = scale;
        }
    }

    /// <summary>
    /// The names under which screens are registered in the container.
    /// </summary>
    public static class AFAMScreenFactoryKeys
    {
        public const string StartPageScreenFactory = "AFAMStartPageScreenFactory";

        public const string BrowserScreenFactory = "AFAMBrowserScreenFactory";
    }

    public class AFAMBrowserScreenSubject : ScreenSubject
    {
        public Uri Uri { get; set; }
    }

    public static class AFAMHelpProvider
    {
        public static IHtmlHelpHelper Html5Helper { get; set; }
    }
}
