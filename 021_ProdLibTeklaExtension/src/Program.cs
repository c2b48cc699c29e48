using System;
using System.Diagnostics;
using System.Globalization;
using System.IO.Packaging;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Threading;
using System.Windows;
using Control = System.Windows.Forms.Control;
using SolriTia.ClientUI;
using VeldeVo;
using VeldeVo.CommandLine;
using ProdLib_TeklaExtension;
using Tekla.Structures;
using Tekla.Structures.Drawing;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using Application = System.Windows.Application;
using Point = System.Windows.Point;
using Timer = System.Windows.Forms.Timer;
using Window = System.Windows.Window;
using System.Linq;
using ElreRia;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Catalogs;
using System.Windows.Media;
using netDxf;
using netDxf.Header;
using netDxf.Units;
using netDxf.Entities;

namespace ProdLib_TeklaExtension
{
	/// <summary>
	/// Shows the library window owned by the host, exits when the host goes away, and lets only one
	/// copy run.
	/// </summary>
	static class Program
	{
		public enum TeklaPluginType
		{
			Drawing,
			Model
		}

		private static SolriTia.ClientUI.MainWindow _mainWindow = null;
		private static Application _app = null; 
		public static IntPtr _clientWindowHwnd = IntPtr.Zero;
		public static TeklaPluginType _pluginType = TeklaPluginType.Drawing;

		/// <summary>
		/// Checking if Tekla is runnign. Exit application if not.
		/// </summary>
		private static Timer timer = new Timer();

		/// <summary>
		/// Checking if another Prodlib Tekla plugin is already running. Exit application if yes.
		/// </summary>
		private static Mutex _singleInstanceMutex = new Mutex(true, "{87884616-62B7-4724-8000-AB9ACD794D73}");

		/// <summary>
		/// Runs every two seconds. It shuts down both when the host reports no connection and when
		/// a model query throws, which covers a host that is hanging or closing.
		/// </summary>
		public static void checkTeklaCOnnection(object sender, EventArgs e)
		{
			if (_app == null) return;
			Model m = new Model();
			if (m == null || !m.GetConnectionStatus())
			{
				_app.Shutdown();
			}
			else
			{
				try
				{
					m.GetInfo();
				}
				catch
				{
					_app.Shutdown();
				}
			}
		}

       
        [STAThread]
        public static void Main(string[] args)
        {
            try
            {
				// The timer starts before any startup checks; a message box shown before _app.Run
				// already handles its ticks, so the handler waits for _app.
				timer.Tick += new EventHandler(checkTeklaCOnnection);
				timer.Interval = 2000;
				timer.Start();

				if (!_singleInstanceMutex.WaitOne(TimeSpan.Zero, true))
				{
					// The exception goes to the catch below, which shows the message box and ends
					// Main without starting a UI.
					throw new Exception("Another instance is running.");
				}

				var model = new Model();
				var teklaIsRunning = model.GetConnectionStatus();

				if (!teklaIsRunning)
				{
					throw new Exception("Tekla Structures is not running.");
				}

				// Quit as soon as Tekla Structures closes, not only at the next timer tick.
				Events teklaEvents = new Events();
				teklaEvents.TeklaStructuresExit += Events_TeklaStructuresExit;
				teklaEvents.Register();

				// Note: The first parameter MUST be the Url launch command string.

				// Example: "prodlibcommand:Instances(134e5b1a-414a-4b7b-b70f-36e5e9d595f1)"
				// Example: "prodlibcommand:IApplication.Process(AddOrUpdateBOM)"
				// Example: "prodlibcommand:Instances(180896d0-e62b-46ab-835a-03358b19a763)|IApplication.InstanceToolbar(Add Selected)|Close"

				// Parse input arguments as '-type:value'
				Args.Parse(args, "");

				// Get the actual Url launch command string.
				// Example: "prodlibcommand:Instances(134e5b1a-414a-4b7b-b70f-36e5e9d595f1)|IApplication.InstanceToolbar(Add Selected)|Close"
				string urlCmd = Args.GetFullArgAt(0);

				// You can override receiving 'UserConfiguration' argument as command line too.
				string overridedUserConfigurationValue = Args.AsString("UserConfiguration", null);

				// Get Tekla version as a number
				decimal teklaVersionNumber = GetTeklaVersion();

				// Host window handle attribute
				_clientWindowHwnd = (IntPtr)Args.AsLong("ClientWindowHwnd", 0);

                // Tekla plugin type (drawing or model)
                _pluginType = (TeklaPluginType)Enum.Parse(typeof(TeklaPluginType), Args.AsString("PluginType", "Drawing"));

                // The supplier GUID is the one the Url launch command names, as in "prodlibcommand:Instances(<guid>)|...".
                string supplierGuid = System.Text.RegularExpressions.Regex.Match(urlCmd ?? "", "[0-9a-fA-F]{8}(-[0-9a-fA-F]{4}){3}-[0-9a-fA-F]{12}").Value;

                // Create and configure Prodlib Standalone Client main application window.
                Commands.OpenUI(ref _mainWindow, supplierGuid, teklaVersionNumber, overridedUserConfigurationValue);

                _mainWindow.ShowInTaskbar = true;

                // IMPORTANT: Set hosting strategy via events.
                _mainWindow.Loaded += OnWindowLoaded;

				// Run Application
				_app = new Application();
				// _app is assigned only here, so the timer and exit handlers check it for null or
				// only run after this point.
				_app.Run(_mainWindow);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
			}
        }

		private static void Events_TeklaStructuresExit()
		{
			if (_app != null) _app.Shutdown();
		}

		private static void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
			OnShowWindow(sender, true);
		}

		private static void OnShowWindow(object sender, bool show)
		{
			IntPtr hWnd = _mainWindow.WindowHandle;

			// Reparenting happens only when both handles exist. Without a ClientWindowHwnd
			// argument the window stays top-level.
			if ((hWnd != IntPtr.Zero) && (_clientWindowHwnd != IntPtr.Zero))
			{
				if (show)
				{
					// Set container; window will hide with parent.
					ProcessTools.SetParentWindow(hWnd, _clientWindowHwnd);

					// Bring 'Combobox editor' to the front.
					ProcessTools.SetForeground(hWnd);

					// Bring client to the front.
					ProcessTools.SetForeground(_clientWindowHwnd);
				}
				else
				{
					ProcessTools.SetParentWindow(hWnd, IntPtr.Zero);
				}
			}
		}

        private static void CloseApp()
		{
			if (_app != null) _app.Shutdown();
		}

		public static decimal GetTeklaVersion()
		{
			var info = TeklaStructuresInfo.GetCurrentProgramVersion();
			// Keeps the first five characters of the version text. "2018i" becomes 2018.1 and
			// "2018" becomes 2018.0. The fixed "." separator keeps the parse independent of the
			// current culture, but any other format throws.
			var version = new string(info.Take(5).ToArray()).Trim(); // select '2018i'
			decimal teklaVersionNumber;
			if (version.EndsWith("i"))
			{
				version = version.Trim(new[] {'i'}) + ".1"; // '2018.1' for 2018i
				teklaVersionNumber = decimal.Parse(version, new NumberFormatInfo() {NumberDecimalSeparator = "."});
			}
			else
			{
				version = version + ".0"; // '2018.0' for 2018
				teklaVersionNumber = decimal.Parse(version, new NumberFormatInfo() {NumberDecimalSeparator = "."});
			}
			return teklaVersionNumber;
		}
    }
}
