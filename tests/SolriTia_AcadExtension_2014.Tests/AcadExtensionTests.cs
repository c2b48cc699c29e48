/*
 * Checks the AutoCAD plug-in from the outside, through the session AutoCADSession builds: its
 * toolbar button, block insertion with XData and copy logging, the main-window process it starts,
 * and how XData is read. All tests share one session, and so one document and database, and the
 * assembly runs tests one at a time. Each test clears the command strings it sends and picks out
 * its own entities by item GUID or as the newest reference. Prompts are answered by values queued
 * on the editor's input before the call. Started programs are seen through the argument files that
 * StartedWith waits for.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Windows;
using ElreRia;
using ProdLib_AcadExtension;
using Xunit;

namespace SolriTia_AcadExtension_2014.Tests
{
    public class AcadExtensionTests : IClassFixture<AutoCADSession>
    {
        readonly AutoCADSession _session;

        public AcadExtensionTests(AutoCADSession session)
        {
            _session = session;
        }

        [Fact]
        public void Startup_AddsToolbarButtonWhoseItemsAndClickSendThePlugInsOwnCommands()
        {
            // Single fails unless the plug-in added exactly one toolbar item, and the cast fails
            // unless that item is a menu button.
            var button = (RibbonMenuButton)ComponentManager.QuickAccessToolBar.Items.Single();
            Assert.Equal("ProdLib", button.Text);
            // Only the installed supplier with the AutoCAD platform is listed.
            var item = (RibbonMenuItem)button.Items.Single();
            // The trailing space acts as Enter after the supplier GUID, so the command receives it
            // as its prompt's answer.
            Assert.Equal("PRODLIB_SHOWUI sup-acad ", item.CommandParameter);

            // The item's handler and then the button's own handler each queue one string on the
            // document, in that order, which the ordered comparison below relies on.
            item.CommandHandler.Execute(item);
            button.CommandHandler.Execute(button);
            string[] sent = _session.Document.StringsToExecute.ToArray();
            // Cleared so that later tests reading the queue start from nothing.
            _session.Document.StringsToExecute.Clear();
            Assert.Equal(new[] { "PRODLIB_SHOWUI sup-acad ", "_.BP " }, sent);
            // Collects the global names of every CommandMethodAttribute on public methods of the
            // plug-in's exported types; methods without the attribute give null and are dropped.
            var commands = typeof(ExtApp).Assembly.GetExportedTypes().SelectMany(t => t.GetMethods())
                .Select(m => m.GetCustomAttribute<CommandMethodAttribute>()?.GlobalName).Where(n => n != null);
            // Each sent string's first word, stripped of leading underscores and dots ("_.BP "
            // gives "BP"), must be one of those names.
            Assert.All(sent.Select(s => s.Split(' ')[0].TrimStart('_', '.')), name => Assert.Contains(name, commands));
        }

        [Fact]
        public void Insert_PutsTheDrawingAsABlockAtThePickedPointWithXDataThatCopiesLog()
        {
            // A DXF holding only the end-of-file marker; the block is expected to take the file
            // name without its extension.
            string dxf = Path.Combine(_session.DataFolder, "Door 1.dxf");
            File.WriteAllText(dxf, "0\nEOF\n");
            string itemGuid = Guid.NewGuid().ToString();
            // Consumed in order: the insertion point first, then a rotation of 0.5 radians.
            _session.Document.Editor.Input.Enqueue(new Point3d(10, 20, 0));
            _session.Document.Editor.Input.Enqueue(0.5);
            AcadCommands.InsertDwgAsBlock(dxf, "sup-acad", itemGuid, new Dictionary<string, PropertyValueInfo>(), false);

            Database db = _session.Document.Database;
            BlockReference inserted;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                Assert.True(((BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead)).Has("Door 1"));
                // Last takes the newest reference in the current space, which is the one just
                // inserted even if earlier tests left others there.
                inserted = ((BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForRead))
                    .Select(id => tr.GetObject(id, OpenMode.ForRead)).OfType<BlockReference>().Last();
                tr.Commit();
            }
            Assert.Equal(new Point3d(10, 20, 0), inserted.Position);
            // Compared to six decimal places because the stored angle is a double.
            Assert.Equal(0.5, inserted.Rotation, 6);
            Assert.True(XDataHelper.GetXData(inserted, out string supplier, out string item, out string path));
            Assert.Equal(new[] { "sup-acad", itemGuid, dxf }, new[] { supplier, item, path });

            // The host's COPY appends a copy with the same XData: the plug-in logs its item.
            _session.Document.CommandInProgress = "COPY";
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                // The copy reuses the same block definition and carries the original's XData,
                // placed 20 units to the right.
                var copy = new BlockReference(new Point3d(30, 20, 0), inserted.BlockTableRecord) { XData = inserted.XData };
                ((BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite)).AppendEntity(copy);
                tr.Commit();
            }
            // Reset so that entities appended later are not treated as copies.
            _session.Document.CommandInProgress = null;
            // The log folder comes back with backslashes, which are turned into this system's
            // separator; exactly one LOG_ITEM file must mention this item's GUID.
            string log = Directory.GetFiles(Helpers.GetLogFolder().Replace('\\', Path.DirectorySeparatorChar), "LOG_ITEM*")
                .Select(File.ReadAllText).Single(text => text.Contains(itemGuid));
            // The file is a single line: the item GUID, .dxf, two letter-only fields (the second
            // followed by the 19.1 that AutoCADSession sets as the version), and Copy.
            Assert.Matches("^" + itemGuid + ";.dxf;[A-Za-z]+;[A-Za-z]+ 19.1;Copy\n$", log);
            // StartedWith waits up to 20 seconds for the statistics program's argument file and
            // returns null if it never appears.
            Assert.NotNull(AutoCADSession.StartedWith("SolriTia.Statistics.exe"));
        }

        [Fact]
        public void Insert_CancelledAtTheRotationLeavesTheDrawingAsItWas()
        {
            string dwg = Path.Combine(_session.DataFolder, "Door 2.dwg");
            // An empty .dwg is used and only an insertion point is queued, so the rotation prompt
            // gets no answer and is cancelled.
            File.WriteAllText(dwg, "");
            _session.Document.Editor.Input.Enqueue(new Point3d(1, 2, 0));
            AcadCommands.InsertDwgAsBlock(dwg, "sup-acad", "item", new Dictionary<string, PropertyValueInfo>(), false);

            Database db = _session.Document.Database;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                // Neither the block definition nor any reference carrying this item's GUID may
                // remain after the cancel.
                Assert.False(((BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead)).Has("Door 2"));
                Assert.DoesNotContain(((BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForRead)).Select(id => tr.GetObject(id, OpenMode.ForRead)).OfType<BlockReference>(),
                    r => XDataHelper.GetXData(r, out _, out string itemGuid, out _) && itemGuid == "item");
                tr.Commit();
            }
        }

        [Fact]
        public void ShowUI_StartsTheIPCProcessForTheMainWindowOfThisHost()
        {
            // Answers the supplier prompt of PRODLIB_SHOWUI.
            _session.Document.Editor.Input.Enqueue("sup-acad");
            // The command then waits for the window process to answer, which the recorder never does.
            new Thread(() => { try { new AcadCommands().PRODLIB_SHOWUI(); } catch (Exception) { } }) { IsBackground = true }.Start();

            string args = AutoCADSession.StartedWith("SolriTia.IPCProcess.exe");
            // Both pipe names share the same 32 word characters, matched by the back-reference.
            // The process id is this test process's, and 4242 is the main window handle that
            // AutoCADSession sets.
            Assert.Matches("^/ClientPipe=Client(\\w{32}) /ServerPipe=Server\\1 /ClientProcessId=" + Process.GetCurrentProcess().Id + " /ClientWindowHwnd=4242 /App=MainWindow$", args);
        }

        [Fact]
        public void XData_OfAnotherApplicationIsNotRead()
        {
            // A default ObjectId is enough because only the XData is read.
            var other = new BlockReference(new Point3d(0, 0, 0), new ObjectId())
            {
                XData = new ResultBuffer(new TypedValue((int)DxfCode.ExtendedDataRegAppName, "SolriTia"), new TypedValue((int)DxfCode.ExtendedDataAsciiString, "sup"))
            };
            // XData registered only under another application name yields false and an empty
            // supplier.
            Assert.False(XDataHelper.GetXData(other, out string supplier, out _, out _));
            Assert.Equal("", supplier);
        }

        [Fact]
        public void XData_IsReadBehindAnotherApplicationsXData()
        {
            // The plug-in's group follows another application's group; its three strings after the
            // ProdLib name are the supplier, the item and the file path.
            var both = new BlockReference(new Point3d(0, 0, 0), new ObjectId())
            {
                XData = new ResultBuffer(new TypedValue((int)DxfCode.ExtendedDataRegAppName, "SolriTia"), new TypedValue((int)DxfCode.ExtendedDataAsciiString, "sup"),
                    new TypedValue((int)DxfCode.ExtendedDataRegAppName, "ProdLib"), new TypedValue((int)DxfCode.ExtendedDataAsciiString, "sup-acad"),
                    new TypedValue((int)DxfCode.ExtendedDataAsciiString, "item"), new TypedValue((int)DxfCode.ExtendedDataAsciiString, "door.dwg"))
            };
            Assert.True(XDataHelper.GetXData(both, out string supplier, out string item, out string path));
            Assert.Equal(new[] { "sup-acad", "item", "door.dwg" }, new[] { supplier, item, path });
        }
    }
}
