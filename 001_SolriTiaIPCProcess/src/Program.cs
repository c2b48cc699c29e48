/*
 * Hosts one UI window in its own process and links it to a client process through a pair of named
 * pipes. Main reads the pipe names, the client window handle and which window to create from the
 * command line, then runs a WPF App. OnStartup builds the chosen window and only then calls
 * InitializeIPC, because the invoker and the callback read the window fields when they are
 * constructed. Incoming calls go through IPCAppsInvoker and outgoing events go through
 * IPCCallback. While the hosted window is shown, it is parented to the client window.
 */
using System;
using System.Windows.Forms;
using SolriTia.ClientUI;
using SolriTia.IPCCommon;
using SolriTia.WebLib;
using ElreRia;
using VeldeVo.CommandLine;
using VeldeVo;
using System.Drawing;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows;

using System.IO;

namespace SolriTia.IPCProcess
{
    static class Program
    {
        static string _clientPipe = null;
        static string _serverPipe = null;
        static IPCClientServer _clientServer = null;
        public static App _app = null;
        public static string _appId = null;
        static IPCGenericInvoker _invoker = null;
        static IPCCallback _callback = null;
        public static IntPtr _clientWindowHwnd = IntPtr.Zero;

        [STAThread]
        static void Main(string[] args)
        {
            // Missing options fall back to defaults: a missing ClientWindowHwnd gives IntPtr.Zero,
            // and a missing App value gives "MainWindow".
            Args.Parse(args, "");
            _clientPipe = Args.AsString("ClientPipe", null);
            _serverPipe = Args.AsString("ServerPipe", null);
            _clientWindowHwnd = new IntPtr(Args.AsLong("ClientWindowHwnd", 0L));
            _appId = Args.AsString("App", "MainWindow");

            _app = new App();
            _app.Run();
        }

        public static void InitializeIPC()
        {
            _invoker = new IPCAppsInvoker();
            // The server pipe name is passed first and the client pipe name second, and incoming
            // calls are dispatched to the invoker.
            _clientServer = new IPCClientServerNamedPipe(_serverPipe, _clientPipe);
            _clientServer.RunServer(_invoker, false);
            _callback = new IPCCallback(_clientServer, _app._mainWindow, _app._webLibWindow, _clientWindowHwnd);
        }
    }

    public class App : System.Windows.Application
    {
        public MainWindow _mainWindow = null;
        public WebLibForm _webLibWindow = null;

        protected override void OnStartup(StartupEventArgs e)
        {
            // Any App value other than these two creates no window, yet IPC still starts with both
            // fields null, so the invoker registers no instances.
            if (Program._appId == "MainWindow")
            {
                _mainWindow = new MainWindow();
                _mainWindow.ShowInTaskbar = true;
            }
            else if (Program._appId == "WebLib")
            {
                _webLibWindow = new WebLibForm(false);
                // A form cancelled during construction shuts the app down before InitializeIPC, so
                // no pipes are opened.
                if (_webLibWindow.Cancelled)
                {
                    Shutdown();
                    return;
                }
                _webLibWindow.ShowInTaskbar = true;
            }

            Program.InitializeIPC();

            if (_mainWindow != null)
            {
                _mainWindow.OnShow += OnShowBrowserWindow;
            }

            if (_webLibWindow != null)
            {
                _webLibWindow.OnShow += OnShowBrowserWindow;
            }
        }

