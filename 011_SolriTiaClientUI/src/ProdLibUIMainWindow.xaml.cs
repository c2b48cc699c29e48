using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Linq;
using System.Windows.Forms;

//Workaround für WinForms und WPF
using Keys = System.Windows.Input.Key;
using KeysConverter = System.Windows.Input.KeyConverter;
using Timer = System.Timers.Timer;
using Cursors = System.Windows.Input.Cursors;
using Cursor = System.Windows.Input.Cursor;
using Application = System.Windows.Application;
using UserControl = System.Windows.Controls.UserControl;
using Binding = System.Windows.Data.Binding;
using MessageBox = System.Windows.MessageBox;
using MesageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxImage = System.Windows.MessageBoxImage;
using MessageBoxResult = System.Windows.MessageBoxResult;
using Point = System.Windows.Point;
using System.Windows.Interop;
using System.Globalization;


namespace SolriTia.ClientUI
{
    /// <summary>
    /// Interaktionslogik für MainWindow.xaml
    /// </summary>
    public partial class ProdLibUI : Window
    {
        #region variables
        private bool isResizing = false;
        private Point startPosition;
        private Size startSize;
        
        #endregion

        #region Constructor
        public ProdLibUI()
        {
            InitializeComponent();
        }
        #endregion

        #region Controls

        #region Events
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            
        }

        #region ResizeWindow
        private void Image_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Überprüfen, ob das Image-Element für die Größenänderung ausgewählt ist
            if (sender is Image image)
            {
                Point mousePosition = e.GetPosition(image);
                // The point is kept in screen coordinates because the grip moves along with the
                // window while it is being dragged.
                startPosition = image.PointToScreen(new Point(mousePosition.X, mousePosition.Y)); // Startposition des Eventpunkts merken
                startSize = new Size(this.Width, this.Height); // Startgröße des Windows-Fensters merken
                isResizing = true; // Event für die Richtungs-Änderung aktivieren
                // Capturing the mouse keeps move and up events coming when the cursor leaves the
                // small grip.
                image.CaptureMouse(); // Capture Maus Eventpunkt
            }
        }

        private void Image_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Überprüfen, ob das Image-Element für die Größenänderung ausgewählt ist
            if (sender is Image image)
            {
                isResizing = false; // Event für die Richtungs-Änderung deaktivieren
                image.ReleaseMouseCapture(); // Capture Maus Eventpunkt beenden
            }
        }

        private void Image_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Überprüfen, ob die Maus bewegt wird und das Image-Element für die Größenänderung ausgewählt ist
            if (isResizing)
            {
                if (sender is Image image)
                {
                    image.CaptureMouse(); // Capture Maus Eventpunkt aufrufen und an diesem beibehalten um die Position zu verändern

                    // Berechnen der Mausbewegung relativ zur Startposition
                    Point mousePosition = e.GetPosition(image);
                    Point currentPosition = image.PointToScreen(new Point(mousePosition.X, mousePosition.Y));

                    // The deltas are taken from the screen point saved on mouse down, not from the
                    // previous move. The new size is always the start size plus the total drag, so
                    // rounding errors do not add up.
                    double xDelta = currentPosition.X - startPosition.X;
                    double yDelta = currentPosition.Y - startPosition.Y;


                    // Setzen Sie die neue Größe des Windows-Fensters
                    this.Width = System.Math.Max(this.MinWidth, startSize.Width + xDelta);
                    // The sum is kept at or above the minimum size when the grip is dragged
                    // above or left of the start, so height and width stay valid.
                    this.Height = System.Math.Max(this.MinHeight, startSize.Height + yDelta);

                }
            }
        }
        #endregion

        #region WindowSize
        /// <summary>
        /// This runs on every resize, including the one from mouse move, so the outline always
        /// follows the window.
        /// </summary>
        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The 40 matches the resize grip's right and bottom margins, so the outline ends where
            // the grip sits.
            double marginRight = 40;
            double marginBottom = 40;
            // The invariant culture keeps the decimal point a period. Under a culture that uses a
            // comma, the path string would not parse.
            string height = (this.ActualHeight - marginBottom).ToString(CultureInfo.InvariantCulture);
            string width = ((this.ActualWidth) - marginRight).ToString(CultureInfo.InvariantCulture);
            // Path outline: a rectangle from the origin to (width, height), with a tab along the
            // top whose right end curves down from x 330 to 356 at y 35. With the default 800x450
            // window, width is "760" and height is "410".
            string Geometrie = "M0,0 L0," + height + " L" + width + "," + height + " L" + width + ",35 L356,35 C 351,34.7 349.2,32.5 348,30 L340,10 C 337,3 335,0 330,0 L0,0";
            Path_Tab.Data = Geometry.Parse(Geometrie);
        }
        #endregion

        #endregion
        
        #endregion
    }
}
