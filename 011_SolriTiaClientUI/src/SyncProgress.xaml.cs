using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SolriTia.ClientUI
{  
    /// <summary>
    /// Interaction logic for SyncProgress.xaml
    /// </summary>
    public partial class SyncProgress : Window
    {
        public SyncProgress()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The handled event does not bubble further, and DragMove moves this borderless window.
        /// </summary>
        private void Border_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Setting e.Handled to true will prevent dragging the supplier name by the border
            e.Handled = true;
            this.DragMove();
        }
        
    }
}
