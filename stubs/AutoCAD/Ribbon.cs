// Plain stand-in for AutoCAD's Autodesk.Windows ribbon API, written from this project's calls (015): the
// application menu and the quick-access toolbar, as objects that keep the items put on them. It shows
// nothing; the host example sets ComponentManager's members as a running host would have them, and a
// click is the item's CommandHandler.Execute(item).
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Media;
using Autodesk.Windows.ToolBars;

namespace Autodesk.Windows
{
    public static class ComponentManager
    {
        /// <summary>Host side: set by the host example.</summary>
        public static ApplicationMenu ApplicationMenu { get; set; }

        /// <summary>Host side: set by the host example.</summary>
        public static QuickAccessToolBarSource QuickAccessToolBar { get; set; }
    }

    public class ApplicationMenu
    {
        public event EventHandler Opening;
    }

    public class RibbonItem
    {
        public string Id { get; set; }
        public string Text { get; set; }
        public string Description { get; set; }
        public ImageSource Image { get; set; }
    }

    public class RibbonButton : RibbonItem
    {
        public object CommandParameter { get; set; }
        public ICommand CommandHandler { get; set; }
    }

    public class RibbonMenuButton : RibbonButton
    {
        public List<RibbonItem> Items { get; } = new List<RibbonItem>();
    }

    public class RibbonMenuItem : RibbonItem
    {
        public object CommandParameter { get; set; }
        public object ToolTip { get; set; }
        public ICommand CommandHandler { get; set; }
    }
}

namespace Autodesk.Windows.ToolBars
{
    public class QuickAccessToolBarSource
    {
        public List<RibbonItem> Items { get; } = new List<RibbonItem>();

        public void AddStandardItem(RibbonItem item)
        {
            Items.Add(item);
        }
    }
}
