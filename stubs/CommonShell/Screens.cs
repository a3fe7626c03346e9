// Stand-in for the maker's shell framework (BelneLia.Visualisation.CommonShell), which is not to be
// had: the screen base class and the screen and status events.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Practices.Composite.Events;
using Unity;

namespace BelneLia.Visualisation.CommonShell
{
    public enum ScreenType
    {
        Document,
        Support
    }

    public enum ScreenLocation
    {
        DocumentContent
    }

    public enum ShowScreenReuseOptions
    {
        None,
        ReuseSameScreenFactory
    }

    public class ScreenSubject
    {
    }

    public class ScreenState
    {
    }

    public class ScreenContentControl : ContentControl
    {
        public static readonly DependencyProperty AllowDockingProperty =
            DependencyProperty.Register("AllowDocking", typeof(bool), typeof(ScreenContentControl), new PropertyMetadata(false));

        public static readonly DependencyProperty AllowHidingProperty =
            DependencyProperty.Register("AllowHiding", typeof(bool), typeof(ScreenContentControl), new PropertyMetadata(true));

        public static readonly DependencyProperty ZoomLevelProperty =
            DependencyProperty.Register("ZoomLevel", typeof(double), typeof(ScreenContentControl), new PropertyMetadata(1.0));

        public ScreenContentControl()
        {
            this.ZoomEnabled = true;
        }

        /// <summary>
        /// A screen that allows hiding gets a close button on its tab.
        /// </summary>
        public bool AllowHiding
        {
            get { return (bool)this.GetValue(AllowHidingProperty); }
        }

        public double ZoomLevel
        {
            get { return (double)this.GetValue(ZoomLevelProperty); }
            set { this.SetValue(ZoomLevelProperty, value); }
        }

        public bool ZoomEnabled { get; set; }

        public string Header { get; set; }

        public ImageSource HeaderImage { get; set; }

        public ScreenType ScreenType { get; set; }

        public ScreenSubject ScreenSubject { get; private set; }

        public virtual void InitializeScreen(IUnityContainer container, ScreenSubject screenSubject, ScreenState screenState)
        {
            this.ScreenSubject = screenSubject;
        }

        /// <summary>
        /// Whether a newly shown screen may take over this screen's tab.
        /// </summary>
        public virtual bool CanReplaceScreen()
        {
            return true;
        }
    }

    public class ShowScreenEventArgs
    {
        public string ScreenFactoryKey { get; set; }

        public ScreenSubject ScreenSubject { get; set; }

        public ScreenLocation InitialLocation { get; set; }

        public ShowScreenReuseOptions ReuseExisting { get; set; }

        public bool CreateNewTab { get; set; }
    }

    public class ShowScreenEvent : CompositePresentationEvent<ShowScreenEventArgs>
    {
    }

    public class UpdateStatusTextEventArgs
    {
        public string Text { get; set; }

        public Brush TextForeground { get; set; }
    }

    public class UpdateStatusTextEvent : CompositePresentationEvent<UpdateStatusTextEventArgs>
    {
    }
}
