using System.Windows;

namespace DaldeVo
{
    public  class MsgBox
    {
        /// <summary>
        /// show a error window, where you can open a link url in default browser
        /// </summary>
        /// <param name="message">message text</param>
        /// <param name="caption">window header / caption text</param>
        /// <param name="linkinformation">link url, link</param>
        public static void Show(string message, string caption, string linkinformation)
        {
            // ShowDialog blocks until the window closes, so Show returns only after the user
            // dismisses it.
            ErrorWindow window = new ErrorWindow(message, caption, linkinformation);
            window.ShowDialog();
        }

        /// <summary>
        /// show a error window, where you can read included info, and click for copy into clipboard
        /// </summary>
        public static void ShowErrorInfo(string message, string caption)
        {
            // Modal like Show, but with no link and with a Copy button for the message.
            ErrorInfoWindow window = new ErrorInfoWindow(message, caption);
            window.ShowDialog();
        }
    }
}
