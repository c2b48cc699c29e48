/*
 * Launches the ProdLib Online executable as a child window of AutoCAD and answers its requests
 * over a named pipe. WebLibCommandClass opens the shared static WebLibRemoteApp, handing it a
 * WebLibInvoker that points back to the command class. WebLibRemoteApp kills any earlier instance,
 * starts the pipe server if it is not running, starts the executable with the software name and
 * the pipe name as arguments, then finds its window and reparents it. Incoming calls reach
 * WebLibInvoker, which inserts a drawing as a block while the program window is hidden, or opens a
 * file with its associated program.
 */
using System;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using System.Windows;
using System.Windows.Interop;
using SolriTia.IPCCommon;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.DatabaseServices;
using ElreRia;
using VeldeVo;

namespace ProdLib_AcadExtension
{
	class WebLibCommandClass
	{
		/// <summary>
		/// Static, so every command instance shares one remote process, pipe and window handle.
		/// </summary>
		static public WebLibRemoteApp _remoteApp = new WebLibRemoteApp();

		nint _mainWndHandle = IntPtr.Zero;
		public WebLibCommandClass(nint mainWndHandle)
		{
			_mainWndHandle = mainWndHandle;
		}

		public void Execute()
		{
			OpenWebLib();
		}

		void OpenWebLib()
		{
			WebLibInvoker invoker = new WebLibInvoker(this);
			_remoteApp.Open(invoker, _mainWndHandle);
		}

		public void HideWebLib()
		{
			_remoteApp.Hide();
		}

		public void ShowWebLib()
		{
			_remoteApp.Show();
		}
		
		public static string AssemblyDirectory
		{
			get
			{
				string codeBase = Assembly.GetExecutingAssembly().CodeBase;
				return Path.GetDirectoryName(new Uri(codeBase).LocalPath);
			}
		}
	}

	class WebLibInvoker : IPCGenericInvoker
	{
		WebLibCommandClass _commandClass;
		public WebLibInvoker(WebLibCommandClass commandClass)
		{
			_commandClass = commandClass;
		}

		/// <summary>
		/// Any exception, including an unknown member or a null argument, is shown in a message box
		/// and still answered with an empty IPCResponse, so the caller always gets a reply.
		/// </summary>
		override public IPCResponse Invoke(IPCCall call)
		{
			try
			{
				string member = call.Member;
				switch (member)
				{
					case "OnInsertRequested":
					case "OnExportRequested":
						// Insert and export requests take the same path: the window is hidden
						// while the drawing is inserted as a block, then shown again without
						// activation.
						InsertRequestEventArgs e_insert = call.Args.At(0).Value as InsertRequestEventArgs;
						if (e_insert == null)
						{
							throw new System.Exception("OnInsertRequested with null arg.");
						}
						else
						{						
							string extension = Path.GetExtension(e_insert.FullFilename).ToLower();
							{
								_commandClass.HideWebLib();
								AcadCommands.InsertDwgAsBlock(e_insert.FullFilename,
															e_insert.SupplierGUID,
															e_insert.ItemGUID,
															e_insert.PropertyValueInfos,
															e_insert.EnableDoNotSetCADParametersForAttachment);
								_commandClass.ShowWebLib();
							}
						}
						break;
					case "OnOpenRequested":
						InsertRequestEventArgs e_open = call.Args.At(0).Value as InsertRequestEventArgs;
						if (e_open == null)
						{
							throw new System.Exception("OnOpenRequested with null arg.");
						}
						else
						{
							var process = new System.Diagnostics.Process();
							// With UseShellExecute the path can be a document, which Windows opens
							// with its associated program.
							process.StartInfo = new System.Diagnostics.ProcessStartInfo(e_open.FullFilename);
							process.StartInfo.CreateNoWindow = false; //assuming we want to make it visible. Not the default, but we want it
							process.StartInfo.UseShellExecute = true; //assuming we want to make it visible. Not the default, but we want it
							process.Start();
						}
						break;
					default:
						throw new System.Exception("Unsupported call type: " + call.Member);
				}
				return new IPCResponse();
			}
			catch (System.Exception e)
			{
				System.Windows.MessageBox.Show("Call from WebLib error: " + e.Message);
				return new IPCResponse();
			}
		}
	}

	public class WebLibRemoteApp
	{
		public IPCClientServerNamedPipe _server;
		public IPCGenericInvoker _invoker;

