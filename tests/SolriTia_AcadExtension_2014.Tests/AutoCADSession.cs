using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Windows;
using Autodesk.Windows.ToolBars;
using ElreRia;
using Microsoft.Win32;
using VeldeVo;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SolriTia_AcadExtension_2014.Tests
{
    /// <summary>
    /// The host's part, as the AutoCAD example program plays it: a registry and AppData of the test's own
    /// with a data folder holding two installed suppliers (one for AutoCAD), one drawing, the application
    /// menu and toolbar, the plug-in started and its first Idle run. The programs the plug-in starts
    /// (SolriTia.IPCProcess.exe, SolriTia.Statistics.exe) are scripts beside it that write down their
    /// arguments.
    /// </summary>
    public class AutoCADSession : IDisposable
    {
        public readonly string DataFolder = Path.Combine(Path.GetTempPath(), "AcadExtensionTests_" + Guid.NewGuid().ToString("N"));

        public AutoCADSession()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(DataFolder, "registry"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(DataFolder, "appdata"));
            using (var key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\SolriTia\SolriTia"))
                key.SetValue("data_path", DataFolder);

            var solritia = new SolriTiaDataset();
            solritia.Suppliers.AddSuppliersRow("sup-acad", "Acme", 0, "", "", false, "", (int)ConstsAndEnums.CADSoftware.AutoCAD, "", "", "", "", "", "en", "", "", "", "", "", 0, "", true, "", 0, 0, "", "");
            solritia.Suppliers.AddSuppliersRow("sup-bcad", "Bolt", 1, "", "", false, "", (int)ConstsAndEnums.CADSoftware.BricsCAD, "", "", "", "", "", "en", "", "", "", "", "", 0, "", true, "", 0, 0, "", "");
            solritia.WriteXml(Helpers.GetSolriTiaDatasetPath());
            var installed = new InstalledSuppliersDataset();
            installed.InstalledSuppliers.AddInstalledSuppliersRow("i1", "sup-acad", 0, "", 0, true, "", "");
            installed.InstalledSuppliers.AddInstalledSuppliersRow("i2", "sup-bcad", 1, "", 0, true, "", "");
            installed.WriteXml(Helpers.GetInstalledSuppliersDatasetPath());
            // The logo path has a backslash, which System.Drawing under Mono takes literally.
            string logo = Helpers.GetSupplierSmallLogoPath("sup-acad");
            Directory.CreateDirectory(Path.GetDirectoryName(logo));
            using (var file = File.Create(logo))
                new System.Drawing.Bitmap(32, 32).Save(file, System.Drawing.Imaging.ImageFormat.Png);
            if (Path.DirectorySeparatorChar == '/')
                Process.Start("ln", "-s \"" + Path.Combine(DataFolder, "Suppliers", "sup-acad") + "\" \"" + Path.Combine(DataFolder, @"Suppliers\sup-acad") + "\"").WaitForExit();
            WriteRecorder("SolriTia.IPCProcess.exe");
            WriteRecorder("SolriTia.Statistics.exe");

            Application.Version = new Version(19, 1);
            Application.MainWindow.Handle = new IntPtr(4242);
            ComponentManager.ApplicationMenu = new ApplicationMenu();
            ComponentManager.QuickAccessToolBar = new QuickAccessToolBarSource();
            Document = new Document(new Database(true, false));
            Application.DocumentManager.Add(Document);
            // Found and started as the host does: the plug-in's IExtensionApplication.
            var app = (IExtensionApplication)Activator.CreateInstance(typeof(ProdLib_AcadExtension.AcadCommands).Assembly
                .GetExportedTypes().Single(t => typeof(IExtensionApplication).IsAssignableFrom(t)));
            app.Initialize();
            Application.RaiseIdle();
        }

        public Document Document { get; }

        /// <summary>The arguments the program of that name was last started with, once it has run.</summary>
        public static string StartedWith(string program, int timeoutMs = 20000)
        {
            string file = Path.Combine(AppContext.BaseDirectory, program + ".args");
            for (int waited = 0; !File.Exists(file) && waited < timeoutMs; waited += 100)
                Thread.Sleep(100);
            Thread.Sleep(200);
            return File.Exists(file) ? File.ReadAllText(file).Trim() : null;
        }

        static void WriteRecorder(string program)
        {
            string path = Path.Combine(AppContext.BaseDirectory, program);
            File.Delete(path + ".args");
            File.WriteAllText(path, "#!/bin/sh\necho \"$@\" > \"" + path + ".args\"\n");
            if (Path.DirectorySeparatorChar == '/')
                Process.Start("chmod", "+x \"" + path + "\"").WaitForExit();
        }

        public void Dispose()
        {
            try { Directory.Delete(DataFolder, true); } catch (IOException) { }
        }
    }
}
