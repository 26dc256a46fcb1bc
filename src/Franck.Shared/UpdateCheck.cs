using System;
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;

namespace Franck.Shared
{
    // Looks up the newest version of a program on Dravinex's website and offers the download page.
    public static class UpdateCheck
    {
        // One program a line, <title>=<version>; a version is a build date, yyyy-MM-dd.
        private const string VersionsUrl = "https://www.homepage.example/versions.txt";
        private const string DownloadUrl = "https://www.homepage.example/software";

        private static readonly TimeSpan CheckInterval = TimeSpan.FromDays(7);
        private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };

        // At start, when a check is due; a failure stays silent, as nobody asked for the check.
        public static async Task CheckAtStartupAsync(Window owner, string title, string currentVersion, DateTime? lastUpdateCheck, Action<DateTime> saveLastUpdateCheck)
        {
            if (!IsCheckDue(lastUpdateCheck, DateTime.Now)) return;
            try
            {
                await CheckAsync(owner, title, currentVersion, saveLastUpdateCheck, false);
            }
            catch (Exception)
            {
                // The next start tries again.
            }
        }

        // From the menu: checks at once and says what it found, or why it failed.
        public static async Task CheckNowAsync(Window owner, string title, string currentVersion, Action<DateTime> saveLastUpdateCheck)
        {
            try
            {
                await CheckAsync(owner, title, currentVersion, saveLastUpdateCheck, true);
            }
            catch (Exception ex)
            {
                MessageBox.Show(owner, "Can't check for updates: " + ex.Message, title, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        // Downloads the list and saves the date; offers a newer version, or says that there is none when asked to.
        private static async Task CheckAsync(Window owner, string title, string currentVersion, Action<DateTime> saveLastUpdateCheck, bool sayWhenNewest)
        {
            string versions = await Client.GetStringAsync(VersionsUrl);
            saveLastUpdateCheck(DateTime.Now);

            string newerVersion = FindNewerVersion(versions, title, currentVersion);
            if (newerVersion != null)
            {
                string message = "Version " + newerVersion + " of " + title + " is out." + Environment.NewLine + "Do you want to open the download page?";
                if (MessageBox.Show(owner, message, title, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    HyperlinkUtilities.OpenLink(DownloadUrl);
                }
            }
            else if (sayWhenNewest)
            {
                MessageBox.Show(owner, "You have the newest version of " + title + ".", title, MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        // A check is due when there was none yet, or the last one is at least a week old.
        internal static bool IsCheckDue(DateTime? lastUpdateCheck, DateTime now)
        {
            return lastUpdateCheck == null || now - lastUpdateCheck.Value >= CheckInterval;
        }

        // The version that the list holds for the title when it is newer than the current one; else null.
        internal static string FindNewerVersion(string versions, string title, string currentVersion)
        {
            foreach (string line in versions.Split('\n'))
            {
                string[] parts = line.Trim().Split('=');
                if (parts.Length == 2 && parts[0] == title
                    && DateTime.TryParseExact(parts[1], "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out _)
                    && string.CompareOrdinal(parts[1], currentVersion) > 0)
                {
                    return parts[1];
                }
            }
            return null;
        }
    }
}