		public string  _currentSoftware = "AutoCAD";
		public int _processId;
		string pipeName;

		static public string AssemblyDirectory
		{
			get
			{
				string codeBase = Assembly.GetExecutingAssembly().CodeBase;
				return Path.GetDirectoryName(new Uri(codeBase).LocalPath);
			}
		}

		public string ProdLibOnlineFolderPath
		{
			get
			{
				// Prefers a ProdLib.Online folder next to the assembly; otherwise it falls back to
				// a release\win-unpacked folder four levels up.
				string path = Path.Combine(AssemblyDirectory, @"ProdLib.Online");
				if (!Directory.Exists(path))
				{
					path = Path.GetFullPath(Path.Combine(AssemblyDirectory, "..", @"..", @"..", @"..", "ProdLib.Online", "release", "win-unpacked"));
				}

				return path;
			}
		}

		nint _mainWndHandle = IntPtr.Zero;
		public nint _webLibHwnd = IntPtr.Zero;
		public string _processName = "ProdLib Online";


		public void Kill()
		{
			Process webLibProc = IPCServerProcess.GetProcess(_processId);
			if (webLibProc != null)
			{
				IPCServerProcess.Kill(webLibProc);
			}

			_processId = 0;
		}

		public void Open(IPCGenericInvoker invoker, nint mainWndHandle)
		{
			_mainWndHandle = mainWndHandle;

			// Kills the process recorded by the last Open before starting a new one.
			Kill();

			// The pipe name, such as "AutoCAD_" followed by a new GUID, is created once per
			// instance and reused by later Open calls.
			if (pipeName == null)
			{
				pipeName = _currentSoftware + "_" + Helpers.CreateGUID();
			}			

			// The server is created only when it is absent or stopped, and only then does the
			// invoker passed in replace the stored one.
			if (_server == null || _server.IsServerRunning() == false)
			{
				_invoker = invoker;
				_server = new IPCClientServerNamedPipe(null, pipeName);
				_server.RunServer(_invoker, true);
			}

			string buildWebLibPath = FileHelpers.PathCombine(ProdLibOnlineFolderPath, @"\ProdLib Online.exe");
			if (File.Exists(buildWebLibPath))
			{
				Process newProcess = new System.Diagnostics.Process();
				newProcess.StartInfo.FileName = buildWebLibPath;
				newProcess.StartInfo.WorkingDirectory = ProdLibOnlineFolderPath;
				string arg0 = _currentSoftware;
				newProcess.StartInfo.Arguments = arg0 + " " + (string)pipeName;
				newProcess.Start();
				_processId = newProcess.Id;
			}
			else
			{
				System.Windows.MessageBox.Show("Could not find " + buildWebLibPath, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
			}

			// Three lookups in turn: by process id, by process name, then by a window title
			// containing the process name; each later one runs only when the earlier ones found
			// nothing.
			_webLibHwnd = ProcessTools.GetWindowHandleFromProcessId(_processId, 10000);
			if (_webLibHwnd == IntPtr.Zero)
			{
				_webLibHwnd = ProcessTools.GetWindowHandleFromProcessName(_processName, 5000);
			}

			if (_webLibHwnd == IntPtr.Zero)
			{
				_webLibHwnd = ProcessTools.GetWindowHandleFromWindowTitleContains(_processName);
			}

			// Reparenting happens only when both handles are known; a zero main window handle
			// leaves the program window unparented.
			if (_webLibHwnd != IntPtr.Zero && _mainWndHandle != IntPtr.Zero)
			{
				ProcessTools.SetParentWindow(_webLibHwnd, _mainWndHandle);
			}
		}

		/// <summary>
		/// Hide and Show do nothing until Open has found a window; Show uses ShowNoActivate, so the
		/// program window does not take focus.
		/// </summary>
		public void Hide()
		{
			if (_webLibHwnd != IntPtr.Zero)
			{
				ProcessTools.ShowWindow(_webLibHwnd, (int)PInvoke.ShowWindowCommands.Hide);
			}
		}

		public void Show()
		{
			if (_webLibHwnd != IntPtr.Zero)
			{
				ProcessTools.ShowWindow(_webLibHwnd, (int)PInvoke.ShowWindowCommands.ShowNoActivate);
			}
		}
	}
}
