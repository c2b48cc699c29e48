/*
 * Stands in for the ZwCAD host for the plug-in tests: a temporary data folder, two suppliers, a
 * drawing, the ribbon and toolbar, and the plug-in initialized with one Idle event raised. The
 * constructor registers the data folder in the HKLM registry value, writes the datasets, logos and
 * recorder scripts, and only then sets up the host objects, starts the plug-in and raises Idle.
 * `StartedWith` reads back what a recorder script wrote, and Dispose restores the previous
 * registry value and removes the folder. Test parallelization is turned off for the whole
 * assembly, because every session writes the same registry value and the same static host objects.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using ElreRia;
using Microsoft.Win32;
using VeldeVo;
using Xunit;
using ZwSoft.Windows;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ObteNor.Tests
{
    /// <summary>
    /// The host's part, as the ZwCAD example program plays it: a data folder (through the registry
    /// value the setup program writes) with two installed suppliers, one drawing, the ribbon and
    /// toolbar, the plug-in started and its first Idle run. The programs the plug-in starts
    /// (SolriTia.IPCProcess.exe, SolriTia.Statistics.exe) are scripts beside it that write down
    /// their arguments.
    /// </summary>
    public class ZwCADSession : IDisposable
    {
        /// <summary>
        /// Registry path, under HKEY_LOCAL_MACHINE, of the value holding the data folder.
        /// </summary>
        const string Key = @"SOFTWARE\SolriTia\SolriTia";
        /// <summary>
        /// A new GUID per session gives each session a folder of its own under the temp directory.
        /// </summary>
        public readonly string DataFolder = Path.Combine(Path.GetTempPath(), "ObteNorTests_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Read when the session is built, so Dispose can restore it; null means there was no
        /// value, and Dispose then deletes it again.
        /// </summary>
        readonly string _previousDataPath = RegistryHelpers.ReadRegistryValue(@"hkey_local_machine\" + Key, "data_path", null) as string;
        public readonly ApplicationClass App = new ApplicationClass();

        public ZwCADSession()
        {
            Directory.CreateDirectory(DataFolder);
            SetDataPath(DataFolder);
            Helpers.UseWorkingFolder = false;

            var solritia = new SolriTiaDataset();
            // Two suppliers, one for ZWCAD and one for AutoCAD.
            solritia.Suppliers.AddSuppliersRow("sup-zw", "Acme Steel Doors", 0, "", "", false, "", (int)ConstsAndEnums.CADSoftware.ZWCAD, "", "", "", "", "", "en", "", "", "", "", "", 0, "", true, "", 0, 0, "", "");
            solritia.Suppliers.AddSuppliersRow("sup-acad", "Bolt", 1, "", "", false, "", (int)ConstsAndEnums.CADSoftware.AutoCAD, "", "", "", "", "", "en", "", "", "", "", "", 0, "", true, "", 0, 0, "", "");
            solritia.WriteXml(Helpers.GetSolriTiaDatasetPath());
            var installed = new InstalledSuppliersDataset();
            // Both suppliers are installed, so the plug-in sees the one for another CAD program as
            // well.
            installed.InstalledSuppliers.AddInstalledSuppliersRow("i1", "sup-zw", 0, "", 0, true, "", "");
            installed.InstalledSuppliers.AddInstalledSuppliersRow("i2", "sup-acad", 1, "", 0, true, "", "");
            installed.WriteXml(Helpers.GetInstalledSuppliersDatasetPath());
            foreach (string supplier in new[] { "sup-zw", "sup-acad" })
            {
                // The logo path has a backslash, which System.Drawing under Mono takes literally.
                string logo = Helpers.GetSupplierSmallLogoPath(supplier);
                Directory.CreateDirectory(Path.GetDirectoryName(logo));
                using (var file = File.Create(logo))
                    new System.Drawing.Bitmap(32, 32).Save(file, System.Drawing.Imaging.ImageFormat.Png);
                // On Unix this names one entry that contains a literal backslash, such as
                // 'Suppliers\sup-zw'; the symbolic link makes it point at the real supplier
                // folder.
                string literal = Path.Combine(DataFolder, @"Suppliers\" + supplier);
                if (Path.DirectorySeparatorChar == '/')
                    Process.Start("ln", "-s \"" + Path.Combine(DataFolder, "Suppliers", supplier) + "\" \"" + literal + "\"").WaitForExit();
            }
            // The recorder scripts stand beside the test binaries, where the plug-in looks for
            // these programs.
            WriteRecorder("SolriTia.IPCProcess.exe");
            WriteRecorder("SolriTia.Statistics.exe");

            Application.Version = new Version(2021, 0);
            Application.MainWindow.Handle = new IntPtr(4242);
            ComponentManager.Ribbon = new RibbonControl { ActiveTab = new RibbonTab { Id = "Home" } };
            ComponentManager.QuickAccessToolBar = new QuickAccessToolBarSource();
            // The document is registered with the document manager before the plug-in starts, so
            // initialization finds an open drawing.
            Document = new Document(new Database(true, false));
            Application.DocumentManager.Add(Document);
            App.Initialize();
            // The first Idle run happens here, so each test starts after it.
            Application.RaiseIdle();
        }

        public Document Document { get; }

        /// <summary>The arguments the program of that name was last started with, once it has run.</summary>
        public static string StartedWith(string program, int timeoutMs = 20000)
        {
            // Polls every 100 ms until the recorder's file appears or the timeout passes; the
            // default of 20000 allows about 200 polls.
            string file = Path.Combine(AppContext.BaseDirectory, program + ".args");
            for (int waited = 0; !File.Exists(file) && waited < timeoutMs; waited += 100)
                Thread.Sleep(100);
            // The extra wait gives the script time to finish writing. If the file never appears,
            // the result is null.
            Thread.Sleep(200);
            return File.Exists(file) ? File.ReadAllText(file).Trim() : null;
        }

        static void WriteRecorder(string program)
        {
            string path = Path.Combine(AppContext.BaseDirectory, program);
            // Removing an old .args file keeps StartedWith from reading the arguments of an
            // earlier run.
            File.Delete(path + ".args");
            // The shell script writes all its arguments on one line to <program>.args; chmod makes
            // it executable on Unix.
            File.WriteAllText(path, "#!/bin/sh\necho \"$@\" > \"" + path + ".args\"\n");
            if (Path.DirectorySeparatorChar == '/')
                Process.Start("chmod", "+x \"" + path + "\"").WaitForExit();
        }

        static void SetDataPath(string path)
        {
            using (var key = Registry.LocalMachine.CreateSubKey(Key))
            {
                // A null path deletes the value, and the false argument makes a missing value not
                // an error.
                if (path == null)
                    key.DeleteValue("data_path", false);
                else
                    key.SetValue("data_path", path);
            }
        }

        public void Dispose()
        {
            SetDataPath(_previousDataPath);
            // The folder is removed with everything in it; an IOException is ignored so disposal
            // still completes.
            try { Directory.Delete(DataFolder, true); } catch (IOException) { }
        }
    }
}
