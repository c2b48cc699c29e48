/*
 * Tests of the BriteRia Revit plug-in run inside one RevitSession, which xUnit builds once for the
 * class and hands to every test, so the document, ribbon, updater registry and the static action
 * queue RevitSession.ProcessActions carry over between tests in no fixed order. Most tests build a
 * supplier command, call one of its window handlers by reflection through Request, raise Idling
 * until the queue is empty, and check what the plug-in left in the document or asked the UI to
 * place. Others run a command through the session, or hand the plug-in the small extension and
 * window classes defined here.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BIM.IFC.Export.UI;
using ElreRia;
using SolriTia.IPCCommon;
using VeldeVo;
using VelleTra;
using Xunit;

namespace BriteRia.Tests
{
    // A supplier's extensions as the plug-in loads them from a DLL: the CAD extension and the annotate
    // extension (Update Hatches). They note what they were handed.
    public class TestExtension : ICADExtension
    {
        /// <summary>
        /// Gives back the parameters and the host's version number, so a caller can see that both
        /// arrived; commanddata must be an ExternalCommandData or the cast throws. With "stair" in
        /// a 2023 session this is "stair for Revit 2023".
        /// </summary>
        public string Execute(object commanddata, string parameters)
        {
            return parameters + " for Revit " + ((ExternalCommandData)commanddata).Application.Application.VersionNumber;
        }
    }

    public class TestAnnotateExtension : IAnnotateExtension
    {
        /// <summary>
        /// Static because the plug-in creates its own instance from the DLL, so the test can only
        /// read the arguments here afterwards. It stays null until a call and then keeps the last
        /// call's arguments across tests.
        /// </summary>
        public static AnnotateEventArgs Annotated;

        public string Execute(object commanddata, EventArgs e)
        {
            // The cast throws unless the plug-in passes AnnotateEventArgs.
            Annotated = (AnnotateEventArgs)e;
            return "";
        }
    }

    // The main window as the IPC process (001) hands it to its invoker; it keeps what the plug-in sets.
    public class MainWindow
    {
        /// <summary>
        /// Set by Show, which the plug-in reaches through the IPC server on another thread; the
        /// test waits on it with a timeout.
        /// </summary>
        public readonly ManualResetEventSlim Shown = new ManualResetEventSlim();
        /// <summary>
        /// Set over IPC by the plug-in; the IPC test reads this and CadSoftware once Shown is set.
        /// </summary>
        public string MainSupplierGUID { get; set; }
        public ConstsAndEnums.CADSoftware CadSoftware { get; set; }
        public bool Cancelled { get; set; }
        public void Show() { Shown.Set(); }
    }

    /// <summary>
    /// An empty provider, needed only so a pane can be registered under the id the show/hide
    /// command toggles.
    /// </summary>
    class Pane : IDockablePaneProvider
    {
        public void SetupDockablePane(DockablePaneProviderData data) { }
    }

    public class BriteRiaTests : IClassFixture<RevitSession>
    {
        /// <summary>
        /// One session for the whole class, so elements, ribbon tabs and registered updaters that
        /// one test adds remain for the others.
        /// </summary>
        readonly RevitSession _session;

        public BriteRiaTests(RevitSession session)
        {
            _session = session;
        }

        RibbonPanel Panel(string name)
        {
            // Single throws when the SolriTia tab has no panel of that name or has two.
            return _session.Controlled.RibbonTabs["SolriTia"].Single(p => p.Name == name);
        }

        static IEnumerable<string> Commands(RibbonPanel panel)
        {
            // The cast throws if the panel holds anything but push buttons; the class name shows
            // which command each button runs.
            return panel.GetItems().Select(i => ((PushButton)i).ClassName);
        }

        // A supplier command as a button press leaves it, handed the UI's requests from then on.
        CommandClass3 StartSupplierCommand()
        {
            var command = new CommandClass3();
            command.SetCommandEntryPoint(new ExternalCommandData(_session.UIApplication));
            // Each call replaces the static current instance, so only the last started command is
            // current.
            AbstractCommandClass._currentCommandClassInstance = command;
            return command;
        }

        // The main window's callback, as the IPC wrapper raises it, then the host's idle time.
        void Request(AbstractCommandClassForSupplier command, string handler, EventArgs e)
        {
            // The handler is found by name whatever its access or static-ness and called with a
            // null sender; a misspelt name makes GetMethod return null and this line throw. The
            // idle loop after it runs at least once, even when the handler queued nothing.
            typeof(AbstractCommandClassForSupplier).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static)
                .Invoke(command, new object[] { null, e });
            // Revit idles again and again; each pass handles one queued action.
            do _session.Controlled.RaiseIdling(); while (RevitSession.ProcessActions.Count > 0);
        }

        InsertRequestEventArgs Args(string file, ConstsAndEnums.StructuralTypes type)
        {
            // The file is created empty, overwriting any earlier one, so the request points at a
            // file that exists.
            string path = Path.Combine(_session.DataFolder, file);
            File.WriteAllText(path, "");
            // TypeName is the file name without its extension: "Door 900.rfa" gives "Door 900",
            // the name the tests then expect on the placed type. Supplier and item GUIDs are
            // fixed.
            return new InsertRequestEventArgs { FullFilename = path, TypeName = Path.GetFileNameWithoutExtension(file), SupplierGUID = "sup-a", ItemGUID = "item-1",
                StructuralType = type, PropertyValueInfos = new Dictionary<string, PropertyValueInfo>(), AttachementName = "" };
        }

        /// <summary>
        /// Checks the ribbon and the updater the plug-in set up when the session started.
        /// </summary>
        [Fact]
        public void Startup_BuildsTheRibbonFromTheInstalledSuppliers()
        {
            // Order matters here: Assert.Equal compares the sequences item by item.
            Assert.Equal(new[] { "BriteRia.LibraryManagerCommandClass", "BriteRia.WebLibCommandClass", "BriteRia.ShowHideDockableWindow", "BriteRia.CommandClass5", "BriteRia.AnnotateCommandClass" },
                Commands(Panel("SolriTia")));
            // Only Revit suppliers get a button; the command class carries the supplier's index.
            Assert.Equal(new[] { "BriteRia.CommandClass3" }, Commands(Panel("Libraries")));
            Assert.Equal(new[] { "BriteRia.CommandClassCL1" }, Commands(Panel("My libraries")));
            Assert.Equal(new[] { "BriteRia.EditCommandClass" }, Commands(Panel("Edit")));
            // An ElementUpdater made with the same add-in id yields the same updater id as the one
            // the plug-in registered.
            Assert.True(UpdaterRegistry.IsUpdaterRegistered(new ElementUpdater(_session.Controlled.ActiveAddInId).GetUpdaterId()));
        }

        /// <summary>
        /// The insert takes two idles: the first asks the UI document to place the family symbol,
        /// the test then places it as a user would, and the next idle marks the new instance and
        /// ends the insert.
        /// </summary>
        [Fact]
        public void InsertRequest_RunsInIdling_PlacesTheFamilyAndMarksThePlacedInstance()
        {
            var command = StartSupplierCommand();
            Request(command, "queue_window_OnInsertRequested", Args("Door 900.rfa", ConstsAndEnums.StructuralTypes.FamilyInstance));

            // RequestedPlacement holds what the plug-in asked the user to place; its name comes
            // from the request's TypeName.
            var symbol = (FamilySymbol)_session.UIApplication.ActiveUIDocument.RequestedPlacement;
            Assert.Equal("Door 900", symbol.Name);
            using (var placing = new Transaction(_session.Document, "place"))
            {
                placing.Start();
                // Added inside a committed transaction, as the updater collects what a commit adds
                // during an insert.
                new FamilyInstance(_session.Document, symbol);
                placing.Commit();
            }
            // This idle lets the plug-in handle the instance the commit added.
            _session.Controlled.RaiseIdling();

            // Single also checks that exactly one instance of the symbol exists in the session
            // document.
            FamilyInstance placed = new FilteredElementCollector(_session.Document).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().Single(i => i.Symbol == symbol);
            var schema = new SchemaDbObject();
            Assert.True(schema.Load(placed));
            Assert.Equal("sup-a", schema.SupplierGuid);
            // A cleared _insertInProgress shows the insert has ended, so later commits are no
            // longer collected.
            Assert.Null(command._insertInProgress);
        }

        /// <summary>
        /// Places twice, first with no insert in progress and then with one, and reads the static
        /// list the plug-in's application type keeps.
        /// </summary>
        [Fact]
        public void ElementUpdater_CollectsTheFamilyInstancesACommitAddsDuringAnInsert()
        {
            // A second project, whose DocumentChanged no insert handler listens to: what is collected comes through the updater.
            var document = new Document(new Autodesk.Revit.ApplicationServices.Application("2023"), "Project2.rvt");
            var symbol = new FamilySymbol(new Family(document) { Name = "Chair" }) { Name = "Chair" };
            // Each call commits one family instance and one material, so the test can tell which
            // kinds of element get collected.
            Func<ElementId> place = () =>
            {
                using (var placing = new Transaction(document, "place"))
                {
                    placing.Start();
                    var instance = new FamilyInstance(document, symbol);
                    new Material(document) { Name = "Oak" };
                    placing.Commit();
                    return instance.Id;
                }
            };
            // Calls a public static method of the plug-in's application type by name, with no
            // arguments.
            Func<string, object> call = name => RevitSession.AppType.GetMethod(name).Invoke(null, null);
            var command = StartSupplierCommand();
            // The list is static, so earlier tests may have filled it.
            call("ClearAddedElementsIds");

            place();
            // With no insert in progress the commit adds nothing to the list.
            Assert.Empty((List<ElementId>)call("GetAddedElementsIds"));
            // Setting the request directly marks an insert in progress without going through the
            // window.
            command._insertInProgress = Args("Chair.rfa", ConstsAndEnums.StructuralTypes.FamilyInstance);
            ElementId placed = place();
            // Only the instance is collected, not the Oak material committed with it.
            Assert.Equal(new[] { placed }, (List<ElementId>)call("GetAddedElementsIds"));
            // Reset so the command state and the static list do not leak into other tests.
            command._insertInProgress = null;
            call("ClearAddedElementsIds");
        }

        [Fact]
        public void AnnotateButton_MovesIntoRevitsAnnotateTabOnceRevitHasStarted()
        {
            // A bare Annotate tab with its Detail panel, for the plug-in to move its button into.
            var annotate = new Autodesk.Windows.RibbonTab { Id = "Annotate", Title = "Annotate" };
            var detail = new Autodesk.Windows.RibbonPanelSource { Id = "detail_shr", Title = "Detail" };
            annotate.Panels.Add(new Autodesk.Windows.RibbonPanel { Source = detail });
            Autodesk.Windows.ComponentManager.Ribbon.Tabs.Add(annotate);
            // Before initialization the button sits on the plug-in's own tab.
            Assert.Contains(Autodesk.Windows.ComponentManager.Ribbon.Tabs, t => t.Id == "ProdLib Annotate Tools");

            // The SolriTia panel (MelsaZa) registered at the same time is WPF, which fails under Mono.
            Record.Exception(() => _session.Controlled.ControlledApplication.RaiseApplicationInitialized());

            // Distinct collapses repeats, so this passes only if every item in Detail carries this
            // text, whether there is one item or several.
            Assert.Equal(new[] { "Update\nHatches" }, detail.Items.Select(i => i.Text).Distinct());
            // Once the button has moved, the plug-in's own tab is gone.
            Assert.DoesNotContain(Autodesk.Windows.ComponentManager.Ribbon.Tabs, t => t.Id == "ProdLib Annotate Tools");
            // Removing the tab leaves the shared ribbon as it was for the other tests.
            Autodesk.Windows.ComponentManager.Ribbon.Tabs.Remove(annotate);
        }

        /// <summary>
        /// The wall's layers follow the sub-items' Index values 1, 2, 3 (board, foil, wool),
        /// whatever their order in the file.
        /// </summary>
        [Fact]
        public void InsertRequest_CreatesAWallTypeWithALayerPerSubItem()
        {
            // The project template's basic wall type and a material, which the plug-in duplicates.
            new WallType(_session.Document) { Name = "Basic 200", Kind = WallKind.Basic }.SetCompoundStructure(new CompoundStructure());
            new Material(_session.Document) { Name = "Default" };
            // The supplier's wall: sub-items out of their order, in mm; the foil a membrane, the board with a material.
            string path = Helpers.GetSupplierDatasetPath("sup-a");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, "<SupplierDataset><Items><GUID>wall</GUID><Name>Wall</Name></Items>"
                + "<Items><GUID>board</GUID><Name>Board</Name><MaterialGUID>m-board</MaterialGUID><UnitGUID>mm</UnitGUID></Items>"
                + "<Items><GUID>wool</GUID><Name>Wool</Name><UnitGUID>mm</UnitGUID></Items><Items><GUID>foil</GUID><Name>Foil</Name><UnitGUID>mm</UnitGUID></Items>"
                + "<SubItems><GUID>s3</GUID><ParentGUID>wall</ParentGUID><ItemGUID>wool</ItemGUID><Index>3</Index><Quantity>150</Quantity></SubItems>"
                + "<SubItems><GUID>s1</GUID><ParentGUID>wall</ParentGUID><ItemGUID>board</ItemGUID><Index>1</Index><Quantity>13</Quantity></SubItems>"
                + "<SubItems><GUID>s2</GUID><ParentGUID>wall</ParentGUID><ItemGUID>foil</ItemGUID><Index>2</Index><Quantity>1</Quantity></SubItems>"
                + "<Properties><GUID>p-fn</GUID><Name>RevitMaterialFunction</Name></Properties>"
                + "<PropertyValues><GUID>v-fn</GUID><ParentGUID>foil</ParentGUID><PropertyGUID>p-fn</PropertyGUID><Value>Membrane</Value></PropertyValues>"
                + "<Materials><GUID>m-board</GUID><Name>Board</Name><Color>200,10,10</Color></Materials></SupplierDataset>");
            // The datasets as the supplier button reads them for the window (ExecuteImpl).
            var command = StartSupplierCommand();
            // The command's datasets are set directly, so no window has to open.
            command._supplierDataset = new SupplierDataset();
            command._supplierDataset.SafeReadXml(path, ReadXmlExtension.Mode.IncludeSchema);
            command._prodlibdataset = new SolriTiaDataset();
            // A unit row for mm, the unit the sub-items name.
            command._prodlibdataset.Units.Rows.Add("mm", "mm", "1000");
            InsertRequestEventArgs args = Args("Wall 164.txt", ConstsAndEnums.StructuralTypes.Wall);
            // ItemGUID names the parent item whose sub-items become the layers.
            args.ItemGUID = "wall";

            Request(command, "queue_window_OnInsertRequested", args);

            var type = (WallType)_session.UIApplication.ActiveUIDocument.RequestedPlacement;
            Assert.Equal("Wall 164", type.Name);
            // Worked: the board's 13 mm becomes 13 / 304.8 ≈ 0.042651 ft; the assertion multiplies
            // back by 304.8 and rounds to six places to absorb floating error.
            IList<CompoundStructureLayer> layers = type.GetCompoundStructure().GetLayers();
            // In the sub-items' order, their quantity in feet; a membrane has no width.
            Assert.Equal(new[] { 13.0, 0, 150 }, layers.Select(l => Math.Round(l.Width * 304.8, 6)));
            // Layer 1 is the foil, whose RevitMaterialFunction property value is Membrane.
            Assert.Equal(MaterialFunctionAssignment.Membrane, layers[1].Function);
            // The board layer gets a material made from the supplier's material row, with its name
            // and colour 200,10,10.
            var board = (Material)_session.Document.GetElement(layers[0].MaterialId);
            Assert.Equal(new object[] { "Board", (byte)200, (byte)10 }, new object[] { board.Name, board.Color.Red, board.Color.Green });
            // Wool names no material, so its layer has none.
            Assert.Equal(ElementId.InvalidElementId, layers[2].MaterialId);
            // An idle lets the plug-in mark the new type with its schema.
            _session.Controlled.RaiseIdling();
            Assert.True(new SchemaDbObject().Load(type));
        }

        [Fact]
        public void InsertRequest_CreatesAFloorTypeWithTheItemsProjectProperty()
        {
            // The project template's floor type, which the plug-in duplicates; the supplier's floor has one layer.
            new FloorType(_session.Document) { Name = "Generic 150", Category = _session.Document.Settings.Categories[BuiltInCategory.OST_Floors] }.SetCompoundStructure(new CompoundStructure());
            // Same dataset path as the wall test; the file is overwritten.
            string path = Helpers.GetSupplierDatasetPath("sup-a");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, "<SupplierDataset><Items><GUID>floor</GUID><Name>Floor</Name></Items><Items><GUID>slab</GUID><Name>Slab</Name><UnitGUID>mm</UnitGUID></Items>"
                + "<SubItems><GUID>s1</GUID><ParentGUID>floor</ParentGUID><ItemGUID>slab</ItemGUID><Index>1</Index><Quantity>200</Quantity></SubItems></SupplierDataset>");
            var command = StartSupplierCommand();
            command._supplierDataset = new SupplierDataset();
            command._supplierDataset.SafeReadXml(path, ReadXmlExtension.Mode.IncludeSchema);
            command._prodlibdataset = new SolriTiaDataset();
            command._prodlibdataset.Units.Rows.Add("mm", "mm", "1000");
            InsertRequestEventArgs args = Args("Floor 200.txt", ConstsAndEnums.StructuralTypes.Floor);
            args.ItemGUID = "floor";
            // A property the supplier keeps as a project property: the plug-in adds the project parameter, then sets it.
            args.PropertyValueInfos.Add("Fire rating", new PropertyValueInfo { PropertyName = "Fire rating", FinalValue = "REI 60", RevitPropertyName = "",
                PropertyValueRow = new PropertyValuesRawData { IsProjectProperty = true } });

            Request(command, "queue_window_OnInsertRequested", args);

            var type = (FloorType)_session.UIApplication.ActiveUIDocument.RequestedPlacement;
            Assert.Equal("Floor 200", type.Name);
            // Exactly one parameter named after PropertyName, holding FinalValue;
            // RevitPropertyName is empty here.
            Assert.Equal(new[] { "REI 60" }, type.Parameters.Where(p => p.Definition.Name == "Fire rating").Select(p => p.AsString()));
        }

        /// <summary>
        /// GetLevels is static and reads the document's levels and the instance data directly, with
        /// no command and no idle.
        /// </summary>
        [Fact]
        public void Levels_CarryTheSavedOpeningsOfTheLevelsThatAreLeft()
        {
            // The selected instance's data holds the openings of two levels; one of them has since been deleted.
            var document = new Document(new Autodesk.Revit.ApplicationServices.Application("2023"), "Project3.rvt");
            new Level(document) { Name = "Ground", Elevation = 0 };
            var fid = new FamilyInstanceData();
            // Row 0's flags are true, false; row 1's are true, true.
            fid.LevelOpenings.Rows.Add(0, true, false);
            fid.LevelOpenings.Rows.Add(1, true, true);

            List<CADLevel> levels = AbstractCommandClassForSupplier.GetLevels(document, fid);

            Assert.Equal(new[] { "Ground" }, levels.Select(l => l.Name));
            // The remaining level takes row 0's flags, so front is true and rear false; row 1,
            // with its level gone, adds nothing.
            Assert.Equal(new[] { true, false }, new[] { levels[0].FrontDoor, levels[0].RearDoor });
        }

        [Fact]
        public void InsertRequest_CopiesTheSchedulesOfAProjectFile()
        {
            // Args leaves an empty file at the request's path; the source document is created
            // under that same path.
            InsertRequestEventArgs args = Args("Schedules.rvt", ConstsAndEnums.StructuralTypes.Schedule);
            var source = new Document(_session.Application, args.FullFilename);
            new ViewSchedule(source) { Name = "Door schedule" };
            // A drafting view beside the schedule shows that only schedules are copied.
            new ViewDrafting(source) { Name = "Legend" };

            Request(StartSupplierCommand(), "queue_window_OnInsertRequested", args);

            Assert.Equal(new[] { "Door schedule" }, new FilteredElementCollector(_session.Document).OfClass(typeof(ViewSchedule)).Select(v => v.Name));
            // Afterwards the source is closed: it is no longer among the application's documents.
            Assert.DoesNotContain(source, _session.Application.Documents);
        }

        [Fact]
        public void InsertRequest_SetsTheSharedParameterFileAndTheIfcPropertySets()
        {
            // An unspecified structural type with an alternative type: the request carries a file
            // for the project's settings, not a family.
            InsertRequestEventArgs parameters = Args("Shared parameters.txt", ConstsAndEnums.StructuralTypes.Unspecified);
            parameters.AlternativeType = Alternative.AlternativeTypes.ParameterFile;
            // Cleared first, so the assertion shows that the plug-in set it.
            _session.Application.SharedParametersFilename = "";
            Request(StartSupplierCommand(), "queue_window_OnInsertRequested", parameters);
            Assert.Equal(parameters.FullFilename, _session.Application.SharedParametersFilename);

            InsertRequestEventArgs ifc = Args("Psets.txt", ConstsAndEnums.StructuralTypes.Unspecified);
            ifc.AlternativeType = Alternative.AlternativeTypes.IFC;
            // Each request gets a fresh command, as a new button press would.
            Request(StartSupplierCommand(), "queue_window_OnInsertRequested", ifc);
            // The session's IFC export configuration now exports user-defined property sets, read
            // from the requested file.
            Assert.True(IFCExportConfiguration.GetInSession().ExportUserDefinedPsets);
            Assert.Equal(ifc.FullFilename, IFCExportConfiguration.GetInSession().ExportUserDefinedPsetsFileName);
        }

        [Fact]
        public void CADExtension_RunsTheSuppliersExtensionWithTheCommandData()
        {
            // The DLL is this test assembly, so the plug-in finds TestExtension in it and passes
            // Parameters through to Execute.
            var call = new ExtensionCallData { DllFilePath = typeof(TestExtension).Assembly.Location, Parameters = "stair" };
            // The result is Execute's return value, carrying the session's version 2023.
            Assert.Equal("stair for Revit 2023", AbstractCommandClassForSupplier.launchCADExtension(new ExternalCommandData(_session.UIApplication), call));

        }

        [Fact]
        public void WindowRequests_AreQueuedUnderTheNamesTheIdlingHandlerTakes()
        {
            // Handled in Idling: a CAD-extension call, and a UI restart that posts the supplier's button command
            // (found through MelsaZa's panel lists, which need WPF, so not followed further here).
            RevitSession.ProcessActions.Clear();
            // This handler is static and takes a null sender; it only queues.
            AbstractCommandClassForSupplier.queue_window_OnCADEXtensionRequested(null, new CADRequestEventArgs());
            // window_OnRestartUI is a private instance handler, so it is found by reflection and
            // called on a fresh command.
            typeof(AbstractCommandClassForSupplier).GetMethod("window_OnRestartUI", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(new CommandClass3(), new object[] { null, new RestartUIEventArgs { SupplierGUID = "sup-a", SupplierName = "Acme Doors" } });
            // Neither request has run yet: both sit in the queue in the order raised, under the
            // actions the Idling handler takes.
            Assert.Equal(new[] { ActionInformation.Actions.Modeltransfer_Request, ActionInformation.Actions.RestartUI }, RevitSession.ProcessActions.Select(a => a.Action).ToArray());
            // Cleared so that no later Request loop runs these actions.
            RevitSession.ProcessActions.Clear();
        }

        [Fact]
        public async Task SupplierButton_OpensTheMainWindowThroughTheIPCProcess()
        {
            // SolriTia.IPCProcess.exe beside the IPC library: a script that notes its arguments and stays up.
            string exe = Path.Combine(Path.GetDirectoryName(typeof(IPCServerProcess).Assembly.Location), "SolriTia.IPCProcess.exe");
            // The script writes its arguments here, and the child thread polls this file.
            string argsFile = Path.Combine(_session.DataFolder, "ipc-args.txt");
            // A shell script, so the test needs a Unix shell; sleep keeps the process alive until
            // the server is stopped at the end.
            File.WriteAllText(exe, "#!/bin/sh\necho \"$@\" > '" + argsFile + "'\nexec sleep 60\n");
            // Waiting for chmod makes the file executable before the plug-in starts it.
            Process.Start("chmod", "+x \"" + exe + "\"").WaitForExit();
            // The child's end, as 001 opens it from those arguments, its window behind the invoker.
            var window = new MainWindow();
            // Written by the child thread and read by the test after Shown is set.
            string line = "";
            var child = new Thread(() =>
            {
                // Polls every 50 ms until the script has written a line with /App=, the last
                // argument; there is no timeout here, but as a background thread it never keeps
                // the test run alive.
                while (!line.Contains("/App=")) { Thread.Sleep(50); line = File.Exists(argsFile) ? File.ReadAllText(argsFile).Trim() : ""; }
                // Takes the value after "/Name=": for "/ServerPipe=Server…" the name has 10
                // characters, so Substring(12) drops the slash, the name and the equals sign.
                // First throws if the argument is missing.
                Func<string, string> arg = name => line.Split(' ').First(a => a.StartsWith("/" + name + "=")).Substring(name.Length + 2);
                var invoker = new IPCGenericInvoker();
                // The invoker exposes this window to the calls that come through the pipe.
                invoker.Instances.Add(window);
                // Serves on the two pipes whose names the plug-in passed on the command line.
                new IPCClientServerNamedPipe(arg("ServerPipe"), arg("ClientPipe")).RunServer(invoker);
                // A dispatcher frame that is never ended keeps this thread pumping messages for
                // the window's calls.
                Dispatcher.PushFrame(new DispatcherFrame());
            }) { IsBackground = true };
            // WPF dispatchers need an STA thread.
            child.SetApartmentState(ApartmentState.STA);
            child.Start();
            // An instance selected, to be updated: the plug-in then hands the window its values, where with none it
            // sends a null, which Mono's JavaScriptSerializer cannot read back (.NET reads it as null).
            var selected = new FamilyInstance(_session.Document, new FamilySymbol(new Family(_session.Document) { Name = "Door" }) { Name = "Door 900" });
            _session.UIApplication.ActiveUIDocument.Selection.SetElementIds(new[] { selected.Id });
            try
            {
                // Run on another task, so a hang shows up as a timeout, not a stuck test.
                Task<Result> run = Task.Run(() => _session.Run(new CommandClass3()));
                // WhenAny returns the run task only if it finished within 30 s.
                Assert.Same(run, await Task.WhenAny(run, Task.Delay(30000)));
                Assert.Equal(Result.Succeeded, await run);
                // Shown is set once the plug-in has called Show through the pipe, allowed up to 10
                // s.
                Assert.True(window.Shown.Wait(10000));
                // The backreference \1 requires both pipe names to share the same 32 word
                // characters; the process id must be this test process's and the window handle the
                // one stored in the plug-in's _mainWndHandle field.
                Assert.Matches("^/ClientPipe=Client(\\w{32}) /ServerPipe=Server\\1 /ClientProcessId=" + Process.GetCurrentProcess().Id
                    + " /ClientWindowHwnd=" + (long)(IntPtr)RevitSession.AppType.GetField("_mainWndHandle").GetValue(null) + " /App=MainWindow$", line);
                // Values the plug-in set on the window over IPC.
                Assert.Equal("sup-a", window.MainSupplierGUID);
                Assert.Equal(ConstsAndEnums.CADSoftware.Revit, window.CadSoftware);
            }
            finally
            {
                // Cleanup runs even on failure: the selection is cleared for other tests, the
                // server process is stopped and the script removed.
                _session.UIApplication.ActiveUIDocument.Selection.SetElementIds(new ElementId[0]);
                IPCManager.StopServerProcess(IPCWrapper_MainWindow.AppId);
                File.Delete(exe);
            }
        }

        [Fact]
        public void UpdateHatches_HandsTheSuppliersItemsInTheViewToItsAnnotateExtension()
        {
            // Rewrites sup-a's dataset so that its annotate extension names this test assembly,
            // with FolderGUID holding the assembly's folder and Filename its file.
            string supplierData = Helpers.GetSupplierDatasetPath("sup-a");
            File.WriteAllText(supplierData, "<SupplierDataset><Supplier><GUID>sup-a</GUID></Supplier>"
                + "<Files><GUID>f1</GUID><Filename>" + Path.GetFileName(typeof(TestExtension).Assembly.Location) + "</Filename><FolderGUID>" + Path.GetDirectoryName(typeof(TestExtension).Assembly.Location) + "</FolderGUID></Files>"
                + "<CADExtensions><Name>AnnotateExtensionForRevit</Name><FileGUID>f1</FileGUID></CADExtensions></SupplierDataset>");
            var family = new Family(_session.Document) { Name = "Panel" };
            var symbol = new FamilySymbol(family) { Name = "Panel 600" };
            // The schema saved on the symbol ties it to supplier sup-a, the GUID that Args sets.
            SchemaDbObject.CreateSupplierItemSchema(Args("Panel.rfa", ConstsAndEnums.StructuralTypes.FamilyInstance)).Save(symbol);
            var instance = new FamilyInstance(_session.Document, symbol);

            // The command type is looked up by name in the plug-in's assembly and created by
            // Activator.
            var command = (IExternalCommand)Activator.CreateInstance(typeof(CommandClass).Assembly.GetType("BriteRia.AnnotateCommandClass"));
            Assert.Equal(Result.Succeeded, _session.Run(command));
            // The extension was handed the instance's id among the others, and the active view
            // itself.
            Assert.Contains(instance.Id.IntegerValue, TestAnnotateExtension.Annotated.ElementsIds);
            Assert.Same(_session.Document.ActiveView, TestAnnotateExtension.Annotated.View);
        }

        [Fact]
        public void LibraryManager_StartsTheManagerBesideThePlugIn()
        {
            // The manager's folder sits beside the plug-in's assembly, found from its CodeBase as
            // a local path.
            string folder = Path.Combine(Path.GetDirectoryName(new Uri(typeof(CommandClass).Assembly.CodeBase).LocalPath), "SolriTia.Application");
            Directory.CreateDirectory(folder);
            string exe = Path.Combine(folder, "SolriTia Manager.exe"), started = exe + ".started";
            // The marker is deleted first, so only this run's start can create it.
            File.Delete(started);
            // The script writes its working directory into the marker.
            File.WriteAllText(exe, "#!/bin/sh\npwd > '" + started + "'\n");
            // chmod runs only where paths use '/', taken here to mean a Unix system.
            if (Path.DirectorySeparatorChar == '/')
                Process.Start("chmod", "+x \"" + exe + "\"").WaitForExit();

            Assert.Equal(Result.Succeeded, _session.Run(new LibraryManagerCommandClass()));
            // Waits up to 10 s, in 100 ms steps, for the marker to appear.
            for (int waited = 0; !File.Exists(started) && waited < 10000; waited += 100)
                Thread.Sleep(100);
            // A short pause, so the script has finished writing once the file exists.
            Thread.Sleep(200);
            // The manager ran with its own folder as its working directory.
            Assert.Equal(folder, File.ReadAllText(started).Trim());
        }

        [Fact]
        public void ShowHidePanel_TogglesTheRegisteredPane()
        {
            // The pane id the show/hide command toggles; it is registered before the command runs.
            var id = new DockablePaneId(new Guid("{D67C470F-57A2-464F-9EE6-2317EE1DD814}"));
            _session.UIApplication.RegisterDockablePane(id, "SolriTia Panel", new Pane());
            // The first run shows the pane and the second hides it again.
            Assert.Equal(Result.Succeeded, _session.Run(new ShowHideDockableWindow()));
            Assert.True(_session.UIApplication.GetDockablePane(id).IsShown());
            _session.Run(new ShowHideDockableWindow());
            Assert.False(_session.UIApplication.GetDockablePane(id).IsShown());
        }

        [Fact]
        public void Shutdown_UnregistersTheUpdater()
        {
            // A fresh add-in id, so the updater id derived from it differs from the one the
            // session's startup registered.
            var ui = new UIControlledApplication(_session.UIApplication, new AddInId(Guid.NewGuid()));
            // A second instance of the plug-in's application type, started and shut down on its
            // own.
            var app = (IExternalApplication)Activator.CreateInstance(RevitSession.AppType);
            UpdaterId id = new ElementUpdater(ui.ActiveAddInId).GetUpdaterId();
            app.OnStartup(ui);
            Assert.True(UpdaterRegistry.IsUpdaterRegistered(id));
            Assert.Equal(Result.Succeeded, app.OnShutdown(ui));
            Assert.False(UpdaterRegistry.IsUpdaterRegistered(id));
        }
    }
}
