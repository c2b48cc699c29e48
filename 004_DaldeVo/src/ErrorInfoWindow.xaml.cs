/*
 * Shows an error message and caption in a window that is dragged by pressing on its border, copies
 * the message to the clipboard on one click and closes on another.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DaldeVo
{
    /// <summary>
    /// Interaction logic for ErrorInfoWindow.xaml
    /// </summary>
    public partial class ErrorInfoWindow : Window
    {
        /// <summary>
        /// The copy handler reads this field, which holds the text given at construction, rather
        /// than reading the text box.
        /// </summary>
        string message = "";

        public ErrorInfoWindow(string message, string caption)
        {
            InitializeComponent();
            
            this.message = message;
            TextBox_Message.Text = message;
            TextBlock_Caption.Text = caption ;
        }

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            // DragMove needs the left button held down, which is the case inside this
            // MouseLeftButtonDown handler.
            this.DragMove();
        }

        private void TextBlock_Copy_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Clipboard.SetText(message);
        }

        private void TextBlock_Close_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }
    }
}
