using System.Windows;
using System.Windows.Controls;

namespace SolriTia.ClientUI
{
    /// <summary>
    /// Shown while the latest software version is fetched (UpdateManager.CheckForSoftwareUpdates).
    /// </summary>
    public class CheckForUpdates : Window
    {
        public CheckForUpdates()
        {
            Title = "SolriTia";
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            Content = new TextBlock { Text = "Checking for updates...", Margin = new Thickness(20) };
        }
    }

    /// <summary>
    /// Shown while the latest setup is downloaded (UpdateManager.DownloadAndInstallLatestSetup).
    /// </summary>
    public class DownloadingWindow : Window
    {
        public DownloadingWindow()
        {
            Title = "SolriTia";
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            Content = new TextBlock { Text = "Please wait while SolriTia is downloading...", Margin = new Thickness(20) };
        }
    }
}
