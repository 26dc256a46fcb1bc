using System;
using System.Diagnostics;
using System.Windows;

namespace Franck.Shared
{
    // Links that open outside the program.
    public static class HyperlinkUtilities
    {
        // Opens the address in the user's default browser; when that fails, a message says why.
        public static void OpenLink(string url)
        {
            try
            {
                Process.Start(new ProcessStartInfo(url) { UseShellExecute = true })?.Dispose();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Can't open the link " + url + ": " + ex.Message, "Link", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
