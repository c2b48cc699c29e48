// Plain stand-in for CefSharp.Wpf, written from this project's calls: 011 (MainWindow.AlternativeFilters) only imports the
// namespace and hosts the WinForms browser instead, so the WPF browser control here has no members of its own.
using System.Windows.Controls;

namespace CefSharp.Wpf
{
    public class ChromiumWebBrowser : ContentControl
    {
    }
}
