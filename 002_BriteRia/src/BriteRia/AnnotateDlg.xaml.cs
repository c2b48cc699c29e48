/*
 * Dialog window that closes itself with a true DialogResult when its annotate button is clicked.
 */
using System.Windows;

namespace BriteRia
{
    /// <summary>
    /// Interaction logic for AnnotateDlg.xaml
    /// </summary>
    public partial class AnnotateDlg : Window
    {
        public AnnotateDlg()
        {
            InitializeComponent();
        }

        private void buttonAnnotate_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }
    }
}
