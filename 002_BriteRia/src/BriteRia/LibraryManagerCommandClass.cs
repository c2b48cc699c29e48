/*
 * Revit external command that brings up the library manager. If a process with the manager's name
 * is already running, its main window is brought to the front. Otherwise the executable is
 * launched from a SolriTia.Application folder next to this add-in's assembly, and an error box is
 * shown when it is missing. The command returns Succeeded in every case.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows;

namespace BriteRia
{
  [Transaction(TransactionMode.Manual)]
  [Regeneration(RegenerationOption.Manual)]
  public class LibraryManagerCommandClass : IExternalCommand
  {
    [DllImport("user32.dll")]
    private static extern bool SetForegroundWindow(IntPtr hWnd);
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
      OpenLibraryManager();
      return Result.Succeeded;
    }
    private void OpenLibraryManager()
    {
      // Only the first process with this name is used, even if several are running.
      Process[] processes = Process.GetProcessesByName("SolriTia Manager");
      if (processes.Length > 0)
      {
        //process is already running, bring the window frontmost
        SetForegroundWindow(processes[0].MainWindowHandle);
      }
      else
      {
        string solriTiaMgrFolderPath = AssemblyDirectory; 
        // The executable is looked up relative to the folder holding this assembly, not the
        // current working directory.
        string solriTiaMgrEXEFullPath = VeldeVo.FileHelpers.PathCombine(solriTiaMgrFolderPath, "SolriTia.Application\\SolriTia Manager.exe");
        if (System.IO.File.Exists(solriTiaMgrEXEFullPath))
        {
          ProcessStartInfo processStartInfo = new ProcessStartInfo();
          processStartInfo.FileName = solriTiaMgrEXEFullPath;

          //set working dir to SolriTia.Application, found exe is in SolriTia.Application dir and will falsely reference the
          //current working dir (i.e. Revit 2021 or such dir, which is wrong folder)
          processStartInfo.WorkingDirectory = VeldeVo.FileHelpers.PathCombine(solriTiaMgrFolderPath, "SolriTia.Application");

          Process process = new Process();
          process.StartInfo = processStartInfo;
          process.Start();
        }
        else
        {
          MessageBox.Show("Could not find " + solriTiaMgrEXEFullPath, "Error", MessageBoxButton.OK, MessageBoxImage.Stop);
        }
      }
    }

    public static string AssemblyDirectory
    {
      get
      {
        // CodeBase is a URI, so it is parsed and turned into a local path before the directory is
        // taken, for example a file URI for C:\Addins\BriteRia.dll gives C:\Addins.
        string codeBase = System.Reflection.Assembly.GetExecutingAssembly().CodeBase;
        Uri uri = new Uri(codeBase);
        return System.IO.Path.GetDirectoryName(uri.LocalPath);
      }
    }
  }
}
