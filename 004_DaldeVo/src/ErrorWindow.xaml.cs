/*
 * Shows an error message and caption, plus an optional link described by a "text|target" string.
 * An empty or null link string hides the link. Otherwise the text before the first '|' is shown
 * and the part after it becomes the target; with no '|', the text is used as both. Clicking the
 * link passes the stored target to Process.Start.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DaldeVo
{
    /// <summary>
    /// Interaction logic for ErrorWindow.xaml
    /// </summary>
    public partial class ErrorWindow : Window
    {
        string linkurl="";

        public ErrorWindow(string message, string caption, string linkinformation)
        {
            InitializeComponent();

            TextBlock_Message.Text = message;
            TextBlock_Caption.Text = caption;

            if (string.IsNullOrEmpty(linkinformation))
            {
                Link_Link.Visibility = Visibility.Collapsed;
            }
            else
            {
                Link_Link.Visibility = Visibility.Visible;
                // Parts after the second are ignored. For example, "Docs|help.html" shows "Docs"
                // and targets "help.html", while "Docs" alone shows and targets "Docs".
                string[] linkinfos = linkinformation.Split(new char[] { '|' });
                string linktext = linkinfos[0] ;
                string linkurl_temp = linktext;
                if (linkinfos.Length > 1)
                {
                    linkurl_temp = linkinfos[1];
                }

                Link_Link.Text = linktext;
                this.linkurl = linkurl_temp;
            }

        }

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            this.DragMove();
        }

        private void TextBlock_Close_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        private void Link_Link_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Any exception thrown while starting the target is caught and ignored, so a link
                // that cannot be opened simply does nothing.
                System.Diagnostics.Process.Start(linkurl);
            }
            catch { }
            
        }
    }
}