        /// <summary>
        /// Loads the supplier dataset for the GUID. If the file exists and its first Supplier row
        /// has a non-empty icon GUID, it converts that .ico to a full-size ImageSource for the
        /// window. A missing file or an empty GUID leaves the icon unchanged.
        /// </summary>
        public void SetMainWindowIcon(string supplierGUID)
        {
            if (_mainWindow == null) return;

            string supplierPath = Helpers.GetSupplierDatasetPath(supplierGUID);
            if (File.Exists(supplierPath))
            {
                SupplierDataset supplier = new SupplierDataset();
                supplier.SafeReadXml(supplierPath);

                if (!supplier.Supplier[0].IsIcoFileGUIDNull() && supplier.Supplier[0].IcoFileGUID != "")
                {
                    System.Drawing.Icon icon = new System.Drawing.Icon(Helpers.GetFullFilePathOnDisk(supplier, supplier.Supplier[0].IcoFileGUID));
                    ImageSource image = Imaging.CreateBitmapSourceFromHIcon(
                        icon.Handle,
                        new System.Windows.Int32Rect(0, 0, icon.Width, icon.Height),
                        BitmapSizeOptions.FromEmptyOptions());
                    _mainWindow.Icon = image;
                }
            }
        }

        /// <summary>
        /// Uses the handle of whichever window this process hosts. Showing sets the client window
        /// as parent, then brings the browser and then the client to the foreground, which leaves
        /// the client on top. Hiding clears the parent. A zero handle does nothing.
        /// </summary>
        public void OnShowBrowserWindow(object sender, bool show)
        {
            IntPtr browserHwnd = IntPtr.Zero;
            if (_mainWindow != null)
            {
                browserHwnd = _mainWindow.WindowHandle;
            }
            if (_webLibWindow != null)
            {
                browserHwnd = _webLibWindow.Handle;
            }
            if (browserHwnd != IntPtr.Zero)
            {
                if (show)
                {
                    ProcessTools.SetParentWindow(browserHwnd, Program._clientWindowHwnd);

                    ProcessTools.SetForeground(browserHwnd);
                    ProcessTools.SetForeground(Program._clientWindowHwnd);
                }
                else
                {
                    ProcessTools.SetParentWindow(browserHwnd, IntPtr.Zero);
                }
            }
        }

        public void ShowMainWindow()
        {
            if (Program._app._mainWindow != null)
            {
                Program._app._mainWindow.Show();
                ProcessTools.SetParentWindow(Program._app._mainWindow.WindowHandle, Program._clientWindowHwnd);
            }
        }

        public void ShowWebLibWindow()
        {
            if (Program._app._webLibWindow != null)
            {
                Program._app._webLibWindow.Show();
                ProcessTools.SetParentWindow(Program._app._webLibWindow.Handle, Program._clientWindowHwnd);
            }
        }

        public void HideWebLibWindow()
        {
            if (Program._app._webLibWindow != null)
            {
                Program._app._webLibWindow.Hide();
            }
        }
    }

    /// <summary>
    /// Registers the hosted window as an invocation target for the base invoker. This works only if
    /// the invoker is built after OnStartup has created the window.
    /// </summary>
    class IPCAppsInvoker : IPCGenericInvoker
    {
        public IPCAppsInvoker()
        {
            if (Program._app._mainWindow != null)
            {
                Instances.Add(Program._app._mainWindow);
            }
            if (Program._app._webLibWindow != null)
            {
                Instances.Add(Program._app._webLibWindow);
            }
        }


        /// <summary>
        /// Show, ShowWebLib and HideWebLib return an empty response without reaching the base
        /// invoker. MainSupplierGUID with exactly one argument updates the icon and then still
        /// falls through to base.Invoke. With any other argument count, only the base invoker
        /// handles it.
        /// </summary>
        public override IPCResponse Invoke(IPCCall call)
        {
            if (call.Member == "Show")
            {
                Program._app.ShowMainWindow();
                return new IPCResponse();
            }
            if (call.Member == "ShowWebLib")
            {
                Program._app.ShowWebLibWindow();
                return new IPCResponse();
            }
            if (call.Member == "HideWebLib")
            {
                Program._app.HideWebLibWindow();
                return new IPCResponse();
            }
            if (call.Member == "MainSupplierGUID" && call.Args.Count == 1)
            {
                string supplierGUID = call.Args.At(0).AsString();
                Program._app.SetMainWindowIcon(supplierGUID);
            }

            return base.Invoke(call);
        }
    }
}
