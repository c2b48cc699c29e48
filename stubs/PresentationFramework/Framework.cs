// Plain stand-in for the few WPF PresentationFramework types that the project's non-window code
// touches, so that it runs under Mono, which has no WPF. A message box is written to the error
// output and answers OK; nothing is shown.
using System.Reflection;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Windows
{
    public class FrameworkElement { }

    // Empty, so that a class holding a window or the application in a field loads (021's Program);
    // no window is shown and no application runs.
    public class Window : FrameworkElement { }

    public class Application { }

    public enum MessageBoxResult { None = 0, OK = 1, Cancel = 2, Yes = 6, No = 7 }

    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
        {
            Console.Error.WriteLine(messageBoxText);
            return MessageBoxResult.OK;
        }

        public static MessageBoxResult Show(string messageBoxText, string caption)
        {
            return Show(messageBoxText);
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            return Show(messageBoxText);
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return Show(messageBoxText);
        }
    }
}
