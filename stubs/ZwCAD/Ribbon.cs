// Plain stand-in for the ZwCAD host program's .NET API, written from this project's calls (018 ObteNor):
// the ribbon and quick-access toolbar, as objects that keep the tabs, panels and items put on them. It
// shows nothing; the host example sets ComponentManager.Ribbon and QuickAccessToolBar as a running host
// would have them, and a click is the item's CommandHandler.Execute(item).
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ZwSoft.Windows
{
    public static class ComponentManager
    {
        /// <summary>Host side: set by the host example (null until the ribbon is there).</summary>
        public static RibbonControl Ribbon { get; set; }

        /// <summary>Host side: set by the host example.</summary>
        public static QuickAccessToolBarSource QuickAccessToolBar { get; set; }

        public static event EventHandler<RibbonItemEventArgs> ItemInitialized;

        /// <summary>Host side: the ribbon has set up an item.</summary>
        public static void RaiseItemInitialized()
        {
            ItemInitialized?.Invoke(null, new RibbonItemEventArgs());
        }
    }

    public class RibbonItemEventArgs : EventArgs
    {
    }

    public class RibbonControl
    {
        public List<RibbonTab> Tabs { get; } = new List<RibbonTab>();
        public RibbonTab ActiveTab { get; set; }
    }

    public class RibbonTab
    {
        public string Title { get; set; }
        public string Id { get; set; }
        public List<RibbonPanel> Panels { get; } = new List<RibbonPanel>();
    }

    [Flags]
    public enum RibbonResizeStyles
    {
    }

    public class RibbonPanel
    {
        public RibbonPanelSource Source { get; set; }
        public RibbonResizeStyles ResizeStyle { get; set; }
        public bool IsVisible { get; set; } = true;
    }

    public class RibbonPanelSource
    {
        public string Title { get; set; }
        public List<RibbonItem> Items { get; } = new List<RibbonItem>();
    }

    public class QuickAccessToolBarSource
    {
        public List<RibbonItem> Items { get; } = new List<RibbonItem>();

        public void AddStandardItem(RibbonItem item)
        {
            Items.Add(item);
        }
    }

    public enum RibbonItemSize { Large }

    [Flags]
    public enum RibbonItemResizeStyles { HideText = 1 }

    public enum RibbonSeparatorStyle { Invisible }

    public class RibbonItem
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Text { get; set; }
        public string Description { get; set; }
        public ImageSource Image { get; set; }
    }

    public class RibbonButton : RibbonItem
    {
        public object CommandParameter { get; set; }
        public ICommand CommandHandler { get; set; }
        public ImageSource LargeImage { get; set; }
        public bool ShowText { get; set; }
        public RibbonItemSize Size { get; set; }
        public Orientation Orientation { get; set; }
        public RibbonItemResizeStyles ResizeStyle { get; set; }
        public Uri HelpSource { get; set; }
        public double MinWidth { get; set; }
        public double Width { get; set; }
    }

    public class RibbonMenuButton : RibbonButton
    {
        public List<RibbonItem> Items { get; } = new List<RibbonItem>();
    }

    public class RibbonMenuItem : RibbonItem
    {
        public object CommandParameter { get; set; }
        public ICommand CommandHandler { get; set; }
    }

    public class RibbonPanelBreak : RibbonItem
    {
    }

    public class RibbonRowBreak : RibbonItem
    {
    }

    public class RibbonSeparator : RibbonItem
    {
        public RibbonSeparatorStyle SeparatorStyle { get; set; }
    }
}
