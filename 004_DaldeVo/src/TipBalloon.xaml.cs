using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace DaldeVo
{
    /// <summary>
    /// Interaction logic for TipBalloon.xaml
    /// </summary>
    public partial class TipBalloon : Window
    {
        DispatcherTimer timer = new DispatcherTimer();

        public TipBalloon()
        {
            InitializeComponent();
            // Defaults that callers may override before Show, because they are only applied in
            // Window_Loaded.
            this.ShowMilliSeconds = 2000;
            this.BackgroungBrush = Brushes.Firebrick ;
        }

        public void SetPosition(double left, double top)
        {
            this.Left = left;
            this.Top = top;
        }

        /// <summary>
        /// The tip balloon shows the time in ms. Set or Get
        /// </summary>
        public int ShowMilliSeconds { get; set; }
        /// <summary>
        /// The Background of the balloon .Set og Get
        /// </summary>
        public Brush BackgroungBrush { get; set; }
        /// <summary>
        /// Header text .Set or Get
        /// </summary>
        public string HeaderText { get; set; }
        /// <summary>
        /// The text of the baloon. Set or Get
        /// </summary>
        public string Text { get; set; }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Properties are copied to the controls only on load, so changes made after the window
            // is shown have no effect.
            this.Path_Tip.Fill = BackgroungBrush;
            this.TextBlock_HeaderText.Text = this.HeaderText;
            this.TextBlock_Text.Text = this.Text;


            // TimeSpan(long) counts 100 ns ticks, and 1 ms is 10,000 ticks. For example, 2000 ms
            // gives 20,000,000 ticks, which is 2 s.
            timer.Interval = new TimeSpan(ShowMilliSeconds * 10 * 1000);
            timer.Tick += new EventHandler(Timer_Tick);
            timer.Start();
        }

        void Timer_Tick(object sender, EventArgs e)
        {
            // Stops the timer first so a late tick cannot call Close on a closed window.
            timer.Stop();
            this.Close();
        }

        private void Button_OK_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        // Get the file path of the dll or exe
        public static string GetExecutingAssemblyFilepath(bool onlyfolder)
        {
            // CodeBase is a file URI. Unescaping turns "%20" back into spaces, and the slashes are
            // then changed to Windows separators.
            UriBuilder uri = new UriBuilder(System.Reflection.Assembly.GetExecutingAssembly().CodeBase);

            string result = Uri.UnescapeDataString(uri.Path);
            result = result.Replace('/', '\\');
            if (onlyfolder == true)
            {
                // With onlyfolder true, returns the directory without the file name.
                return System.IO.Path.GetDirectoryName(result);
            }
            else
            {
                return result;
            }
        }

        private void Link_SolriTia_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.vendor.example");
        }

    }
}
