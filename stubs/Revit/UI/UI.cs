// Plain stand-in for the Revit API's UI side, written from the calls of this project's Revit plug-in
// (002): the add-in and command interfaces, the applications and documents a command is handed, the
// selection, posted commands and dockable panes, which keep what is set on them.
using System;
using System.Collections.Generic;
using System.Linq;
using FrameworkElement = System.Windows.FrameworkElement;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Events;

namespace Autodesk.Revit.UI
{
    public enum Result { Succeeded, Failed, Cancelled }

    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);
        Result OnShutdown(UIControlledApplication application);
    }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public interface IExternalCommandAvailability
    {
        bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories);
    }

    public interface IDockablePaneProvider
    {
        void SetupDockablePane(DockablePaneProviderData data);
    }

    /// <summary>What an add-in gets at startup: the ribbon to fill, the Idling event and its add-in id.</summary>
    public class UIControlledApplication
    {
        private readonly UIApplication _uiApplication;
        private readonly Dictionary<string, List<RibbonPanel>> _ribbonTabs = new Dictionary<string, List<RibbonPanel>>();

        // Host side: made by the program that plays Revit for each add-in it loads.
        public UIControlledApplication(UIApplication uiApplication, AddInId activeAddInId)
        {
            _uiApplication = uiApplication;
            ActiveAddInId = activeAddInId;
            ControlledApplication = new ControlledApplication(uiApplication.Application);
        }

        public ControlledApplication ControlledApplication { get; }
        public AddInId ActiveAddInId { get; }

        public event EventHandler<IdlingEventArgs> Idling;

        // Host side: raised when the host has time to spare; the sender is the UIApplication.
        public void RaiseIdling() { Idling?.Invoke(_uiApplication, new IdlingEventArgs()); }

        // Host side: the ribbon the add-in built, by tab.
        public IDictionary<string, List<RibbonPanel>> RibbonTabs { get { return _ribbonTabs; } }

        public void CreateRibbonTab(string tabName)
        {
            if (!_ribbonTabs.ContainsKey(tabName)) _ribbonTabs.Add(tabName, new List<RibbonPanel>());
            Autodesk.Windows.ComponentManager.Ribbon.AddInTab(tabName);
        }

        public RibbonPanel CreateRibbonPanel(string tabName, string panelName)
        {
            CreateRibbonTab(tabName);
            var panel = new RibbonPanel(tabName, panelName);
            _ribbonTabs[tabName].Add(panel);
            return panel;
        }
    }

    /// <summary>
    /// The running host. New objects made on the same Application share its active document, panes and
    /// posted commands.
    /// </summary>
    public class UIApplication
    {
        public UIApplication(Application application) { Application = application; }

        public Application Application { get; }

        public UIDocument ActiveUIDocument
        {
            get
            {
                Document document = Application.ActiveDocument;
                if (document == null) return null;
                return document.UIDocument ?? (document.UIDocument = new UIDocument(document));
            }
        }

        /// <summary>Keeps the command for the host to run once the add-in's code has returned.</summary>
        public void PostCommand(RevitCommandId commandId) { Application.PostedCommands.Add(commandId); }

        public bool CanPostCommand(RevitCommandId commandId) { return commandId != null; }

        // Host side: the commands posted and not yet run.
        public IList<RevitCommandId> PostedCommands { get { return Application.PostedCommands; } }

        /// <summary>Keeps the pane and asks its provider for its setup, as the host does when it registers one.</summary>
        public void RegisterDockablePane(DockablePaneId id, string title, IDockablePaneProvider provider)
        {
            var data = new DockablePaneProviderData();
            provider.SetupDockablePane(data);
            Application.DockablePanes[id] = new DockablePane(title, data);
        }

        public DockablePane GetDockablePane(DockablePaneId id)
        {
            DockablePane pane;
            return Application.DockablePanes.TryGetValue(id, out pane) ? pane : null;
        }
    }

    public class UIDocument
    {
        internal UIDocument(Document document) { Document = document; }

        public Document Document { get; }
        public UIApplication Application { get { return new UIApplication(Document.Application); } }
        public Autodesk.Revit.UI.Selection.Selection Selection { get; } = new Autodesk.Revit.UI.Selection.Selection();
        public View ActiveGraphicalView { get { return Document.ActiveView; } }

        /// <summary>Keeps the type for the host, which lets the user place instances of it.</summary>
        public void PostRequestForElementTypePlacement(ElementType elementType) { RequestedPlacement = elementType; }

        // Host side: the type last asked to be placed.
        public ElementType RequestedPlacement { get; set; }
    }

    public class ExternalCommandData
    {
        // Host side: handed to each command the host runs.
        public ExternalCommandData(UIApplication application) { Application = application; }

        public UIApplication Application { get; }
    }

    public class RevitCommandId
    {
        private static readonly Dictionary<string, RevitCommandId> _commands = new Dictionary<string, RevitCommandId>();

        private RevitCommandId(string name) { Name = name; }

        public string Name { get; }

        /// <summary>
        /// The stand-in knows the commands of the add-ins' ribbon buttons
        /// ("CustomCtrl_%CustomCtrl_%tab%panel%button name"); it has no built-in commands.
        /// </summary>
        public static RevitCommandId LookupCommandId(string name)
        {
            RevitCommandId id;
            return name != null && _commands.TryGetValue(name, out id) ? id : null;
        }

        internal static string AddButtonCommand(string tabName, string panelName, string buttonName)
        {
            string name = "CustomCtrl_%CustomCtrl_%" + tabName + "%" + panelName + "%" + buttonName;
            _commands[name] = new RevitCommandId(name);
            return name;
        }
    }

    public enum DockPosition { Tabbed }

    public class DockablePaneId
    {
        public DockablePaneId(Guid guid) { Guid = guid; }
        public Guid Guid { get; }
        public override bool Equals(object obj) { return obj is DockablePaneId && ((DockablePaneId)obj).Guid == Guid; }
        public override int GetHashCode() { return Guid.GetHashCode(); }
    }

    public static class DockablePanes
    {
        public static class BuiltInDockablePanes
        {
            public static readonly DockablePaneId ProjectBrowser = new DockablePaneId(new Guid("b1a2c3d4-0001-4000-8000-000000000001"));
        }
    }

    public class DockablePaneState
    {
        public DockPosition DockPosition { get; set; }
        public DockablePaneId TabBehind { get; set; }
    }

    public class DockablePaneProviderData
    {
        // Held as an object, so that the class loads where WPF is absent (Mono).
        private object _frameworkElement;
        public FrameworkElement FrameworkElement { get { return (FrameworkElement)_frameworkElement; } set { _frameworkElement = value; } }
        public DockablePaneState InitialState { get; set; }
    }

    /// <summary>A registered pane keeps whether it is shown; it starts hidden.</summary>
    public class DockablePane
    {
        private bool _shown;

        internal DockablePane(string title, DockablePaneProviderData data)
        {
            Title = title;
            Data = data;
        }

        public string Title { get; }
        internal DockablePaneProviderData Data { get; }

        public bool IsShown() { return _shown; }
        public void Show() { _shown = true; }
        public void Hide() { _shown = false; }
    }
}

namespace Autodesk.Revit.UI.Events
{
    public class IdlingEventArgs : EventArgs { }
}

namespace Autodesk.Revit.UI.Selection
{
    public interface ISelectionFilter
    {
        bool AllowElement(Element elem);
        bool AllowReference(Reference reference, XYZ position);
    }

    public class Selection
    {
        private ICollection<ElementId> _ids = new List<ElementId>();

        internal Selection() { }

        public ICollection<ElementId> GetElementIds() { return new List<ElementId>(_ids); }

        // Host side: what the user selected.
        public void SetElementIds(ICollection<ElementId> ids) { _ids = new List<ElementId>(ids); }
    }
}
