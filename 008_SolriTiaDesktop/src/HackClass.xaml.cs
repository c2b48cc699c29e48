/*
 * Builds the tray icon's context menu in code each time it opens, with one item that starts the
 * manager application and one that shuts down this process. The items are bound to DelegateCommand
 * instances that the command properties create fresh on every read. LaunchSolriTia is static and
 * is also called from NotifyIconViewModel.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Reflection;
using System.IO;

using System.Drawing;

using System.Xml.Serialization;
using System.Windows;
using System.Windows.Controls;
using ElreRia;
using VeldeVo;

namespace SolriTia.Desktop
{
    /// <summary>
    /// Interaction logic for NotifyIconResources.xaml
    /// </summary>
    public partial class HackClass : ResourceDictionary
    {
        public HackClass()
        {
        }

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        ContextMenu cm;

        /// <summary>
        /// Creates a new menu at the mouse position on every opening; the reference is kept in cm
        /// so the mouse handler can hide the menu.
        /// </summary>
        private void OnContextMenuOpening(object sender, RoutedEventArgs e)
        {
            var graphics = Graphics.FromHwnd(IntPtr.Zero);
            var dpiFactorX = graphics.DpiX / 96.0;
            var dpiFactorY = graphics.DpiY / 96.0;

            cm = new ContextMenu();
            MenuItem mi = new MenuItem();
            mi.Header = "Launch SolriTia";
            mi.Command = ShowWindowCommandBrowse;
            MenuItem mi1 = new MenuItem();
            mi1.Header = "Exit";
            mi1.Command = ExitApplicationCommand;
            cm.Items.Add(mi);
            cm.Items.Add(mi1);
            cm.Placement = System.Windows.Controls.Primitives.PlacementMode.MousePoint;
            cm.Visibility = Visibility.Visible;
            cm.IsOpen = true;
            cm.IsMouseDirectlyOverChanged += Ev_IsMouseDirectlyOverChanged;

        }

        /// <summary>
        /// Hides the menu once the pointer is over the menu element itself rather than over one of
        /// its items.
        /// </summary>
        private void Ev_IsMouseDirectlyOverChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue == true)
            {
                cm.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Enabled only while this process has no main window; each read returns a new command
        /// object.
        /// </summary>
        public System.Windows.Input.ICommand ShowWindowCommandBrowse
        {
            get
            {
                return new DelegateCommand
                {
                    CanExecuteFunc = () => System.Windows.Application.Current.MainWindow == null,
                    CommandAction = () => {

                        LaunchSolriTia(); 
                    },
                };
            }
        }
        /// <summary>
        /// Starts SolriTia Manager.exe from the SolriTia.Application subfolder or shows the path it
        /// expected; unlike OpenLibraryManager, it doesn't look for a running copy first.
        /// </summary>
        public static void LaunchSolriTia()
        {

            string appDir = AssemblyDirectory;
            string exeFilePath = FileHelpers.PathCombine(appDir, "\\SolriTia.Application\\SolriTia Manager.exe");
            if (File.Exists(exeFilePath))
            {
                Process process = new Process();
                ProcessStartInfo psi = new ProcessStartInfo(exeFilePath);
                psi.WorkingDirectory = FileHelpers.PathCombine(appDir, "\\SolriTia.Application");
                Process.Start(psi);
            }
            else
            {
                MessageBox.Show("Could not find " + exeFilePath, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Converts the assembly's file URI to a local path and returns its folder, with escapes
        /// such as %20 turned back into spaces.
        /// </summary>
        public static string AssemblyDirectory
        {
            get
            {
                return Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);
            }
        }

        /// <summary>
        /// Has no CanExecuteFunc, so DelegateCommand reports it as always available.
        /// </summary>
        public System.Windows.Input.ICommand ExitApplicationCommand
        {
            get
            {
                return new DelegateCommand
                {
                    CommandAction = () => System.Windows.Application.Current.Shutdown(),
                };
            }
        }

    }

}
