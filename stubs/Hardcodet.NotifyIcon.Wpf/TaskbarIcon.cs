// Plain stand-in for Hardcodet's TaskbarIcon, written from this project's calls (008 App.xaml.cs and
// NotifyIconResources.xaml). There is no notification area here: the icon is not shown, a balloon is not
// shown, and so none of the tray's events (balloon shown or clicked, right mouse button up) is ever raised.
// The element keeps what is set on it (Tag, IconSource) as any WPF element does.
using System;
using System.Windows;
using System.Windows.Media;

namespace Hardcodet.Wpf.TaskbarNotification
{
    public class TaskbarIcon : FrameworkElement, IDisposable
    {
        // The tray icon's picture, as its XAML resource sets it.
        public ImageSource IconSource { get; set; }

        public event RoutedEventHandler TrayBalloonTipShown;
        public event RoutedEventHandler TrayBalloonTipClicked;
        public event RoutedEventHandler TrayRightMouseUp;

        // No notification area: the balloon is not shown.
        public void ShowBalloonTip(string title, string message, BalloonIcon symbol)
        {
        }

        // No icon was put in the tray, so there is none to take out.
        public void Dispose()
        {
        }
    }

    public enum BalloonIcon
    {
        Info
    }
}
