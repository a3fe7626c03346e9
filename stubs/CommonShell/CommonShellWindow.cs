// Stand-in for the maker's shell framework (BelneLia.Visualisation.CommonShell), which is not to be
// had: a plain main window with a File menu, a navigator bar, screens as tabs and a status line.
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Microsoft.Practices.Composite.Events;
using Unity;

namespace BelneLia.Visualisation.CommonShell
{
    public class CommonShellWindow : Window, IShellMainWindow
    {
        private readonly TabControl screens = new TabControl();
        private readonly TextBlock status = new TextBlock();

        public CommonShellWindow()
        {
            this.ApplicationMenu = new MenuItem { Header = "_File" };
            this.NavigatorBar = new NavigatorBar { Width = 240 };
            this.Document = new CommonShellDocument();
            if (CommonShellPreferences.NavigationMode == ShellNavigationMode.Wizard)
            {
                this.NavigatorBar.Visibility = Visibility.Collapsed;
            }

            var menu = new Menu();
            menu.Items.Add(this.ApplicationMenu);
            var statusBar = new StatusBar();
            statusBar.Items.Add(this.status);
            DockPanel.SetDock(menu, Dock.Top);
            DockPanel.SetDock(statusBar, Dock.Bottom);
            DockPanel.SetDock(this.NavigatorBar, Dock.Left);
            var layout = new DockPanel();
            layout.Children.Add(menu);
            layout.Children.Add(statusBar);
            layout.Children.Add(this.NavigatorBar);
            layout.Children.Add(this.screens);
            this.Content = layout;

            this.CommandBindings.Add(new CommandBinding(NavigationCommands.IncreaseZoom, (sender, e) => this.Zoom(0.1)));
            this.CommandBindings.Add(new CommandBinding(NavigationCommands.DecreaseZoom, (sender, e) => this.Zoom(-0.1)));
            this.InputBindings.Add(new KeyBinding(NavigationCommands.IncreaseZoom, Key.OemPlus, ModifierKeys.Control));
            this.InputBindings.Add(new KeyBinding(NavigationCommands.DecreaseZoom, Key.OemMinus, ModifierKeys.Control));
        }

        public IUnityContainer Container { get; private set; }

        public MenuItem ApplicationMenu { get; private set; }

        public NavigatorBar NavigatorBar { get; private set; }

        public CommonShellDocument Document { get; private set; }

        public void ShowStatusMessage(string text)
        {
            this.status.Text = text;
            this.status.ClearValue(TextBlock.ForegroundProperty);
        }

        public void CloseAllScreens()
        {
            this.screens.Items.Clear();
        }

        /// <summary>
        /// Hands the window its container and subscribes it to the status and screen events.
        /// </summary>
        internal void Initialize(IUnityContainer container)
        {
            this.Container = container;
            var eventAggregator = container.Resolve<IEventAggregator>();
            eventAggregator.GetEvent<UpdateStatusTextEvent>().Subscribe(args =>
            {
                this.status.Text = args.Text;
                this.status.Foreground = args.TextForeground;
            });
            eventAggregator.GetEvent<ShowScreenEvent>().Subscribe(this.ShowScreen);
        }

        /// <summary>
        /// Selects an open screen of the same factory when asked to reuse one; otherwise creates the
        /// screen registered under the factory key and puts it in the selected tab when that screen
        /// can be replaced and no new tab is asked for, else in a new tab.
        /// </summary>
        private void ShowScreen(ShowScreenEventArgs args)
        {
            var tabs = this.screens.Items.Cast<TabItem>();
            var tab = tabs.FirstOrDefault(item => Equals(item.Tag, args.ScreenFactoryKey));
            if (tab != null && args.ReuseExisting == ShowScreenReuseOptions.ReuseSameScreenFactory)
            {
                tab.IsSelected = true;
                return;
            }

            var screen = this.Container.Resolve<ScreenContentControl>(args.ScreenFactoryKey);
            screen.InitializeScreen(this.Container, args.ScreenSubject, null);
            tab = this.screens.SelectedItem as TabItem;
            if (args.CreateNewTab || tab == null || !((ScreenContentControl)tab.Content).CanReplaceScreen())
            {
                tab = new TabItem();
                this.screens.Items.Add(tab);
            }

            var header = new StackPanel { Orientation = Orientation.Horizontal };
            header.Children.Add(new Image { Source = screen.HeaderImage, Width = 16, Height = 16 });
            header.Children.Add(new TextBlock { Text = screen.Header, Margin = new Thickness(4, 0, 4, 0) });
            if (screen.AllowHiding)
            {
                var close = new Button { Content = "x", Padding = new Thickness(3, 0, 3, 0) };
                close.Click += (sender, e) => this.screens.Items.Remove(tab);
                header.Children.Add(close);
            }

            tab.Header = header;
            tab.Tag = args.ScreenFactoryKey;
            tab.Content = screen;
            tab.IsSelected = true;
        }

        private void Zoom(double step)
        {
            var screen = this.screens.SelectedContent as ScreenContentControl;
            if (screen != null && screen.ZoomEnabled)
            {
                screen.ZoomLevel = System.Math.Max(0.2, screen.ZoomLevel + step);
            }
        }
    }

    public class CommonShellDocument
    {
        /// <summary>
        /// Makes WPF ask every command again whether it can execute.
        /// </summary>
        public void RefreshCommandsExecuteStatus(object parameter)
        {
            CommandManager.InvalidateRequerySuggested();
        }
    }

    public class NavigatorBar : TabControl
    {
        private bool isMinimized;

        public NavigatorBar()
        {
            this.NavigatorViews = new ObservableCollection<NavigatorView>();
            this.ItemsSource = this.NavigatorViews;
        }

        public ObservableCollection<NavigatorView> NavigatorViews { get; private set; }

        /// <summary>
        /// A minimized bar shows only the headers of its views.
        /// </summary>
        public bool IsMinimized
        {
            get
            {
                return this.isMinimized;
            }
            set
            {
                this.isMinimized = value;
                foreach (var content in this.NavigatorViews.Select(view => view.Content).OfType<UIElement>())
                {
                    content.Visibility = value ? Visibility.Collapsed : Visibility.Visible;
                }
            }
        }
    }

    public class NavigatorView : TabItem
    {
    }
}
