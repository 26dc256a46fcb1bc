/*
 * Hosts a WebView2 browser that shows the link list of the own website, and keeps the window's
 * state in one LinksSettings object. The settings load when the window is built. Once the window
 * has loaded, the browser environment is created, and handlers send new windows and navigation
 * away from the own site to the outside browser. The list then opens at the stored bookmark index.
 * Closing saves the window position, and update checks store their date through the same settings
 * object.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using Franck.Shared;
using Microsoft.Web.WebView2.Core;

namespace Links
{
    public partial class MainWindow : Window
    {
        public const string CurrentVersion = "2026-10-15"; // build date of this version

        private const string UrlDravinex = "https://www.homepage.example/";
        private const string UrlLinkList = UrlDravinex + "links";
        private const string UrlSearch = UrlDravinex + "search";
        private const string UrlSoftware = UrlDravinex + "software";

        /// <summary>
        /// Loaded before the constructor body runs, so the stored position can be applied in the
        /// constructor.
        /// </summary>
        private readonly LinksSettings _settings = LinksSettings.Load();

        public MainWindow()
        {
            InitializeComponent();
            // When no position is stored, the window keeps the position from its markup.
            if (_settings.MainWindow != null) _settings.MainWindow.ApplyTo(this);
            Closing += MainWindow_Closing;
            Loaded += MainWindow_Loaded;
        }

        // Persists the date of the last update check.
        private void SaveLastUpdateCheck(DateTime date)
        {
            _settings.LastUpdateCheck = date;
            _settings.Save();
        }

        // Pages of our own website stay in the browser; external links and pop-up windows go to the outside browser. Then the link list opens at the last used position.
        private async void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            CoreWebView2Environment environment = await CreateEnvironmentAsync();
            // A null environment means CreateEnvironmentAsync has already shown the error, so the
            // window only closes.
            if (environment == null)
            {
                Close();
                return;
            }

            try 
            {
                // After this call succeeds, CoreWebView2 is set, so the handlers below can be
                // attached to it.
                await Browser.EnsureCoreWebView2Async(environment);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Can't start the browser: " + ex.Message, App.Title, MessageBoxButton.OK, MessageBoxImage.Error);
                Close();
                return;
            }

            Browser.CoreWebView2.NewWindowRequested += (_, args) =>
            {
                // Marking the request handled keeps WebView2 from opening its own pop-up window.
                args.Handled = true;
                HyperlinkUtilities.OpenLink(args.Uri);
            };
            Browser.CoreWebView2.NavigationStarting += (_, args) =>
            {
                // A link to the site's search page passes this test and stays here, while an
                // address on any other host is cancelled and opened outside.
                if (IsOwnWebsite(args.Uri)) return;
                args.Cancel = true;
                HyperlinkUtilities.OpenLink(args.Uri);
            };
            // The index becomes the URL fragment: 5 gives the link list with #5, and the default
            // -1 gives #-1.
            GoToBookmark(_settings.LastUsedIndex);

            // Not awaited, so the window stays usable while the check runs; SaveLastUpdateCheck is
            // the callback that stores the check date.
            UpdateCheck.CheckAtStartupAsync(this, App.Title, CurrentVersion, _settings.LastUpdateCheck, SaveLastUpdateCheck);
        }

        // Our own website and about: pages stay in the browser.
        internal static bool IsOwnWebsite(string url)
        {
            // The prefix test ignores case, and because the site prefix ends in a slash, a host
            // that only begins with the same name does not match.
            return url.StartsWith(UrlDravinex, StringComparison.OrdinalIgnoreCase)
                || url.StartsWith("about:", StringComparison.OrdinalIgnoreCase);
        }

        // Our own data folder for WebView2; the WebView2 runtime is needed.
        private static async Task<CoreWebView2Environment> CreateEnvironmentAsync()
        {
            try
            {
                // Runs before CreateAsync, so the old data is already in the new folder when the
                // environment opens it.
                LinksSettings.MoveOldWebView2Folder();
                // A null browser folder makes WebView2 use the installed runtime.
                return await CoreWebView2Environment.CreateAsync(null, LinksSettings.WebView2Folder);
            }
            catch (WebView2RuntimeNotFoundException)
            {
                MessageBox.Show("The Microsoft Edge WebView2 Runtime is not installed." + Environment.NewLine
                    + "Install it from https://developer.microsoft.com/microsoft-edge/webview2/ and start Dravinex's Links again.", App.Title, MessageBoxButton.OK, MessageBoxImage.Error);
                return null;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Can't start the browser: " + ex.Message, App.Title, MessageBoxButton.OK, MessageBoxImage.Error);
                return null;
            }
        }

        // Checked before the window shows up.
        public static bool CheckInternetConnection()
        {
            if (NetworkUtilities.IsConnectedToInternet()) return true;

            MessageBox.Show("You need an Internet connection to use Dravinex's Links.", App.Title, MessageBoxButton.OK, MessageBoxImage.Information);
            return false;
        }

        private void GoToBookmark(int index)
        {
            // Does nothing while the browser is not yet initialized.
            Browser.CoreWebView2?.Navigate(UrlLinkList + "#" + index);
        }

        // Reloads the loaded page; before the first document it goes to the site's link list instead.
        private void ReloadMenuItem_Click(object sender, RoutedEventArgs e)
        {
            CoreWebView2 coreWebView = Browser.CoreWebView2;
            if (coreWebView == null) return;
            try
            {
                // Before any page has loaded, Source is empty or about:blank, so there is nothing
                // to reload.
                if (string.IsNullOrEmpty(coreWebView.Source) || coreWebView.Source == "about:blank")
                {
                    coreWebView.Navigate(UrlLinkList);
                }
                else
                {
                    coreWebView.Reload();
                }
            }
            catch (Exception)
            {
                // Any failure of Reload falls back to loading the link list.
                coreWebView.Navigate(UrlLinkList);
            }
        }

        private async void CheckForUpdatesMenuItem_Click(object sender, RoutedEventArgs e)
        {
            await UpdateCheck.CheckNowAsync(this, App.Title, CurrentVersion, SaveLastUpdateCheck);
        }

        private void AboutMenuItem_Click(object sender, RoutedEventArgs e)
        {
            AboutWindow aboutWindow = new AboutWindow(App.Title, CurrentVersion, 2003);
            aboutWindow.Owner = this;
            aboutWindow.ShowDialog();
        }

        private void SoftwareMenuItem_Click(object sender, RoutedEventArgs e)
        {
            HyperlinkUtilities.OpenLink(UrlSoftware);
        }

        private void SearchMenuItem_Click(object sender, RoutedEventArgs e)
        {
            HyperlinkUtilities.OpenLink(UrlSearch);
        }

        private void ExitMenuItem_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void StayOnTopMenuItem_Click(object sender, RoutedEventArgs e)
        {
            Topmost = StayOnTopMenuItem.IsChecked;
        }

        private void MainWindow_Closing(object sender, CancelEventArgs e)
        {
            // Keeps the previous position when none can be taken.
            _settings.MainWindow = WindowPosition.Of(this) ?? _settings.MainWindow;
            // Runs on every close, including closes after a failed browser start.
            _settings.Save();
        }
    }
}
