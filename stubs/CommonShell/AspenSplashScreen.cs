// Stand-in for the maker's shell framework (BelneLia.Visualisation.CommonShell), which is not to be
// had: a plain splash window with the product's texts.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace BelneLia.Visualisation.CommonShell
{
    public static class AspenSplashScreen
    {
        /// <summary>
        /// Shows a small borderless window that closes when the dispatcher first goes idle. It is
        /// never the application's main window.
        /// </summary>
        public static void ShowSplashScreen(string product, string subtitle, string version, int copyrightFrom, int copyrightTo, string extra)
        {
            var texts = new StackPanel { Margin = new Thickness(32) };
            texts.Children.Add(new TextBlock { Text = product, FontSize = 20 });
            foreach (var text in new[] { subtitle, version, string.Format("© {0}-{1}", copyrightFrom, copyrightTo), extra })
            {
                texts.Children.Add(new TextBlock { Text = text });
            }

            var splash = new Window
            {
                Content = texts,
                WindowStyle = WindowStyle.None,
                ResizeMode = ResizeMode.NoResize,
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                ShowInTaskbar = false,
                Topmost = true
            };
            splash.Show();
            if (Application.Current != null && Application.Current.MainWindow == splash)
            {
                Application.Current.MainWindow = null;
            }
            splash.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(splash.Close));
        }
    }
}
