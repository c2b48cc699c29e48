/*
 * Runs the BricsCAD plug-in inside a session that points the registry's data path at a fresh
 * folder and writes two installed suppliers, only one of them for BricsCAD. The session also puts
 * a script that records its arguments in place of the window process and starts the plug-in's
 * application class. The tests check the menu file the plug-in writes and loads, that the menu
 * stays valid XML after a supplier rename, how XData is read, the window process's arguments, and
 * the blocks placed for the library window's insert requests. Every test shares the session, which
 * restores the earlier registry value when disposed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using BricscadApp;
using ElreRia;
using Microsoft.Win32;
using ProdLib_BcadExtension;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using VeldeVo;
using Xunit;
using Application = Bricscad.ApplicationServices.Application;
using Document = Bricscad.ApplicationServices.Document;

namespace SolriTia_BcadExtension.Tests
{
    /// <summary>
    /// The host's part, as the BricsCAD example program plays it: a data folder (through the
    /// registry value the setup program writes) with two installed suppliers, one drawing, the
    /// plug-in started and its first Idle run. SolriTia.IPCProcess.exe is a script beside it that
    /// writes down its arguments.
    /// </summary>
    public class BricsCADSession : IDisposable
    {
        const string Key = @"SOFTWARE\SolriTia\SolriTia";
        public readonly string DataFolder = Path.Combine(Path.GetTempPath(), "BcadTests_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Read in a field initializer, so it runs before the constructor body overwrites the
        /// value; Dispose writes it back, or deletes the value if there was none.
        /// </summary>
        readonly string _previousDataPath = RegistryHelpers.ReadRegistryValue(@"hkey_local_machine\" + Key, "data_path", null) as string;
        /// <summary>
        /// The plug-in's own application class, created directly so that tests can call its public
        /// and private members.
        /// </summary>
        public readonly ApplicationClass App = new ApplicationClass();
        /// <summary>
        /// The recorder writes here, and the ShowUI test polls for it.
        /// </summary>
        public readonly string IpcArgs = Path.Combine(AppContext.BaseDirectory, "SolriTia.IPCProcess.exe.args");

        public BricsCADSession()
        {
            // Created before the registry points at it and before the datasets are written inside
            // it.
            Directory.CreateDirectory(DataFolder);
            SetDataPath(DataFolder);
            Helpers.UseWorkingFolder = false;
            var solritia = new SolriTiaDataset();
            // Only this row is for BricsCAD. Its three-word name feeds the UID, the two-line label
            // and the help text checked in the startup test.
            solritia.Suppliers.AddSuppliersRow("sup-b", "Acme Steel Doors", 0, "", "", false, "", (int)ConstsAndEnums.CADSoftware.BricsCAD, "", "", "", "", "", "en", "", "", "", "", "", 0, "", true, "", 0, 0, "", "");
            solritia.Suppliers.AddSuppliersRow("sup-a", "Bolt", 1, "", "", false, "", (int)ConstsAndEnums.CADSoftware.AutoCAD, "", "", "", "", "", "en", "", "", "", "", "", 0, "", true, "", 0, 0, "", "");
            solritia.WriteXml(Helpers.GetSolriTiaDatasetPath());
            var installed = new InstalledSuppliersDataset();
            // Both suppliers are installed, so the single macro found in the startup test shows
            // that the platform decides which supplier reaches the menu.
            installed.InstalledSuppliers.AddInstalledSuppliersRow("i1", "sup-b", 0, "", 0, true, "", "");
            installed.InstalledSuppliers.AddInstalledSuppliersRow("i2", "sup-a", 1, "", 0, true, "", "");
            installed.WriteXml(Helpers.GetInstalledSuppliersDatasetPath());

            string recorder = Path.Combine(AppContext.BaseDirectory, "SolriTia.IPCProcess.exe");
            // Deleted first so that a file left by an earlier run cannot satisfy the wait in the
            // ShowUI test.
            File.Delete(IpcArgs);
            // A shell script that echoes its arguments, with a trailing newline, into IpcArgs;
            // chmod makes it executable so it can be started.
            File.WriteAllText(recorder, "#!/bin/sh\necho \"$@\" > \"" + IpcArgs + "\"\n");
            Process.Start("chmod", "+x \"" + recorder + "\"").WaitForExit();

            Application.Version = "22.1.0";
            // This handle appears as /ClientWindowHwnd in the ShowUI test.
            Application.MainWindow.Handle = new IntPtr(77);
            Document = new Document(new Teigha.DatabaseServices.Database());
            Application.DocumentManager.Add(Document);
            // The menu is checked only after Initialize and the first Idle run have both happened.
            App.Initialize();
            Application.RaiseIdle();
        }

        public Document Document { get; }

        static void SetDataPath(string path)
        {
            using (var key = Registry.LocalMachine.CreateSubKey(Key))
            {
                // On restore, a null earlier value means none existed, so the value is removed;
                // passing false keeps a missing value from throwing.
                if (path == null)
                    key.DeleteValue("data_path", false);
                else
                    key.SetValue("data_path", path);
            }
        }

        public void Dispose()
        {
            SetDataPath(_previousDataPath);
            // IOException is ignored so that cleanup never fails the run.
            try { Directory.Delete(DataFolder, true); } catch (IOException) { }
        }
    }

    public class BcadTests : IClassFixture<BricsCADSession>
    {
        readonly BricsCADSession _session;

        public BcadTests(BricsCADSession session)
        {
            _session = session;
        }

        [Fact]
        public void Startup_WritesAndLoadsTheMenuOfBricsCADSuppliers()
        {
            // The cast gives the host's menu groups, and Single fails unless exactly one group was
            // loaded.
            MenuGroup group = ((ComApplication)Application.AcadApplication).MenuGroups.Cast<MenuGroup>().Single();
            // The menu file lives in the public folder and is named prodlib4bcad.cui.
            Assert.Equal(Path.Combine(Helpers.GetPublicDMDFolderPath(), "prodlib4bcad.cui"), group.MenuFileName);
            XDocument cui = XDocument.Load(group.MenuFileName);
            XElement macro = cui.Descendants("MenuMacro").Single();
            // Here the UID is prodlib_ followed by the supplier name in lower case with spaces
            // turned into underscores.
            Assert.Equal("prodlib_acme_steel_doors", (string)macro.Attribute("UID"));
            // The two ^c cancel any running command, then the command runs with the supplier GUID.
            Assert.Equal("^c^c_PRODLIB_SHOWUI sup-b", macro.Descendants("Command").Single().Value);
            Assert.Equal("Launch Acme Steel Doors User Interface", macro.Descendants("HelpString").Single().Value);
            // The label breaks the name at its first space into two lines.
            Assert.Equal("Acme\nSteel Doors", cui.Descendants("PopMenuItem").Single().Element("NameRef").Value);
        }

        [Fact]
        public void Menu_StaysValidXmlWhenASupplierNameHoldsAnAmpersand()
        {
            string datasetPath = Helpers.GetSolriTiaDatasetPath();
            // Kept so that the finally block can put the original file back.
            string dataset = File.ReadAllText(datasetPath);
            // The host names a loaded group as its file does, so the plug-in unloads it before it loads the new one.
            Action reload = () =>
            {
                foreach (MenuGroup group in ((ComApplication)Application.AcadApplication).MenuGroups)
                    group.Name = "ProdLib";
                _session.App.CreateOrUpdateMenu();
            };
            try
            {
                // The file stores the ampersand as &amp;, so the dataset reads a plain ampersand
                // and the menu writer has to escape it for the .cui to load.
                File.WriteAllText(datasetPath, dataset.Replace("Acme Steel Doors", "Smith &amp; Sons"));
                reload();
                XDocument cui = XDocument.Load(Path.Combine(Helpers.GetPublicDMDFolderPath(), "prodlib4bcad.cui"));
                // Loading succeeded and the ampersand reads back unescaped, so it was escaped once
                // and only once.
                Assert.Equal("Launch Smith & Sons User Interface", cui.Descendants("HelpString").Single().Value);
                // The name again breaks at its first space.
                Assert.Equal("Smith\n& Sons", cui.Descendants("NameRef").Single().Value);
                // The menu item's MacroRef must still point at the macro's UID, which is derived
                // from the name.
                Assert.Equal((string)cui.Descendants("MenuMacro").Single().Attribute("UID"), (string)cui.Descendants("MacroRef").Single().Attribute("MenuMacroID"));
            }
            finally
            {
                // Restored whatever the outcome, and the menu is rebuilt, so the other tests see
                // the original name.
                File.WriteAllText(datasetPath, dataset);
                reload();
            }
        }

        [Fact]
        public void XData_IsReadAfterAnotherApplicationsXData()
        {
            // The ProdLib group comes after another application's group, and only the strings
            // following its name are read.
            var reference = new BlockReference(new Point3d(0, 0, 0), new ObjectId())
            {
                XData = new ResultBuffer(new TypedValue((int)DxfCode.ExtendedDataRegAppName, "Other"), new TypedValue((int)DxfCode.ExtendedDataAsciiString, "x"),
                    new TypedValue((int)DxfCode.ExtendedDataRegAppName, "ProdLib"), new TypedValue((int)DxfCode.ExtendedDataAsciiString, "sup-b"),
                    new TypedValue((int)DxfCode.ExtendedDataAsciiString, "item-1"), new TypedValue((int)DxfCode.ExtendedDataAsciiString, "Door.dxf"))
            };
            Assert.True(XDataHelper.GetXData(reference, out string supplier, out string item, out string path));
            Assert.Equal(new[] { "sup-b", "item-1", "Door.dxf" }, new[] { supplier, item, path });
        }

        [Fact]
        public void ShowUI_StartsTheIPCProcessForTheMainWindowOfThisHost()
        {
            _session.Document.Editor.Input.Enqueue("sup-b");
            // The command then waits for the window process to answer, which the recorder never does.
            new Thread(() => { try { _session.App.PRODLIB_SHOWUI(); } catch (Exception) { } }) { IsBackground = true }.Start();
            // Polls every 100 ms for up to 20 seconds until the recorder has written its file.
            for (int waited = 0; !File.Exists(_session.IpcArgs) && waited < 20000; waited += 100)
                Thread.Sleep(100);
            // Gives the echo time to finish writing after the file first appears.
            Thread.Sleep(200);
            // The file is read as written, so the echo's newline is matched at the end; 77 is the
            // handle the session set.
            Assert.Matches("^/ClientPipe=Client(\\w{32}) /ServerPipe=Server\\1 /ClientProcessId=" + Process.GetCurrentProcess().Id + " /ClientWindowHwnd=77 /App=MainWindow\n$", File.ReadAllText(_session.IpcArgs));
        }

        [Fact]
        public void InsertRequests_PlaceTheFilesAsBlocksAtThePickedPointsWithProdLibXData_ACancelledPickNothing()
        {
            // The library window's requests, handed to the handler that PRODLIB_SHOWUI joins to the window.
            Action<string, string> request = (itemGuid, file) => typeof(ApplicationClass).GetMethod("window_OnInsertRequested", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(_session.App, new object[] { null, new InsertRequestEventArgs { SupplierGUID = "sup-b", ItemGUID = itemGuid, FullFilename = file } });
            // The DXF holds only the end-of-file marker and the DWG is empty; their names without
            // extension become the block names.
            string door = Path.Combine(_session.DataFolder, "Door.dxf"), window = Path.Combine(_session.DataFolder, "Window.dwg");
            File.WriteAllText(door, "0\nEOF\n");
            File.WriteAllText(window, "");
            // One point per request, taken in request order.
            _session.Document.Editor.Input.Enqueue(new Point3d(10, 20, 0));
            _session.Document.Editor.Input.Enqueue(new Point3d(30, 20, 0));
            request("item-1", door);
            request("item-2", window);
            // No point is left to pick: the prompt is cancelled.
            request("item-3", door);

            Database db = _session.Document.Database;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                // Every entity in the current space is cast to BlockReference; the other tests
                // here append none, so only these two are present.
                var placed = ((BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForRead)).Select(id => (BlockReference)tr.GetObject(id, OpenMode.ForRead)).ToList();
                // The block names follow insertion order.
                Assert.Equal(new[] { "Door", "Window" }, placed.Select(r => ((BlockTableRecord)tr.GetObject(r.BlockTableRecord, OpenMode.ForRead)).Name));
                Assert.Equal(new[] { new Point3d(10, 20, 0), new Point3d(30, 20, 0) }, placed.Select(r => r.Position));
                // The XData values are the ProdLib registered name, then supplier, item and full
                // file path. item-3 is absent.
                Assert.Equal(new[] { new object[] { "ProdLib", "sup-b", "item-1", door }, new object[] { "ProdLib", "sup-b", "item-2", window } },
                    placed.Select(r => r.XData.Select(v => v.Value).ToArray()));
                tr.Commit();
            }
        }
    }
}
