/*
 * Opens a separate web library application alongside Revit and carries its requests back into
 * Revit. The command starts a named-pipe server with an invoker bound to itself, launches the
 * library process, and parents its window to Revit's main window. Calls arriving over the pipe are
 * handled by the invoker: insert and export requests hide the window and queue an insert action
 * for ApplicationClass, while open requests launch the given file directly. The remote-app state
 * is static, so the server, process id and window handle persist between runs of the command.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using SolriTia.IPCCommon;
using ElreRia;
using VeldeVo;
using DaldeVo;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;


namespace BriteRia
{
  [Transaction(TransactionMode.Manual)]
  [Regeneration(RegenerationOption.Manual)]
  public class WebLibCommandClass : AbstractCommandClass
  {
    /// <summary>
    /// Shared by every run of the command so a later run can kill the previous library process and
    /// reuse a running pipe server.
    /// </summary>
    public static WebLibRemoteApp _remoteApp = new WebLibRemoteApp(); 
    public override Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
      // Registers this instance as the current command class and its entry point before the
      // library is opened.
      _currentCommandClassInstance = this;
      SetCommandEntryPoint(commandData);

      OpenWebLib();
      return Result.Succeeded;
    }

    public override void OnInsertRequested(InsertRequestEventArgs e)
    {                           
      InsertEditTools.OnInsertRequested(e,this);
    }
    public override void AfterInsertRequested(List<ElementId> addedElements, InsertRequestEventArgs e)
    {
      // Marks the pending insert so the library UI is shown again once the insert is done.
      if (_insertInProgress != null)
      {
        _insertInProgress.ReOpenUIAfterInsert = true;
      }
      InsertEditTools.AfterInsertRequested(addedElements, _insertInProgress, this);
    }

		public override void OnCADEXtensionRequested(object sender, CADRequestEventArgs e)
		{
		}

		private void OpenWebLib()
    {
      WebLibInvoker invoker = new WebLibInvoker(this);
      _remoteApp.Open(invoker);
    }

    public void HideWebLib()
    {
      _remoteApp.Hide();
    }
    public void ShowWebLib()
    {
      _remoteApp.Show();
    }

		/// <summary>
		/// Returns the executing assembly's path from its CodeBase with forward slashes turned into
		/// backslashes, or just its folder when onlyfolder is true.
		/// </summary>
		private static string GetExecutingAssemblyFilepath(bool onlyfolder)
    {
      UriBuilder uri = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
      string path = uri.Path;
      path = path.Replace('/', '\\');
      if (onlyfolder)
      {
        return Path.GetDirectoryName(path);
      }
      else
      {
        return path;
      }
    }
  }

  /// <summary>
  /// Handles calls sent over the pipe by the library process, dispatching on the member name.
  /// </summary>
  internal class WebLibInvoker : IPCGenericInvoker
	{
    WebLibCommandClass _commandClass;
    public WebLibInvoker(WebLibCommandClass commandClass)
    {
      _commandClass = commandClass;
    }

    /// <summary>
    /// Method to execute inserts/pastes comming from the WebLib.
    /// </summary>
    public override IPCResponse Invoke(IPCCall call)
    {
      try
      {
        string memberName = call.Member;
        ElreRia.InsertRequestEventArgs args = null;
        // Insert and export requests share one path: both need an InsertRequestEventArgs as their
        // first argument, otherwise the exception is reported below.
        switch (memberName)
        {
          case "OnInsertRequested":
          case "OnExportRequested": 
            args = call.Args.At(0).Value as InsertRequestEventArgs;
            if (args == null)
            {
              throw new Exception("OnInsertRequested with null arg.");
            }
            break;

          case "OnOpenRequested":
            InsertRequestEventArgs fileToOpenArgs = call.Args.At(0).Value as InsertRequestEventArgs;
            if (fileToOpenArgs == null)
            {
              throw new Exception("OnOpenRequested with null arg.");
            }
            // The file is started through the shell, so the application registered for its type
            // opens it, and the library window stays visible.
            Process weblibprop = new Process();
            weblibprop.StartInfo = new ProcessStartInfo(fileToOpenArgs.FullFilename);
            weblibprop.StartInfo.CreateNoWindow = false;
            weblibprop.StartInfo.UseShellExecute = true;
            weblibprop.Start();
						return new IPCResponse();

          default:
            throw new Exception("Unsupported call type: " + call.Member);
        }

        // The insert is not run here but queued as an action for ApplicationClass to process; the
        // library window is hidden first.
        _commandClass.HideWebLib();
        ApplicationClass.ProcessActions.Enqueue(new ActionInformation(null, ActionInformation.Actions.InsertRequest, args));
			}
      catch (Exception ex)
      {
        System.Windows.MessageBox.Show("Call from WebLib error: " + ex.Message);
        // Errors are shown to the user and answered with an empty response, so the caller always
        // receives a reply.
        return new IPCResponse();
      }
      return new IPCResponse();
    }
  }

	/// <summary>
	/// Owns the pipe server, the library process id and its window handle across command runs.
	/// </summary>
	public class WebLibRemoteApp
  {
    public IPCClientServerNamedPipe _server = null;
    public IPCGenericInvoker _invoker = null;
    public string _currentSoftware = "Revit";

    public string _processName = "SolriTia Online";
    public IntPtr _webLibHwnd = IntPtr.Zero;
    public int _processId = 0;

    public void Kill()
    {
      // Looks up the tracked process by id and kills it if it still exists; the id is then reset
      // to zero.
      Process runningProcess = IPCServerProcess.GetProcess(_processId);
      if (runningProcess != null)
      {
        IPCServerProcess.Kill(runningProcess);
      }
      _processId = 0;
    }

    public void Open(IPCGenericInvoker invoker)
    {
      // Any previously launched library process is ended before a new one starts.
      Kill();

      // The pipe name joins software and CAD version without spaces, in lower case; if CADVersion
      // were "2021", this gives "revit2021".
      string uniqueName = (_currentSoftware + ApplicationClass.CADVersion).Replace(" ", "").ToLower();

      // A new server is created only when none is running, so on later opens the server keeps the
      // invoker it was first given.
      if (_server == null || !_server.IsServerRunning())
      {
        _invoker = invoker;
        _server = new IPCClientServerNamedPipe(null, uniqueName);
        _server.RunServer(_invoker, true);
      }

      string webLibMgrFolderPath = SolriTiaOnlineFolderPath;
      string webLibMgrEXEFullPath = FileHelpers.PathCombine(webLibMgrFolderPath, "\\SolriTia Online.exe");
      if (System.IO.File.Exists(webLibMgrEXEFullPath))
      {
        Process process = new Process();
        process.StartInfo.FileName = webLibMgrEXEFullPath;
        process.StartInfo.WorkingDirectory = webLibMgrFolderPath;
        //pass CADVersion to WebLib through cmdline 
        string cadVersionArg = _currentSoftware + "*" + ApplicationClass.CADVersion;
        // The process gets two arguments, for example "Revit*2021 revit2021": the software and
        // version, then the pipe name to connect to.
        process.StartInfo.Arguments = cadVersionArg + " " + uniqueName;

        process.Start();
        _processId = process.Id;
      }
      else
      {
        MessageBox.Show("Could not find " + webLibMgrEXEFullPath, "Error", MessageBoxButton.OK, MessageBoxImage.Stop);
      }
      // The window is found first by process id, then by process name, then by a title containing
      // that name. If the executable was missing, the id is still zero and the later lookups
      // decide.
      _webLibHwnd = ProcessTools.GetWindowHandleFromProcessId(_processId, 10000);
      if (_webLibHwnd == IntPtr.Zero)
      {
        _webLibHwnd = ProcessTools.GetWindowHandleFromProcessName(_processName, 5000);
      }

      if (_webLibHwnd == IntPtr.Zero)
      {
	      _webLibHwnd = ProcessTools.GetWindowHandleFromWindowTitleContains(_processName);
      }


      if (_webLibHwnd != IntPtr.Zero)
      {
        // Parenting to Revit's main window is skipped when that handle is unknown.
        if (ApplicationClass._mainWndHandle != IntPtr.Zero)
        {
          ProcessTools.SetParentWindow(_webLibHwnd, ApplicationClass._mainWndHandle);
        }
      }
    }

    public void Hide()
    {
      if (_webLibHwnd != IntPtr.Zero)
      {
        ProcessTools.ShowWindow(_webLibHwnd, 0);
      }
    }

    public void Show()
    {
      if (_webLibHwnd != IntPtr.Zero)
      {
        ProcessTools.ShowWindow(_webLibHwnd, 4);
      }
    }

    //returns online folder from the same dir that host contains (dev-only case)
    public string SolriTiaOnlineFolderPath
    {
      get
      {
        string onlineFolderPath = Path.Combine(ElreRia.Helpers.AssemblyDirectory, "SolriTia.Online");
        if (!Directory.Exists(onlineFolderPath))
        {
          // Falls back to a build-output folder four levels above the assembly when no
          // SolriTia.Online folder sits beside it.
          onlineFolderPath = Path.GetFullPath(Path.Combine(ElreRia.Helpers.AssemblyDirectory, "..\\..\\..\\..\\SolriTia.Online\\release\\win-unpacked"));
        }
        return onlineFolderPath;
      }
    }
  }
}
