/*
 * Checks a ZwCAD plug-in inside a recording ZwCADSession: the toolbar, ribbon and .cuix menu
 * present after startup, the rewrite of a stale menu after a supplier is renamed, inserting a DXF
 * as a block that carries XData, an insert that fails, the ShowUI command starting its IPC
 * process, and reading XData next to another application's. All tests share one session, so its
 * document, database, editor input queue and loaded menu groups carry over from one test to the
 * next. Each test queues its inputs first: editor answers go into Editor.Input and insert requests
 * into ApplicationClass.ProcessActions, then Application.RaiseIdle is raised and the results are
 * checked. The menu test puts the dataset and the menu back in its finally block.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using ElreRia;
using VeldeVo;
using Xunit;
using ZwSoft.Windows;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Interop;

namespace ObteNor.Tests
{
    public class ObteNorTests : IClassFixture<ZwCADSession>
    {
        /// <summary>
        /// xUnit builds one ZwCADSession for this class and hands it to every test in it, so
        /// entities appended to its database stay there for the tests that run later.
        /// </summary>
        readonly ZwCADSession _session;

        public ObteNorTests(ZwCADSession session)
        {
            _session = session;
        }

        [Fact]
        public void Startup_AddsToolbarButtonRibbonTabAndTheMenuWrittenForZwCADSuppliers()
        {
            // Single and the cast fail unless the quick-access toolbar holds exactly one item and
            // that item is a RibbonMenuButton.
            var button = (RibbonMenuButton)ComponentManager.QuickAccessToolBar.Items.Single();
            Assert.Equal("SolriTia", button.Text);
            // The toolbar lists the ZwCAD supplier, not the AutoCAD-only one.
            Assert.Equal(new[] { "SOLRITIA_SHOWUI sup-zw " }, button.Items.Cast<RibbonMenuItem>().Select(i => (string)i.CommandParameter));

            // The ribbon must have exactly one tab with this id, and in it exactly one panel
            // titled Libraries holding exactly one button.
            RibbonTab tab = ComponentManager.Ribbon.Tabs.Single(t => t.Id == "SolriTia");
            RibbonPanelSource libraries = tab.Panels.Select(p => p.Source).Single(s => s.Title == "Libraries");
            // The ribbon button carries the same command string as the toolbar item, trailing
            // space included.
            Assert.Equal("SOLRITIA_SHOWUI sup-zw ", ((RibbonButton)libraries.Items.Single()).CommandParameter);

            // The menu groups are reached through the host's COM application object, and exactly
            // one group may be loaded.
            MenuGroup group = ((ComApplication)Application.ZcadApplication).MenuGroups.Cast<MenuGroup>().Single();
            Assert.Equal(Path.Combine(Helpers.GetPublicDMDFolderPath(), "solritia4zwcad.cuix"), group.MenuFileName);
            // A .cuix file is read as a zip archive whose MenuGroup.cui and PopMenuRoot.cui
            // entries are XML documents.
            using (ZipArchive cuix = ZipFile.OpenRead(group.MenuFileName))
            {
                XDocument menuGroup = XDocument.Load(cuix.GetEntry("MenuGroup.cui").Open());
                // Both commands start with the ^c^c macro prefix, which cancels any running
                // command. The ShowUI entry has no trailing space after the supplier, unlike the
                // toolbar's parameter.
                Assert.Equal(new[] { "^c^c_SOLRITIA_LIBRARY_MANAGER ", "^c^c_SOLRITIA_SHOWUI sup-zw" }, menuGroup.Descendants("Command").Select(c => c.Value));
                XDocument popMenu = XDocument.Load(cuix.GetEntry("PopMenuRoot.cui").Open());
                // The supplier's label is expected with a line break in place of its first space,
                // so Acme Steel Doors in the dataset gives Acme\nSteel Doors.
                Assert.Equal(new[] { "Manager", "Acme\nSteel Doors" }, popMenu.Descendants("NameRef").Select(n => n.Value));
            }
        }

        /// <summary>An entry of a loaded menu, as the host's menu objects give it.</summary>
        public class MenuEntry
        {
            public int Type { get; set; }
            public string Label { get; set; }
        }

        [Fact]
        public void Menu_LoadedEarlierIsRewrittenWhenASupplierIsRenamed()
        {
            // The collection is enumerated again after the rebuild and is then expected to hold
            // the new group.
            var groups = ((ComApplication)Application.ZcadApplication).MenuGroups;
            MenuGroup earlier = groups.Cast<MenuGroup>().Single();
            // The host has the menu loaded as it was written before the supplier got its new name.
            earlier.Name = "SolriTia";
            // The stale popup holds the labels produced by the old supplier name, so the rebuild
            // has something to replace.
            earlier.Menus.Add(new ItemList { new MenuEntry { Label = "Manager" }, new MenuEntry { Label = "Acme\nSteel Doors" } });
            string data = Helpers.GetSolriTiaDatasetPath();
            string before = File.ReadAllText(data);
            // The new name is written with its ampersand escaped as &amp; and is expected back
            // unescaped in the label, so Smith &amp; Sons in the file gives Smith\n& Sons.
            File.WriteAllText(data, before.Replace("Acme Steel Doors", "Smith &amp; Sons"));
            try
            {
                _session.App.CreateOrUpdateMenu();

                MenuGroup rewritten = groups.Cast<MenuGroup>().Single();
                // NotSame requires the old group to be replaced by a newly loaded one rather than
                // edited in place.
                Assert.NotSame(earlier, rewritten);
                using (ZipArchive cuix = ZipFile.OpenRead(rewritten.MenuFileName))
                {
                    XDocument popMenu = XDocument.Load(cuix.GetEntry("PopMenuRoot.cui").Open());
                    Assert.Equal(new[] { "Manager", "Smith\n& Sons" }, popMenu.Descendants("NameRef").Select(n => n.Value));
                }
            }
            finally
            {
                // The finally block puts the original supplier name back for later tests, even
                // when an assertion above failed.
                File.WriteAllText(data, before);
                // The groups are listed before the menu is rebuilt from the restored dataset, so
                // the Unload calls reach only the groups loaded up to that point.
                List<MenuGroup> left = groups.Cast<MenuGroup>().ToList();
                _session.App.CreateOrUpdateMenu();
                left.ForEach(g => g.Unload());
            }
        }

        [Fact]
        public void Insert_PutsTheDrawingAsABlockAtThePickedPointWithXDataThatCopiesLog()
        {
            // The file holds only the end-of-file group. The block it gives is expected to be
            // named after the file without its extension, Door 1.
            string dxf = Path.Combine(_session.DataFolder, "Door 1.dxf");
            File.WriteAllText(dxf, "0\nEOF\n");
            // A fresh item GUID lets the log check below pick this test's log out of any others in
            // the folder.
            string itemGuid = Guid.NewGuid().ToString();
            // The editor takes answers from this queue in order: the point becomes the block's
            // position, and 0.5 becomes its rotation in radians.
            _session.Document.Editor.Input.Enqueue(new Point3d(10, 20, 0));
            _session.Document.Editor.Input.Enqueue(0.5);
            // The request waits in ProcessActions until the Idle event is raised, and the test
            // raises it so the insert completes before the checks.
            ApplicationClass.ProcessActions.Enqueue(new ActionInformation(null, ActionInformation.Actions.Insert, new InsertRequestEventArgs
            {
                FullFilename = dxf, SupplierGUID = "sup-zw", ItemGUID = itemGuid, PropertyValueInfos = new Dictionary<string, PropertyValueInfo>(), ReOpenUIAfterInsert = true
            }));
            Application.RaiseIdle();

            Database db = _session.Document.Database;
            BlockReference inserted;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var blocks = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);
                Assert.True(blocks.Has("Door 1"));
                // Last picks the block reference appended most recently, because other tests
                // append their references to the same shared space.
                inserted = ((BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForRead))
                    .Select(id => tr.GetObject(id, OpenMode.ForRead)).OfType<BlockReference>().Last();
                tr.Commit();
            }
            Assert.Equal(new Point3d(10, 20, 0), inserted.Position);
            Assert.Equal(0.5, inserted.Rotation, 6);
            Assert.True(XDataHelper.GetXData(inserted.ObjectId, out string supplier, out string item, out string path));
            Assert.Equal(new[] { "sup-zw", itemGuid, dxf }, new[] { supplier, item, path });

            // Copying the block logs its item, through the logger and its uploader.
            db.CloneObject(inserted.ObjectId, DeepCloneType.Copy);
            // The log folder path uses backslashes, which are converted to this platform's
            // separator. Of all LOG_ITEM files, exactly one may mention this test's item GUID.
            string log = Directory.GetFiles(Helpers.GetLogFolder().Replace('\\', Path.DirectorySeparatorChar), "LOG_ITEM*")
                .Select(File.ReadAllText).Single(text => text.Contains(itemGuid));
            // The log line is semicolon-separated and ends in one newline. Its fields are the item
            // GUID, the file's extension, a field of letters only, the host and version ZWCad
            // 2021.0, and the action Copy.
            Assert.Matches("^" + itemGuid + ";.dxf;[A-Za-z]+;ZWCad 2021.0;Copy\n$", log);
            // A copy must also have started the statistics uploader, so its recorded start may not
            // be null.
            Assert.NotNull(ZwCADSession.StartedWith("SolriTia.Statistics.exe"));
        }

        [Fact]
        public void Insert_OfADxfThatCannotBeReadFailsInsteadOfReadingTheImportLog()
        {
            string dxf = Path.Combine(_session.DataFolder, "Gone.dxf");
            // A log from an earlier import is left where the import log is read. An insert that
            // read it instead of failing would have stale text to go on.
            string importLog = FileHelpers.PathCombine(Helpers.GetApplicationDataFolderPath("SolriTia", "SolriTia"), "DxfInLog.txt").Replace('\\', Path.DirectorySeparatorChar);
            File.WriteAllText(importLog, "an earlier import's log");
            ApplicationClass.ProcessActions.Enqueue(new ActionInformation(null, ActionInformation.Actions.Insert, new InsertRequestEventArgs
            {
                FullFilename = dxf, SupplierGUID = "sup-zw", ItemGUID = "gone", PropertyValueInfos = new Dictionary<string, PropertyValueInfo>(), ReOpenUIAfterInsert = true
            }));

            // The host's runtime exception is expected to come out of RaiseIdle, and no block
            // named after the missing file may be left behind.
            Assert.Throws<ZwSoft.ZwCAD.Runtime.Exception>(() => Application.RaiseIdle());
            Database db = _session.Document.Database;
            using (Transaction tr = db.TransactionManager.StartTransaction())
                Assert.False(((BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead)).Has("Gone"));
        }

        [Fact]
        public void ShowUI_StartsTheIPCProcessForTheMainWindowOfThisHost()
        {
            // The supplier id is queued for the command's prompt before the command starts. The
            // command runs on a background thread, which cannot keep the test process alive while
            // it waits, and its exceptions are swallowed so a failure there cannot end the test
            // run.
            _session.Document.Editor.Input.Enqueue("sup-zw");
            // The command then waits for the window process to answer, which the recorder never does.
            new Thread(() => { try { _session.App.SOLRITIA_SHOWUI(); } catch (Exception) { } }) { IsBackground = true }.Start();

            string args = ZwCADSession.StartedWith("SolriTia.IPCProcess.exe");
            // The \1 backreference makes the server pipe reuse the client pipe's 32 word
            // characters. The process id must be this test process's own, and the window handle
            // must be 4242.
            Assert.Matches("^/ClientPipe=Client(\\w{32}) /ServerPipe=Server\\1 /ClientProcessId=" + Process.GetCurrentProcess().Id + " /ClientWindowHwnd=4242 /App=MainWindow$", args);
        }

        [Fact]
        public void XData_OfAnotherApplicationIsNotRead()
        {
            Database db = _session.Document.Database;
            ObjectId id;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var space = (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);
                var other = new BlockReference(new Point3d(0, 0, 0), db.CurrentSpaceId);
                // The only XData here is registered to ProdLib, so there is no SolriTia section to
                // find.
                other.XData = new ResultBuffer(new TypedValue((int)DxfCode.ExtendedDataRegAppName, "ProdLib"), new TypedValue((int)DxfCode.ExtendedDataAsciiString, "sup"));
                id = space.AppendEntity(other);
                tr.Commit();
            }
            // When nothing is found, GetXData returns false and still sets supplier, to the empty
            // string rather than null.
            Assert.False(XDataHelper.GetXData(id, out string supplier, out _, out _));
            Assert.Equal("", supplier);
        }

        [Fact]
        public void XData_IsReadBehindAnotherApplicationsXData()
        {
            Database db = _session.Document.Database;
            ObjectId id;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var space = (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);
                var both = new BlockReference(new Point3d(0, 0, 0), db.CurrentSpaceId);
                // The buffer holds two sections: ProdLib's with one string, then SolriTia's with
                // three. GetXData must skip the first section and take the three strings after the
                // SolriTia name, in order, as supplier, item and path.
                both.XData = new ResultBuffer(new TypedValue((int)DxfCode.ExtendedDataRegAppName, "ProdLib"), new TypedValue((int)DxfCode.ExtendedDataAsciiString, "sup"),
                    new TypedValue((int)DxfCode.ExtendedDataRegAppName, "SolriTia"), new TypedValue((int)DxfCode.ExtendedDataAsciiString, "sup-zw"),
                    new TypedValue((int)DxfCode.ExtendedDataAsciiString, "item"), new TypedValue((int)DxfCode.ExtendedDataAsciiString, "door.dxf"));
                id = space.AppendEntity(both);
                tr.Commit();
            }
            Assert.True(XDataHelper.GetXData(id, out string supplier, out string item, out string path));
            Assert.Equal(new[] { "sup-zw", "item", "door.dxf" }, new[] { supplier, item, path });
        }
    }
}
