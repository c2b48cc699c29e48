/*
 * A progress window that long-running download and install code updates through tick, text, label
 * and setTopLabel. Each update can force a redraw and then pump the Windows Forms message loop, so
 * the window keeps painting while the caller holds the thread. Cancel only sets cancelled and
 * shows "Cancelled", so callers have to poll cancelled to stop. close and show forward to the
 * Window methods.
 */
using VeldeVo;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WindowsFormsApplication = System.Windows.Forms.Application;

namespace SolriTia.ClientUI
{   
    /// <summary>
    /// Interaction logic for ProgressBar.xaml
    /// </summary>
    public partial class ProgressBar : Window, FormHackWrapperInterface
    {
        public bool cancelled { get; set; }
        public ProgressBar()
        {
            InitializeComponent();
            cancelled = false;
        }
        
        private void Border_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Setting e.Handled to true will prevent dragging the supplier name by the border
            e.Handled = true;
            this.DragMove();
        }

        /// <summary>
        /// The percentage is worked out in integer arithmetic, multiplying before dividing. For
        /// example, done 1 and total 3 gives 100/3 = 33. A total of 0 fills the bar to Maximum
        /// instead of dividing by zero. When downloading, both numbers are shown as sizes through
        /// b2t; otherwise they are shown as plain counts.
        /// </summary>
        public void tick(long done, long total, bool downloading = true, bool refresh = true)
        {
            if (total != 0)
            {
                ProgressBar_Progress.Value = (int)(100 * done / total);
            }
            else
            {
                ProgressBar_Progress.Value = ProgressBar_Progress.Maximum;
            }
            if (downloading)
            {
                downloadingLabel.Text = "Downloading:";
                progressLabel.Text = b2t(done) + "  /  " + b2t(total);
            }
            else
            {

                progressLabel.Text = done.ToString() + "  /  " + total;
                downloadingLabel.Text = "Installing:";
            }
            if (refresh)
            {                
                this.refresh();
            }
        }
        public void text(string text = "Finalizing installation", bool refresh = true)
        {           
            progressLabel.Text = text;
            if (refresh)
            {
                this.refresh();               
            }
        }

        public void label(string text = "Downloading", bool refresh = true)
        {
            downloadingLabel.Text = text;
            if (refresh)
            {               
                this.refresh();
            }
        }
        public void setTopLabel(string text = "Updating library", bool refresh = true)
        {
            topLabel.Text = text;
            if (refresh)
            {
                this.refresh();
            }
        }
        /// <summary>
        /// Redraws the window first, then processes pending window messages so the window can
        /// respond while the caller's loop goes on.
        /// </summary>
        private void refresh()
        {
            this.Refresh();
            WindowsFormsApplication.DoEvents();
        }
        /// <summary>
        /// Uses decimal units and moves to the next unit at 2000, truncating rather than rounding.
        /// For example, 1999 gives "1999B", 1500000 gives "1500kB", and 2500000 gives
        /// 2500000/1000000 = 2.5, shown as "2MB".
        /// </summary>
        private string b2t(long b)
        {
            if (b < 2000d)
            {
                return b.ToString() + "B";
            }
            else if (b < 2000000d)
            {
                return ((int)(b / 1000d)).ToString() + "kB";
            }
            else if (b < 2000000000d)
            {
                return ((int)(b / 1000000d)).ToString() + "MB";
            }
            else
            {
                return ((int)(b / 1000000000d)).ToString() + "GB";
            }
        }

        /// <summary>
        /// Neither closes the window nor stops any work: it only sets the flag and replaces the
        /// progress text.
        /// </summary>
        private void Cancel_Click_1( object sender, RoutedEventArgs e)
        {
            cancelled = true;
            text("Cancelled");
        }

        public void close()
        {
            this.Close();
        }

        public void show()
        {           
            this.Show();
        }


    }
}
