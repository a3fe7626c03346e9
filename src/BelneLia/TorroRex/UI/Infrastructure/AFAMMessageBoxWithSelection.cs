/*
 * Builds a small modal picker entirely in code: a prompt, a list of case names and an OK button.
 * Callers call InitializeDialog before showing it, then read DefaultCaseName afterwards.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using BelneLia.TorroRex.Localization;

namespace BelneLia.TorroRex.UI.Infrastructure
{
    /// <summary>
    /// Asks the user to pick one of several names. OK takes the selected name as DefaultCaseName;
    /// closing the dialog otherwise keeps the default.
    /// </summary>
    public class AFAMMessageBoxWithSelection : Window
    {
        private readonly ListBox names = new ListBox { Margin = new Thickness(0, 8, 0, 8), MaxHeight = 300 };

        public AFAMMessageBoxWithSelection()
        {
            var ok = new Button { Content = AFAMShellResource.Text_OK, IsDefault = true, Width = 80, HorizontalAlignment = HorizontalAlignment.Right };
            ok.Click += (sender, e) =>
            {
                // With nothing selected, for example when the default name was not in the list, OK
                // still confirms and DefaultCaseName keeps the default.
                if (this.names.SelectedItem != null)
                {
                    this.DefaultCaseName = (string)this.names.SelectedItem;
                }
                // Setting DialogResult closes a window shown with ShowDialog and makes ShowDialog
                // return true. Closing from the title bar returns false instead.
                this.DialogResult = true;
            };

            var layout = new StackPanel { Margin = new Thickness(12) };
            layout.Children.Add(new TextBlock { Text = AFAMShellResource.MsgSelectAAMCase, TextWrapping = TextWrapping.Wrap });
            layout.Children.Add(this.names);
            layout.Children.Add(ok);
            this.Content = layout;
            this.Title = AFAMShellResource.Shell_ProductName;
            this.Width = 420;
            // Width is fixed at 420 and the height follows the content. The list is capped at 300
            // so that a long list scrolls instead of growing the window.
            this.SizeToContent = SizeToContent.Height;
            this.ResizeMode = ResizeMode.NoResize;
            // CenterOwner only centres the dialog when the caller has set Owner.
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }

        public string DefaultCaseName { get; set; }

        /// <summary>
        /// Lists the names with the default one selected.
        /// </summary>
        public void InitializeDialog(List<string> caseNames, string defaultCaseName)
        {
            this.DefaultCaseName = defaultCaseName;
            this.names.ItemsSource = caseNames;
            // Selection matches by string equality, so a default that is not in the list leaves
            // nothing selected.
            this.names.SelectedItem = defaultCaseName;
        }
    }
}
