/*
 * A WPF user control that shows a list of items under a search bar, with an optional warning
 * strip, colored by the panel's theme. Both constructors create the CustomSearch with the current
 * theme color before InitializeComponent and add it to the search container afterwards. Clicking a
 * list item reads its Tag as a command string and raises CADCommandCalled with it when it is
 * non-empty. While search results are hidden, the control writes its settings name to
 * Generator.ActiveTabName. Non-AutoCAD platforms do this on visibility changes, and AutoCAD does
 * it through a window hook on paint messages.
 */
using VeldeVo;
using static VeldeVo.ConstsAndEnums;
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Interop;

namespace MelsaZa
{
    /// <summary>
    /// Interaction logic for SupplierList.xaml
    /// </summary>
    public partial class SupplierList : UserControl
    {
        public PanelSettings Settings;
        public CustomSearch SearchControl { get; set; }

        public SupplierList(string name)
        {
            // Without explicit settings the panel defaults to the Revit platform and the Revit
            // theme.
            Settings = new PanelSettings(name, CADSoftware.Revit, PanelSettings.ThemeColors.kRevit);
            SearchControl = new CustomSearch(Settings.ThemeColor);
            InitializeComponent();
            // This must follow InitializeComponent because it writes to the named elements
            // _mainGrid and _lvSuppliers.
            SetThemeColors();
            //add search control to search container
            _spSearchBarContainer.Children.Add(SearchControl);

        }
        public SupplierList(PanelSettings settings)
        {
            Settings = settings;
            SearchControl = new CustomSearch(Settings.ThemeColor);
            InitializeComponent();
            SetThemeColors();
            //add search control to search container
            _spSearchBarContainer.Children.Add(SearchControl);

        }
        /// <summary>
        /// The list shows whatever collection is passed here, replacing the previous source.
        /// </summary>
        public void SetListItems(IEnumerable items)
        {
            _lvSuppliers.ItemsSource = items;
        }
        public void ChangeThemeColors(PanelSettings.ThemeColors newColor)
        {
            // The stored theme is updated first because SetThemeColors reads it from Settings.
            Settings.ThemeColor = newColor;
            SearchControl.SetThemeColors(newColor);
            SetThemeColors();
        }
        public void ShowWarning(string txtWarning)
        {
            _tbWarning.Text = txtWarning;
            _spWarning.Visibility = System.Windows.Visibility.Visible;
        }
        public void HideWarning()
        {
            _spWarning.Visibility = System.Windows.Visibility.Collapsed;
        }
        private void SetThemeColors()
        {
            // A theme value not listed here leaves the current colors unchanged.
            switch (Settings.ThemeColor)
            {
                case PanelSettings.ThemeColors.kAcadDARK:
                    _mainGrid.Background = new SolidColorBrush(Color.FromArgb(255, 59, 68, 83));
                    _lvSuppliers.Foreground = Brushes.White;
                    break;
                case PanelSettings.ThemeColors.kAcadLIGHT:
                    _mainGrid.Background = new SolidColorBrush(Color.FromArgb(255, 245, 245, 245));
                    _lvSuppliers.Foreground = Brushes.Black;
                    break;
                case PanelSettings.ThemeColors.kRevit:
                    _mainGrid.Background = Brushes.White;
                    _lvSuppliers.Foreground = Brushes.Black;
                    break;
            }
        }
        //event handler for click on a supplier list item
        private void ListViewItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The handler does nothing when the sender is not a ListViewItem.
            var item = sender as ListViewItem;
            if (item != null)
            {
                //get the command associated with this item
                var command = item.Tag?.ToString();
                //only invoke if command is not null or empty
                if (!String.IsNullOrEmpty(command))
                {
                    CADCommandCalledEventArgs cadComArgs = new CADCommandCalledEventArgs();
                    cadComArgs.CommandArgs = command;
                    OnCADCommandCalled(cadComArgs);
                }
            }
        }
        protected virtual void OnCADCommandCalled(CADCommandCalledEventArgs e)
        {
            // Copying the delegate to a local keeps the null check and the call on the same
            // subscriber list.
            EventHandler<CADCommandCalledEventArgs > handler = CADCommandCalled;
            handler?.Invoke(this, e);
        }
        public event EventHandler<CADCommandCalledEventArgs> CADCommandCalled;

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // For AutoCAD the WndProc hook does this instead.
            if (!Generator.SearchResultsVisible && Settings.Platform != CADSoftware.AutoCAD)
            {
                Generator.ActiveTabName = Settings.Name;
            }
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The hook is attached on Loaded because a control has a presentation source only once
            // it is connected to a window. If no source is found, no hook is added.
            if (Settings.Platform == CADSoftware.AutoCAD)
            {
                var source = PresentationSource.FromVisual(this) as HwndSource;
                if (source != null)
                {
                    source.AddHook(new HwndSourceHook(WndProc));
                }
            }
        }

        private static uint WM_PAINT = 0x000F;
        /// <summary>
        /// Being static, the hook finds its panel through the window's root visual. If that root is
        /// not a SupplierList, the cast throws and the exception is ignored.
        /// </summary>
        private static IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (!Generator.SearchResultsVisible && msg == WM_PAINT)
            {
                try
                {
                    var panel = (SupplierList)HwndSource.FromHwnd(hwnd).RootVisual;
                    Generator.ActiveTabName = panel.Settings.Name;
                }
                catch { }
            }
            // handled is never set, so every message still goes on to normal processing.
            return IntPtr.Zero;
        }
    }
}
