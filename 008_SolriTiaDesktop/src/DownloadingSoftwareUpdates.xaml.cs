/*
 * Code-behind for the window that UpdateSoftware shows while a new build downloads and closes
 * afterwards.
 */
using System.Windows;
using System.Windows.Controls;

namespace SolriTia.Desktop
{
    /// <summary>
    /// Interaction logic for DownloadingSoftwareUpdates.xaml
    /// </summary>
    public partial class DownloadingSoftwareUpdates : Window
    {

        public DownloadingSoftwareUpdates()
        {
            InitializeComponent();
        }
    }
}
