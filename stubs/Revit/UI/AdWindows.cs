// Plain stand-in for the ribbon of Revit's AdWindows, written from this project's calls (002): Revit's own
// tabs and the add-ins' tabs, panels and buttons, as objects that keep what is put on them. It shows
// nothing. Revit loads its own AdWindows, so these types live in the Revit stand-in, as AutoCAD's do in its
// own; the add-in's ribbon made through the Revit API (UI/Ribbon.cs) appears here too.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Windows
{
    public static class ComponentManager
    {
        /// <summary>Host side: the host adds its own tabs (such as Annotate) before it loads the add-ins.</summary>
        public static RibbonControl Ribbon { get; } = new RibbonControl();
    }

    public class RibbonControl
    {
        public List<RibbonTab> Tabs { get; } = new List<RibbonTab>();

        // The tab an add-in's ribbon tab stands for, made on first use.
        internal RibbonTab AddInTab(string tabName)
        {
            RibbonTab tab = Tabs.FirstOrDefault(t => t.Id == tabName);
            if (tab == null)
                Tabs.Add(tab = new RibbonTab { Id = tabName, Title = tabName });
            return tab;
        }
    }

    public class RibbonTab
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public List<RibbonPanel> Panels { get; } = new List<RibbonPanel>();
    }

    public class RibbonPanel
    {
        public RibbonPanelSource Source { get; set; }
    }

    public class RibbonPanelSource
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public List<RibbonItem> Items { get; } = new List<RibbonItem>();
    }

    public class RibbonItem
    {
        public string Id { get; set; }
        public string Text { get; set; }
    }
}
