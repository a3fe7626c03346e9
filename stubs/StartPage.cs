// Stand-in for the maker's start page controls (BelneLia.Visualisation.Controls.StartPage), which
// are not to be had: plain WPF panels with the members the shell sets.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Xml.Linq;

namespace BelneLia.Visualisation.Controls.StartPage
{
    /// <summary>
    /// A title over a row of columns: one per sidebar view, then one for the feeds.
    /// </summary>
    public class StartPage : DockPanel
    {
        private readonly TextBlock title = new TextBlock { FontSize = 24, Margin = new Thickness(12) };
        private readonly Grid columns = new Grid();
        private readonly StackPanel feeds = new StackPanel();

        public StartPage()
        {
            DockPanel.SetDock(this.title, Dock.Top);
            this.Children.Add(this.title);
            this.Children.Add(this.columns);
        }

        public string Title
        {
            get { return this.title.Text; }
            set { this.title.Text = value; }
        }

        public void AddSidebarView(GridLength width, UIElement view)
        {
            this.columns.ColumnDefinitions.Add(new ColumnDefinition { Width = width });
            Grid.SetColumn(view, this.columns.ColumnDefinitions.Count - 1);
            this.columns.Children.Add(view);
        }

        public void AddRssFeed(RssFeed feed)
        {
            if (this.feeds.Parent == null)
            {
                this.AddSidebarView(new GridLength(1, GridUnitType.Star), this.feeds);
            }
            this.feeds.Children.Add(feed);
            feed.Load();
        }

        internal static TextBlock Link(string text, Action action)
        {
            var link = new Hyperlink(new Run(text));
            link.Click += (sender, e) => action();
            return new TextBlock(link) { Margin = new Thickness(0, 2, 0, 2) };
        }
    }

    public class MRUFile
    {
        public string FilePath { get; set; }
    }

    /// <summary>
    /// New and Open buttons over the recent files, each a link handed to DefaultOpenAction.
    /// </summary>
    public class MRUSidebar : StackPanel
    {
        private readonly Button newFile = new Button { Margin = new Thickness(0, 0, 0, 4) };
        private readonly Button openOtherFile = new Button { Margin = new Thickness(0, 0, 0, 12) };
        private readonly TextBlock recentFiles = new TextBlock { FontWeight = FontWeights.Bold };

        public MRUSidebar()
        {
            this.Margin = new Thickness(12);
            this.Children.Add(this.newFile);
            this.Children.Add(this.openOtherFile);
            this.Children.Add(this.recentFiles);
            this.MRUFiles = new ObservableCollection<MRUFile>();
            this.MRUFiles.CollectionChanged += (sender, e) =>
            {
                foreach (MRUFile file in e.NewItems)
                {
                    this.Children.Add(StartPage.Link(file.FilePath, () => this.DefaultOpenAction(file)));
                }
            };
        }

        public string NewFileText
        {
            get { return (string)this.newFile.Content; }
            set { this.newFile.Content = value; }
        }

        public ICommand NewFileCommand
        {
            get { return this.newFile.Command; }
            set { this.newFile.Command = value; }
        }

        public string OpenOtherFileText
        {
            get { return (string)this.openOtherFile.Content; }
            set { this.openOtherFile.Content = value; }
        }

        public ICommand OpenOtherFileCommand
        {
            get { return this.openOtherFile.Command; }
            set { this.openOtherFile.Command = value; }
        }

        public string RecentFilesText
        {
            get { return this.recentFiles.Text; }
            set { this.recentFiles.Text = value; }
        }

        public Action<MRUFile> DefaultOpenAction { get; set; }

        public ObservableCollection<MRUFile> MRUFiles { get; private set; }
    }

    public class GetStartedSidebar : StackPanel
    {
        private readonly Hyperlink training = new Hyperlink(new Run("Training"));
        private readonly Hyperlink customerSupport = new Hyperlink(new Run("Customer Support"));

        public GetStartedSidebar()
        {
            this.Margin = new Thickness(12);
            this.Children.Add(new TextBlock(this.training));
            this.Children.Add(new TextBlock(this.customerSupport));
        }

        public ICommand TrainingCommand
        {
            get { return this.training.Command; }
            set { this.training.Command = value; }
        }

        public ICommand CustomerSupportCommand
        {
            get { return this.customerSupport.Command; }
            set { this.customerSupport.Command = value; }
        }
    }

    /// <summary>
    /// A feed's title over its items, each a link handed to OpenRssLinkAction; an editable feed
    /// shows its address in a box that reloads the feed on Enter.
    /// </summary>
    public class RssFeed : StackPanel
    {
        private readonly StackPanel items = new StackPanel();

        public string Title { get; set; }

        public Uri FeedUri { get; set; }

        public bool CanEditFeed { get; set; }

        public Action<Uri> OpenRssLinkAction { get; set; }

        internal void Load()
        {
            this.Margin = new Thickness(12);
            this.Children.Add(new TextBlock { Text = this.Title, FontWeight = FontWeights.Bold });
            if (this.CanEditFeed)
            {
                var address = new TextBox { Text = this.FeedUri.ToString() };
                address.KeyDown += (sender, e) =>
                {
                    Uri feedUri;
                    if (e.Key == Key.Enter && Uri.TryCreate(address.Text, UriKind.Absolute, out feedUri))
                    {
                        this.FeedUri = feedUri;
                        this.LoadItems();
                    }
                };
                this.Children.Add(address);
            }
            this.Children.Add(this.items);
            this.LoadItems();
        }

        /// <summary>
        /// Reads the feed in the background and shows its items, or says it could not be read.
        /// </summary>
        private void LoadItems()
        {
            this.items.Children.Clear();
            var address = this.FeedUri.AbsoluteUri;
            Task.Run(() => XDocument.Load(address).Descendants("item")
                    .Select(item => Tuple.Create((string)item.Element("title"), new Uri((string)item.Element("link"))))
                    .ToList())
                .ContinueWith(
                    task =>
                    {
                        if (task.IsFaulted)
                        {
                            this.items.Children.Add(new TextBlock { Text = "The feed could not be loaded." });
                            return;
                        }
                        foreach (var item in task.Result)
                        {
                            this.items.Children.Add(StartPage.Link(item.Item1, () => this.OpenRssLinkAction(item.Item2)));
                        }
                    },
                    TaskScheduler.FromCurrentSynchronizationContext());
        }
    }
}
